/*
 * Main window that asks the user to confirm exit on closing when the main view model reports
 * unsaved changes.
 */
using RALVOTRO.ControlLibraryGreen;
using System.Windows;
using System.Windows.Controls;
using RALVOTRO.ControlLibraryGreen.Integration;

namespace RALVOTRO.UI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            bool? result = true;

            if (((App)Application.Current).Globals.MainViewModel.IsModifed)
            {
                result = Message.ShowNullable("Ваши данные не сохранены.\nВы действительно хотите выйти из программы?", "Подтвердите выход", MessageButtonTypes.YesNo);
            }

            // Closing is cancelled only on an explicit false answer; a null answer, like no
            // prompt, lets the window close.
            e.Cancel = !(result ?? true);
            base.OnClosing(e);
        }
    }
}
