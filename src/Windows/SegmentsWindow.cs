/*
 * Code-behind for the segments window: it closes, quits the application, opens its menu with the
 * window's DataContext, and can be moved by dragging with the left button. The file-list and
 * properties buttons forward to the owning MainWindow's handlers, so Owner must be a MainWindow
 * before those buttons are clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoSegmentPlayer.Windows
{
    /// <summary>
    /// Interaction logic for SegmentsWindow.xaml
    /// </summary>
    public partial class SegmentsWindow : Window
    {
        public SegmentsWindow()
        {
            InitializeComponent();
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonApplicationIconContextMenu_Click(object sender, RoutedEventArgs e)
        {
            MainContextMenu.IsOpen = true;
            MainContextMenu.DataContext = DataContext;
        }

        private void ButtonShutdown_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void ButtonShowFilesLists_Click(object sender, RoutedEventArgs e)
        {
            // The as cast yields null when Owner is not a MainWindow, and the next call then
            // throws.
            MainWindow owner = Owner as MainWindow;
            owner.ButtonShowFilesLists_Click(sender, e);
        }

        private void ButtonShowProperties_Click(object sender, RoutedEventArgs e)
        {
            MainWindow owner = Owner as MainWindow;
            owner.ButtonShowProperties_Click(sender, e);
        }
    }
}
