using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace RALVOTRO.ControlLibraryGreen
{
    public partial class CalendarGreenUC : UserControl
    {
        /// <summary>
        /// Builds the control from its XAML; call it before touching anything in it.
        /// </summary>
        public CalendarGreenUC()
        {
            // Loads the XAML; it declares no named elements, so no fields are set.
            InitializeComponent();
        }
    }
}
