/*
 * Checks how SegmentControlViewModel moves and clamps the sides of the selected segment on a 100 s
 * video, and what it reports through SegmentChangedEvent.
 */
using System;
using VideoSegmentPlayer.ViewModels;
using Xunit;

namespace VideoSegmentPlayer.Tests
{
    public class SegmentControlTests
    {
        static SegmentControlViewModel Control(double start, double end, out SegmentViewModel segment)
        {
            segment = new SegmentViewModel { SegmentStart = TimeSpan.FromSeconds(start), SegmentEnd = TimeSpan.FromSeconds(end) };
            // The constructor ignores its parent, so null is enough. The play position is fixed at
            // 42 so the event's PlayPosition can be checked.
            return new SegmentControlViewModel(null) { TotalSeconds = 100, SelectedSegment = segment, GetCurrentPlayPosition = () => 42 };
        }

        [Fact]
        public void MovingTheEndsRaisesTheExtents()
        {
            var control = Control(10, 30, out var segment);
            SegmentChangedArgs args = null;
            control.SegmentChangedEvent += (sender, e) => args = e;

            // Start goes 10 + 5 = 15, within [0, 30]; end then goes 30 - 8 = 22, within [15, 100].
            // The last event comes from IsSegmentPlaying.
            control.MoveSegment(5, true, false);
            control.MoveSegment(-8, false, true);
            control.IsSegmentPlaying = true;

            Assert.Equal(TimeSpan.FromSeconds(15), segment.SegmentStart);
            Assert.Equal(TimeSpan.FromSeconds(22), segment.SegmentEnd);
            // Extents are the start 15, the length 22 - 15 = 7 and the rest 100 - 22 = 78.
            Assert.Equal((42d, 15d, 22d, 15d, 7d, 78d, true), (args.PlayPosition, args.SegmentStartSeconds, args.SegmentEndSeconds,
                args.LeftExtentSeconds, args.CenterExtentSeconds, args.RightExtentSeconds, args.IsSegmentPlaying));
        }

        [Fact]
        public void EachSideStopsAtItsBounds()
        {
            var control = Control(10, 30, out _);

            // Start 10 - 60 clamps to 0, and end 30 + 90 then clamps to 100.
            control.MoveSegment(-60, true, false);
            Assert.Equal(0, control.SegmentStartSeconds);
            control.MoveSegment(90, false, true);
            Assert.Equal(100, control.SegmentEndSeconds);
            // Start 120 clamps to the end, 100; end 50 then clamps up to that start, 100.
            control.SegmentStartSeconds = 120;
            Assert.Equal(100, control.SegmentStartSeconds);
            control.SegmentEndSeconds = 50;
            Assert.Equal(100, control.SegmentEndSeconds);
        }

        [Fact]
        public void BothSidesMoveOnlyAsFarAsBothCanGoAndKeepTheLength()
        {
            var control = Control(60, 90, out _);

            // The step becomes max(-60, min(30, 100 - 90)) = 10, giving 70 to 100. Then -100
            // becomes max(-70, min(-100, 0)) = -70, giving 0 to 30.
            control.MoveSegment(30, true, true);
            Assert.Equal((70d, 100d), (control.SegmentStartSeconds, control.SegmentEndSeconds));
            control.MoveSegment(-100, true, true);
            Assert.Equal((0d, 30d), (control.SegmentStartSeconds, control.SegmentEndSeconds));
        }
    }
}
