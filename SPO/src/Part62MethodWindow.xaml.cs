/*
 * A WPF window for one method, reached through IMethodWin: callers show it, read its integer id
 * from MethodList, and subscribe to OnCloseWindow to learn when it is closing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SPO.Main;

namespace SPO
{
    /// <summary>
    /// Interaction logic for Part62MethodWindow.xaml
    /// </summary>
    public partial class Part62MethodWindow : Window, IMethodWin
    {
        public Part62MethodWindow()
        {
            InitializeComponent();
        }

        private EventHandler<CloseWindowArgs> closeWindowHandler;
        public event EventHandler<CloseWindowArgs> OnCloseWindow
        {
            add { closeWindowHandler += value; }
            remove { closeWindowHandler -= value; }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Raises OnCloseWindow only when a subscriber exists, since invoking a null delegate
            // would throw; this window is the sender, and the close proceeds.
            if (closeWindowHandler != null)
            {
                CloseWindowArgs args = new CloseWindowArgs();
                closeWindowHandler(this, args);
            }
        }

        #region IMethodWin Members


        public int GetMethodId()
        {
            // Returns MethodList.Part62 as its int value, which callers use to identify this
            // window.
            return (int)MethodList.Part62;
        }

        #endregion

        void IMethodWin.Show()
        {
            Show();
        }
    }
}
