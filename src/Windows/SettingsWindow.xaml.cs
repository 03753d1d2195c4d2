/*
 * Code-behind for the settings dialog. Buttons close the dialog or shut the application down, a
 * left-button press drags the window, and the icon button opens the main context menu.
 */
using System.Windows;
using System.Windows.Input;

namespace VideoSegmentPlayer.Windows
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window
    {
        public SettingsWindow()
        {
            InitializeComponent();
        }

        void ButtonApplicationIconContextMenu_Click(object sender, RoutedEventArgs e)
        {
            MainContextMenu.IsOpen = true;
            // The menu is given the window's data context, so its bindings resolve against the
            // same object as the window.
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

        void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, so the check comes first.
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }
    }
}
