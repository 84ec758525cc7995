/*
 * Code-behind for a user control that only loads its XAML-defined content in the constructor and
 * adds no logic of its own.
 */
namespace RALVOTRO.ControlLibraryGreen
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    
    /// <summary>
    /// Кнопка сообщения меню для ГРИН.
    /// </summary>
    public partial class ToggleButtonGreenMenuOnSpouseUC : UserControl
    {
        #region .ctor
        public ToggleButtonGreenMenuOnSpouseUC()
		{
            InitializeComponent();
		}
        #endregion
    }
}
