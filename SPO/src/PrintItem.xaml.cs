/*
 * A user control that passes its text and font size straight through to the Caption text block, so
 * callers can set the label without touching the inner element.
 */
using System.Windows;
using System.Windows.Controls;

namespace SPO
{
    /// <summary>
    /// Interaction logic for PrintItem.xaml
    /// </summary>
    public partial class PrintItem : UserControl
    {
        public PrintItem()
        {
            InitializeComponent();
        }

        public string Str
        {
            get { return Caption.Text; }
            set { Caption.Text = value; }
        }
        public double fontsize
        {
            get { return Caption.FontSize; }
            set { Caption.FontSize = value; }
        }
    }
}
