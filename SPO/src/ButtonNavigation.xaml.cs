/*
 * Wraps a navigation button: its click is forwarded as Click with this control as sender. Caption,
 * width, margin and data context are passed through to the inner button.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для ButtonNavigation.xaml
    /// </summary>
    public partial class ButtonNavigation : UserControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        public ButtonNavigation()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The button is disabled while the handlers run, so it cannot be clicked again during
            // a handler. It is enabled again once they return.
            BtNav.IsEnabled = false;

            if (Click != null)
            {
                Click(this, e);
            }

            BtNav.IsEnabled = true;
        }

        public string Caption
        {
            set { BtNav.Content = value; }
        }

        /// <summary>
        /// Hides the inherited DataContext: through this type the value goes to the inner button. A
        /// base-type reference reaches the control's own DataContext instead.
        /// </summary>
        public object DataContext
        {
            get { return BtNav.DataContext; }

            set { BtNav.DataContext = value; }
        }

        public int ButtonWidth
        {
            set { BtNav.Width = value; }
        }


        public Thickness ButtonMargin
        {
            get { return BtNav.Margin; }
            set { BtNav.Margin = value; }
        }
    }
}
