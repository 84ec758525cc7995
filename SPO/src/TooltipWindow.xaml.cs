/*
 * Shows text or flow-document blocks in a window that starts hidden. Callers set its title and
 * replace or append content, and closing it notifies subscribers through an event.
 */
using System;
using System.Windows;
using System.Windows.Documents;

namespace SPO
{

    /// <summary>
    /// Interaction logic for TooltipWindow.xaml
    /// </summary>
    public partial class ToolTipWindow : Window
    {
        /// <summary>
        /// Raised by Window_Closing with a new CloseWindowArgs that this class never fills in.
        /// </summary>
        public event EventHandler<CloseWindowArgs> OnCloseWindow;

        public ToolTipWindow()
        {
            InitializeComponent();
            // Hide when created
            this.Hide();
        }

        public void SetTitle(string ATitle)
        {
            Title = ATitle;
        }
        public void SetText(string AText)
        {
            // Clearing first makes SetText replace the earlier content instead of adding to it.
            section.Blocks.Clear();
            section.Blocks.Add(new Paragraph(new Run(AText)));
        }

        public void SetText(Block e)
        {
            section.Blocks.Clear();
            section.Blocks.Add(e);
        }

        public void AppendText(Block e)
        {
            // Unlike SetText, this keeps the existing blocks and adds the new one after them.
            section.Blocks.Add(e);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Without subscribers the event is null, so this check stops the call from throwing.
            if (OnCloseWindow != null)
            {
                CloseWindowArgs sArgs = new CloseWindowArgs ();
                OnCloseWindow(this, sArgs);
            }
        }



    }
}
