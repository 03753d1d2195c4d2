using System.Configuration;

namespace VideoSegmentPlayer.Properties
{
    /// <summary>
    /// The user's application settings: the settings list and the file lists, each as JSON text.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SavedProperties
        {
            get => (string)this[nameof(SavedProperties)];
            set => this[nameof(SavedProperties)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SavedFileInformation
        {
            get => (string)this[nameof(SavedFileInformation)];
            set => this[nameof(SavedFileInformation)] = value;
        }
    }
}
