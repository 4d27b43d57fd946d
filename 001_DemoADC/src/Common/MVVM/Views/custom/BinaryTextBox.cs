/*
 * A text box that inserts typed text only when every character is 0 or 1. Any other input is
 * marked handled and dropped.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace Demo_ADC.Common.MVVM.Views.custom
{
    public class BinaryTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;

            }
            base.OnPreviewTextInput(e);
        }
        static readonly Regex regex = new Regex("^[0-1]+$");
    }
}
