/*
 * Edits the player settings held in one SettingsModel and shows them as a sortable list of items.
 * Each item reads and writes SavedValues through its getter and setter lambdas at the moment they
 * run. The model comes from JSON in the application settings and is written back only by
 * SaveSettingsCommand; import, revert, reset and restore change it in memory. Because the items
 * hold no values of their own, every replacement or reset of SavedValues is followed by
 * RefreshValues. RefreshValues makes each item announce its value again and pushes the top-most
 * flag and the opacity to DynamicProperties for the windows.
 */
using VideoSegmentPlayer.Assets;
using VideoSegmentPlayer.PropertyTypes.Assets;
using VideoSegmentPlayer.Utilities;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Input;
using VideoSegmentPlayer.PropertyTypes;

namespace VideoSegmentPlayer.ViewModels;

using System;
using Annotations;

using System.Runtime.CompilerServices;

public class SettingsViewModel : INotifyPropertyChanged
{
    private RelayCommand _ExportCommand;

    private RelayCommand _ImportCommand;

    private RelayCommand _RevertCommand;

    private RelayCommand _ResetToDefaultCommand;

    private RelayCommand _RestoreSettingsCommand;

    private RelayCommand _SaveSettingsCommand;
        
    private RelayCommand<object> _SortCommand;

    /// <summary>
    /// The default view of Properties is shared with controls bound to that collection, so sorting
    /// it here reorders what they show.
    /// </summary>
    private readonly ICollectionView _collectionView;
        
    /// <summary>
    /// The SettingsModel that was in use before the last import. It is non-null only between a
    /// successful import and Revert, and while it is set RevertCommand is enabled.
    /// </summary>
    private SettingsModel _backedUpSavedValues;

    private readonly MinMaxValidator<int> _OpacityValidator = new MinMaxValidator<int>(100, 20);

    private readonly MinMaxValidator<int> _ModifierValidator = new MinMaxValidator<int>(600, 1);

    private readonly MinMaxValidator<int> _MaxFilesValidator = new MinMaxValidator<int>(20, 1);

    public SettingsViewModel()
    {
        var savedProperties = VideoSegmentPlayer.Properties.Settings.Default.SavedProperties;

        // An empty stored string means nothing was ever saved. A null result from deserialization
        // is caught by the check below.
        this.SavedValues = string.IsNullOrEmpty(savedProperties)
            ? new SettingsModel()
            : JsonStringSerializer.DeSerializeFromString<SettingsModel>(savedProperties);
        if (null == this.SavedValues)
        {
            this.SavedValues = new SettingsModel();
        }

        this.Properties = new ObservableCollection<ItemBase>
        {
            new DoubleBehaviorItem(
                "Seconds w no Modifiers",
                SettingsType.Timing,
                () => this.SavedValues.SecondsNoModifiers,
                i => this.SavedValues.SecondsNoModifiers = i,
                "000.0")
            {
                MinValue = 0.1, MaxValue = 600d
            },
            new DoubleBehaviorItem(
                "Seconds w Alt Modifiers",
                SettingsType.Timing,
                () => this.SavedValues.SecondsWithAltModifiers,
                i => this.SavedValues.SecondsWithAltModifiers = i,
                "000.0")
            {
                MinValue = 0.1, MaxValue = 600d
            },
            new DoubleBehaviorItem(  
                "Seconds w Cntl Modifiers",
                SettingsType.Timing,
                () => this.SavedValues.SecondsWithCntlModifier,
                i => this.SavedValues.SecondsWithCntlModifier = i,
                "000.0")
            {
                MinValue = 0.1, MaxValue = 600d
            },
            new DoubleBehaviorItem(  
                "Seconds w Cntl+Alt Modifiers",
                SettingsType.Timing, 
                () => this.SavedValues.SecondsWithCntlAltModifier,
                i => this.SavedValues.SecondsWithCntlAltModifier = i,
                "000.0")
            {
                MinValue = 0.1, MaxValue = 600d
            },
            new IntItem(
                "Max Number Recent Files",
                SettingsType.FileActions,
                () => this.SavedValues.MaximumNumberOrRecentFiles,
                i => this.SavedValues.MaximumNumberOrRecentFiles = i,
                this._MaxFilesValidator),
            new BoolYesNoItem(
                "Automatically Play File",
                SettingsType.FileActions,
                () => this.SavedValues.AutoPlayFile, 
                i => this.SavedValues.AutoPlayFile = i),
            new BoolYesNoItem(
                "Automatically Open Last File",
                SettingsType.FileActions,
                () => this.SavedValues.AutoOpenLastFile,
                i => this.SavedValues.AutoOpenLastFile = i),
            new BoolYesNoItem(
                "Keep Widows Top Most",
                SettingsType.Ui,
                () => this.SavedValues.IsTopMost,
                i =>
                {
                    this.SavedValues.IsTopMost = i;
                    // Also pushed to DynamicProperties so the windows change at once, not only
                    // after a save or a restart.
                    DynamicProperties.Instance.IsTopMost = i;
                }),
            new IntItem(
                "Window Opacity (percent)",
                SettingsType.Ui,
                () => this.SavedValues.WindowOpacity,
                i =>
                {
                    this.SavedValues.WindowOpacity = i;
                    // Stored as a percentage but given to the windows as a fraction: 80 becomes
                    // 0.8.
                    DynamicProperties.Instance.WindowOpacity = i / 100d;
                },
                this._OpacityValidator),
        };
        // The windows show the saved values from the start, not DynamicProperties' defaults.
        this.RefreshValues();
        this._collectionView = CollectionViewSource.GetDefaultView(this.Properties);
        // Sorts by the first entry, Name, so the list starts out in name order.
        this.SortCommand.Execute(this.SettingsClassProperties[0]);
    }

