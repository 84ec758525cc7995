/*
 * Code-behind for a user control whose layout comes from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RALVOTRO.ControlLibraryGreen
{
    public partial class ComboBoxGreenUC : UserControl
    {
        public ComboBoxGreenUC()
        {
            InitializeComponent();
        }
    }
}
