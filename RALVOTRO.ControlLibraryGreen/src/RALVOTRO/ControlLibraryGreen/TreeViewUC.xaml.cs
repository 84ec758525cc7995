/*
 * Code-behind for a user control whose constructor only builds the tree content declared in its
 * XAML.
 */
namespace RALVOTRO.ControlLibraryGreen
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for TreeViewUC.xaml
    /// </summary>
    public partial class TreeViewUC : UserControl
    {
        #region .ctor
        public TreeViewUC()
        {
            InitializeComponent();
        }
        #endregion
    }
}
