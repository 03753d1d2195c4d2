/*
 * The main player window wires the view model, the media player control and the segment control
 * together, and turns buttons, keys, drops and tooltips into player or view model calls. When the
 * current file changes, the outgoing file's position is saved and the new file is loaded. When the
 * segment changes, playback is held to the segment's range. Player status events switch between
 * the play and pause buttons and handle track end and start. ModifierKeyAdjustment is handed to
 * the player so that Shift steps through segments, Control+Shift steps through files, and any
 * other modifier combination maps to a number of seconds. Closing the window stores the current
 * position and saves the file lists.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoSegmentPlayer.Assets;
using VideoSegmentPlayer.Assets.MediaElementControl;
using VideoSegmentPlayer.ViewModels;
using static VideoSegmentPlayer.Assets.MediaElementControl.MediaPlayerControl;
using static VideoSegmentPlayer.Utilities.Extensions;
using static VideoSegmentPlayer.Utilities.Utilities;

namespace VideoSegmentPlayer.Windows
{
    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// True only while a track-end event is being handled, so that a file change raised during
        /// that work does not apply the AutoPlayFile setting over the repeat decision.
        /// </summary>
        private bool _EndOfTrackEvent;

        public MainViewModel ViewModel { get; set; } = new MainViewModel();

        public MainWindow()
        {
            InitializeComponent();

            DataContext = ViewModel;

            // The segment control reads the play position from the slider, so this line must come
            // after InitializeComponent, which creates MainSlider.
            ViewModel.SegmentControl.GetCurrentPlayPosition = () => MainSlider.Value;

            ViewModel.SegmentControl.SegmentChangedEvent += SegmentControlOnSegmentChangedEvent;

            // This subscribes to file changes before the auto-open below assigns CurrentFileEntry,
            // so a change raised by that assignment is handled and loads the file into the player.
            InitializeTimingModule();

            MediaElementPlayer.MediaPlayerStatusChangedEvent += MediaPlayerStatusChangedEvent;
            MediaElementPlayer.GetSecondsChangeFunction = ModifierKeyAdjustment;

            if (ViewModel.Settings.SavedValues.AutoOpenLastFile)
                ViewModel.Files.CurrentFileEntry = ViewModel.Files.RecentFilesList.MostRecentFileEntry();

            // Play is only forced when auto-open actually produced a current file; a null result
            // from MostRecentFileEntry skips it.
            if (ViewModel.Settings.SavedValues.AutoOpenLastFile && ViewModel.Files.CurrentFileEntry != null)
                if (ViewModel.Settings.SavedValues.AutoPlayFile)
                    MediaElementPlayer.PlayPause(true);
        }

        public void InitializeTimingModule()
        {
            ViewModel.Files.CurrentFileChangedEvent += CurrentFileChangedEvent;

            // The player starts in the paused state.
            MediaElementPlayer.PlayPause(false);
        }

        private void CurrentFileChangedEvent(object sender, CurrentFileChangedArgs e)
        {
            // The outgoing file's position must be stored before SetSource replaces the media,
            // because afterwards Position would belong to the new file.
            e.OldValue?.Update(MediaElementPlayer.Position.TotalSeconds);

            if (e.NewValue != null)
            {
                MediaElementPlayer.SetSource(e.NewValue.FilePath, e.NewValue.LastPositionSeconds);

                // This is skipped during track-end handling, where RepeatTrack decides between
                // play and pause instead.
                if (!_EndOfTrackEvent) MediaElementPlayer.PlayPause(ViewModel.Settings.SavedValues.AutoPlayFile);
            }
        }

        private void SegmentControlOnSegmentChangedEvent(object sender, SegmentChangedArgs e)
        {
            // When no segment is playing, the extent is 0 to positive infinity, so the whole track
            // plays. For example, a playing segment from 12 to 30 gives SetExtent(true, 12, 30);
            // otherwise the call is SetExtent(false, 0, infinity).
            var leftExtent = e.IsSegmentPlaying ? e.SegmentStartSeconds : 0;
            var rightExtent = e.IsSegmentPlaying ? e.SegmentEndSeconds : double.PositiveInfinity;

            MediaElementPlayer.SetExtent(e.IsSegmentPlaying, leftExtent, rightExtent);
        }

        private void MediaPlayerStatusChangedEvent(object sender, MediaPlayerStatusChangedArgs e)
        {
            switch (e.PlayingStatus)
            {
                // Play stays visible but disabled when nothing is loaded; the Playing case leaves
                // IsEnabled as the earlier state set it.
                case MediaPlayerStatusEnum.Paused:
                    ButtonPlay.Visibility = Visibility.Visible;
                    ButtonPause.Visibility = Visibility.Hidden;
                    ButtonPlay.IsEnabled = true;
                    break;
                case MediaPlayerStatusEnum.Playing:
                    ButtonPlay.Visibility = Visibility.Hidden;
                    ButtonPause.Visibility = Visibility.Visible;
                    break;
                case MediaPlayerStatusEnum.Unloaded:
                    ButtonPlay.Visibility = Visibility.Visible;
                    ButtonPause.Visibility = Visibility.Hidden;
                    ButtonPlay.IsEnabled = false;
                    break;
            }

            switch (e.EventType)
            {
                case MediaPlayerEventEnum.TrackEnded:
                    // The flag is raised around the track-end work so that CurrentFileChangedEvent
                    // holds back auto-play meanwhile, and it is cleared once the repeat call
                    // returns.
                    _EndOfTrackEvent = true;
                    // Record play statistics before the repeat decision restarts or stops
                    // playback, when a file is current.
                    ViewModel.Files.CurrentFileEntry?.EndOfTrackReached(MediaElementPlayer.TimeElapsedSeconds,
                        MediaElementPlayer.StopWatchSeconds);
                    MediaElementPlayer.PlayPause(ViewModel.RepeatTrack); // auto repeat
                    _EndOfTrackEvent = false;
                    break;
                case MediaPlayerEventEnum.PlaybackStarted:
                    // Once playback starts, the track length is passed to the segment control.
                    ViewModel.SegmentControl.TotalSeconds = MediaElementPlayer.TimeTotalSeconds;
                    break;
            }
        }

        void Window_Closing(object sender, CancelEventArgs e)
        {
            // The lists are saved even when no file is current. A current file's final position is
            // stored first, so the saved list includes it.
            ViewModel.Files.CurrentFileEntry?.Update(MediaElementPlayer.TimeElapsedSeconds);
            ViewModel.Files.Save(ViewModel.Settings.SavedValues.MaximumNumberOrRecentFiles);
        }

        private void Window_Drop(object sender, DragEventArgs e)
        {
            // check is the data is of the correct type
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var files = (string[]) e.Data.GetData(DataFormats.FileDrop);

                // Only the first dropped path is used, and it becomes the current file entry.
                if (files != null) ViewModel.Files.CurrentFileEntry = ViewModel.Files.FindOrCreateFileEntry(files[0]);
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys typed into a text box are ignored here, so editing text does not also drive
            // playback.
            if (Keyboard.FocusedElement is TextBox) return;

            // With Alt held the key comes as Key.System and the real key in SystemKey.
            switch (e.Key == Key.System ? e.SystemKey : e.Key)
            {
                // Space, Down and Oem2 each toggle between play and pause.
                case Key.Space:
                case Key.Down:
                case Key.Oem2:
                    MediaElementPlayer.PlayPause();
                    break;
                // Right and OemPeriod step the position forward; Left and OemComma step it back.
                case Key.Right:
                case Key.OemPeriod:
                    MediaElementPlayer.PositionMoveRelative(DirectionEnum.Forward);
                    break;
                case Key.Left:
                case Key.OemComma:
                    MediaElementPlayer.PositionMoveRelative(DirectionEnum.Reverse);
                    break;
                case Key.M: // 'Minimize' the Window
                    WindowState = WindowState.Minimized;
                    break;
            }
        }

        /// <summary>
        /// Modifiers are compared exactly. With Shift alone this jumps to the previous or next
        /// segment, and with Control+Shift alone to the previous or next file; both return NaN
        /// instead of a seconds count, even for NotSpecified, where nothing moves. Any other
        /// combination, such as Shift+Alt, is turned into seconds by the settings.
        /// </summary>
        private double ModifierKeyAdjustment(DirectionEnum direction = DirectionEnum.NotSpecified)
        {
            var modifiers = Keyboard.Modifiers;

            if (modifiers == ModifierKeys.Shift)
            {
                switch (direction)
                {
                    case DirectionEnum.Reverse:
                        ViewModel.PreviousSegment();
                        break;
                    case DirectionEnum.Forward:
                        ViewModel.NextSegment();
                        break;
                }

                return double.NaN;
            }

            if (modifiers == (ModifierKeys.Control | ModifierKeys.Shift))
            {
                switch (direction)
                {
                    case DirectionEnum.Reverse:
                        ViewModel.PreviousFile();
                        break;
                    case DirectionEnum.Forward:
                        ViewModel.NextFile();
                        break;
                }

                return double.NaN;
            }

            return ViewModel.Settings.SavedValues.TranslateModifierKeyToSeconds(modifiers);
        }

        private void ButtonOpenFile_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Files.OpenFileCommand.Execute(null);
        }

        private void ButtonPlay_Click(object sender, RoutedEventArgs e)
        {
            MediaElementPlayer.PlayPause(true);
        }

        private void ButtonPause_Click(object sender, RoutedEventArgs e)
        {
            MediaElementPlayer.PlayPause(false);
        }

        public void ButtonShowFilesLists_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is modal. Its KeyUp goes to this window's handler, so playback shortcuts
            // keep working while it is open.
            var win = new FilesWindow {DataContext = ViewModel.Files, Owner = this};

            win.KeyUp += Window_KeyUp;
            win.ShowDialog();
        }

        /// <summary>
        /// Enum member names are inserted into tooltip text, so renaming a member changes what the
        /// user reads.
        /// </summary>
        private enum ArrowDirection
        {
            forward,
            backward
        }

        private enum LeftOrRight
        {
            left,
            right
        }

        private enum NextOrPrevious
        {
            Next,
            Previous
        }

        /// <summary>
        /// Built each time the tooltip opens, so the first line reflects the modifiers held at that
        /// moment, using the same exact-match branches as ModifierKeyAdjustment. The rest lists
        /// every modifier's effect, taken from the saved settings.
        /// </summary>
        private string GetDeltaPlayPositionToolTip(ArrowDirection direction, NextOrPrevious nextOrPrevious)
        {
            var modifiers = Keyboard.Modifiers;
            string modifierExplain;

            if (modifiers == ModifierKeys.Shift)
                modifierExplain = $"Button press with modifiers: {nextOrPrevious} segment of current video";
            else if (modifiers == (ModifierKeys.Control | ModifierKeys.Shift))
                modifierExplain = $"Button press with modifiers: {nextOrPrevious}  video in Saved File List";
            else
                modifierExplain =
                    $"Button press with modifiers: Move the play position {direction} {ViewModel.Settings.SavedValues.TranslateModifierKeyToSeconds(modifiers)} seconds";

            return $"{modifierExplain} \r\n\r\nKeyboard Modifier Effects:\r\n" +
                   $"→  No Keyboard Modifier: {direction} {ViewModel.Settings.SavedValues.SecondsNoModifiers} seconds\r\n" +
                   $"→  Alt Keyboard Modifier: {direction} {ViewModel.Settings.SavedValues.SecondsWithAltModifiers} seconds\r\n" +
                   $"→  Control Keyboard Modifier: {direction} {ViewModel.Settings.SavedValues.SecondsWithCntlModifier} seconds\r\n" +
                   $"→  Control and Alt Keyboard Modifier: {direction} {ViewModel.Settings.SavedValues.SecondsWithCntlAltModifier} seconds\r\n" +
                   $"→  Shift Keyboard Modifer: {nextOrPrevious} Video segment for current video\r\n" +
                   $"→  Shift and Control Keyboard Modifer: {nextOrPrevious} video in Saved list";
        }

        private string GetDeltaSegmentToolTip(ArrowDirection direction, LeftOrRight side)
        {
            var modifiers = Keyboard.Modifiers;
            string modifierExplain;

            // Unlike the play-position tooltip, this tests only the Shift bit, matching
            // MoveSegment, so Control+Shift also counts as moving both sides.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == 0)
                modifierExplain =
                    $"Button press with modifiers: Move the {side} side of the segment {direction} {ViewModel.Settings.SavedValues.TranslateModifierKeyToSeconds(modifiers)} seconds";
            else
                modifierExplain =
                    $"Button press with modifiers: Move the segment {direction} {ViewModel.Settings.SavedValues.TranslateModifierKeyToSeconds(modifiers)} seconds";

            return $"{modifierExplain} \r\n\r\nKeyboard Modifier Effects:\r\n" +
                   $"→  No Keyboard Modifier: {direction} {ViewModel.Settings.SavedValues.SecondsNoModifiers} seconds\r\n" +
                   $"→  Alt Keyboard Modifier: {direction} {ViewModel.Settings.SavedValues.SecondsWithAltModifiers} seconds\r\n" +
                   $"→  Control Keyboard Modifier: {direction} {ViewModel.Settings.SavedValues.SecondsWithCntlModifier} seconds\r\n" +
                   $"→  Control and Alt Keyboard Modifier: {direction} {ViewModel.Settings.SavedValues.SecondsWithCntlAltModifier} seconds\r\n" +
                   "Shift Keyboard Modifer will move both sides of the extend the same number of seconds";
        }

        /// <summary>
        /// Moves one side of the segment by the seconds the modifiers give, or both sides while
        /// Shift is held, as GetDeltaSegmentToolTip tells.
        /// </summary>
        private void MoveSegment(ArrowDirection direction, LeftOrRight side)
        {
            // Example: backward on the left side, with modifiers the settings translate to 5
            // seconds and no Shift, calls MoveSegment(-5, true, false).
            var seconds = ViewModel.Settings.SavedValues.TranslateModifierKeyToSeconds(Keyboard.Modifiers);
            var bothSides = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            ViewModel.SegmentControl.MoveSegment(direction == ArrowDirection.forward ? seconds : -seconds,
                bothSides || side == LeftOrRight.left, bothSides || side == LeftOrRight.right);
        }

        /// <summary>
        /// Each ToolTipOpening handler replaces the button's tooltip with freshly built text, so
        /// the text matches the modifiers held when it opens.
        /// </summary>
        private void ButtonSegmentStartDeltaReverse_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var control = (Button) sender;
            control.ToolTip = GetDeltaSegmentToolTip(ArrowDirection.backward, LeftOrRight.left);
        }

        private void ButtonSegmentStartDeltaReverse_Click(object sender, RoutedEventArgs e)
        {
            MoveSegment(ArrowDirection.backward, LeftOrRight.left);
        }

        private void ButtonSegmentStartDeltaForward_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var control = (Button) sender;
            control.ToolTip = GetDeltaSegmentToolTip(ArrowDirection.forward, LeftOrRight.left);
        }

        private void ButtonSegmentStartDeltaForward_Click(object sender, RoutedEventArgs e)
        {
            MoveSegment(ArrowDirection.forward, LeftOrRight.left);
        }

        private void ButtonPlayPositionDeltaReverse_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var control = (Button) sender;
            control.ToolTip = GetDeltaPlayPositionToolTip(ArrowDirection.backward, NextOrPrevious.Previous);
        }

        private void ButtonPlayPositionDeltaForward_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var control = (Button) sender;
            control.ToolTip = GetDeltaPlayPositionToolTip(ArrowDirection.forward, NextOrPrevious.Next);
        }

        private void ButtonSegmentEndDeltaReverse_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var control = (Button) sender;
            control.ToolTip = GetDeltaSegmentToolTip(ArrowDirection.backward, LeftOrRight.right);
        }

        private void ButtonSegmentEndDeltaReverse_Click(object sender, RoutedEventArgs e)
        {
            MoveSegment(ArrowDirection.backward, LeftOrRight.right);
        }

        private void ButtonSegmentEndDeltaForward_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var control = (Button) sender;
            control.ToolTip = GetDeltaSegmentToolTip(ArrowDirection.forward, LeftOrRight.right);
        }

        private void ButtonSegmentEndDeltaForward_Click(object sender, RoutedEventArgs e)
        {
            MoveSegment(ArrowDirection.forward, LeftOrRight.right);
        }

        public void ButtonShowProperties_Click(object sender, RoutedEventArgs e)
        {
            // Wired the same way as the file lists dialog, but bound to the settings.
            var win = new SettingsWindow {DataContext = ViewModel.Settings, Owner = this};

            win.KeyUp += Window_KeyUp;
            win.ShowDialog();
        }

        public void ButtonShowSegments_Click(object sender, RoutedEventArgs e)
        {
            var win = new SegmentsWindow() {DataContext = ViewModel.Segments, Owner = this};

            win.KeyUp += Window_KeyUp;
            win.Show(); // non-modal
        }

        private void ButtonShutdown_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void SpeedComboBoxChanged(object sender, SelectionChangedEventArgs e)
        {
            // Item content such as "150" becomes a speed ratio of 1.5; an item with null content
            // leaves the speed unchanged.
            var selectedText = ((ComboBoxItem) (sender as ComboBox).SelectedItem).Content;

            if (selectedText == null)
                return;

            var speed = Convert.ToDouble(selectedText) / 100.0;
            MediaElementPlayer.SpeedRatio = speed;
        }

        private void ButtonRotateImage_Click(object sender, RoutedEventArgs e)
        {
            var item = (Control) sender;
            var rotation = item.Tag.ToDouble();

            ViewModel.Files.CurrentFileEntry?.VideoRotation = rotation;
        }
    }
}
