/*
 * UserControl code-behind with no logic besides loading its paired markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace RALVOTRO.ControlLibraryGreen
{
    public partial class ButtonSmall : UserControl
    {
        public ButtonSmall()
        {
            // Any code that references named parts must come after this call.
            InitializeComponent();
        }
    }
}
