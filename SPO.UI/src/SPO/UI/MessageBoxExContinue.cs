/*
 * Shows a modal two-button question whose message, title and button labels come from the caller.
 * The continue button sets DialogResult to true and the cancel button sets it to false, so Show
 * returns true only for the continue button.
 */
using System.Windows;
using System.Windows.Media;

namespace SPO.UI
{
    public partial class MessageBoxExContinue : Window
    {
        #region Обертки

        public static bool Show(string text, string title, string nameTrueBtn, string nameFalseBtn)
        {
            MessageBoxExContinue dialog = new MessageBoxExContinue();
            dialog.Title = title;
            dialog.MessageText.Text = text;
            dialog.Continue.Content = nameTrueBtn;
            dialog.Cancel.Content = nameFalseBtn;
            dialog.Background = new SolidColorBrush(SystemColors.WindowColor);
            dialog.StackPanelBtn.Background = new SolidColorBrush(SystemColors.ControlColor); ;
            // ShowDialog returns a nullable bool, and comparing it with true turns a close without
            // either button (null) into false.
            return (dialog.ShowDialog() == true);
        }


        #endregion

        #region Ctors
        public MessageBoxExContinue()
        {
            InitializeComponent();
        }
        #endregion

        #region Events
        private void Continue_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        #endregion
    }
}
