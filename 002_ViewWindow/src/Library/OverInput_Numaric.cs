/*
 * Restricts what WPF text boxes accept. Each subclass filters typed text before the base TextBox
 * inserts it. It filters again whenever Text changes, which also covers pasted or programmatic
 * text. The numeric box asks AreAllValidNumeric whether a typed chunk is acceptable and then keeps
 * only ASCII digits 0-9. The two apostrophe boxes block and remove apostrophes, and one of them
 * also removes spaces. Every cleanup rewrites Text and moves the caret to the end.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace ChurchManager.Library
{
    public static class OverInputNumaric
    {
        /// <summary>
        /// Returns true when str is exactly one of the current culture's number, currency or
        /// percent symbols, or when every character is a digit. A string that mixes a symbol with
        /// digits, such as "1.5", returns false, and an empty string returns true because the loop
        /// never runs.
        /// </summary>
        static public bool AreAllValidNumeric(string str)
        {
            bool IsNumber = true;

            if ((str == NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator) ||
             (str == NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator) ||
             (str == NumberFormatInfo.CurrentInfo.CurrencySymbol) ||
             (str == NumberFormatInfo.CurrentInfo.NegativeSign) ||
             (str == NumberFormatInfo.CurrentInfo.NegativeInfinitySymbol) ||
             (str == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) ||
             (str == NumberFormatInfo.CurrentInfo.NumberGroupSeparator) ||
             (str == NumberFormatInfo.CurrentInfo.PercentDecimalSeparator) ||
             (str == NumberFormatInfo.CurrentInfo.PercentGroupSeparator) ||
             (str == NumberFormatInfo.CurrentInfo.PercentSymbol) ||
             (str == NumberFormatInfo.CurrentInfo.PerMilleSymbol) ||
             (str == NumberFormatInfo.CurrentInfo.PositiveInfinitySymbol) ||
             (str == NumberFormatInfo.CurrentInfo.PositiveSign))
            {
                return IsNumber;
            }

            foreach (char Char in str)
            {
                // Char.IsDigit accepts any Unicode decimal digit, not only 0-9, so such digits
                // pass here and are then removed by the [^0-9] filter in OnTextChanged.
                IsNumber = (IsNumber && Char.IsDigit(Char));
            }
            return IsNumber;
        }
    }

    public class OverNumberTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // Rejected text is marked handled so the base TextBox does not insert it; a lone
            // separator such as "." is accepted here but is still stripped by OnTextChanged.
            e.Handled = !OverInputNumaric.AreAllValidNumeric(e.Text);
            if (e.Handled)
                this.SelectionStart = Text.Length;
            base.OnPreviewTextInput(e);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            Text = Regex.Replace(Text, "[^0-9]", "");
            this.SelectionStart = Text.Length;
            base.OnTextChanged(e);
        }
    }


    public class OverNotSingleQSpaceTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = Regex.IsMatch(e.Text, "[' ]", RegexOptions.IgnoreCase);

            base.OnPreviewTextInput(e);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            Text = Regex.Replace(Text, "[' ]", "");
            this.SelectionStart = Text.Length;
            base.OnTextChanged(e);
        }
    }


    public class OverNotSingleQTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = Regex.IsMatch(e.Text, "[']", RegexOptions.IgnoreCase);
            base.OnPreviewTextInput(e);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            Text = Regex.Replace(Text, "[']", "");
            this.SelectionStart = Text.Length;
            base.OnTextChanged(e);
        }

    }

    public class OverIdFieldTextBox : TextBox
    {
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
        }
    }
}
