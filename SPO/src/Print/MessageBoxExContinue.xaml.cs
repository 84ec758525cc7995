/*
 * Shows a modal two-button dialog with caller-supplied text and button captions, and returns true
 * only when the first button was clicked. Show builds the window with system window and control
 * colours, blocks on ShowDialog, and turns a null result into false.
 */
using System.Windows;
using System.Windows.Media;

namespace SPO.Print
{
    /// <summary>
    /// Логика взаимодействия для MessageBoxExContinue.xaml
    /// </summary>
    public partial class MessageBoxExContinue 
    {
        public static bool Show(string text, string title, string nameTrueBtn, string nameFalseBtn)
        {
            var messageBox = new MessageBoxExContinue
            {
                Title = title,
                MessageText = { Text = text },
                Continue = { Content = nameTrueBtn },
                Cancel = { Content = nameFalseBtn },
                Background = new SolidColorBrush(SystemColors.WindowColor),
                StackPanelBtn = { Background = new SolidColorBrush(SystemColors.ControlColor) }
            };

            // ShowDialog gives a nullable result, and a null is treated the same as the second
            // button.
            return (messageBox.ShowDialog() ?? false);
        }

        public MessageBoxExContinue()
        {
            InitializeComponent();
        }

        private void Continue_Click(object sender, RoutedEventArgs e)
        {
            // In WPF, setting DialogResult closes the modal window, and the value becomes the
            // return value of ShowDialog in Show.
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
