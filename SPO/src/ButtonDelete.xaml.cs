/*
 * Re-raises the inner button's click as this control's Click event with the control as sender, and
 * lets callers set the inner button's tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SPO
{
    public partial class ButtonDelete : UserControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        public ButtonDelete()
        {
            InitializeComponent();
        }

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
                // The getter does not read the tooltip back and returns an empty string whatever
                // was set.
                return string.Empty;
            }
            set
            {
                BtDel.ToolTip = value;
            }
        }
    }
}
