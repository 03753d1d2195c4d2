/*
 * The three groups a setting in the settings list is filed under.
 */
namespace VideoSegmentPlayer.PropertyTypes.Assets
{
    public enum SettingsType { Timing, FileActions, Ui }
}
