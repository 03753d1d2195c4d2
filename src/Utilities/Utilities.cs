using System;
using System.Globalization;
using System.Windows.Input;

namespace VideoSegmentPlayer.Utilities
{
    public static class Utilities
    {
        /// <summary>
        /// NaN gives an empty text, so a time not yet known shows nothing.
        /// </summary>
        public static string ToMinutesSecondsFromSeconds(double seconds)
        {
            return double.IsNaN(seconds) ? string.Empty : TimeSpan.FromSeconds(seconds).ToMinutesSeconds();
        }

        public static string ToShortDateTime(DateTime? dateTime, string textWhenNull)
        {
            return dateTime?.ToShortDateTime() ?? textWhenNull;
        }

        /// <summary>
        /// Reads a number such as a menu item's Tag: "90" gives 90, and null or other text gives
        /// NaN.
        /// </summary>
        public static double ToDouble(this object value)
        {
            return double.TryParse(value?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var result)
                ? result : double.NaN;
        }

        public static void RaiseCanExecuteChanged(this ICommand command)
        {
            (command as RelayCommand)?.RaiseCanExecuteChanged();
        }

        public static void RaiseCanExecuteChanged<T>(this ICommand command)
        {
            (command as RelayCommand<T>)?.RaiseCanExecuteChanged();
        }
    }
}
