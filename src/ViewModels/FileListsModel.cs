/*
 * Serializable containers for saved file lists. Each list holds an identifier, a settings name, a
 * title, whether drops are allowed, and its file entries. ToString reports the title and the entry
 * count.
 */
using System;
using System.Runtime.CompilerServices;

using VideoSegmentPlayer.Utilities;

namespace VideoSegmentPlayer.ViewModels
{
    [Serializable]
    class FileListsModel
    {
        public FileListModel[] Entries;
    }

    [Serializable]
    class FileListModel
    {
        public FileListViewModelIdentifier Identifier;
        public string PropertySettingsName;
        public string TitleText;
        public bool AllowDrop;
        public FileEntryModel[] Entries;

        public override string ToString()
        {
            return $"FileListModel: \"{TitleText}\", Count: {Entries.Length}";
        }
    }
}
