/*
 * Checks that a value lies within an inclusive range through IComparable<T>. Bounds given the
 * other way round let no value pass.
 */
using System;

namespace VideoSegmentPlayer.PropertyTypes.Assets
{
    /// <summary>
    /// Takes the maximum first. Both bounds are allowed.
    /// </summary>
    public class MinMaxValidator<T> where T : IComparable<T>
    {
        readonly T _maximum;
        readonly T _minimum;

        public MinMaxValidator(T maximum, T minimum)
        {
            _maximum = maximum;
            _minimum = minimum;
        }

        public bool IsValid(T value)
        {
            // With (100, 20), 20 and 100 pass and 5 fails.
            return value.CompareTo(_minimum) >= 0 && value.CompareTo(_maximum) <= 0;
        }
    }
}
