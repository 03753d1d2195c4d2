/*
 * Tests equality for single and multi bindings by comparing text. The single form compares the
 * value with the parameter value taken by ConverterHelper, ignoring case under the current
 * culture. The multi form compares every value either with the first value or with the text before
 * a "?" in the parameter. Both pass their outcome to ConverterHelper.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoSegmentPlayer.Assets.Converters
{
    public sealed class IsEqualConverter : MarkupExtension, IValueConverter, IMultiValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing value or parameter gives UnsetValue rather than false.
            if (value == null || parameter == null)
                return DependencyProperty.UnsetValue;
            return ConverterHelper.ResultWithParameterValue<string>(parameterValue => string.Equals(value.ToString(), parameterValue, StringComparison.CurrentCultureIgnoreCase), targetType, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a parameter the values are compared with each other.
            var param = parameter?.ToString() ?? string.Empty;
            var result = false;
            if (param.Contains("?"))
            {
                // With parameter "Open?x", compareValue is "Open" and every value must read
                // exactly "Open". The whole parameter still goes on to ConverterHelper.
                var compareValue = param.Substring(0, param.IndexOf("?", StringComparison.Ordinal));
                result = values.All(i => i?.ToString() == compareValue);
            }
            else
            {
                // Values match by ToString text with case-sensitive equality, so the int 1 and the
                // string "1" match, and a null matches only another null. A single value gives
                // true.
                result = values.Skip(1).All(i => i?.ToString() == values[0]?.ToString());
            }
            return ConverterHelper.Result<bool?>(result, i => i, targetType, parameter);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
