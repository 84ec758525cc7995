/*
 * Re-raises the inner button's click as Click with the control as sender. Text reads and writes
 * the inner text element's content.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SPO
{
    public partial class ButtonMethod : UserControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        public ButtonMethod()
        {
            InitializeComponent();
        }

        //событие для кнопки
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (Click != null)
            {
                // With no subscribers the click is ignored.
                Click(this, e);
            }
        }

        public string Text
        {
            get { return text.Text; }
            set { text.Text = value; }
        }
    }
}
