/*
 * Extension methods that format times and dates as short display text.
 */
using System;

namespace VideoSegmentPlayer.Utilities
{
    public static class Extensions
    {
        /// <summary>
        /// Whole minutes and seconds, so 75.4 s gives "01:15".
        /// </summary>
        public static string ToMinutesSeconds(this TimeSpan timeSpan)
        {
            // Minutes come from TotalMinutes, so 3725 s gives "62:05" rather than wrapping at an
            // hour.
            return $"{(int)timeSpan.TotalMinutes:00}:{timeSpan.Seconds:00}";
        }

        public static string ToShortDateTime(this DateTime dateTime)
        {
            // The current culture's short date and short time, joined by a space.
            return dateTime.ToShortDateString() + " " + dateTime.ToShortTimeString();
        }
    }
}
