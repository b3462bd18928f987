/*
 * Turns a bound count into display text, capping large values as "999+" and showing nothing for
 * null or unparsable input; it converts in one direction only.
 */
using System;
using System.Windows.Data;

namespace TransferUI.Converts
{
    /// <summary>
    /// 文件个数显示转换
    /// </summary>
    public class FileCountConvert : IValueConverter
    {
        /// <summary>
        ///  将个数转换为显示值，超过999时显示999+
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                try
                {
                    // Parses the value's string form, so an int or a numeric string both work;
                    // "abc" or a number beyond int range throws and falls to the catch.
                    int number = int.Parse(value.ToString());
                    if (number > 999)
                    {
                        return "999+";
                    }
                    else
                    {
                        // Returns the boxed int itself, not a string, so 42 stays 42 and negative
                        // counts pass through unchanged; 1500 takes the branch above and yields
                        // "999+".
                        return number;
                    }
                }
                catch (Exception)
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 反过程
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter, because any write-back throws.
            throw new NotSupportedException();
        }
    }
}
