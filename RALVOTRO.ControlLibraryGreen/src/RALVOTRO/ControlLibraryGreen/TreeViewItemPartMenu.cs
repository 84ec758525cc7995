/*
 * Tree view item that adds the ContentPart and IsHasContentPart dependency properties and uses a
 * default style keyed by its own type rather than the TreeViewItem one.
 */
namespace RALVOTRO.ControlLibraryGreen
{
    using System.Windows;
    using System.Windows.Controls;

    public class TreeViewItemPartMenu : TreeViewItem
    {
        static TreeViewItemPartMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeViewItemPartMenu), new FrameworkPropertyMetadata(typeof(TreeViewItemPartMenu)));
        }

        #region DependencyProperty (DepPropertys)

        /// <summary>
        /// Holds any object and is null by default, and changing it does not update
        /// IsHasContentPart.
        /// </summary>
        public static DependencyProperty ContentPartProperty = DependencyProperty.Register(
            "ContentPart", typeof(object), typeof(TreeViewItemPartMenu), new PropertyMetadata(null)); 
        public object ContentPart
        {
            get { return this.GetValue(ContentPartProperty); }
            set { this.SetValue(ContentPartProperty, value); }
        }
        
        /// <summary>
        /// Defaults to false and is not derived from ContentPart, so the two are set separately.
        /// </summary>
        public static DependencyProperty IsHasContentPartProperty = DependencyProperty.Register(
            "IsHasContentPart", typeof(bool), typeof(TreeViewItemPartMenu), new PropertyMetadata(false));
        public bool IsHasContentPart
        {
            get { return (bool)this.GetValue(IsHasContentPartProperty); }
            set { this.SetValue(IsHasContentPartProperty, value); }
        }
        #endregion
    }
}
