using System;

namespace VideoSegmentPlayer.Assets
{
  /// <summary>
  /// What MediaPlayerControl reports: its status, the event behind it, the seconds the stopwatch
  /// has counted and the play position in seconds.
  /// </summary>
  public class MediaPlayerStatusChangedArgs : EventArgs
  {
    public MediaPlayerStatusChangedArgs(MediaPlayerStatusEnum playingStatus, MediaPlayerEventEnum eventType,
      long stopWatchSeconds, double positionSeconds)
    {
      PlayingStatus = playingStatus;
      EventType = eventType;
      StopWatchSeconds = stopWatchSeconds;
      PositionSeconds = positionSeconds;
    }

    public MediaPlayerStatusEnum PlayingStatus { get; }
    public MediaPlayerEventEnum EventType { get; }
    public long StopWatchSeconds { get; }
    public double PositionSeconds { get; }
  }
}
