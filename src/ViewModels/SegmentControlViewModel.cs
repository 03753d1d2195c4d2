using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VideoSegmentPlayer.Annotations;

namespace VideoSegmentPlayer.ViewModels
{
    /// <summary>
    /// The segment control under the player: the start and end sliders of the selected segment, the
    /// buttons that move its sides, and whether only the segment plays. It keeps
    /// 0 &lt;= start &lt;= end &lt;= TotalSeconds and raises SegmentChangedEvent on every change.
    /// </summary>
    public class SegmentControlViewModel : INotifyPropertyChanged
    {
        SegmentViewModel _SelectedSegment;
        double _TotalSeconds;
        bool _IsSegmentPlaying;

        public SegmentControlViewModel(MainViewModel parent)
        {
        }

        public Func<double> GetCurrentPlayPosition { get; set; }

        public SegmentViewModel SelectedSegment
        {
            get => _SelectedSegment;
            set
            {
                _SelectedSegment = value;
                OnPropertyChanged();
                OnSegmentChanged();
            }
        }

        public double TotalSeconds
        {
            get => _TotalSeconds;
            set
            {
                _TotalSeconds = value;
                OnPropertyChanged();
                OnSegmentChanged();
            }
        }

        public bool IsSegmentPlaying
        {
            get => _IsSegmentPlaying;
            set
            {
                _IsSegmentPlaying = value;
                OnPropertyChanged();
                OnSegmentChanged();
            }
        }

        public double SegmentStartSeconds
        {
            get => _SelectedSegment?.SegmentStart.TotalSeconds ?? 0;
            set => SetSegment(Math.Clamp(value, 0, SegmentEndSeconds), SegmentEndSeconds);
        }

        public double SegmentEndSeconds
        {
            get => _SelectedSegment?.SegmentEnd.TotalSeconds ?? 0;
            set => SetSegment(SegmentStartSeconds, Math.Clamp(value, SegmentStartSeconds, Math.Max(TotalSeconds, SegmentStartSeconds)));
        }

        /// <summary>
        /// Moves the start, the end or both by seconds; negative moves back. Both sides move only
        /// as far as both can go, so the segment keeps its length.
        /// </summary>
        internal void MoveSegment(double seconds, bool moveStart, bool moveEnd)
        {
            if (moveStart && moveEnd)
            {
                seconds = Math.Max(-SegmentStartSeconds, Math.Min(seconds, TotalSeconds - SegmentEndSeconds));
                SetSegment(SegmentStartSeconds + seconds, SegmentEndSeconds + seconds);
            }
            else if (moveStart) SegmentStartSeconds += seconds;
            else if (moveEnd) SegmentEndSeconds += seconds;
        }

        void SetSegment(double startSeconds, double endSeconds)
        {
            if (_SelectedSegment == null) return;
            _SelectedSegment.SegmentStart = TimeSpan.FromSeconds(startSeconds);
            _SelectedSegment.SegmentEnd = TimeSpan.FromSeconds(endSeconds);
            OnSegmentChanged();
        }

        void OnSegmentChanged()
        {
            OnPropertyChanged(nameof(SegmentStartSeconds));
            OnPropertyChanged(nameof(SegmentEndSeconds));
            var start = SegmentStartSeconds;
            var end = SegmentEndSeconds;
            SegmentChangedEvent?.Invoke(this, new SegmentChangedArgs(GetCurrentPlayPosition?.Invoke() ?? 0, start, end,
                start, end - start, TotalSeconds - end, IsSegmentPlaying));
        }

        public event EventHandler<SegmentChangedArgs> SegmentChangedEvent;

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
