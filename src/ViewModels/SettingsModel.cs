using System;
using System.Windows.Input;

namespace VideoSegmentPlayer.ViewModels
{
    /// <summary>
    /// Serializable settings. The seconds are the play position steps for each set of the
    /// Control and Alt modifiers; WindowOpacity is in percent.
    /// </summary>
    [Serializable]
    public class SettingsModel
    {
        public SettingsModel()
        {
            Reset();
        }

        public double SecondsNoModifiers { get; set; }
        public double SecondsWithAltModifiers { get; set; }
        public double SecondsWithCntlModifier { get; set; }
        public double SecondsWithCntlAltModifier { get; set; }
        public int MaximumNumberOrRecentFiles { get; set; }
        public int WindowOpacity { get; set; }
        public bool AutoPlayFile { get; set; }
        public bool AutoOpenLastFile { get; set; }
        public bool IsTopMost { get; set; }

        public void Reset()
        {
            SecondsNoModifiers = 10;
            SecondsWithAltModifiers = 5;
            SecondsWithCntlModifier = 30;
            SecondsWithCntlAltModifier = 60;
            MaximumNumberOrRecentFiles = 10;
            WindowOpacity = 80;
            AutoPlayFile = false;
            AutoOpenLastFile = true;
            IsTopMost = true;
        }

        /// <summary>
        /// Only Control and Alt choose the seconds; other keys, such as Shift, change nothing.
        /// </summary>
        public double TranslateModifierKeyToSeconds(ModifierKeys modifierKeys)
        {
            switch (modifierKeys & (ModifierKeys.Control | ModifierKeys.Alt))
            {
                case ModifierKeys.Alt: return SecondsWithAltModifiers;
                case ModifierKeys.Control: return SecondsWithCntlModifier;
                case ModifierKeys.Control | ModifierKeys.Alt: return SecondsWithCntlAltModifier;
                default: return SecondsNoModifiers;
            }
        }
    }
}
