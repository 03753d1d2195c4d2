/*
 * Keeps three file lists, Active, Recent and Archived, in ListViewModels in that index order,
 * along with the entry that is currently playing. The lists are loaded from JSON in the
 * application settings at construction and written back by Save. Export and import move the same
 * array of list models through a file, and Revert can undo an import once. Opening a file,
 * stepping through the Active list and dropping a missing file all go through the CurrentFileEntry
 * setter. That setter records the entry in Recent, updates copies in the other lists and raises
 * CurrentFileChangedEvent.
 */
using VideoSegmentPlayer.Annotations;
using VideoSegmentPlayer.Assets;
using VideoSegmentPlayer.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Input;

namespace VideoSegmentPlayer.ViewModels
{
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Windows;

    public class FilesViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Only NextListCommand uses this position. SelectListCommand and Revert change
        /// SelectedFileList without updating it, so cycling continues from this counter rather than
        /// from the list on screen.
        /// </summary>
        private int _CurrentFileListIndex;

        private FileEntryViewModel _CurrentFileEntry;
        
        private RelayCommand _ExportCommand;

        private RelayCommand _ImportCommand;

        private RelayCommand _NextListCommand;
        
        private RelayCommand _OpenFileCommand;

        private RelayCommand _RevertCommand;

        private FilesListViewModel _SelectedFileList;

        /// <summary>
        /// Holds the list objects that were present before an import, so Revert can put them back.
        /// It is null when there is nothing to revert, and that is what disables RevertCommand.
        /// </summary>
        private List<FilesListViewModel> _backedUpListViewModels;

        private RelayCommand<object> _SelectListCommand;

        public FilesViewModel()
        {
            // SavedFileInformation holds the JSON written by Save. If the result is not exactly
            // three lists, SetListViewModels builds three empty default lists instead, because
            // ListViewModels is still null at this point.
            var models = JsonStringSerializer.DeSerializeFromString<FileListModel[]>(
                Properties.Settings.Default.SavedFileInformation);

            this.SetListViewModels(models);

            // The titles are read once here, and the property has no setter, so later imports
            // leave this array as it is.
            this.FileCollectionTitleText =
                this.ListViewModels.Select(i => i.FileCollectionTitleText).ToArray();
        }
        
        public ObservableCollection<FilesListViewModel> ListViewModels { get; private set; }

        /// <summary>
        /// These index accessors depend on the Active, Recent, Archived order used for the default
        /// lists. Imported lists keep the order of the model array.
        /// </summary>
        public FilesListViewModel ActiveFilesList => this.ListViewModels[0];

        public FilesListViewModel ArchiveFilesList => this.ListViewModels[2];

        public FilesListViewModel RecentFilesList => this.ListViewModels[1];

        public string[] FileCollectionTitleText { get; }
        
        public FileEntryViewModel CurrentFileEntry
        {
            get
            {
                return this._CurrentFileEntry;
            }
            set
            {
                // Entries are compared by path, not by object. Assigning another entry for the
                // same file, or null when the entry is already null, changes nothing and raises no
                // event.
                if (this._CurrentFileEntry?.FilePath != value?.FilePath)
                {
                    // Created before any field changes, so the arguments still carry the old
                    // entry, which is lost once the field is overwritten.
                    var changeArg = new CurrentFileChangedArgs(this._CurrentFileEntry, value);

                    // A missing file is never made current. The user may remove it from every
                    // list, and the current entry becomes null through this setter, so the change
                    // is announced.
                    if (value != null && !File.Exists(value.FilePath))
                    {
                        if (MessageBox.Show(
                            "The path associated with this file cannot be found. Remove from files?",
                            "File Path Not Found",
                            MessageBoxButton.YesNo)
                            == MessageBoxResult.Yes)
                        {
                            this.ListViewModels.ToList()
                                .ForEach(i => i.RemoveCommand.Execute(value));
                        }

                        // If there was a current entry, this recursive call announces the change
                        // to none. If there was none, both paths are null and nothing happens.
                        this.CurrentFileEntry = null;
                    }
                    else
                    {
                        this._CurrentFileEntry = value;

                        this.OnPropertyChanged();

                        // Recent is the only list that gains the entry. The other lists are only
                        // handed the entry through ReplaceCopy below.
                        this.RecentFilesList.InsertFileEntry(changeArg.NewValue, 0);

                        this
                            .ListViewModels
                            .Where(i => i.ListIdentifier != FileListViewModelIdentifier.Recent)
                            .ToList()
                            .ForEach(i => i.ReplaceCopy(changeArg.NewValue));

                        // Raised last, after the field, Recent and the other lists are updated, so
                        // handlers see the new state.
                        this.CurrentFileChangedEvent?.Invoke(this, changeArg);
                    }
                }
            }
        }
        
