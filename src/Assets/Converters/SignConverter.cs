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
            float number = 0f;
            // A null value, or text that does not parse, read with the current culture, leaves 0
            // and so gives false.
            float.TryParse(value?.ToString(), out number);
            // Positive gives true, zero gives false and negative gives null.
            return ConverterHelper.Result<float?>(number, i => (bool?) (i > 0 == true ? true : i == 0 ? false : (bool?) null), targetType, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterHelper.Result(value, (bool i) => (bool?) !i, targetType, parameter);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
