/*
 * WPF binding converters between numbers and text. Two show binary strings padded to 8 and to 5
 * digits. Two show hex with a "0x" prefix, padded to 2 and to 6 digits. In every ConvertBack, text
 * that fails to parse gives 0 instead of an exception.
 */
using System;
using System.Windows.Data;

namespace Demo_ADC.Common.MVVM.Views.converters
{
    public class BinaryToByte8Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a boxed int. The byte cast keeps its low 8 bits. For
            // example, 5 becomes "101" and then "00000101".
            return System.Convert.ToString((byte)(Int32)value, 2).PadLeft(8, '0');
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string buf = (string)value;
            byte val = 0;

            try
            {
                // Non-binary text or a value over 255 throws here and is caught, so val stays 0.
                val = System.Convert.ToByte(buf, 2);
            }
            catch (System.Exception)
            {
            }

            return val;
        }
    }
    public class HexToInt8Converter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For example, 10 becomes "A" and then "0x0A". Values over 0xFF give more digits,
            // because PadLeft never truncates.
            UInt32 uintVal = System.Convert.ToUInt32(value);
            return "0x"+uintVal.ToString("X").PadLeft(2, '0');
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string strVal = value.ToString();
            UInt32 uintVal = 0;

            // Every "0x" is removed, not only a leading one. On a parse failure a boxed int 0 is
            // returned, while success returns a UInt32.
            strVal = strVal.Replace("0x", "");

            try
            {
                uintVal = UInt32.Parse(strVal, System.Globalization.NumberStyles.HexNumber);
            }
            catch (System.Exception)
            {
                return 0;
            }

            return uintVal;
        }
    }
    public class BinaryToByteConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This unboxes straight to byte, so the bound value must be a boxed byte. It is padded
            // to 5 digits, for example 3 becomes "00011". Values above 31 produce more than 5
            // digits.
            return System.Convert.ToString((byte)(value), 2).PadLeft(5, '0');
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string buf = (string)value;
            byte val = 0;

            try
            {
                val =System.Convert.ToByte(buf,2);
            }
            catch (System.Exception)
            {
            }

            return val;
        }
    }
    public class HexToIntConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            UInt32 uintVal = System.Convert.ToUInt32(value);
            // Pads to 6 hex digits, for example 255 becomes "0x0000FF".
            return "0x" + uintVal.ToString("X").PadLeft(6, '0');
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string strVal = value.ToString();
            UInt32 uintVal = 0;

            strVal = strVal.Replace("0x", "");

            try
            {
                uintVal = UInt32.Parse(strVal, System.Globalization.NumberStyles.HexNumber);    
            }
            catch (System.Exception)
            {
                return 0;
            }

            return uintVal;
        }
        
    }
} 
