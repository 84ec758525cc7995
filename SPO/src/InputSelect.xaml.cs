/*
 * Shows a selected value in the SelText box with an edit button and a delete button: edit raises
 * OnSelect so outside code can choose a value, and delete clears the value through ClearSelected.
 * Assignments through the text property raise OnChange, while typing in the box raises
 * OnTextBoxChanged. Both events pass this control as sender. The control is its own DataContext so
 * its XAML can bind to properties such as CanSelect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using SPO.ContolLibrary;
using SPO.Validation;

namespace SPO
{
    /// <summary>
    /// Interaction logic for InputSelect.xaml
    /// </summary>
    public partial class InputSelect : UserControl
    {
        /// <summary>
        /// Defaults to true; no code in this class reads it.
        /// </summary>
        public static readonly DependencyProperty CanSelectProperty =
        DependencyProperty.Register("CanSelect", typeof(Boolean), typeof(InputSelect), new PropertyMetadata(true));

        public bool CanSelect
        {
            get { return (Boolean)GetValue(CanSelectProperty); }
            set { SetValue(CanSelectProperty, value); }
        }

        event EventHandler<RoutedEventArgs> onSelect;
        public event EventHandler<RoutedEventArgs> OnSelect
        {
            add { onSelect += value; }
            remove { onSelect -= value; }
        }

        event EventHandler<RoutedEventArgs> onChange;
        public event EventHandler<RoutedEventArgs> OnChange
        {
            add { onChange += value; }
            remove { onChange -= value; }
        }

        event EventHandler<TextChangedEventArgs> textBoxTextChanged;
        public event EventHandler<TextChangedEventArgs> OnTextBoxChanged
        {
            add { textBoxTextChanged += value; }
            remove { textBoxTextChanged -= value; }
        }

        public InputSelect()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Sets no text itself; a handler has to assign text for a value to appear.
        /// </summary>
        private void BtEdit_Click(object sender, RoutedEventArgs e)
        {
            if (onSelect != null)
            {
                onSelect(this, e);
            }
        }

        private void BtDel_Click(object sender, RoutedEventArgs e)
        {
            ClearSelected();
        }

        /// <summary>
        /// OnChange fires on every assignment, including null or an unchanged value, but typing in
        /// the box does not pass through this setter.
        /// </summary>
        public string text
        {
            get { return SelText.Text;}
            set
            {
                SelText.Text = value;
                if (onChange != null) onChange(this, new RoutedEventArgs()); 
            }
        }

        /// <summary>
        /// True only for null or empty text; whitespace-only text counts as a value.
        /// </summary>
        public bool IsNull 
        {
            get {return string.IsNullOrEmpty(text);}
        }

        public bool IsReadOnly
        {
            get { return SelText.IsReadOnly; }
            set { SelText.IsReadOnly = value; }
        }

        /// <summary>
        /// Goes through the text setter, so clearing the value also raises OnChange.
        /// </summary>
        public void ClearSelected()
        {
            text = null;
        }
        private void SelText_onTextChanged(object sender, TextChangedEventArgs e)
        {
            if (textBoxTextChanged != null)
            {
                textBoxTextChanged(this, e);
            }
        }
    }
}
