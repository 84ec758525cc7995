/*
 * Offers a two-choice control whose bool Value is true for the first variant and false for the
 * second. Variant1_Click and Variant2_Click set it, and each actual change of Value raises the
 * bubbling OnChanged routed event. TextVariant1, TextVariant2 and TextWrapping are dependency
 * properties with no logic of their own here.
 */
using System.Windows;
using System.Windows.Controls;

namespace RALVOTRO.ControlLibraryGreen
{
    /// <summary>
    /// Interaction logic for Radio2buttons.xaml
    /// </summary>
    public partial class Radio2Buttons
    {
        public Radio2Buttons()
        {
            // The variant texts are set after InitializeComponent as local values, replacing the
            // empty defaults. Attributes set on the control in markup that uses it are applied
            // later and overwrite them.
            InitializeComponent();

            this.TextVariant1 = "Variant1";
            this.TextVariant2 = "Variant2";
        }

        #region ValueChangeRealtime Event
        // Create a custom routed event
        public event RoutedEventHandler OnChanged
        {
            // Handlers are stored by the routed event system, so OnChanged can also be handled by
            // ancestors as it bubbles up.
            add { AddHandler(OnChangedEvent, value); }
            remove { RemoveHandler(OnChangedEvent, value); }
        }

        public static readonly RoutedEvent OnChangedEvent =
            EventManager.RegisterRoutedEvent("OnChanged", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler),
                typeof(Radio2Buttons));

        void RaiseOnChangedEvent()
        {
            var args = new RoutedEventArgs(OnChangedEvent);
            RaiseEvent(args);
        }

        /// <summary>
        /// Runs only when Value really changes, so clicking the variant already chosen sets the
        /// same value and raises nothing.
        /// </summary>
        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Radio2Buttons rd = (Radio2Buttons)d;
            var args = new RoutedEventArgs(OnChangedEvent);
            rd.RaiseEvent(args);
        }
        #endregion

        /// <summary>
        /// Defaults to true, meaning the first variant.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(bool), typeof(Radio2Buttons),
                new FrameworkPropertyMetadata(true, OnValuePropertyChanged));

        public bool Value
        {
            get
            {
                return (bool)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        private void Variant1_Click(object sender, RoutedEventArgs e)
        {
            this.Value = true;
        }

        private void Variant2_Click(object sender, RoutedEventArgs e)
        {
            this.Value = false;
        }

        public string TextVariant1
        {
            get { return (string)GetValue(TextVariant1Property); }
            set { SetValue(TextVariant1Property, value); }
        }

        public string TextVariant2
        {
            get { return (string)GetValue(TextVariant2Property); }
            set { SetValue(TextVariant2Property, value); }
        }

        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        public static readonly DependencyProperty TextVariant1Property
            = DependencyProperty.Register("TextVariant1", typeof(string), typeof(Radio2Buttons), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty TextVariant2Property
            = DependencyProperty.Register("TextVariant2", typeof(string), typeof(Radio2Buttons), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty TextWrappingProperty
            = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(Radio2Buttons), new PropertyMetadata(TextWrapping.NoWrap));
    }
}
