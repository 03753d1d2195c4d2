/*
 * Root view model that owns the file lists, the settings, the segment list and the segment
 * control, and links them through the files' CurrentFileChangedEvent. Files and Settings come from
 * field initializers. Segments and SegmentControl are created in the constructor because both take
 * this parent. Navigation methods return whether a move happened: file moves go to FilesViewModel,
 * and segment moves go through SegmentsViewModel.PlaySegment with wraparound. RepeatTrack also
 * notifies its tooltip, whose wording depends on whether a segment is playing.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.ComponentModel;
using VideoSegmentPlayer.Annotations;
using VideoSegmentPlayer.Assets;
using VideoSegmentPlayer.Utilities;

namespace VideoSegmentPlayer.ViewModels
{
    public class MainViewModel : INotifyPropertyChanged
    {
        public FilesViewModel Files { get; } = new FilesViewModel();
        public SettingsViewModel Settings { get; } = new SettingsViewModel();

        public MainViewModel()
        {

            Segments = new SegmentsViewModel(this);
            SegmentControl = new SegmentControlViewModel(this);

            // Subscribed after SegmentsViewModel's constructor subscribed, so that handler runs
            // first. By the time this one runs, an empty file has already received its placeholder
            // segment.
            Files.CurrentFileChangedEvent += CurrentFileChangedEvent;


        }

        /// <summary>
        /// Without a current file the control keeps its segment; a file with no segments gets one
        /// new placeholder so a segment is always selected.
        /// </summary>
        private void CurrentFileChangedEvent(object sender, CurrentFileChangedArgs e)
        {
            if (Files.CurrentFileEntry == null) return;
            var segmentViewModel = Files.CurrentFileEntry.Segments.FirstOrDefault();
            if (segmentViewModel == null)
            {
                segmentViewModel = new SegmentViewModel() { NewSegment = true };
                Files.CurrentFileEntry.Segments.Add(segmentViewModel);
            }
            SegmentControl.SelectedSegment = segmentViewModel;
        }

        internal bool NextFile()
        {
            return Files.NextFileInActiveList();
        }

        internal bool NextSegment()
        {
            // IndexOf matches by reference. It uses SegmentList's insertion order, not the sorted
            // view, so stepping follows the order segments were added.
            var idx = Segments.SegmentList.IndexOf(Segments.SelectedSegment);
            // Wraps around from the last segment to the first; a missing selection (-1) returns
            // false.
            if( idx > -1)
            {
                Segments.PlaySegment(Segments.SegmentList[(idx + 1) % Segments.SegmentList.Count]);
            }
            return (idx > -1);
        }

        internal bool PreviousFile()
        {
            return Files.PreviousFileInActiveList();
        }

        /// <summary>
        /// A missing selection returns false without moving.
        /// </summary>
        internal bool PreviousSegment()
        {
            var idx = Segments.SegmentList.IndexOf(Segments.SelectedSegment);
            if (idx > -1)
            {
                // Adding Count before the modulo keeps it non-negative: the first segment moves to
                // the last.
                Segments.PlaySegment(Segments.SegmentList[(idx - 1 + Segments.SegmentList.Count) % Segments.SegmentList.Count]);
            }
            return (idx > -1);
        }

        bool _RepeatTrack;

        /// <summary>
        /// The tooltip is computed, so it is notified here alongside RepeatTrack.
        /// </summary>
        public bool RepeatTrack 
        {
            get => _RepeatTrack;
            set
            {
                _RepeatTrack = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(RepeatTrackButtonToolTip));
            }
        }

        /// <summary>
        /// The text is computed on each read, but it is only announced when RepeatTrack changes.
        /// </summary>
        public string RepeatTrackButtonToolTip => SegmentControl.IsSegmentPlaying ?
            _RepeatTrack ?
                $"The current video will repeat when video segment finishes,{Environment.NewLine}Click toggle button to stop repeat when video segment is finished" :
                $"The current video will stop when video segment finishes,{Environment.NewLine}Click toggle button to stop repeat when video segment finishes" :
            _RepeatTrack ? $"The current video will repeat when video finishes,{Environment.NewLine}Click toggle button to stop repeat when video is finished" :
                $"The current video will stop when video finishes,{Environment.NewLine}Click toggle button to stop repeat when video finishes";

        public SegmentControlViewModel SegmentControl { get; }
        public SegmentsViewModel Segments { get; }
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
