/*
 * Kinds of event the media player control reports in its status arguments.
 */
namespace VideoSegmentPlayer.Assets
{
  public enum MediaPlayerEventEnum { TrackEnded, Error, StatusChanged, PlaybackStarted }
}
