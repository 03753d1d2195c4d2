using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoSegmentPlayer.Assets.Converters
{
  internal class ColumnWidthConverter : MarkupExtension, IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The value must be a boxed double.
      var width = (double)value;

      // The number becomes a star weight, so 2.0 gives "2*".
      var gridLength = new GridLength(width, GridUnitType.Star);
      return gridLength;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return (double)((GridLength)value).Value;
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return this;
    }
  }
}