    public ObservableCollection<ItemBase> Properties { get; }

    internal SettingsModel SavedValues { get; set; }

    /// <summary>
    /// A new array is built on each read. SortCommand finds the parameter in it by value, so index
    /// 0 means Name and index 1 means Type.
    /// </summary>
    public string[] SettingsClassProperties => new[] {"Name", "Type"};
        
    public ICommand ExportCommand => this._ExportCommand ??= new RelayCommand(
        () =>
        {
            const string dialogFilter = "Compact Audio Player Settings File (*.caps)|*.caps";
            const string saveTitle = "Enter folder location and name to export Compact Audio Player Settings";
            const string textBoxMask = "Settings String in JSON format: {0}";

            // Exports the values held in memory, including edits and imports that have not been
            // saved.
            JsonStringSerializer.ExportToFile(
                this.SavedValues,
                dialogFilter,
                saveTitle,
                textBoxMask);
        });

    public ICommand ImportCommand => this._ImportCommand ??= new RelayCommand(
        () =>
        {
            const string dialogFilter = "Compact Audio Player Settings File (*.caps)|*.caps";
            const string saveTitle = "Select file to import that contains the Compact Audio Player Settings";
            const string textBoxMask = "Settings String in JSON format: {0}";

            var settings = JsonStringSerializer.ImportFromFile<SettingsModel>(
                dialogFilter,
                saveTitle,
                    textBoxMask);

            // A null import leaves SavedValues and any earlier backup untouched.
            if (settings == null)
            {
                System.Windows.Forms.MessageBox.Show(
                    "No data found on import. Could be data was of differnt format...Aborting",
                    "Settings Import");
            }
            else
            {
                // Only the object reference is kept. A second import before Revert replaces this
                // backup with the first imported values.
                this._backedUpSavedValues = this.SavedValues;
                this.SavedValues = settings;
                this.RefreshValues();
                                        
                System.Windows.Forms.MessageBox.Show(
                "Settings have been updated with imported values from file. " + Environment.NewLine +
                "Those values will not be saved as the default until explicited saved. " + Environment.NewLine +
                "Can revert to original values with Revert command",
                 "Settings Import");
                // Re-evaluates Revert's CanExecute now that a backup exists.
                Utilities.Utilities.RaiseCanExecuteChanged(this.RevertCommand);
            }
        });

    public ICommand RevertCommand => this._RevertCommand ??= new RelayCommand(
        () =>
        {
            // Item getters read SavedValues when called, so the restored object is used without
            // rebinding once each item announces its Value.
            this.SavedValues = this._backedUpSavedValues;
            this.RefreshValues();
            // Cleared after restoring, so Revert becomes disabled and cannot apply the same backup
            // twice.
            this._backedUpSavedValues = null;
            Utilities.Utilities.RaiseCanExecuteChanged(this.RevertCommand);
        },
        () => this._backedUpSavedValues != null);

    public ICommand ResetToDefaultCommand => this._ResetToDefaultCommand ??= new RelayCommand(
        () =>
        {
            // Changes the current object in place. An import backup is a different object, so it
            // survives and Revert still returns to it.
            this.SavedValues.Reset();
            this.RefreshValues();
        });

    public ICommand RestoreSettingsCommand => this._RestoreSettingsCommand ??= new RelayCommand(
        () =>
        {
            var savedProperties = VideoSegmentPlayer.Properties.Settings.Default.SavedProperties;
            // Reloads the last saved settings and discards unsaved edits. Empty or unreadable
            // stored text falls back to a new SettingsModel, as in the constructor.
            this.SavedValues = JsonStringSerializer.DeSerializeFromString<SettingsModel>(savedProperties) ?? new SettingsModel();
            // The backup is not cleared here, so Revert still returns to the values from before
            // the last import.
            this.RefreshValues();
        });

    public ICommand SaveSettingsCommand => this._SaveSettingsCommand ??= new RelayCommand(
        () =>
        {
            var savedProperties = JsonStringSerializer.SerializedToString(this.SavedValues);

            // Only this command writes SavedProperties. Until it runs, edits, imports and resets
            // last only for the current session.
            VideoSegmentPlayer.Properties.Settings.Default.SavedProperties = savedProperties;

            VideoSegmentPlayer.Properties.Settings.Default.Save();

        });

    /// <summary>
    /// After SavedValues changes behind the items, each item announces its Value again and the
    /// windows get the top-most and opacity values.
    /// </summary>
    private void RefreshValues()
    {
        foreach (var item in this.Properties) item.RefreshValue();
        DynamicProperties.Instance.IsTopMost = this.SavedValues.IsTopMost;
        // Converts percent to a fraction, as the opacity item's setter does: 45 gives 0.45.
        DynamicProperties.Instance.WindowOpacity = this.SavedValues.WindowOpacity / 100d;
    }

    public ICommand SortCommand => this._SortCommand ??= new RelayCommand<object>(
        str =>
        {
            // Cleared first so sort orders never stack. A parameter that is neither Name nor Type
            // matches no case and leaves the list unsorted, and a null parameter throws at
            // ToString.
            this._collectionView.SortDescriptions.Clear();
            switch (Array.IndexOf(this.SettingsClassProperties, str.ToString()))
            {
                case 0:
                    this._collectionView.SortDescriptions.Add(
                    new SortDescription("Name", ListSortDirection.Ascending));
                    break;
                case 1:
                    this._collectionView.SortDescriptions.Add(
                    new SortDescription("Type", ListSortDirection.Ascending));
                    break;
            }
        });

    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
