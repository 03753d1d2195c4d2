namespace VideoSegmentPlayer.ViewModels
{
    /// <summary>
    /// The order matches FilesViewModel.ListViewModels, since MoveCommand uses the value as an
    /// index into it.
    /// </summary>
    public enum FileListViewModelIdentifier { Active, Recent, Archived }
}
