/*
 * Hosts markup-defined content; the constructor only loads it through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace RALVOTRO.ControlLibraryGreen
{
    public partial class ScrollBarGreenUC : UserControl
    {
        public ScrollBarGreenUC()
        {
            InitializeComponent();
        }
    }
}
