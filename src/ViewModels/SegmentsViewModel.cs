/*
 * Shows the current file's segments and keeps them in step with that file's own Segments list:
 * every add or remove is applied to both collections. On each CurrentFileChangedEvent it clears
 * its list and loads the new file's segments, adding a placeholder when there are none. It then
 * marks the first segment as playing and hands it to SegmentControl. PlaySegment moves the ">"
 * marker and the selection together, and MainViewModel uses it to step between segments.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Input;
using VideoSegmentPlayer.Annotations;
using VideoSegmentPlayer.Assets;
using VideoSegmentPlayer.Utilities;

namespace VideoSegmentPlayer.ViewModels
{
    public class SegmentsViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<SegmentViewModel> SegmentList { get; } = new ObservableCollection<SegmentViewModel>();
        private string _FileName;
        readonly MainViewModel _parent;

        public SegmentsViewModel(MainViewModel parent)
        {
            _parent = parent;
            // Needs parent.Files to exist already, which MainViewModel's field initializer
            // ensures.
            _parent.Files.CurrentFileChangedEvent += CurrentFileChangedEvent;
            _collectionView = CollectionViewSource.GetDefaultView(SegmentList);
            // The view is assigned just above, because the sort reads it. Index 0 is "Name".
            SortCommand.Execute(SegmentClassProperties[0]);
        }

        private void CurrentFileChangedEvent(object sender, CurrentFileChangedArgs e)
        {
            // When the new value is null, the list is cleared but _CurrentFile keeps the previous
            // entry.
            if (e.OldValue != null)
            {
                SegmentList.Clear();
            }
            if(e.NewValue != null)
            {
                // The placeholder goes into the file's own list, so opening an empty file gives it
                // a segment.
                if (e.NewValue.Segments.Count == 0) e.NewValue.Segments.Add(new SegmentViewModel() { NewSegment = true });
                e.NewValue.Segments.ForEach(SegmentList.Add);
                // Clears markers left over from the last time these same segment objects were
                // shown.
                SegmentList.ToList().ForEach(i => i.IsSegmentPlaying = String.Empty);
                SelectedSegment = e.NewValue.Segments.FirstOrDefault();
                _parent.SegmentControl.SelectedSegment = SelectedSegment;
                // The placeholder above means the new file always has at least one segment.
                Debug.Assert(SelectedSegment != null, "CurrentFileChangedEvent");
                SelectedSegment.IsSegmentPlaying = ">";
                FileName = e.NewValue.FileName;
                // Set last; Add and Remove edit this entry's Segments list.
                _CurrentFile = e.NewValue;
            }
        }

        public string FileName
        {
            get => _FileName;
            set
            {
                _FileName = value;
                OnPropertyChanged();
            }
        }

        public string[] SegmentClassProperties => new[] { "Name", "Segment Start", "Segment End" };
        public event PropertyChangedEventHandler PropertyChanged;

        SegmentViewModel _SelectedSegment;
        /// <summary>
        /// Re-queries the Remove and SelectSegment commands, since both depend on the selection.
        /// </summary>
        public SegmentViewModel SelectedSegment
        {
            get => _SelectedSegment;
            set
            {
                _SelectedSegment = value;
                OnPropertyChanged();
                RemoveCommand?.RaiseCanExecuteChanged<object>();
                SelectSegmentCommand?.RaiseCanExecuteChanged<string>();
            }
        }


        public bool CloseWindow
        {
            get => _CloseWindow;
            set
            {
                _CloseWindow = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CloseWindow)));
            }
        }

        readonly ICollectionView _collectionView;
        bool _CloseWindow;

        RelayCommand _AddCommand;

        /// <summary>
        /// Enabled once a file has been loaded. The new segment goes into both lists and becomes
        /// the selection.
        /// </summary>
        public ICommand AddCommand =>
            _AddCommand ?? (_AddCommand = new RelayCommand(() =>
            {
                var newSegment = new SegmentViewModel() { NewSegment = true };
                SegmentList.Add(newSegment);
                _CurrentFile.Segments.Add(newSegment);
                SelectedSegment = newSegment;
            }, () => _CurrentFile != null));

        RelayCommand<object> _RemoveCommand;
        /// <summary>
        /// A segment parameter removes that segment. The string "RemoveAll" empties both lists and
        /// then adds one fresh placeholder, so the file keeps a segment. Anything else removes the
        /// selection. The command is enabled only while something is selected.
        /// </summary>
        public ICommand RemoveCommand =>
            _RemoveCommand ??
                (_RemoveCommand = new RelayCommand<object>(
                    i => {
                        if (i is SegmentViewModel segmentViewModel)
                        {
                            SegmentList.Remove(segmentViewModel);
                            _CurrentFile.Segments.Remove(segmentViewModel);
                        }
                        else if(i?.ToString() == "RemoveAll")
                        {
                            SegmentList.Clear();
                            _CurrentFile.Segments.Clear();
                            // Called directly, so AddCommand's can-execute check is not consulted.
                            AddCommand.Execute(null);
                        }
                        else if (SelectedSegment != null)
                        {
                            // The file's list first, since leaving the shown list can clear the
                            // selection.
                            _CurrentFile.Segments.Remove(SelectedSegment);
                            SegmentList.Remove(SelectedSegment);
                        }
                        RemoveCommand?.RaiseCanExecuteChanged<object>();
                    },
                    condition => _SelectedSegment != null));

        RelayCommand<string> _SortCommand;
        public ICommand SortCommand =>
            _SortCommand ??
                (_SortCommand = new RelayCommand<string>(
                    str =>
                    {
                        _collectionView.SortDescriptions.Clear();
                        // Positions 0 to 2 map to Name, SegmentStart and SegmentEnd; an unknown
                        // label leaves the view unsorted.
                        switch (Array.IndexOf(SegmentClassProperties, str.ToString()))
                        {
                            case 0: _collectionView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending)); break;
                            case 1: _collectionView.SortDescriptions.Add(new SortDescription("SegmentStart", ListSortDirection.Ascending)); break;
                            case 2: _collectionView.SortDescriptions.Add(new SortDescription("SegmentEnd", ListSortDirection.Ascending)); break;
                        }
                    }));
        private FileEntryViewModel _CurrentFile;

        RelayCommand<string> _SelectSegmentCommand;

        public ICommand SelectSegmentCommand =>
            _SelectSegmentCommand ??
                (_SelectSegmentCommand = new RelayCommand<string>(
                    str =>
                    {
                        PlaySegment(SelectedSegment);
                    },
                    s => SelectedSegment != null && SelectedSegment != _parent.SegmentControl.SelectedSegment));

        /// <summary>
        /// The first segment with the same name wins, so duplicate names resolve to the earliest
        /// one. A null argument throws inside the lambda.
        /// </summary>
        private int FindMatchNameIndex(SegmentViewModel segmentViewModel)
        {
            var findMatch = SegmentList.FirstOrDefault(i => i.Name == segmentViewModel.Name);
            if (findMatch == null) return -1;

            return SegmentList.IndexOf(findMatch);
        }

        /// <summary>
        /// Marks the given segment and hands it to the control and the selection.
        /// </summary>
        internal void PlaySegment(SegmentViewModel segment)
        {
            // The control must already hold a segment, or this throws. Clearing the old marker
            // before setting the new one means replaying the same segment leaves it marked ">".
            _parent.SegmentControl.SelectedSegment.IsSegmentPlaying = String.Empty;
            segment.IsSegmentPlaying = ">";
            _parent.SegmentControl.SelectedSegment = segment;
            SelectedSegment = segment;
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
