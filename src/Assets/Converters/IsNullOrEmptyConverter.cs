/*
 * Tests bound values for missing text. The single form treats null, whitespace-only text and a NaN
 * double as empty. The multi form is true when any value is null or has empty text. ConvertBack
 * negates a Boolean, and every form hands its result to ConverterHelper.Result.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoSegmentPlayer.Assets.Converters
{
    public sealed class IsNullOrEmptyConverter : MarkupExtension, IValueConverter, IMultiValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object text = value ?? string.Empty;
            // A NaN double is mapped to empty text, since its ToString text would otherwise count
            // as content.
            if (value is double number && double.IsNaN(number))
                text = string.Empty;
            return ConverterHelper.Result<object>(text, i => string.IsNullOrWhiteSpace(i?.ToString()), targetType, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterHelper.Result<bool>(value, i => !i, targetType, parameter);
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the single form, whitespace such as " " counts as content here, and one empty
            // value is enough to give true.
            var result = values.Select(i => string.IsNullOrEmpty(i?.ToString() ?? string.Empty)).Any(i => i);
            return ConverterHelper.Result<bool>(result, i => i, targetType, parameter);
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
