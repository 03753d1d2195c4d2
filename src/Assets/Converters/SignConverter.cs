using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoSegmentPlayer.Assets.Converters
{
    public sealed class SignConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or text that does not parse, read with the current culture, leaves 0
            // and so gives false.
            float.TryParse(value?.ToString(), out var number);
            // Positive gives true, zero gives false and negative gives null.
            return ConverterHelper.Result<float?>(number, i => i > 0 ? true : i == 0 ? false : null, targetType, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterHelper.Result(value, (bool i) => !i, targetType, parameter);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
