/*
 * Negates a bound Boolean for single bindings in both directions. For multi bindings it reports
 * whether every value is false. Results go through ConverterHelper.Result with the target type and
 * parameter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoSegmentPlayer.Assets.Converters
{
    public sealed class IsFalseConverter : MarkupExtension, IValueConverter, IMultiValueConverter
    {        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterHelper.Result<bool?>(value, i => !i, targetType, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterHelper.Result(value, (bool i) => !i, targetType, parameter);
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A value counts as false if it is a bool false or its text is exactly "false". The
            // string "False" and null do not count, and an empty values array gives true.
            var result = values.All(i => i != null && ((i as bool?) == false || i.ToString() == "false"));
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
