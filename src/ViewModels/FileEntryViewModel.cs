/*
 * Holds the state of one media file for the view: its path, when it was last played, where
 * playback stopped, the rotation applied to its video and its segments. GetModel and GetViewModel
 * copy these values to and from FileEntryModel, and each segment is rebuilt as a new object of the
 * other type. The Update overloads and EndOfTrackReached refresh the last-played time, and the
 * position overload also stores the position in whole seconds. VideoRotation is the only property
 * here that raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using VideoSegmentPlayer.Annotations;
using VideoSegmentPlayer.Utilities;

namespace VideoSegmentPlayer.ViewModels
{
    [Serializable]
    public class FileEntryViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// A plain List, so adding or removing segments raises no collection notification;
        /// SegmentsViewModel copies these items into its own ObservableCollection and edits both.
        /// </summary>
        public List<SegmentViewModel> Segments { get; private set; } = new List<SegmentViewModel>();

        /// <summary>
        /// Leaves FilePath null; GetViewModel uses this constructor with an object initializer,
        /// which can set the private setters from inside the class.
        /// </summary>
        public FileEntryViewModel()
        {
        }

        /// <summary>
        /// With setLastTimePlayed false, LastPlayedDateTime stays null, so ToString shows no date
        /// for this entry.
        /// </summary>
        public FileEntryViewModel(string filePath, bool setLastTimePlayed = true)
        {
            FilePath = filePath;
            if(setLastTimePlayed) LastPlayedDateTime = DateTime.Now;
        }

        public string FilePath { get; private set; }

        /// <summary>
        /// A null FilePath gives a null FileName, which MostRecentFileEntry in the list view model
        /// filters on.
        /// </summary>
        public string FileName => Path.GetFileNameWithoutExtension(FilePath);

        public DateTime? LastPlayedDateTime { get; private set; }

        /// <summary>
        /// Where the file was left, in whole seconds; SetSource opens it there.
        /// </summary>
        public int LastPositionSeconds { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        double _VideoRotation;
        public double VideoRotation
        {
            get => _VideoRotation;
            set { _VideoRotation = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Only the last-played time changes here; the position stays as it was.
        /// </summary>
        internal void EndOfTrackReached(double secondsTrackLength, long secondsPlayed)
        {
            LastPlayedDateTime = DateTime.Now;
        }

        /// <summary>
        /// A zero or negative length adds nothing, so the title is just the file name without
        /// extension.
        /// </summary>
        public string FileExtendedTitle(TimeSpan totalTime)
        {
            var resultFileName = new StringBuilder(FileName);
            if (totalTime.TotalSeconds > 0) resultFileName.Append(" (" + totalTime.ToMinutesSeconds() + ")");
            return resultFileName.ToString();
        }

        /// <summary>
        /// Copies only the last-played time from another entry for the same file, leaving position,
        /// rotation and segments unchanged.
        /// </summary>
        internal void Update(FileEntryViewModel updateTo)
        {
            LastPlayedDateTime = updateTo.LastPlayedDateTime;
        }

        /// <summary>
        /// The cast truncates toward zero, so 83.9 seconds is stored as 83.
        /// </summary>
        internal void Update(double secondsCurrentPosition)
        {
            LastPlayedDateTime = DateTime.Now;
            LastPositionSeconds = (int)secondsCurrentPosition;
        }

        internal FileEntryModel GetModel()
        {
            // Only name, start and end are carried over; the playing marker and the NewSegment
            // flag are not stored in the model.
            var segments = Segments.Select(i => new FileEntryModel.SegmentModel()
            {
                Name = i.Name,
                SegmentEnd = i.SegmentEnd,
                SegmentStart = i.SegmentStart
            }).ToArray();
            return new FileEntryModel()
            {
                FilePath = FilePath,
                LastPlayedDateTime = LastPlayedDateTime,
                LastPositionSeconds = LastPositionSeconds,
                VideoRotation = VideoRotation,
                Segments = segments
            };
        }

        internal static FileEntryViewModel GetViewModel(FileEntryModel model)
        {
            // Loaded segments get NewSegment false, unlike the placeholders created while a file
            // is open.
            var segments = model.Segments.Select(i => new SegmentViewModel()
            {
                Name = i.Name,
                SegmentEnd = i.SegmentEnd,
                SegmentStart = i.SegmentStart,
                NewSegment = false
            })
            .ToList();
            return new FileEntryViewModel()
            {
                FilePath = model.FilePath,
                LastPlayedDateTime = model.LastPlayedDateTime,
                LastPositionSeconds = model.LastPositionSeconds,
                VideoRotation = model.VideoRotation,
                Segments = segments
            };
        }

        /// <summary>
        /// The file name without extension, plus the last-played date from ToShortDateTime when one
        /// is set.
        /// </summary>
        public override string ToString()
        {
            var resultFileName = new StringBuilder(Path.GetFileNameWithoutExtension(FilePath));
            if (LastPlayedDateTime != null) resultFileName.Append(" (" + LastPlayedDateTime.Value.ToShortDateTime() + ")");
            return resultFileName.ToString();
        }
    }
}
