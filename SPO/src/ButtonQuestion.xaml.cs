/*
 * Forwards the inner button's click as this control's Click event with the control as sender, and
 * keeps the tooltip on the inner image.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SPO
{
    public partial class ButtonQuestion : UserControl
    {
        public ButtonQuestion()
        {
            InitializeComponent();
        }

        //Click для кнопки в сборе
        public event EventHandler<RoutedEventArgs> Click;

        //Click для кнопки Btn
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
                // A null tooltip reads back as an empty string; otherwise its ToString text is
                // returned.
                return img.ToolTip == null ? String.Empty : img.ToolTip.ToString();
            }
            set
            {
                img.ToolTip = value;
            }
        }
    }
}
