/*
 * Formats a bound double or int with a format string taken from a second binding, and parses
 * edited text back into the first binding's type. ConvertBack puts an empty string in the format
 * slot, and returns UnsetValue as the value when parsing fails. The instance serves as its own
 * markup extension.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.ComponentModel;

namespace VideoSegmentPlayer.Assets.Converters
{
    public class FormatMultiConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string format = values[1].ToString();

            if (values[0] is double doubleValue)
            {
                // For example 2.5 with format "0.00" gives "2.50". The current thread culture
                // applies here, not the culture argument.
                return doubleValue.ToString(format);
            }

            if (values[0] is int intValue)
            {
                return intValue.ToString(format);
            }
            // Any other type, such as a float or a string, gives UnsetValue.
            return DependencyProperty.UnsetValue;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            var result = new object[2];

            try
            {
            result[1] = string.Empty; // format


            var converter = TypeDescriptor.GetConverter(targetTypes[0]);
            result[0] = converter.ConvertFrom(value.ToString());
            return result;
            }
            catch (Exception)
            {
                result[0] = DependencyProperty.UnsetValue;
                return result;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
