using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Demo_ADC.Common.MVVM.Views.custom
{
    public class DecimalTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // A minus passes only into an empty box or at caret position 0 where no minus stands
            // unselected, and it returns before the digit check.
            if (e.Text.Equals("-"))
            {
                if (this.Text.Length == 0 || this.CaretIndex == 0 && (this.SelectionLength > 0 || !this.Text.StartsWith("-")))
                { e.Handled = false; return; }
            }
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
            base.OnPreviewTextInput(e);
        }
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // A lone minus left behind becomes 0.
            if (this.Text.Equals("-")) this.Text = "0";
            base.OnLostFocus(e);
        }
        static readonly Regex regex = new Regex("^[0-9]+$");
    }
}
