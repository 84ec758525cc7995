using System.Windows;
using System.Windows.Controls;

namespace SPO
{
    /// <summary>
    /// Interaction logic for PrintLine2.xaml
    /// </summary>
    public partial class PrintLine2 : UserControl
    {
        /// <summary>
        /// Has no content of its own and is placed among printed items to produce an empty line.
        /// </summary>
        public PrintLine2()
        {
            InitializeComponent();
        }
    }
}
