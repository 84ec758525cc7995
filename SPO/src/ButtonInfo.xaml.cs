/*
 * Forwards the inner button's click as this control's Click event with the control as sender. The
 * tooltip lives on the inner image element rather than on the button.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для ButtonInfo.xaml
    /// </summary>
    public partial class ButtonInfo : UserControl
    {
        public ButtonInfo()
        {
            InitializeComponent();
        }

        public event EventHandler<RoutedEventArgs> Click;

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
        }

        public string ButtonToolTip
        {
            get
            {
                // Convert.ToString returns an empty string when no tooltip has been set.
                return Convert.ToString(img.ToolTip);
            }
            set
            {
                img.ToolTip = value;
            }
        }
    }
}
