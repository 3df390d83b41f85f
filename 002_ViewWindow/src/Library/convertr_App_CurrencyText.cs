using System;
using System.Windows.Data;

namespace ChurchManager.Library
{
    /// <summary>
    /// Wpf Data의 Binding Convert을 위한 ViewModel의 값을 each Calss에 Convert,
    /// Convert, ConvertBack
    /// </summary>
    public class convertr_App_CurrencyText : IValueConverter
    {
        /// <summary>
        /// 통화단위를 각 Class단위로 호출하여 생할가능하도록 정의
        /// </summary>
        public static convertr_App_CurrencyText Instance = new convertr_App_CurrencyText();

        /// <summary>
        /// view을 ViewModel의 value을 convert시키기
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>result</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)        
        {
            // Null or blank input yields an empty string, so the bound text clears instead of
            // failing to parse.
            if (value == null || string.IsNullOrWhiteSpace(value.ToString())) { return ""; }

            // decimal.Parse reads with the current thread culture, not the culture argument.
            // Non-numeric text throws FormatException.
            return CommUtility.Get_CurrencyPoint_Decimal_ToString(decimal.Parse(value.ToString()));
        }

        /// <summary>
        /// ViewModel의 value을 view Convert back시키기
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        /// <returns>result</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: a TwoWay binding that writes back through this converter throws.
            throw new NotSupportedException();            
        }
    }
}
