/*
 * Re-raises the inner button's click as Click with this control as sender. The tooltip and caption
 * properties pass straight through to the inner button and its text element.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SPO
{
    public partial class ButtonDelete2 : UserControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        public ButtonDelete2()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (Click != null)
            {
                // With no subscribers the click is dropped; otherwise handlers see the wrapper,
                // not the inner button, as sender.
                Click(this, e);
            }
        }

        public string ButtonToolTip
        {
            get
            {
                // A null tooltip reads back as an empty string.
                return Convert.ToString(BtAdd.ToolTip);
            }
            set
            {
                BtAdd.ToolTip = value;
            }
        }

        //кнопка "Удалить"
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
