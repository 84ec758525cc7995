/*
 * Code-behind for a window that reports MethodList.TitleList as its method id and, while closing,
 * raises OnCloseWindow with fresh CloseWindowArgs for any subscriber.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using SPO.Main;

namespace SPO
{
    public partial class TitleListMethodWindow : IMethodWin
    {
        public event EventHandler<CloseWindowArgs> OnCloseWindow;
        public TitleListMethodWindow() { InitializeComponent(); }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // This handler leaves e untouched, so the window still closes whether or not anyone
            // subscribed.
            if (OnCloseWindow == null)
                return;
            var ea = new CloseWindowArgs();
            OnCloseWindow(this, ea);
        }

        /// <summary>
        /// MethodID : type int
        /// </summary>
        public int GetMethodId()
        {
            // Fixed per window type.
            return (int)MethodList.TitleList;
        } 
    }
}
