/*
 * A titled text block whose Value is the memo text. Any text edit sets IsChanged, which raises
 * OnChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SPO
{
    public partial class UC_Memo : UserControl
    {
        private bool FIsChanged = false;
        public EventHandler<RoutedEventArgs> OnChanged;
        /// <summary>
        /// Only assigning true raises OnChanged; assigning false clears the flag without notice.
        /// </summary>
        public bool IsChanged
        {
            get { return FIsChanged; }
            set
            {
                FIsChanged = value;
                if (FIsChanged && OnChanged != null)
                    OnChanged(this, new RoutedEventArgs());
            }
        }

        public UC_Memo()
        {
            InitializeComponent();
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsChanged = true;
        }

        public string title
        {
            get { return BlockTitle.Text; }
            set { BlockTitle.Text = value; }
        }

        public string Value
        {
            get { return TB_Memo.Text; }
            set { TB_Memo.Text = value; }
        }
    }
}
