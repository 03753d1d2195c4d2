using System;
using VideoSegmentPlayer.PropertyTypes.Assets;

namespace VideoSegmentPlayer.PropertyTypes
{
    /// <summary>
    /// Format is the number format the view shows Value in, such as "000.0".
    /// </summary>
    public class DoubleBehaviorItem : ItemBase<double>
    {
        public DoubleBehaviorItem(string name, SettingsType type, Func<double> getter, Action<double> setter, string format)
            : base(name, type, getter, setter)
        {
            Format = format;
        }

        public string Format { get; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }

        protected override bool IsValid(double value)
        {
            return value >= MinValue && value <= MaxValue;
        }
    }
}
