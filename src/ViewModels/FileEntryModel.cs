/*
 * A serializable record of one video file. It holds the path, an optional last-played time, a
 * resume position in whole seconds, the file's named segments, and a rotation value that defaults
 * to 0.
 */
using System;
using System.Runtime.CompilerServices;

using VideoSegmentPlayer.Utilities;

namespace VideoSegmentPlayer.ViewModels
{
    [Serializable]
    public class FileEntryModel
    {
        public string FilePath;
        public DateTime? LastPlayedDateTime;
        public int LastPositionSeconds;
        public SegmentModel[] Segments;
        public double VideoRotation = 0.0;

        [Serializable]
        public class SegmentModel
        {
            public string Name;
            public TimeSpan SegmentEnd;
            public TimeSpan SegmentStart;
        }
    }

}
