/*
 * A named time range within a file, with start and end as TimeSpan plus text forms of both for
 * display. Every setter raises PropertyChanged, and the start and end setters also notify their
 * string forms, which are computed from the backing fields by ToMinutesSeconds. IsSegmentPlaying
 * is a string marker that SegmentsViewModel sets to ">" for the playing segment and to empty
 * otherwise.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VideoSegmentPlayer.Annotations;
using VideoSegmentPlayer.Utilities;

namespace VideoSegmentPlayer.ViewModels
{
    [Serializable]
    public class SegmentViewModel : INotifyPropertyChanged
    {
        string _Name;
        public string Name
        {
            get => _Name;
            set { _Name = value; OnPropertyChanged(); }
        }

        string _IsSegmentPlaying;
        public string IsSegmentPlaying
        {
            get => _IsSegmentPlaying;
            set { _IsSegmentPlaying = value; OnPropertyChanged(); }
        }

        TimeSpan _SegmentEnd;
        public TimeSpan SegmentEnd
        {
            get => _SegmentEnd;
            set
            {
                _SegmentEnd = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SegmentEndString));
            }
        }

        TimeSpan _SegmentStart;
        public TimeSpan SegmentStart
        {
            get => _SegmentStart;
            set
            {
                _SegmentStart = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SegmentStartString));
            }
        }

        /// <summary>
        /// True for segments created while a file is open, false for segments loaded from a model.
        /// It raises no notification.
        /// </summary>
        public bool NewSegment { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        public string SegmentStartString => _SegmentStart.ToMinutesSeconds();
        public string SegmentEndString => _SegmentEnd.ToMinutesSeconds();

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
