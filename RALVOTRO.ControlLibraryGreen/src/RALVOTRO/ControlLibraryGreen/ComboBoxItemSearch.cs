/*
 * A combo-box item that turns execution of its own command into a bubbling routed event. The
 * constructor binds SelectedItemSearchCommand to a handler, so a template element bound to that
 * command raises SelectedItemSearch and then sets IsSelectedEx on the item.
 */
namespace RALVOTRO.ControlLibraryGreen
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class ComboBoxItemSearch : ComboBoxItem
    {
        /// <summary>
        /// Bubble routing lets an ancestor, such as the owning combo box, catch this event from
        /// every item with one handler.
        /// </summary>
        public static readonly RoutedEvent SelectedItemSearchEvent =
            EventManager.RegisterRoutedEvent("SelectedItemSearch",
                                             RoutingStrategy.Bubble,
                                             typeof(RoutedEventHandler),
                                             typeof(ComboBoxItemSearch));

        public static readonly DependencyProperty SelectedItemSearchCommandProperty =
            DependencyProperty.Register("SelectedItemSearchCommand",
                                        typeof(RelayCommand),
                                        typeof(ComboBoxItemSearch));

        public static readonly DependencyProperty IsSelectedExProperty = 
            DependencyProperty.Register(
                "IsSelectedEx", 
                typeof(Boolean), 
                typeof(ComboBoxItemSearch), 
                new PropertyMetadata(false));
        public ComboBoxItemSearch()
        {
            // Each instance gets its own command as a local value, so the handler always acts on
            // this item and not on a shared instance.
            this.SelectedItemSearchCommand = new RelayCommand(OnSelectedItemCommandHandler);
        }

        private void OnSelectedItemCommandHandler()
        {
            // The event is raised before the flag is set, so handlers still see IsSelectedEx in
            // its previous state.
            RaiseSelectedItemSearchEvent();

            // Nothing in this class sets the flag back to false, so once an item is chosen it
            // stays flagged unless outside code clears it.
            this.IsSelectedEx = true;
        }

        static ComboBoxItemSearch()
        {
            // The control then looks up its default style by its own type rather than inheriting
            // the ComboBoxItem style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxItemSearch),
                new FrameworkPropertyMetadata(typeof(ComboBoxItemSearch)));
        }

        public event RoutedEventHandler SelectedItemSearch
        {
            add { AddHandler(SelectedItemSearchEvent, value); }
            remove { RemoveHandler(SelectedItemSearchEvent, value); }
        }

        void RaiseSelectedItemSearchEvent()
        {
            RoutedEventArgs arg = new RoutedEventArgs(ComboBoxItemSearch.SelectedItemSearchEvent);
            RaiseEvent(arg);
        }

        public RelayCommand SelectedItemSearchCommand
        {
            get { return (RelayCommand)GetValue(SelectedItemSearchCommandProperty); }
            set { SetValue(SelectedItemSearchCommandProperty, value); }
        }

        public Boolean IsSelectedEx
        {
            get { return (Boolean)GetValue(IsSelectedExProperty); }
            set { SetValue(IsSelectedExProperty, value); }
        }

        public override String ToString()
        {
            // Returns the text form of Content, so a string content returns itself; with null
            // Content the call throws NullReferenceException.
            return Content.ToString();
        }
    }
}
