/*
 * Wraps a two-state radio-button group as a ReferenceType picker with two adjustable grid column
 * widths, and raises OnChanged when the user changes the selection: radioButtons.OnChanged sets
 * IsChanged, which fires this control's OnChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SPO.DataClass;

namespace SPO.TitleList
{
    /// <summary>
    /// Interaction logic for TypeHelp.xaml
    /// </summary>
    public partial class TypeHelp : UserControl
    {
        public EventHandler<RoutedEventArgs> OnChanged;
        /// <summary>
        /// These defaults are only stored; the grid columns keep their XAML widths until the
        /// setters run.
        /// </summary>
        private double FoffsetLeft = 35;
        private double FFirstColumnWidth = 260;
        private bool FIsChanged = false;

        public TypeHelp(  )
        {
            InitializeComponent(  );
            // Must follow InitializeComponent, which creates radioButtons.
            radioButtons.OnChanged += OnChangeRadioButtons;
        }

        public double offsetLeft
        {
            get { return FoffsetLeft; }
            set
            {
                FoffsetLeft = value;
                column1.Width = new GridLength(FoffsetLeft, GridUnitType.Pixel);
            }
        }

        public double FirstColumnWidth
        {
            get { return FFirstColumnWidth; }
            set
            {
                FFirstColumnWidth = value;
                column2.Width = new GridLength(FFirstColumnWidth, GridUnitType.Pixel);
            }
        }

        public ReferenceType Value
        {
            // A true radio value maps to AfterFrom and false to BeforeTo, so any other value
            // assigned to Value reads back as BeforeTo.
            get { return radioButtons.Value ? ReferenceType.AfterFrom : ReferenceType.BeforeTo; }
            set { radioButtons.Value = value == ReferenceType.AfterFrom; }
        }

        private void OnChangeRadioButtons( object sender, RoutedEventArgs e )
        {
            IsChanged = true;
        }

        public bool IsChanged
        {
            get { return FIsChanged;}
            // Setting false clears the flag silently, while setting true raises OnChanged every
            // time, even if the flag was already true.
            set
            {
                FIsChanged = value;
                if( FIsChanged && OnChanged != null )
                    OnChanged(this, new RoutedEventArgs(  ));
            }
        }
    }
}
