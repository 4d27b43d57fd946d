/*
 * A text box for decimal numbers. Typed input is limited to digits and dots, and the space key is
 * blocked. When focus is lost, only the first dot is kept.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Demo_ADC.Common.MVVM.Views.custom
{
    public class FloatTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // Spaces are stopped separately, by the key handler below.
            if (!regex.IsMatch(e.Text) || e.Text.Equals("   "))
            {
                e.Handled = true;
            }

            base.OnPreviewTextInput(e);
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            List<int> dopts = new List<int>();
            for (int i = 0; i < this.Text.Length; i++)
            {
                if (this.Text[i] == '.')
                {
                    dopts.Add(i);
                }

            }
            // Removes all dots, then puts one back at the first dot's index. For example, "1.2.3"
            // has dots at 1 and 3, becomes "123", and then "1.23".
            if (dopts.Count > 1)
            {
                this.Text = this.Text.Replace(".", "");
                this.Text = this.Text.Insert(dopts[0], ".");
            }
            base.OnLostFocus(e);
        }
        static readonly Regex regex = new Regex("^[.0-9]+$");
    }
}
