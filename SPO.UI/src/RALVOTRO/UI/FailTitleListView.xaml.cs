/*
 * Code-behind for a WPF user control that builds its layout from the paired XAML when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using RALVOTRO.Model;
using RALVOTRO.Core;
namespace RALVOTRO.UI
{
    /// <summary>
    /// Interaction logic for FailTitleListView.xaml
    /// </summary>
    public partial class FailTitleListView : UserControl
    {
        public FailTitleListView()
        {
            // Creates the elements declared in the XAML markup, so they exist before any later
            // use.
            InitializeComponent();
        }
    }
}
