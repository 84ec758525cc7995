/*
 * A WPF control for entering an address: a country combo box, a cascading chain of
 * AddressSystemRow selectors over the FIASList hierarchy, and free-text fields such as house,
 * korpus, apartment, index and dopinfo. Init must run first, because it stores the GlobalData that
 * the selection handler, BeginAddr and Data all read, and it builds the first selector row. Every
 * selector row and the country box share the SelectionChanged handler. A change in any row trims
 * the rows below it and, when the chosen item has children, appends one deeper row. Data packs the
 * fields into an AddressSystemData and also restores them, rebuilding the row chain from the
 * stored item's parents.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using SPO.Main;
using SPO.Controls;
using SPO.DataClass;
using System;
using System.Windows.Documents;

namespace SPO.GroupControls
{
    public partial class AddressSystemGrid : UserControl
    {
        /// <summary>
        /// The bool properties registered here are flags for the host to set. IsExpand and the Data
        /// getter read several of them to decide which fields count. Each defaults to false except
        /// IsIndexEnabled, IsValidateApartment, IsValidateKorpus and IsDopInfoRequild, which
        /// default to true.
        /// </summary>
        public static readonly DependencyProperty IsAdditionalEnabledProperty =
            DependencyProperty.Register("IsAdditionalEnabled",
                                        typeof(bool),
                                        typeof(AddressSystemGrid),
                                        new PropertyMetadata(false));

        public static readonly DependencyProperty IsCountryEnabledProperty =
            DependencyProperty.Register("IsCountryEnabled",
                                        typeof(bool),
                                        typeof(AddressSystemGrid),
                                        new PropertyMetadata(false));

        public static readonly DependencyProperty IsOtherFormatEnabledProperty =
            DependencyProperty.Register("IsOtherFormatEnabled",
                                        typeof(bool),
                                        typeof(AddressSystemGrid),
                                        new PropertyMetadata(false));

        public static readonly DependencyProperty IsApartmentEnabledProperty =
            DependencyProperty.Register("IsApartmentEnabled",
                                        typeof(bool),
                                        typeof(AddressSystemGrid),
                                        new PropertyMetadata(false));

        public static readonly DependencyProperty IsNumberObjectEnabledProperty =
            DependencyProperty.Register("IsNumberObjectEnabled",
                                        typeof(bool),
                                        typeof(AddressSystemGrid),
                                        new PropertyMetadata(false));

        public static readonly DependencyProperty IsNumberAreaEnabledProperty =
            DependencyProperty.Register("IsNumberAreaEnabled",
                                        typeof(bool),
                                        typeof(AddressSystemGrid),
                                        new PropertyMetadata(false));

        public static readonly DependencyProperty IsHouseEnabledProperty =
            DependencyProperty.Register("IsHouseEnabled",
                                        typeof(bool),
                                        typeof(AddressSystemGrid),
                                        new PropertyMetadata(false));

        public static readonly DependencyProperty IsKorpusEnabledProperty =
            DependencyProperty.Register("IsKorpusEnabled",
                                        typeof(bool),
                                        typeof(AddressSystemGrid),
                                        new PropertyMetadata(false));

        public static readonly DependencyProperty IsIndexEnabledProperty =
            DependencyProperty.Register("IsIndexEnabled",
                                        typeof(bool),
                                        typeof(AddressSystemGrid),
                                        new PropertyMetadata(true));

        public static readonly DependencyProperty IsValidateApartmentProperty =
            DependencyProperty.Register("IsValidateApartment",
                                        typeof(bool),
                                        typeof(AddressSystemGrid),
                                        new PropertyMetadata(true));

        /// <summary>
        /// The field name differs from the registered name "IsValidateKorpus". The IsValidateKorpus
        /// wrapper below goes through this field.
        /// </summary>
        public static readonly DependencyProperty IsValidateKporpusProperty =
            DependencyProperty.Register("IsValidateKorpus",
                                        typeof(bool),
                                        typeof(AddressSystemGrid),
                                        new PropertyMetadata(true));

        public static readonly DependencyProperty IsDopInfoRequildProperty =
            DependencyProperty.Register("IsDopInfoRequild",
                                        typeof(bool),
                                        typeof(AddressSystemGrid),
                                        new PropertyMetadata(true));

        /// <summary>
        /// Raised from SelectionChanged after the country box changes, carrying the newly selected
        /// country name.
        /// </summary>
        public event EventHandler<CountrySelectAddressEventArgs> onChangeSelectedCountry;

        /// <summary>
        /// The CLR wrappers only forward to GetValue and SetValue, because WPF bindings and styles
        /// set the dependency property directly and bypass the wrapper.
        /// </summary>
        public bool IsDopInfoRequild
        {
            get
            {
                return (bool)GetValue(IsDopInfoRequildProperty);
            }
            set
            {
                SetValue(IsDopInfoRequildProperty, value);
            }
        }

        public bool IsAdditionalEnabled
        {
            get
            {
                return (bool)GetValue(IsAdditionalEnabledProperty);
            }
            set
            {
                SetValue(IsAdditionalEnabledProperty, value);
            }
        }

        public bool IsCountryEnabled
        {
            get
            {
                return (bool)GetValue(IsCountryEnabledProperty);
            }
            set
            {
                SetValue(IsCountryEnabledProperty, value);
            }
        }

        public bool IsOtherFormatEnabled
        {
            get
            {
                return (bool)GetValue(IsOtherFormatEnabledProperty);
            }
            set
            {
                SetValue(IsOtherFormatEnabledProperty, value);
            }
        }

        public bool IsApartmentEnabled
        {
            get
            {
                return (bool)GetValue(IsApartmentEnabledProperty);
            }
            set
            {
                SetValue(IsApartmentEnabledProperty, value);
            }
        }

        public bool IsNumberObjectEnabled
        {
            get
            {
                return (bool)GetValue(IsNumberObjectEnabledProperty);
            }
            set
            {
                SetValue(IsNumberObjectEnabledProperty, value);
            }
        }

        public bool IsNumberAreaEnabled
        {
            get
            {
                return (bool)GetValue(IsNumberAreaEnabledProperty);
            }
            set
            {
                SetValue(IsNumberAreaEnabledProperty, value);
            }
        }

        public bool IsHouseEnabled
        {
            get
            {
                return (bool)GetValue(IsHouseEnabledProperty);
            }
            set
            {
                SetValue(IsHouseEnabledProperty, value);
            }
        }

        public bool IsIndexEnabled
        {
            get
            {
                return (bool)GetValue(IsIndexEnabledProperty);
            }
            set
            {
                SetValue(IsIndexEnabledProperty, value);
            }
        }

        public bool IsKorpusEnabled
        {
            get
            {
                return (bool)GetValue(IsKorpusEnabledProperty);
            }
            set
            {
                SetValue(IsKorpusEnabledProperty, value);
            }
        }

        public bool IsValidateApartment
        {
            get
            {
                return (bool)GetValue(IsValidateApartmentProperty);
            }
            set
            {
                SetValue(IsValidateApartmentProperty, value);
            }
        }

        public bool IsValidateKorpus
        {
            get
            {
                return (bool)GetValue(IsValidateKporpusProperty);
            }
            set
            {
                SetValue(IsValidateKporpusProperty, value);
            }
        }

        /// <summary>
        /// Holds the selector rows currently placed in GridAddr, appended in Index order, so a
        /// row's list position matches its Index (0 is the top level).
        /// </summary>
        private List<AddressSystemRow> addrElements = new List<AddressSystemRow>();
        public AddressSystemGrid()
        {
            InitializeComponent();
            // The required-field marks start hidden and become visible only when CheckOff is set
            // to true.
            ShowHideMarks(false);
        }
        /// <summary>
        /// Assigned only by Init. The handlers and the Data property dereference it, so they must
        /// not run before Init.
        /// </summary>
        private GlobalData gData;

        public void Init(GlobalData AGlobalData)
        {
            // gData is stored before the country list and index are assigned, so any selection
            // handler triggered by those assignments already finds it.
            gData = AGlobalData;
            country.FontSize = FontSize;
            country.ItemsSource = AGlobalData.Countries;
            country.SelectedIndex = 0;
            // This overwrites any IsDopInfoRequild value set in markup before Init.
            IsDopInfoRequild = true;
            
            // Creates the top-level selector row, which needs gData.FIASList and so must follow
            // the gData assignment.
            BeginAddr();

            // Registers the index field with CustomValidation using the OnlyNum type.
            List<CustomValidationItem> l = new List<CustomValidationItem>
                                                        {
                                                            new CustomValidationItem(index, CustomValidationType.OnlyNum)
                                                        };
            CustomValidation cv = new CustomValidation(l);
            cv.InitItems();
        }

        /// <summary>
        /// The defaults of 35, 260 and 390 pixels are not pushed into the columns until a setter
        /// runs. Until then the columns keep the widths they were given in markup.
        /// </summary>
        private double FoffsetLeft = 35;
        /// <summary>
        /// Keeps the indent columns of both grid sections (column1 and column11) at the same pixel
        /// width.
        /// </summary>
        public double offsetLeft
        {
            get
            {
                return FoffsetLeft;
            }
            set
            {
                FoffsetLeft = value;
                column1.Width = new GridLength(FoffsetLeft, GridUnitType.Pixel);
                column11.Width = column1.Width;
            }
        }

        private double FFirstColumnWidth = 260;
        public double FirstColumnWidth
        {
            get
            {
                return FFirstColumnWidth;
            }
            set
            {
                FFirstColumnWidth = value;
                column2.Width = new GridLength(FFirstColumnWidth, GridUnitType.Pixel);
                column22.Width = column2.Width;
            }
        }

        private double FSecondColumnWidth = 390;
        public double SecondColumnWidth
        {
            get
            {
                return FSecondColumnWidth;
            }
            set
            {
                FSecondColumnWidth = value;
                column3.Width = new GridLength(FSecondColumnWidth, GridUnitType.Pixel);
                // column33 gets the remainder after column44. For example, 390 with a column44
                // width of 40 gives 350. A value smaller than column44's width gives a negative
                // length, which GridLength rejects with an ArgumentException.
                column33.Width = new GridLength(column3.Width.Value - column44.Width.Value, GridUnitType.Pixel);
            }
        }

        private void PlaceOfIncorporation_Info_Click(object sender, RoutedEventArgs e)
        {
            // Uses gData without a null check, so this button only works after Init.
            gData.ParentPage.ShowInfoWin(string.Empty, "Адрес места регистрации указывается согласно паспорту. При отсутствии в адресе какой-либо территориальной единицы (например, района или корпуса) соответствующие поля не заполняются.");
        }

        private bool FIsChanged;

        public bool IsChanged
        {
            get
            {
                return FIsChanged;
            }
            // Only setting true does anything beyond storing the flag: it calls IsGoodFill and
            // raises OnChanged. Setting false clears the flag silently.
            set
            {
                FIsChanged = value;
                if (FIsChanged)
                {
                    IsGoodFill();
                    if (OnChanged != null)
                    {
                        OnChanged(this, new RoutedEventArgs());
                    }
                }
            }
        }

        public bool IsGoodFill()
        {
            return true;
        }

        /// <summary>
        /// True when at least one field whose Is…Enabled flag is set shows an error. A field with
        /// its flag off is ignored even if it shows an error. The checks run in a fixed order, and
        /// the first hit returns.
        /// </summary>
        public bool IsExpand
        {
            get
            {
                if (IsApartmentEnabled && apartment.IsShowError)
                {
                    return true;
                }
                else if (IsAdditionalEnabled && adressAdditional.IsShowError)
                {
                    return true;
                }
                else if (IsOtherFormatEnabled && dopinfo.IsShowError)
                {
                    return true;
                }
                else if (IsHouseEnabled && house.IsShowError)
                {
                    return true;
                }
                else if (IsIndexEnabled && index.IsShowError)
                {
                    return true;
                }
                else if (IsKorpusEnabled && korpus.IsShowError)
                {
                    return true;
                }
                else if (IsNumberAreaEnabled && numberarea.IsShowError)
                {
                    return true;
                }
                else if (IsNumberObjectEnabled && numberobject.IsShowError)
                {
                    return true;
                }
                return false;
            }
        }

        #region static methods
        /// <summary>
        /// Clears the combo box and adds one item per FIASItem. Items whose LiveStatus is false are
        /// drawn light grey, the others black.
        /// </summary>
        public static void FillComboBox(comboBoxSearch cB, IEnumerable<FIASItem> l)
        {
            cB.Clear();
            foreach (FIASItem fi in l)
            {
                cB.ItemsAdd(new ComboBoxItemData { ID = fi.ID, Data = fi, Content = fi.ToString(), Foreground = fi.LiveStatus() ? Brushes.Black : Brushes.LightGray });
            }
        }
        #endregion

        /// <summary>
        /// Any text edit only marks the control as changed, which raises OnChanged.
        /// </summary>
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsChanged = true;
        }

        /// <summary>
        /// Shared handler for the country box and every selector row. Both branches end by setting
        /// IsChanged.
        /// </summary>
        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender == country)
            {
                // This is plain, case-sensitive equality with the default country name.
                bool visible = (gData.Countries.DefaultCountry == (string)country.SelectedItem);
                UpdateEnabled(visible);
                // The dopinfo field is checked only when the country is not the default and
                // IsDopInfoRequild is true. For example, the default country gives CheckOff true,
                // as does IsDopInfoRequild false. A foreign country with IsDopInfoRequild true
                // gives false.
                dopinfo.CheckOff = visible || !IsDopInfoRequild;

                if (onChangeSelectedCountry != null)
                {
                    onChangeSelectedCountry(sender, new CountrySelectAddressEventArgs { Country = (string)country.SelectedItem });
                }
            }
            else
            {
                // This is an exact type test, so a subclass of AddressSystemRow falls through and
                // only IsChanged is set.
                if (sender.GetType() == typeof(AddressSystemRow))
                {
                    AddressSystemRow asr = sender as AddressSystemRow;
                    int index = asr.Index;
                    // Walking backwards from the end removes every row deeper than the changed one
                    // without shifting the positions still to visit. With rows 0..3 and row 1
                    // changed, positions 3 and then 2 are removed from the grid and the list.
                    for (int i = addrElements.Count - 1; i > index; i--)
                    {
                        if (addrElements[i].Index > index)
                        {
                            addrElements[i].RemoveFromGrid(GridAddr);
                            addrElements.RemoveAt(i);
                        }
                    }
                    // A null selection, as after OnClickDeleted resets a combo box, leaves the
                    // chain trimmed with no new row.
                    ComboBoxItemData cbdd = asr.SelectedItem;
                    if (null != cbdd)
                    {
                        IEnumerable<FIASItem> l = gData.FIASList.GetChildren(cbdd.Data);
                        // A new row is appended only when the chosen item has children, so the
                        // chain ends at a leaf item.
                        if (l.Count() > 0)
                        {
                            AddressSystemRow asr_n = new AddressSystemRow(l);
                            asr_n.AddToGrid(GridAddr);
                            asr_n.onSelectionChanged += new EventHandler<SelectionChangedEventArgs>(SelectionChanged);
                            asr_n.onClickDelete += OnClickDeleted;
                            // The new row is one level below the changed row. After trimming, that
                            // matches its position at the end of addrElements.
                            asr_n.Index = asr.Index + 1;
                            addrElements.Add(asr_n);
                        }
                    }

                }
            }
            IsChanged = true;
        }

        private void OnClickDeleted(object sender, DeleteAddtessClickRoutedEventArgs e)
        {
            // Clears the selection of the combo box carried in the event args.
            e.ComboBoxDelete.SelectedIndex = -1;
        }

        /// <summary>
        /// Enables or disables all selector rows and six of the text fields together. The dopinfo
        /// and adressAdditional fields are not touched here.
        /// </summary>
        private void UpdateEnabled(bool visible)
        {
            foreach (AddressSystemRow asr in addrElements)
            {
                asr.InputEnable = visible;
            }
            house.IsEnabled = visible;
            korpus.IsEnabled = visible;
            apartment.IsEnabled = visible;
            numberarea.IsEnabled = visible;
            numberobject.IsEnabled = visible;
            index.IsEnabled = visible;
        }

        /// <summary>
        /// Adds the top-level row, filled with the children of null, at Index 0. It copies the
        /// current FCheckOff because the CheckOff setter only reaches rows that already exist.
        /// </summary>
        private void BeginAddr()
        {
            IEnumerable<FIASItem> l = gData.FIASList.GetChildren(null);
            AddressSystemRow asr = new AddressSystemRow(l);
            asr.AddToGrid(GridAddr);
            asr.onSelectionChanged += new EventHandler<SelectionChangedEventArgs>(SelectionChanged);
            asr.onClickDelete += OnClickDeleted;
            asr.Index = 0;
            asr.CheckOff = FCheckOff;
            addrElements.Add(asr);
        }

        public AddressSystemData Data
        {
            get
            {
                // The comparison ignores case here, while SelectionChanged compares the country
                // name with plain equality. A selected item that is null is treated as an empty
                // name.
                bool countryFlag = gData.Countries.DefaultCountry.ToLower() == ((string)country.SelectedItem ?? string.Empty).ToLower();
                // Each Is…Enabled result is true only when both the default country is selected
                // and the matching property flag is set. City receives the country box's
                // SelectedIndex.
                AddressSystemData asd = new AddressSystemData
                {
                    Country = (string)country.SelectedItem,
                    City = country.SelectedIndex,
                    HouseNumber = house.Text,
                    IsHouseNumberEnabled = countryFlag && IsHouseEnabled,
                    BuildingNumber = korpus.Text,
                    IsBuildingNumberEnabled = countryFlag && IsKorpusEnabled,
                    Apartment = apartment.Text,
                    IsApartmentEnabled = countryFlag && IsApartmentEnabled,
                    AreaNumber = numberarea.Text,
                    IsAreaNumberEnabled = countryFlag && IsNumberAreaEnabled,
                    ObjectNumber = numberobject.Text,
                    IsObjectNumberEnabled = countryFlag && IsNumberObjectEnabled,
                    IsDopInfoRequired = !dopinfo.CheckOff,
                    AdditionalInfo = dopinfo.Text,
                    Additional = adressAdditional.Text,
                    Index = index.Text,
                    IsIndexEnabled = countryFlag && IsIndexEnabled
                };

                if (countryFlag)
                {
                    // Takes the deepest row that has an item chosen. With rows 0, 1 and 2 where
                    // row 2 is still empty, row 1's item ID becomes ReferenceId. If no row has an
                    // item, or the country is not the default, ReferenceId keeps its initial
                    // value.
                    AddressSystemRow asr = addrElements.OrderBy(a => a.Index).LastOrDefault(a => a.Data.FiasItem != null);
                    if (asr != null)
                    {
                        asd.ReferenceId = asr.Data.FiasItem.ID;
                    }
                }

                return asd;
            }
            set
            {
                // A null value is ignored and leaves the current contents as they are.
                if (value != null)
                {
                    // The country is restored first, so that country-dependent work in the
                    // selection handler, if it fires, happens before the rows are rebuilt below.
                    country.SelectedItem = value.Country;

                    house.Text = value.HouseNumber;
                    korpus.Text = value.BuildingNumber;
                    apartment.Text = value.Apartment;
                    index.Text = value.Index;
                    numberarea.Text = value.AreaNumber;
                    numberobject.Text = value.ObjectNumber;
                    dopinfo.Text = value.AdditionalInfo;
                    adressAdditional.Text = value.Additional;

                    // The result is counted and then searched again with Last inside the loop, so
                    // it is enumerated more than once.
                    IEnumerable<FIASItem> fl = value.GetAllParents();
                    if (fl.Count() > 0)
                    {
                        AddressSystemRow asr = null;

                        // The list, the grid's children and its row definitions are all cleared
                        // together so that they stay in step.
                        addrElements.Clear();
                        GridAddr.Children.Clear();
                        GridAddr.RowDefinitions.Clear();

                        foreach (FIASItem fi in fl)
                        {
                            // Each row lists the siblings of the stored item, meaning the children
                            // of its parent, and then shows that item as its selection. Rows are
                            // created in the order GetAllParents yields, with Index 0 first.
                            asr = new AddressSystemRow(gData.FIASList.GetChildren(fi.PARENT));
                            asr.AddToGrid(GridAddr);
                            // Every row except the one for the last item is flagged IsLoaded.
                            asr.IsLoaded = fl.Last() != fi;
                            asr.onSelectionChanged += new EventHandler<SelectionChangedEventArgs>(SelectionChanged);
                            asr.onClickDelete += OnClickDeleted;
                            // Here the rows are enabled by the country's position, index 0, rather
                            // than by the name comparison used in the else branch and in
                            // SelectionChanged.
                            asr.InputEnable = (country.SelectedIndex == 0);
                            asr.CheckOff = FCheckOff;
                            asr.Data = new AddressSystemRowViewModel(fi);
                            asr.Index = addrElements.Count;
                            addrElements.Add(asr);
                        }
                    }
                    else
                    {
                        addrElements.Clear();
                        GridAddr.Children.Clear();
                        GridAddr.RowDefinitions.Clear();
                        // With no stored parents, the chain falls back to a single empty top-level
                        // row.
                        BeginAddr();
                        addrElements[0].InputEnable = (gData.Countries.DefaultCountry == (string)country.SelectedItem);
                    }
                    // заполняем поля ввода данными из класса AddressSystemData
                }
            }
        }

        private bool FCheckOff;
        /// <summary>
        /// Propagates the flag to five text fields and to the rows that exist now. It also shows or
        /// hides the marks. The index, dopinfo and adressAdditional fields are not set here.
        /// </summary>
        public bool CheckOff
        {
            get
            {
                return FCheckOff;
            }
            set
            {
                FCheckOff = value;
                house.CheckOff = FCheckOff;
                korpus.CheckOff = FCheckOff;
                apartment.CheckOff = FCheckOff;
                numberarea.CheckOff = FCheckOff;
                numberobject.CheckOff = FCheckOff;

                foreach (AddressSystemRow asr in addrElements)
                {
                    asr.CheckOff = FCheckOff;
                }

                ShowHideMarks(FCheckOff);
            }
        }

        /// <summary>
        /// Hidden, not Collapsed, is used, so the seven marks keep their layout space when not
        /// shown and the grid does not shift.
        /// </summary>
        private void ShowHideMarks(bool flag)
        {
            List<TextBlock> l = new List<TextBlock>
                                    {
                                        mark1,
                                        mark2,
                                        mark3,
                                        mark4,
                                        mark5,
                                        mark6,
                                        mark7
                                    };
            foreach (TextBlock tb in l)
            {
                if (flag)
                {
                    tb.Visibility = Visibility.Visible;
                }
                else
                {
                    tb.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// A public delegate field, invoked by the IsChanged setter whenever IsChanged is set to
        /// true.
        /// </summary>
        public EventHandler<RoutedEventArgs> OnChanged;

        private void MethodQuestionClick(object sender, RoutedEventArgs e)
        {
            // The parent page comes from the application's global data rather than gData, so this
            // works even before Init. It does nothing when no parent page is set.
            IParentPage pp = ((App)Application.Current).Global.ParentPage;
            if (pp != null)
            {
                pp.ShowInfoWin(new Paragraph(new Run("В данном поле могут быть указаны дополнительные сведения по месту регистрации. Например: адрес временной регистрации или адрес фактического проживания.")));
            }
        }
    }
}
