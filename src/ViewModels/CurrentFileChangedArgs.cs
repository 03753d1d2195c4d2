/*
 * Event data carrying the previous and new current file entries; either may be null, since
 * MainWindow's handler checks both.
 */
namespace VideoSegmentPlayer.ViewModels
{
    public class CurrentFileChangedArgs
    {
        public CurrentFileChangedArgs(FileEntryViewModel oldValue, FileEntryViewModel newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public FileEntryViewModel OldValue { get; }
        public FileEntryViewModel NewValue { get; }
    }
}
