/*
 * Keeps ItemBase's default check, so Value passes every bool straight to the setter and announces
 * it.
 */
using System;
using VideoSegmentPlayer.PropertyTypes.Assets;

namespace VideoSegmentPlayer.PropertyTypes
{
    /// <summary>
    /// A yes-or-no setting.
    /// </summary>
    public class BoolYesNoItem : ItemBase<bool>
    {
        public BoolYesNoItem(string name, SettingsType type, Func<bool> getter, Action<bool> setter)
            : base(name, type, getter, setter)
        {
        }
    }
}
