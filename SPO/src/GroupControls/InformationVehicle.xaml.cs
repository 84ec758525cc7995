/*
 * Edits vehicle details (type, view, brand, model, year of manufacture and registration address)
 * in a three-column grid whose widths a parent sets through col1width to col3width. Init must run
 * first: it stores the shared GlobalData, fills the type and brand lists from its reference
 * tables, builds the year list and applies the view rule for the current type. Year text is
 * checked when the year field loses keyboard focus, and an invalid entry is reported and erased.
 * Data copies every field into or out of an InformationVehicleData, and IsExpand reports whether
 * any field shows an error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SPO.Main;
using SPO.DataClass;
using SPO.Controls;
using SPO.ContolLibrary;

namespace SPO.GroupControls
{
    /// <summary>
    /// Interaction logic for InformationVehicle.xaml
    /// </summary>
    public partial class InformationVehicle : UserControl
    {
        /// <summary>
        /// Lowest year the focus check accepts; the year list built in Init starts at 1950, so
        /// typed years 1900 to 1949 still pass.
        /// </summary>
        private const int OldYear = 1900;

        public InformationVehicle()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent because the year field is only assigned there;
            // subscribing earlier would dereference null.
            year.LostKeyboardFocus += YearLostKeyboardFocus;
        }

        /// <summary>
        /// Separator handed to AppendWith between collected messages: a semicolon followed by the
        /// platform line break.
        /// </summary>
        string NewLine = String.Format(";{0}", Environment.NewLine);

        /// <summary>
        /// Validates typed year text when focus leaves the field; an empty field is skipped, so
        /// clearing the year is always allowed.
        /// </summary>
        void YearLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

            if (!String.IsNullOrEmpty(year.Text))
            {
                StringBuilder s = new StringBuilder();
                int intyear;
                // A parse failure yields the single digits-only message, while a parsed value is
                // checked against both bounds: 1850 is below 1900 and gives the lower-bound
                // message, and any year after the current one gives the upper-bound message.
                if (int.TryParse(year.Text, out intyear))
                {
                    if (intyear > DateTime.Now.Year)
                        s.AppendWith(String.Format("Год изготовления {0}, не может быть больше текущего {1} года", intyear, DateTime.Now.Year), NewLine);
                    if (intyear < OldYear)
                        s.AppendWith(String.Format("Год изготовления {0}, не может быть меньше {1} года", intyear, OldYear), NewLine);
                }
                else
                {
                    s.AppendWith(String.Format("Год изготовления может содержать только цифры"), NewLine);
                }

                // Any collected message rejects the value: all messages appear in one error box
                // and the text is erased, so a bad year never reaches Data.
                if (s.Length > 0)
                {
                    MessageBox.Show(s.ToString(), "Ошибка при вводе года изготовления", MessageBoxButton.OK, MessageBoxImage.Hand);
                    year.Text = String.Empty;
                }
            }
        }

        GlobalData gData;
        public void Init(GlobalData AGlobalData)
        {
            // Kept for later use; the reference tables read below come from it.
            gData = AGlobalData;

            Const.FillComboBox(TypeVehicle, gData.DataSetSprs.TypeVehicle);
            Const.FillComboBox(brand, gData.DataSetSprs.CarBrands);


            // Lists years from the current one down to 1950 inclusive, newest first.
            for (int i = DateTime.Now.Year; i > 1949; i--)
                year.ItemsAdd(new ComboBoxItem() { Content = i.ToString() });

            // Applies the view-requirement rule for whatever type is selected right after filling,
            // before any selection event has fired.
            CheckRequildView(Check.CheckSelectedTypeForViewVehicle(TypeVehicle.SelectedIndex));

            // Restricts the year field to digits through CustomValidation, on top of the focus
            // check.
            new CustomValidation(new List<CustomValidationItem>() { new CustomValidationItem(year, CustomValidationType.OnlyNum) }).InitItems();
        }

        /// <summary>
        /// True when any of the six fields shows an error, so a parent can expand this group to
        /// reveal it.
        /// </summary>
        public bool IsExpand
        {
            get
            {
                return
                    TypeVehicle.IsShowError ||
                    ViewVehicle.IsShowError ||
                    brand.IsShowError ||
                    model.IsShowError ||
                    year.IsShowError ||
                    RegAddress.IsShowError;
            }
        }

        /// <summary>
        /// Last widths passed to the column setters; CalcLineWidth reads the second and third.
        /// </summary>
        double Fcol1width;
        double Fcol2width;
        double Fcol3width;

        /// <summary>
        /// Each column setter fixes the grid column to a pixel width, records it and recomputes the
        /// line; the getter reads the width back from the grid column.
        /// </summary>
        public double col1width
        {
            set
            {
                column1.Width = new GridLength(value, GridUnitType.Pixel);
                Fcol1width = value;
                CalcLineWidth();
            }
            get { return column1.Width.Value; }
        }

        public double col2width
        {
            set
            {
                column2.Width = new GridLength(value, GridUnitType.Pixel);
                Fcol2width = value;
                CalcLineWidth();
            }
            get { return column2.Width.Value; }
        }

        public double col3width
        {
            set
            {
                column3.Width = new GridLength(value, GridUnitType.Pixel);
                Fcol3width = value;
                CalcLineWidth();
            }
            get { return column3.Width.Value; }
        }

        /// <summary>
        /// Sets the line end to the combined width of columns 2 and 3 less 21, with column 1
        /// playing no part; widths 200 and 300 give X2 = 479.
        /// </summary>
        private void CalcLineWidth()
        {
            line.X2 = Fcol2width + Fcol3width - 21;
        }


        public double HeaderFontSize
        {
            get { return header.FontSize; }
            set { header.FontSize = value; }
        }

        public FontWeight HeaderFontWeight
        {
            get { return header.FontWeight; }
            set { header.FontWeight = value; }
        }

        public Thickness HeaderMargin
        {
            get { return GridHeader.Margin; }
            set { GridHeader.Margin = value; }
        }

        public string HeaderText
        {
            get { return header.Text; }
            set { header.Text = value; }
        }

        public string ViewTypeText
        {
            get { return labelViewVehicle.Text; }
            set { labelViewVehicle.Text = value; }
        }

        /// <summary>
        /// Shown means the row height is Auto; hiding collapses the row to zero pixels, and the
        /// type field's CheckOff is always set to the opposite of the flag.
        /// </summary>
        public bool EnableTypeVehicle
        {
            get { return RowTypeVehicle.Height == GridLength.Auto; }
            set
            {
                if (value)
                    RowTypeVehicle.Height = GridLength.Auto;
                else
                    RowTypeVehicle.Height = new GridLength(0, GridUnitType.Pixel);

                TypeVehicle.CheckOff = !value;
            }
        }

        /// <summary>
        /// The getter builds a fresh snapshot of each field's text and, for lists, the selected
        /// index, plus whether the type row is shown.
        /// </summary>
        public InformationVehicleData Data
        {
            get
            {
                return new InformationVehicleData()
                {
                    Type = TypeVehicle.Text,
                    TypeIndex = TypeVehicle.SelectedIndex,
                    View = ViewVehicle.Text,
                    Brand = brand.Text,
                    BrandIndex = brand.SelectedIndex,
                    ModelCar = model.Text,
                    ModelIndex = model.SelectedIndex,
                    Year = year.Text,
                    YearIndex = year.SelectedIndex,
                    TypeEnabled = EnableTypeVehicle,
                    Registration = RegAddress.Text
                };
            }
            set
            {
                // A null value leaves the form untouched; for each list the text is written before
                // the selected index.
                if (value != null)
                {
                    TypeVehicle.Text = value.Type;
                    TypeVehicle.SelectedIndex = value.TypeIndex;
                    ViewVehicle.Text = value.View;
                    brand.Text = value.Brand;
                    brand.SelectedIndex = value.BrandIndex;
                    model.Text = value.ModelCar;
                    model.SelectedIndex = value.ModelIndex;
                    year.Text = value.Year;
                    year.SelectedIndex = value.YearIndex;
                    // Goes through the property so the row height and CheckOff stay in step.
                    EnableTypeVehicle = value.TypeEnabled;
                    RegAddress.Text = value.Registration;
                }
            }
        }

        /// <summary>
        /// Shows the address rows (the first fixed at 20 pixels, the second sized to content) or
        /// collapses both to zero.
        /// </summary>
        private void ShowHideAddr(bool flag)
        {
            if (flag)
            {
                RowAddr1.Height = new GridLength(20, GridUnitType.Pixel);
                RowAddr2.Height = GridLength.Auto;
            }
            else
            {
                RowAddr1.Height = new GridLength(0, GridUnitType.Pixel);
                RowAddr2.Height = new GridLength(0, GridUnitType.Pixel);
            }
        }

        
        private bool FEnableAddr;
        /// <summary>
        /// The getter returns the stored flag rather than reading row heights, so it reflects only
        /// what was last set here and is false until set.
        /// </summary>
        public bool EnableAddr
        {
            get { return FEnableAddr; }
            set
            {
                FEnableAddr = value;
                ShowHideAddr(FEnableAddr);
            }
        }

        /// <summary>
        /// True hides the label (Hidden keeps its space, so the layout does not shift) and clears
        /// the view field's CheckOff; false shows the label and sets CheckOff.
        /// </summary>
        private void CheckRequildView(bool check)
        {
            labelViewVehicle_Ex.Visibility = check ? Visibility.Hidden : Visibility.Visible;
            ViewVehicle.CheckOff = !check;
        }

        /// <summary>
        /// Re-applies the view rule whenever the type selection changes, the same call Init makes.
        /// </summary>
        private void TypeVehicle_onSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CheckRequildView(Check.CheckSelectedTypeForViewVehicle(TypeVehicle.SelectedIndex));
        }
    }
}
