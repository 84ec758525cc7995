/*
 * Code-behind for a user control; its constructor only loads the control's markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace RALVOTRO.ControlLibraryGreen
{
    public partial class ToggleButtonGreenMenuHowToFillUC : UserControl
    {
        public ToggleButtonGreenMenuHowToFillUC()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
