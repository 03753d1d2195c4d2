/*
 * Code-behind for the file lists window, which can be moved by dragging with the left button.
 * Files dropped on the list are added as new entries, and tooltips are built on demand from an
 * entry's name and last-played time. The window closes itself when the selected list's CloseWindow
 * flag turns true. That binding is made after InitializeComponent and removed on Closed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using VideoSegmentPlayer.Utilities;
using VideoSegmentPlayer.ViewModels;

namespace VideoSegmentPlayer.Windows
{
    /// <summary>
    /// Interaction logic for FilesWindow.xaml
    /// </summary>
    public partial class FilesWindow : Window
    {
        public FilesWindow()
        {
            InitializeComponent();
            // PlayFileCommand pulses the selected list's CloseWindow to ask this window to close.
            SetBinding(CloseWindowProperty, "SelectedFileList.CloseWindow");
            // Clearing the binding on close detaches the window from the list view model, so later
            // changes to CloseWindow no longer reach a closed window.
            Closed += (sender, e) => BindingOperations.ClearBinding(this, CloseWindowProperty);
        }

        public static readonly DependencyProperty CloseWindowProperty = DependencyProperty.Register(
            "CloseWindow", typeof(bool), typeof(FilesWindow), new PropertyMetadata(false, CloseWindowChangedCallback));

        /// <summary>
        /// Closes once the command that pulsed CloseWindow has finished; closing lets go of the
        /// lists.
        /// </summary>
        private static void CloseWindowChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A change back to false is ignored, so the list can reset the flag without effect.
            if ((bool)e.NewValue) d.Dispatcher.BeginInvoke(new Action(((FilesWindow)d).Close));
        }

        private void ButtonApplicationIconContextMenu_Click(object sender, RoutedEventArgs e)
        {
            MainContextMenu.IsOpen = true;
            // The menu is given the window's DataContext directly, so its bindings resolve against
            // the same view model as the window.
            MainContextMenu.DataContext = DataContext;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonShutdown_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void ListBox_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // FileDrop data is an array of full paths to the dropped items.
                var filePathArray = (string[])e.Data.GetData(DataFormats.FileDrop);

                // ItemsSource, bound to the selected list's FileList, is an IList<FileEntryViewModel>.
                // Only lists that take drops (not Recent) allow them.
                IList<FileEntryViewModel> fileEntryList = (IList<FileEntryViewModel>)FilesListBox.ItemsSource;

                if(filePathArray != null)
                {
                    foreach(var filePath in filePathArray)
                    {
                        // Each path becomes a new entry with false as its second argument. Paths
                        // are not checked against existing entries, so dropping the same file
                        // twice adds it twice.
                        fileEntryList.Add(new FileEntryViewModel(filePath, false));                        
                    }
                }
            }
        }

        private void ListBoxItem_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            ListBoxItem listBoxItem = (ListBoxItem)sender;

            FileEntryViewModel fileEntryViewModel = (FileEntryViewModel)listBoxItem.DataContext;

            // The text is rebuilt each time the tooltip opens, so it shows the current last-played
            // time. "Not Played" is passed as the fallback text.
            listBoxItem.ToolTip = "FileName = " + fileEntryViewModel.FileName + "\r\n" +
                                  "Last Played = " + Utilities.Utilities.ToShortDateTime(fileEntryViewModel.LastPlayedDateTime, "Not Played");
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, hence the check.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
    }
}
