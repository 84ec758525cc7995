/*
 * Edits a real-estate object: its type, its view, an address through the embedded addrSys control,
 * area and room count. Init must run first: it passes GlobalData to addrSys, fills the type list,
 * sets the default address fields, adds numeric validation and works out whether the room count
 * applies. Changing the type resets addrSys to those defaults, refills the view list from a
 * type-specific table and switches address fields per type. Changing the view also re-runs
 * UpdateEnabled. Data copies all values into or out of a PropertyInformationData.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SPO.Main;
using SPO.Controls;
using SPO.DataClass;

namespace SPO.GroupControls
{
    /// <summary>
    /// Interaction logic for PropertyInformation.xaml
    /// </summary>
    public partial class PropertyInformation : UserControl
    {
        #region IsRoomCountEnabled Dependency Property
        /// <summary>
        /// A dependency property, so WPF binding and styling can use it; it defaults to false and
        /// within this class is written only by UpdateRoomsCountEnabled.
        /// </summary>
        public static readonly DependencyProperty IsRoomCountEnabledProperty =
            DependencyProperty.Register("IsRoomCountEnabled", typeof(bool), typeof(PropertyInformation),
            new PropertyMetadata(false));

        public bool IsRoomCountEnabled
        {
            get { return (bool)GetValue(IsRoomCountEnabledProperty); }
            set { SetValue(IsRoomCountEnabledProperty, value); }
        }
        #endregion IsRoomCountEnabled Dependency Property

        public PropertyInformation()
        {
            InitializeComponent();
        }


        GlobalData gData;
        public void Init(GlobalData AGlobalData)
        {
            gData = AGlobalData;

            // The address control needs GlobalData before its flags are set below.
            addrSys.Init(gData);

            Const.FillComboBox(TypeProperty, gData.DataSetSprs.ORE);

            // Default address layout: country, house, korpus, apartment and other format on, area
            // and object numbers off. TypeProperty_onSelectionChanged restores this same set
            // before its per-type changes, so the two lists must be edited together.
            addrSys.IsCountryEnabled = true;
            addrSys.IsHouseEnabled = true;
            addrSys.IsKorpusEnabled = true;
            addrSys.IsApartmentEnabled = true;
            addrSys.IsNumberAreaEnabled = false;
            addrSys.IsNumberObjectEnabled = false;
            addrSys.IsOtherFormatEnabled = true;

            // Room count accepts digits only, and area accepts a floating value.
            new CustomValidation(new List<CustomValidationItem>()
            {
                new CustomValidationItem(RoomsCount, CustomValidationType.OnlyNum),
                new CustomValidationItem(Area, CustomValidationType.Float)
            }).InitItems();

            // Computes the initial room-count state from the current selections.
            UpdateEnabled();
        }

        /// <summary>
        /// True when the address (unless switched off through CheckOff) or any of the four fields
        /// reports an error.
        /// </summary>
        public bool IsExpand
        {
            get
            {
                return
                    (!addrSys.CheckOff && addrSys.IsExpand) ||
                    TypeProperty.IsShowError ||
                    ViewProperty.IsShowError ||
                    RoomsCount.IsShowError ||
                    Area.IsShowError;
            }
        }

        double Fcol1width;
        double Fcol2width;
        double Fcol3width;

        /// <summary>
        /// These column widths also feed addrSys's offset and column widths, so the nested address
        /// rows align with this grid.
        /// </summary>
        public double col1width
        {
            set
            {
                column1.Width = new GridLength(value, GridUnitType.Pixel);
                addrSys.offsetLeft = value;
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
                addrSys.FirstColumnWidth = value;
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
                addrSys.SecondColumnWidth = value;
                Fcol3width = value;
                CalcLineWidth();
            }
            get { return column3.Width.Value; }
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


        /// <summary>
        /// Reads gData, so a selection change at indexes 0 to 3 must not happen before Init; flags
        /// are first reset to the defaults so settings from the previous type do not linger.
        /// </summary>
        private void TypeProperty_onSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            addrSys.IsCountryEnabled = true;
            addrSys.IsHouseEnabled = true;
            addrSys.IsKorpusEnabled = true;
            addrSys.IsApartmentEnabled = true;
            addrSys.IsNumberAreaEnabled = false;
            addrSys.IsNumberObjectEnabled = false;
            addrSys.IsOtherFormatEnabled = true;

            switch (TypeProperty.SelectedIndex)
            {
                // Index 0 takes views from Plots31, drops house, korpus and apartment, and asks
                // for an area number instead.
                case 0: //Участок ЗП
                    Const.FillComboBox(ViewProperty, gData.DataSetSprs.Plots31);
                    addrSys.IsHouseEnabled = false;
                    addrSys.IsKorpusEnabled = false;
                    addrSys.IsApartmentEnabled = false;
                    addrSys.IsNumberAreaEnabled = true;
                    ViewProperty.IsEnabled = true;
                    break;
                case 1: //Жилой дом
                    // Index 1 takes views from HomesSpr31 and keeps house but drops korpus and
                    // apartment.
                    Const.FillComboBox(ViewProperty, gData.DataSetSprs.HomesSpr31);
                    addrSys.IsKorpusEnabled = false;
                    addrSys.IsApartmentEnabled = false;
                    ViewProperty.IsEnabled = true;
                    break;
                case 2: //Квартира
                    // Index 2 takes views from Apartments31, forces the first entry and locks the
                    // list, which is exactly the pair UpdateRoomsCountEnabled tests for; the
                    // address keeps its defaults.
                    Const.FillComboBox(ViewProperty, gData.DataSetSprs.Apartments31);
                    ViewProperty.SelectedIndex = 0;
                    ViewProperty.IsEnabled = false;
                    break;
                case 3: //Гараж
                    // Index 3 takes views from Garages31, drops house, korpus and apartment, and
                    // asks for an object number.
                    Const.FillComboBox(ViewProperty, gData.DataSetSprs.Garages31);
                    addrSys.IsHouseEnabled = false;
                    addrSys.IsKorpusEnabled = false;
                    addrSys.IsApartmentEnabled = false;
                    addrSys.IsNumberObjectEnabled = true;
                    ViewProperty.IsEnabled = true;
                    break;
                default:
                    // Any other index, including -1 when nothing is selected, empties the view
                    // list and keeps the default address layout.
                    ViewProperty.Clear();
                    ViewProperty.IsEnabled = true;
                    break;
            }
            // Runs after the view list changes so the room-count state matches the new type and
            // view.
            UpdateEnabled();
        }

        public PropertyInformationData Data
        {
            get
            {
                // The getter builds a fresh snapshot, taking the address from addrSys as a whole.
                return new PropertyInformationData()
                {
                    Type = TypeProperty.Text,
                    TypeIndex = TypeProperty.SelectedIndex,
                    View = ViewProperty.Text,
                    ViewIndex = ViewProperty.SelectedIndex,
                    Address = addrSys.Data,
                    Area = Area.Text,
                    Rooms = RoomsCount.Text
                };
            }
            set
            {
                // A null value leaves the form untouched; each list gets its text before its
                // index.
                if (value != null)
                {
                    TypeProperty.Text = value.Type;
                    TypeProperty.SelectedIndex = value.TypeIndex;
                    ViewProperty.Text = value.View;
                    ViewProperty.SelectedIndex = value.ViewIndex;
                    addrSys.Data = value.Address;
                    Area.Text = value.Area;
                    RoomsCount.Text = value.Rooms;
                }
            }
        }

        private void CalcLineWidth()
        {
            // Line end is the widths of columns 2 and 3 less 21, so 180 and 220 give 379.
            line.X2 = Fcol2width + Fcol3width - 21;
        }

        private void ViewProperty_onSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateEnabled();
        }

        /// <summary>
        /// Entry point for enablement updates; it only delegates to UpdateRoomsCountEnabled.
        /// </summary>
        private void UpdateEnabled()
        {
            UpdateRoomsCountEnabled();
        }

        private void UpdateRoomsCountEnabled()
        {
            // Room count applies only for type index 2 with view index 0; type 2 with view 1, or
            // type 1 with any view, gives false.
            if (TypeProperty.SelectedIndex == 2 && ViewProperty.SelectedIndex == 0)
                IsRoomCountEnabled = true;
            else
                IsRoomCountEnabled = false;
        }
    }
}
