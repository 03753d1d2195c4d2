using System;
using System.Windows;

namespace VideoSegmentPlayer.Assets.Converters
{
    /// <summary>
    /// Gives a converter's bool? in the binding's target type: Visible or Collapsed for a
    /// Visibility, the bool? itself otherwise.
    /// </summary>
    internal static class ConverterHelper
    {
        /// <summary>
        /// A value that is not a T gives UnsetValue, so the binding falls back.
        /// </summary>
        public static object Result<T>(object value, Func<T, bool?> func, Type targetType, object parameter)
        {
            return value is T typedValue ? Result(func(typedValue), targetType) : DependencyProperty.UnsetValue;
        }

        public static object Result(bool value, Type targetType, object parameter)
        {
            return Result(value, targetType);
        }

        /// <summary>
        /// Applies the func to the converter parameter, taken as a T.
        /// </summary>
        public static object ResultWithParameterValue<T>(Func<T, bool?> func, Type targetType, object parameter)
        {
            return Result(parameter, func, targetType, parameter);
        }

        static object Result(bool? value, Type targetType)
        {
            if (targetType == typeof(Visibility)) return value == true ? Visibility.Visible : Visibility.Collapsed;
            return value;
        }
    }
}