        public FilesListViewModel SelectedFileList
        {
            get => this._SelectedFileList;
            set
            {
                if (this._SelectedFileList != value)
                {
                    this._SelectedFileList = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Exports the model of every list in collection order, which is the same array shape that
        /// the constructor and Import read.
        /// </summary>
        public ICommand ExportCommand => this._ExportCommand ??= new RelayCommand(
            () =>
            {
                var models = this.ListViewModels
                    .Select(i => i.GetModel())
                    .ToArray();

                const string dialogFilter = "Compact Audio Player Audio File Information (*.capf)|*.capf";
                const string saveTitle = "Select file to export audio file information";
                const string textBoxMask = "Audio file information in JSON format: {0}";

                JsonStringSerializer.ExportToFile(
                    models,
                    dialogFilter,
                    saveTitle,
                    textBoxMask);
            });

        public ICommand ImportCommand => this._ImportCommand ??= new RelayCommand(
            () =>
            {
                // The new List copies references to the current list objects. On success
                // SetListViewModels assigns a new collection instead of emptying this one, so the
                // backup keeps the old lists.
                this._backedUpListViewModels = new List<FilesListViewModel>(this.ListViewModels);

                const string dialogFilter = "Compact Audio Player Audio File Information (*.capf)|*.capf";
                const string saveTitle = "Enter name and location of audio file information to import";
                const string textBoxMask = "Audio file information in JSON format: {0}";

                var models = JsonStringSerializer.ImportFromFile<FileListModel[]>(
                    dialogFilter,
                    saveTitle,
                    textBoxMask);

                var success = this.SetListViewModels(models);

                if (!success)
                {
                    System.Windows.Forms.MessageBox.Show(
                        "No data found on import. Could be data was of differnt format...Aborting",
                        "Settings Import");
                    // On failure the lists are left unchanged, so the backup is dropped and Revert
                    // stays disabled.
                    this._backedUpListViewModels = null;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(
                    "Audio file information has been updated with imported information from file. " + Environment.NewLine +
                    "Can revert to original values with Revert command",
                     "Settings Import");
                    // Re-evaluates Revert's CanExecute now that a backup exists.
                    Utilities.Utilities.RaiseCanExecuteChanged(RevertCommand);
                }
            });

        public ICommand RevertCommand => this._RevertCommand ??= new RelayCommand(
            () =>
            {
                // The current collection object is emptied and refilled instead of being replaced,
                // so anything bound to it sees the change through its own collection events.
                this.ListViewModels.Clear();
                this._backedUpListViewModels.ForEach(i => this.ListViewModels.Add(i));
                this._backedUpListViewModels = null;

                // The restored list with the selected identifier is shown, as SetListViewModels does.
                var selectedFileList = this.SelectedFileList?.ListIdentifier ?? FileListViewModelIdentifier.Active;
                this.SelectedFileList = this.ListViewModels.First(i => i.ListIdentifier == selectedFileList);

                // The backup is now null, so this disables Revert until the next successful
                // import.
                Utilities.Utilities.RaiseCanExecuteChanged(RevertCommand);
            },
            () => this._backedUpListViewModels != null);

        public ICommand NextListCommand => this._NextListCommand ??= new RelayCommand(
            () =>
            {
                // With three lists the index runs 0, 1, 2, then reaches 3 and wraps back to 0.
                this._CurrentFileListIndex++;
                if (this._CurrentFileListIndex >= this.ListViewModels.Count)
                    this._CurrentFileListIndex = 0;
                this.SelectedFileList = this.ListViewModels[this._CurrentFileListIndex];
            });

        public ICommand OpenFileCommand => this._OpenFileCommand ??= new RelayCommand(
            () =>
            {
                var currentFilePath = this.CurrentFileEntry?.FilePath;

                var ofd = new OpenFileDialog
                {
                    Filter = "MP4 Vedeo Files (*.mp4)|*.mp4"
                };

                if (!string.IsNullOrWhiteSpace(currentFilePath))
                    ofd.FileName = currentFilePath;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // The setter puts this entry at index 0 of Recent.
                    this.CurrentFileEntry = this.FindOrCreateFileEntry(ofd.FileName);
                }
            });

        public ICommand SelectListCommand => this._SelectListCommand ??= new RelayCommand<object>(
            str =>
            {
                // The parameter is matched against the list titles. A value that matches no title
                // sets SelectedFileList to null, and a null parameter throws at ToString.
                this.SelectedFileList = this.ListViewModels.FirstOrDefault(
                    i => i.FileCollectionTitleText == str.ToString());
            });

        /// <summary>
        /// The entry that a list already holds for the path, so its segments, rotation and position
        /// stay; a new entry only for a file that no list holds.
        /// </summary>
        internal FileEntryViewModel FindOrCreateFileEntry(string filePath)
        {
            // Lists are searched in collection order and the first match wins. Paths are compared
            // with exact, case-sensitive string equality, so a differently cased path produces a
            // new entry.
            return this.ListViewModels.SelectMany(i => i.FileList).FirstOrDefault(i => i.FilePath == filePath)
                ?? new FileEntryViewModel(filePath, true);
        }

        internal FileEntryViewModel LastFilePlayed()
        {
           // Picks the Recent entry with the latest LastPlayedDateTime. An empty Recent list gives
           // null.
           var entry = this.RecentFilesList.FileList.MaxBy(i => i.LastPlayedDateTime);
           return entry;
         }

        internal bool NextFileInActiveList(FileEntryViewModel fileEntryViewModel = null)
        {
            // With no argument, the step starts from the current entry. A valid result still
            // passes through the CurrentFileEntry setter, which can refuse a missing file, so the
            // return value reports only the lookup in the Active list.
            var result = this.ActiveFilesList.Next(fileEntryViewModel ?? this.CurrentFileEntry);
            if (result.IsValid)
                this.CurrentFileEntry = result.FileEntry;

            return result.IsValid;
        }

        internal bool PreviousFileInActiveList(FileEntryViewModel fileEntryViewModel = null)
        {
            // Works like NextFileInActiveList but uses the Active list's Previous step.
            var result = this.ActiveFilesList.Previous(fileEntryViewModel ?? this.CurrentFileEntry);
            if (result.IsValid)
                this.CurrentFileEntry = result.FileEntry;

            return result.IsValid;
        }

        internal void Save(int maxCountRecentEntries)
        {
            // Recent is trimmed first, so only entries within the limit are written to the
            // settings.
            this.RecentFilesList.LimitListSize(maxCountRecentEntries);

            var models = this.ListViewModels.
                Select(i => i.GetModel()).
                ToArray();

            var json = JsonStringSerializer.SerializedToString(models);

            System.Diagnostics.Debug.Print($"{this.FileCollectionTitleText} JSON Saved String {json}");

            Properties.Settings.Default.SavedFileInformation = json;

            // Persists the store so the constructor can read the lists again at the next start.
            Properties.Settings.Default.Save();
        }

        public event EventHandler<CurrentFileChangedArgs> CurrentFileChangedEvent;

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool SetListViewModels(FileListModel[] models)
        {
            // The identifier is remembered because the list objects may be replaced below. The
            // list with the same identifier is selected again afterwards, or Active when nothing
            // was selected.
            var selectedFileList = this.SelectedFileList?.ListIdentifier ?? FileListViewModelIdentifier.Active;

            var returnValue = false;

            // A null models array leaves fileModels null, so the count test below fails.
            var fileModels = models?.Select(i => FilesListViewModel.GetViewModel(i, this));

            // Exactly three lists are accepted. Any other count keeps the existing lists, or
            // builds the defaults when there are none yet, and returns false.
            if (fileModels?.Count() == 3)
            {
                this.ListViewModels = new ObservableCollection<FilesListViewModel>(fileModels);
                this.OnPropertyChanged(nameof(this.ListViewModels));
                returnValue = true;
            }
            else if (this.ListViewModels == null)
            {
                this.ListViewModels = new ObservableCollection<FilesListViewModel>
                {
                    new FilesListViewModel(FileListViewModelIdentifier.Active, "Active Files", this, true),
                    new FilesListViewModel(FileListViewModelIdentifier.Recent, "Recent Files", this, false),
                    new FilesListViewModel(FileListViewModelIdentifier.Archived, "Archived Files", this, true),
                };
            }

            // Set on every call because the Active list may be a new object. An entry removed from
            // Active is inserted into Archived at position -1. ArchiveFilesList is read when the
            // action runs, so it targets whichever list is at index 2 at that moment.
            this.ActiveFilesList.RemoveAction = entry => this.ArchiveFilesList.InsertFileEntry(entry, -1);

            // First throws if no list carries the remembered identifier.
            this.SelectedFileList = this.ListViewModels.First(i => i.ListIdentifier == selectedFileList);

            return returnValue;
        }
    }
}
