/*
 * Tree view item whose SelectTreeViewCommand raises the standard Selected event and then a
 * bubbling SelectedChildrentItem event, and only then sets IsSelectedEx to true. Clone copies a
 * few display settings into a new item.
 */
namespace RALVOTRO.ControlLibraryGreen
{
    using System.Windows;
    using System.Windows.Controls;

    public class TreeViewItemComboBox : TreeViewItem
    {
        #region Fields
        /// <summary>
        /// Default metadata leaves the default value null, and each instance replaces it in its
        /// constructor.
        /// </summary>
        public static DependencyProperty SelectTreeViewCommandProperty = DependencyProperty.Register(
            "SelectTreeViewCommand", typeof(RelayCommand), typeof(TreeViewItemComboBox), new PropertyMetadata()); 
        #endregion

        #region .ctor
        /// <summary>
        /// Makes WPF look up a default style keyed by this type instead of the TreeViewItem one.
        /// </summary>
        static TreeViewItemComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeViewItemComboBox), new FrameworkPropertyMetadata(typeof(TreeViewItemComboBox)));
        }

        public TreeViewItemComboBox()
        {
            // The command closes over this instance, so each item, and each clone, gets its own
            // command.
            this.SelectTreeViewCommand = new RelayCommand(() => this.OnSelectedTreeviewItemClick());
        }
        #endregion

        #region Props (DepPropertys)

        /// <summary>
        /// Bubble routing lets an ancestor element handle selection of any nested item with one
        /// handler.
        /// </summary>
        public static readonly RoutedEvent SelectedChildrentItemEvent = EventManager.RegisterRoutedEvent("SelectedChildrentItem", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TreeViewItemComboBox));

        public RelayCommand SelectTreeViewCommand
        {
            get { return (RelayCommand)this.GetValue(SelectTreeViewCommandProperty); }
            set { this.SetValue(SelectTreeViewCommandProperty, value); }
        }

        public event RoutedEventHandler SelectedChildrentItem
        {
            add { AddHandler(SelectedChildrentItemEvent, value); }
            remove { RemoveHandler(SelectedChildrentItemEvent, value); }
        }

        private void RaiseSelectedChildrentItemEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(TreeViewItem.SelectedEvent);
            // RaiseEvent fills in this item as the source, because the args were created without
            // one.
            RaiseEvent(newEventArgs);

            RoutedEventArgs newEventArgs2 = new RoutedEventArgs(SelectedChildrentItemEvent);
            RaiseEvent(newEventArgs2);
        }
        
        private void OnSelectedTreeviewItemClick()
        {
            RaiseSelectedChildrentItemEvent();
            // Set after both events, so their handlers still see the previous IsSelectedEx value.
            this.IsSelectedEx = true;
        }

        public static readonly DependencyProperty IsSelectedOnlyLastChildNodeProperty = DependencyProperty.Register(
            "IsSelectedOnlyLastChildNode", typeof(bool), typeof(TreeViewItemComboBox), new PropertyMetadata(false));
        public bool IsSelectedOnlyLastChildNode
        {
            get { return (bool)this.GetValue(IsSelectedOnlyLastChildNodeProperty); }
            set { this.SetValue(IsSelectedOnlyLastChildNodeProperty, value); }
        }

        /// <summary>
        /// Kept apart from the inherited IsSelected flag, and the shown code only ever sets it to
        /// true.
        /// </summary>
        public static readonly DependencyProperty IsSelectedExProperty = DependencyProperty.Register(
            "IsSelectedEx", typeof(bool), typeof(TreeViewItemComboBox), new PropertyMetadata(false));
        public bool IsSelectedEx
        {
            get { return (bool)this.GetValue(IsSelectedExProperty); }
            set { this.SetValue(IsSelectedExProperty, value); }
        } 
        #endregion

        #region .Methods
        /// <summary>
        /// Child items, IsSelectedEx and the command are not copied, and Tag and Header are shared
        /// by reference.
        /// </summary>
        public TreeViewItemComboBox Clone()
        {
            return new TreeViewItemComboBox()
            {
                Tag = this.Tag,
                Focusable = this.Focusable,
                Header = this.Header,
                IsExpanded = this.IsExpanded,
                IsSelectedOnlyLastChildNode = this.IsSelectedOnlyLastChildNode,
            };
        } 
        #endregion
    }
}
