/*
 * Turns a bound collection into whether it holds at least one element, passing that test to
 * ConverterHelper.Result with the target type and parameter. Converting back always returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoSegmentPlayer.Assets.Converters
{
    public sealed class IsCollectionNotEmptyConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any() stops at the first element, so the rest of the sequence is not enumerated.
            return ConverterHelper.Result<IEnumerable<object>>(value, collection => collection.Any(), targetType, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
