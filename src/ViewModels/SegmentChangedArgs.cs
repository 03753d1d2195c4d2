/*
 * Immutable event data for a segment change: the play position, the segment's start and end in
 * seconds, three extent values, and whether the segment is playing. All values are set once in the
 * constructor and can only be read after that. MainWindow uses IsSegmentPlaying with the start and
 * end to limit playback to the segment, or to the whole track otherwise. ToString puts every value
 * except IsSegmentPlaying on one line.
 */
using VideoSegmentPlayer.Utilities;

namespace VideoSegmentPlayer.ViewModels
{
    public class SegmentChangedArgs
    {
        public SegmentChangedArgs(double playPosition, double segmentStartSeconds, double segmentEndSeconds, double leftExtentSeconds, double centerExtentSeconds,
            double rightExtentSeconds, bool isSegmentPlaying)
        {
            PlayPosition = playPosition;
            SegmentStartSeconds = segmentStartSeconds;
            SegmentEndSeconds = segmentEndSeconds;
            LeftExtentSeconds = leftExtentSeconds;
            CenterExtentSeconds = centerExtentSeconds;
            RightExtentSeconds = rightExtentSeconds;
            IsSegmentPlaying = isSegmentPlaying;
        }

        public double PlayPosition { get; }
        public double SegmentStartSeconds { get; }
        public double SegmentEndSeconds { get; }
        public double LeftExtentSeconds { get; }
        public double CenterExtentSeconds { get; }
        public double RightExtentSeconds { get; }
        public bool IsSegmentPlaying { get; }

        public override string ToString()
        {
            return $"Segment Changed--Play Position {PlayPosition}, Segment Start {SegmentStartSeconds}, Segment End {SegmentEndSeconds}, Left Extent {LeftExtentSeconds}, Center Extent {CenterExtentSeconds}, Right Extent {RightExtentSeconds}";
        }
    }
}
