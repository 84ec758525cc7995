/*
 * Loads its markup-defined content through InitializeComponent and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace RALVOTRO.ControlLibraryGreen
{
    public partial class ScrollViewerUC : UserControl
    {
        public ScrollViewerUC()
        {
            InitializeComponent();
        }
    }
}
