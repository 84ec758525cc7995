/*
 * Code-behind for a user control whose only work is loading its XAML-defined layout when the
 * control is constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace RALVOTRO.UI
{
    /// <summary>
    /// Interaction logic for CurrencyMonthDataItemView.xaml
    /// </summary>
    public partial class CurrencyMonthDataItemView : UserControl
    {
        public CurrencyMonthDataItemView()
        {
            InitializeComponent();
        }
    }
}
