/*
 * Manages one titled list of file entries, exposed as an ObservableCollection with a sortable
 * default collection view. Entries are kept one per FilePath: InsertFileEntry removes any match
 * before adding, and every lookup compares paths rather than object identity. Commands let the
 * view add the parent's current file, move the selection into another of the parent's lists, play,
 * remove, clear and sort. Can-execute updates are raised by hand after selection or list changes.
 * A handler on the parent's CurrentFileChangedEvent copies the last-played time into this list's
 * own entry for the file that was left.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using VideoSegmentPlayer.Annotations;
using VideoSegmentPlayer.Assets;
using VideoSegmentPlayer.Utilities;

namespace VideoSegmentPlayer.ViewModels
{
    public class FilesListViewModel : INotifyPropertyChanged
    {
        FileEntryViewModel _SelectedFile;
        readonly FilesViewModel _parent;
        readonly string _propertySettingsName;
        /// <summary>
        /// The shared default view of FileList. Sorting changes only this view, so the indexes used
        /// by Next, Previous and LimitListSize follow FileList's insertion order, not the displayed
        /// order.
        /// </summary>
        readonly ICollectionView _collectionView;
        /// <summary>
        /// Starts with an empty list.
        /// </summary>
        internal FilesListViewModel(FileListViewModelIdentifier listIdentifier, string titleText, FilesViewModel parent, bool allowDrop = false) : 
            this(null, listIdentifier, titleText, parent, allowDrop) { } 
        /// <summary>
        /// A null models sequence gives an empty list, and null view models are skipped.
        /// </summary>
        private FilesListViewModel(IEnumerable<FileEntryModel> models, FileListViewModelIdentifier listIdentifier, string titleText, FilesViewModel parent, bool allowDrop = false) 
        {
            _parent = parent;
            ListIdentifier = listIdentifier;
            AllowDrop = allowDrop;
            FileCollectionTitleText = titleText;
            FileList = new ObservableCollection<FileEntryViewModel>();
            IEnumerable<FileEntryViewModel> insertFileEntries = models != null ?
                models.Select(i => FileEntryViewModel.GetViewModel(i)) : new List<FileEntryViewModel>();
            insertFileEntries.Where(i => i != null).ToList().ForEach(FileList.Add);
            _parent.CurrentFileChangedEvent += CurrentFileChangedEvent;
            // The view must be assigned before the sort on the next line, which reads
            // _collectionView.
            _collectionView = CollectionViewSource.GetDefaultView(FileList);
            // Index 0 of FileEntryClassProperties is "Name", so every list starts sorted by file
            // name.
            SortCommand.Execute(FileEntryClassProperties[0]);
        }

        /// <summary>
        /// e.OldValue is the entry just left. This list's entry for the same path may be a
        /// different object, so it takes the last-played time through Update.
        /// </summary>
        private void CurrentFileChangedEvent(object sender, CurrentFileChangedArgs e)
        {
            if (e.OldValue != null)
            {
                var currentFileEntry = FileList.FirstOrDefault(i => i.FilePath == e.OldValue.FilePath);
                currentFileEntry?.Update(e.OldValue);
            }
            AddCurrentFileCommand.RaiseCanExecuteChanged();
        }
        RelayCommand _AddCurrentFileCommand;
        /// <summary>
        /// Enabled only while there is a current file and this list has no entry with its path.
        /// </summary>
        public ICommand AddCurrentFileCommand =>
            _AddCurrentFileCommand ??
                (_AddCurrentFileCommand = new RelayCommand(() =>
                { if (_parent.CurrentFileEntry != null) InsertFileEntry(_parent.CurrentFileEntry); },
                    () => _parent.CurrentFileEntry != null && FindMatchPath(_parent.CurrentFileEntry) == null));

        RelayCommand<FileListViewModelIdentifier> _MoveCommand;
        /// <summary>
        /// The identifier is cast to int and used as an index into the parent's ListViewModels, so
        /// identifier values must match list positions. The entry is inserted into the target list
        /// before it is removed here.
        /// </summary>
        public ICommand MoveCommand =>
            _MoveCommand ??
                (_MoveCommand = new RelayCommand<FileListViewModelIdentifier>(
                    value => {
                        var listIdx = (int)value;
                        _parent.ListViewModels[listIdx].InsertFileEntry(SelectedFile);
                        FileList.Remove(SelectedFile);
                    },
                    value => SelectedFile != null && !ListIdentifier.Equals(value)));

        RelayCommand _PlayFileCommand;
        /// <summary>
        /// CloseWindow is set true and then false in the same call, so a view watching it sees two
        /// notifications. Enabled only when the selection's path differs from the current file's.
        /// </summary>
        public ICommand PlayFileCommand =>
            _PlayFileCommand ??
                (_PlayFileCommand = new RelayCommand(() =>
                {
                    if(_SelectedFile != null)
                    {
                        _parent.CurrentFileEntry = SelectedFile;
                        CloseWindow = true;
                    }
                    RemoveCommand.RaiseCanExecuteChanged<object>();
                    CloseWindow = false;
                }, () => SelectedFile != null && SelectedFile.FilePath != _parent.CurrentFileEntry?.FilePath));

        RelayCommand<object> _RemoveCommand;
        /// <summary>
        /// With an entry as parameter, the entry with the same path is removed without calling
        /// RemoveAction. With no parameter, the selection is passed to RemoveAction first and then
        /// removed. Either way the command is enabled only while something is selected.
        /// </summary>
        public ICommand RemoveCommand =>
            _RemoveCommand ??
                (_RemoveCommand = new RelayCommand<object>(
                    value => {
                        if (value is FileEntryViewModel fileEntryViewModel)
                        {
                            var removeEntry = FileList.FirstOrDefault(j => fileEntryViewModel.FilePath == j.FilePath);
                            FileList.Remove(removeEntry);
                        }
                        else if (_SelectedFile != null)
                        {
                            RemoveAction?.Invoke(_SelectedFile);
                            FileList.Remove(_SelectedFile);
                        }
                        RemoveCommand?.RaiseCanExecuteChanged<object>();
                    },
                    condition => _SelectedFile != null));

        RelayCommand _RemoveAllCommand;
        /// <summary>
        /// RemoveAction is not called for the cleared entries.
        /// </summary>
        public ICommand RemoveAllCommand =>
            _RemoveAllCommand ?? (_RemoveAllCommand = new RelayCommand(() =>
            {
                FileList.Clear();
            }));

        RelayCommand<string> _SortCommand;
        /// <summary>
        /// The label's position in FileEntryClassProperties picks the sort property. An unknown
        /// label leaves the view unsorted, because the descriptions are cleared first.
        /// </summary>
        public ICommand SortCommand =>
            _SortCommand ??
                (_SortCommand = new RelayCommand<string>(
                    str =>
                    {
                        _collectionView.SortDescriptions.Clear();
                        switch (Array.IndexOf(FileEntryClassProperties, str.ToString()))
                        {
                            case 0: _collectionView.SortDescriptions.Add(new SortDescription("FileName", ListSortDirection.Ascending)); break;
                            case 1: _collectionView.SortDescriptions.Add(new SortDescription("LastPlayedDateTime", ListSortDirection.Ascending)); break;
                        }
                    }));

        /// <summary>
        /// A null entry is ignored. The default index of -1 means append.
        /// </summary>
        internal void InsertFileEntry(FileEntryViewModel currentEntry, int index = -1)
        {
            if (currentEntry == null) return;
            // Any entry for the same file is dropped first, so the list keeps one entry per path.
            FileList.Remove(FindMatchPath(currentEntry));
            // With an index currentEntry is inserted there; without one it is appended.
            if (index != -1) FileList.Insert(index, currentEntry); else FileList.Add(currentEntry);
            // Membership changed, so both commands that compare against this list are re-queried.
            AddCurrentFileCommand?.RaiseCanExecuteChanged();
            PlayFileCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Keeps the first maxCountFileEntries entries in insertion order, not view order. For
        /// example, with 7 entries and a limit of 5, positions 5 and 6 are removed. A limit of 0
        /// empties the list, and a negative limit makes RemoveAt throw.
        /// </summary>
        internal void LimitListSize(int maxCountFileEntries)
        {
            while(FileList.Count > maxCountFileEntries) FileList.RemoveAt(maxCountFileEntries);
        }

        internal FileEntryViewModel MostRecentFileEntry()
        {
            // Entries with a null FileName are skipped, and the entry with the latest
            // LastPlayedDateTime is picked.
            return FileList.Where(i => i.FileName != null).MaxBy(i => i.LastPlayedDateTime);
        }

        /// <summary>
        /// Wraps around: with 4 entries, index 3 moves to (3 + 1) % 4 = 0. When the path is not in
        /// the list, the input comes back with IsValid false.
        /// </summary>
        internal (FileEntryViewModel FileEntry, bool IsValid) Next(FileEntryViewModel fileEntryViewModel)
        {
            var idx = FindMatchPathIndex(fileEntryViewModel);
            var nextFileEntryViewModel = idx > -1 ? FileList[(idx + 1) % FileList.Count] : fileEntryViewModel;
            return (nextFileEntryViewModel, idx > -1);
        }

        /// <summary>
        /// Adding Count keeps the index non-negative: with 4 entries, index 0 moves to (0 - 1 + 4)
        /// % 4 = 3.
        /// </summary>
        internal (FileEntryViewModel FileEntry, bool IsValid) Previous(FileEntryViewModel fileEntryViewModel)
        {
            var idx = FindMatchPathIndex(fileEntryViewModel);
            var nextFileEntryViewModel = idx > -1 ? FileList[(idx - 1 + FileList.Count) % FileList.Count] : fileEntryViewModel;
            return (nextFileEntryViewModel, idx > -1);
        }

        /// <summary>
        /// Puts the given object in place of the entry with the same path, at the same position.
        /// Returns false when the path is absent, and true at once when that entry is already this
        /// object.
        /// </summary>
        internal bool ReplaceCopy(FileEntryViewModel fileEntryViewModel)
        {
            var findMatch = FindMatchPath(fileEntryViewModel);
            if (findMatch == null) return false;
            if (findMatch == fileEntryViewModel) return true;
            var currentIdx = FileList.IndexOf(findMatch);
            FileList.RemoveAt(currentIdx);
            FileList.Insert(currentIdx, fileEntryViewModel);
            return true;
        }

        internal FileListModel GetModel()
        {
            // Entries with a null FilePath are left out of the model.
            return new FileListModel()
            {
                Identifier = ListIdentifier,
                TitleText = FileCollectionTitleText,
                AllowDrop = AllowDrop,
                Entries = FileList.Where(i => i.FilePath != null).Select(i => i.GetModel()).ToArray()
            };
        }

        internal static FilesListViewModel GetViewModel(FileListModel model, FilesViewModel parent)
        {
            // The private constructor also subscribes to the parent's event and applies the
            // default name sort.
            return new FilesListViewModel(model.Entries, model.Identifier, model.TitleText, parent, model.AllowDrop);
        }

        /// <summary>
        /// The position of the entry with the same path in FileList, or -1 when there is none or
        /// the input is null.
        /// </summary>
        private int FindMatchPathIndex(FileEntryViewModel fileEntryViewModel)
        {
            var findMatch = FindMatchPath(fileEntryViewModel);
            if (findMatch == null) return -1;
            
            return FileList.IndexOf(findMatch); 
        }

        /// <summary>
        /// A null entry, such as no current file, matches nothing.
        /// </summary>
        private FileEntryViewModel FindMatchPath(FileEntryViewModel fileEntryViewModel)
        {
            return fileEntryViewModel == null ? null : FileList.FirstOrDefault(i => i.FilePath == fileEntryViewModel.FilePath);
        }

        public bool AllowDrop { get; }
        public ObservableCollection<FileEntryViewModel> FileList { get; }
        /// <summary>
        /// A new array on each read. Its labels are the strings SortCommand expects, at positions 0
        /// and 1.
        /// </summary>
        public string[] FileEntryClassProperties => new[] { "Name", "Last Date Played" };
        public FileListViewModelIdentifier ListIdentifier { get; }
        /// <summary>
        /// Called only by RemoveCommand's selection path, before the entry leaves the list.
        /// </summary>
        public Action<FileEntryViewModel> RemoveAction { get; set; }

        public string FileCollectionTitleText { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        bool _CloseWindow;
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public bool CloseWindow { get => _CloseWindow; set { _CloseWindow = value; OnPropertyChanged(); } }
        /// <summary>
        /// Raises no PropertyChanged; it only re-queries the Remove and Play commands.
        /// </summary>
        public FileEntryViewModel SelectedFile
        {
            get => _SelectedFile;
            set
            {
                _SelectedFile = value;
                RemoveCommand.RaiseCanExecuteChanged<object>();
                PlayFileCommand.RaiseCanExecuteChanged();
            }
        }
        public override string ToString()
        {
            return $"FilesListViewModel: \"{FileCollectionTitleText}\", Count: {FileList.Count}";
        }
    }
}
