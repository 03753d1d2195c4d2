/*
 * An integer setting whose Value setter writes only what its MinMaxValidator accepts; a refused
 * value leaves the setting unchanged.
 */
using System;
using VideoSegmentPlayer.PropertyTypes.Assets;

namespace VideoSegmentPlayer.PropertyTypes
{
    public class IntItem : ItemBase<int>
    {
        readonly MinMaxValidator<int> _validator;

        public IntItem(string name, SettingsType type, Func<int> getter, Action<int> setter, MinMaxValidator<int> validator)
            : base(name, type, getter, setter)
        {
            _validator = validator;
        }

        protected override bool IsValid(int value)
        {
            // With a validator built as (100, 20), 5 is refused and 100 accepted.
            return _validator.IsValid(value);
        }
    }
}
