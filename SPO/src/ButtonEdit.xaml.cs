/*
 * Wraps one button, re-raising its clicks as this control's own Click event and passing a tooltip
 * through to it.
 */
namespace SPO {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    
    /// <summary>
    /// Interaction logic for ButtonEdit.xaml
    /// </summary>
    public partial class ButtonEdit : UserControl {

        public event EventHandler<RoutedEventArgs> Click;

        public ButtonEdit() {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            if(this.Click != null) {
                // The sender is this control, not the inner button, and the original routed
                // arguments are passed on unchanged.
                this.Click(this, e);
            }
        }

        public string ButtonToolTip {
            get { return string.Empty; }
            set { this.BtDel.ToolTip = value; }
        }
    }
}
