/*
 * Wraps a button in a user control and re-raises its click as this control's own Click event, so
 * hosts subscribe here rather than to the inner button. The tooltip and caption properties read
 * and write the inner button and text element directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для ButtonAdd.xaml
    /// </summary>
    public partial class ButtonAdd : UserControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        public ButtonAdd()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (Click != null)
            {
                // Passing this, not the inner sender, tells handlers which control instance was
                // clicked.
                Click(this, e);
            }
        }

        public string ButtonToolTip
        {
            get
            {
                // Convert.ToString turns a null tooltip into an empty string.
                return Convert.ToString(BtAdd.ToolTip);
            }
            set
            {
                BtAdd.ToolTip = value;
            }
        }

        public string ButtonCaption
        {
            get
            {
                return BtText.Text;
            }
            set
            {
                BtText.Text = value;
            }
        }
    }
}
