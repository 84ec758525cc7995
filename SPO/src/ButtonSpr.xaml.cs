/*
 * Re-raises the inner button's click as Click with this control as sender, and lets callers set
 * the inner button's tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для ButtonSpr.xaml
    /// </summary>
    public partial class ButtonSpr : UserControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        public ButtonSpr()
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
                // The getter ignores the stored tooltip and always returns an empty string.
                return string.Empty;
            }
            set
            {
                BtDel.ToolTip = value;
            }
        }
    }
}
