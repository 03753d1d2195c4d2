/*
 * Player states; the control uses Playing, Paused and NotSpecified.
 */
namespace VideoSegmentPlayer.Assets
{
  public enum MediaPlayerStatusEnum { Playing, Paused, Unloaded, NotSpecified }
}
