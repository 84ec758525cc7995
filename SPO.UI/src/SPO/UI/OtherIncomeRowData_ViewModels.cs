/*
 * Two view models over one OtherIncomeRowData record: an editor and a list-row visualizer. In the
 * editor, the income type index decides which detail editor (property, vehicle or securities) is
 * shown. It also decides which organization panel appears and whether a view-of-income list or a
 * sale/rent pair is offered. Changing it clears the view of income and reselects content through
 * SelectShowContent. Edits in the currency and vehicle editors raise OnChanged and revalidate the
 * row. The modified flag is the OR of the editor's own flag and four child editors.
 */
using System;
using System.Collections.Generic;
using SPO.DataClass;
using System.Runtime.CompilerServices;

namespace SPO.UI
{
    public class OtherIncomeRowDataViewModel : ViewModelBaseChildEditor<OtherIncomeRowData>
    {
        /// <summary>
        /// Type list, set once from shared reference data; sourceViewIncome below is swapped per
        /// type by SelectShowContent.
        /// </summary>
        private IEnumerable<Item2Prop> sourceTypeIncome;
        private IEnumerable<Item2Prop> sourceViewIncome;

        /// <summary>
        /// Child editors are created once and kept; switching type only changes which one is shown,
        /// so data entered in the others stays on the record.
        /// </summary>
        private PropertyInformationDataViewModel propertyInformationDataViewModel;
        private InformationVehicleDataViewModel informationVehicleDataViewModel;
        private InformationSecuritiesDataViewModel informationSecuritiesDataViewModel;
        private OrganizationDataViewModel organizationDataViewModel;

        private CurrencyDataViewModel currencyDataViewModel;

        /// <summary>
        /// Bound slot for the currency editor, assigned once in the constructor.
        /// </summary>
        private object contentCurrencyDataViewModel;

        private string headerContent;

        private object contentOrganizationData;

        public OtherIncomeRowDataViewModel(OtherIncomeRowData otherIncomeRowData, object parameter)
            : base(otherIncomeRowData, parameter)
        {
            if (otherIncomeRowData == null)
            {
                throw new ArgumentNullException("OtherIncomeRowDataViewModel.otherIncomeRowData not to be null");
            }
            sourceTypeIncome = Globals.DataSetSprs.TypeIncome;
            // Title is taken by cast, so a parameter that is not a string throws
            // InvalidCastException, while null gives a null title.
            Title = (string)parameter;
            currencyDataViewModel = new CurrencyDataViewModel(Item.Currency);
            // Only the currency and vehicle editors are subscribed to; a change in either
            // revalidates the row.
            currencyDataViewModel.OnChanged += CurrencyDataViewModelOnChanged;
            ContentCurrencyDataViewModel = currencyDataViewModel;

            propertyInformationDataViewModel = new PropertyInformationDataViewModel(Item.Property);
            informationVehicleDataViewModel = new InformationVehicleDataViewModel(Item.Vehicle);
            informationVehicleDataViewModel.OnChanged += InformationVehicleDataViewModelOnChanged;
            informationSecuritiesDataViewModel = new InformationSecuritiesDataViewModel(Item.Securities);

            organizationDataViewModel = new OrganizationDataViewModel(Item.ReleasedSecurity);
            organizationDataViewModel.IsCheckedValidate = false;

            // Picks content for the stored type. For type 0 or 1 with ViewIncomeIndex -1, this
            // writes the sale text and index 0 into the record without marking it modified. The
            // getter already reads true for -1, so the setter sees no change.
            SelectShowContent(Item.TypeIncomeIndex);

        }

        private void CurrencyDataViewModelOnChanged(object sender, EventArgs e)
        {
            Validate();
        }

        private void InformationVehicleDataViewModelOnChanged(object sender, EventArgs e)
        {
            Validate();
        }
        

        /// <summary>
        /// Initializes the child editors' checks, registers this view model as the record's
        /// notified view and rebuilds the property map. Clearing the map first keeps repeated calls
        /// from adding duplicate entries.
        /// </summary>
        public override void InitializeCheckErrors()
        {
            if (propertyInformationDataViewModel != null)
                propertyInformationDataViewModel.InitializeCheckErrors();
            if (informationVehicleDataViewModel != null)
                informationVehicleDataViewModel.InitializeCheckErrors();
            if (informationSecuritiesDataViewModel != null)
                informationSecuritiesDataViewModel.InitializeCheckErrors();
            if (organizationDataViewModel != null)
                organizationDataViewModel.InitializeCheckErrors();

            Item.NotifiedView = this;


            Item.DataVSViewProps.Clear();
            Item.DataVSViewProps.Add("TypeIncome@TypeIncome");
            Item.DataVSViewProps.Add("ViewIncome@ViewIncome");
        }

        public string TypeIncome
        {
            get { return Item.TypeIncome ?? string.Empty; }
            // No equality check, so assigning the same text still revalidates and marks the row
            // modified.
            set
            {
                Item.TypeIncome = value;
                NotifyPropertyChanged("TypeIncome");
                Validate();
                IsModifed = true;
            }
        }

        public bool IsShowErrorUnfilledTypeIncome { get { return Item.TypeIncome_errorType == ErrorType.UNFILLED; } }
        public string ErrorMessageTypeIncome { get { return Item.TypeIncome_errorMessage; } }

        public string HeaderTypeIncome
        {
            get { return "Тип дохода"; }
        }

        public object TypeIncomeIndex
        {
            get { return Item.TypeIncomeIndex; }
            set
            {
                // Null maps to -1, which means no type selected. Text that is not a number gives 0,
                // because int.TryParse writes 0 when parsing fails; for example "abc" gives 0.
                int newInt = -1;
                if (value != null)
                {
                    int.TryParse(value.ToString(), out newInt);
                }

                // An unchanged index is ignored, so rebinding the same selection does not clear
                // the view of income.
                if (Item.TypeIncomeIndex != newInt)
                {

                    Item.TypeIncomeIndex = newInt;
                    NotifyPropertyChanged("TypeIncomeIndex");

                    // The reset runs before SelectShowContent, so for types 0 and 1
                    // ViewIncomeIndex is -1 there and sale is chosen by default. For example,
                    // switching from type 3 to 0 clears the view, then writes the sale text with
                    // index 0.
                    ResetViewIncome();
                    NotifyPropertyChanged("IsShowViewIncomeSaleOrRent");
                    NotifyPropertyChanged("IsShowViewIncomeSelectedControl");
                    NotifyPropertyChanged("IsVisibleContentOrganizationData");
                    NotifyPropertyChanged("HeaderContentOrganizationData");
                    SelectShowContent(Item.TypeIncomeIndex);
                    NotifyPropertyChanged("IsVisibleContent");
                }
            }
        }

        /// <summary>
        /// Cases 0 to 2 swap the detail editor and its header, and cases 2, 4 and 5 attach the
        /// organization panel, matching IsVisibleContent and IsVisibleContentOrganizationData.
        /// Other cases leave Content as it was, which stays hidden because IsVisibleContent is
        /// false from 3 up.
        /// </summary>
        private void SelectShowContent(int value)
        {
            switch (value)
            {

                case 0:
                    {
                        Content = propertyInformationDataViewModel;
                        HeaderContent = "Сведения об имуществе";
                        // Defaults to sale only when no view of income is stored, so a saved rent
                        // choice survives reopening.
                        if (Item.ViewIncomeIndex == -1)
                        {
                            IsViewIncomeSaleOrRent = true;
                        }
                    }
                    break;
                case 1:
                    {
                        Content = informationVehicleDataViewModel;
                        HeaderContent = "Сведения о транспортном средстве";
                        if (Item.ViewIncomeIndex == -1)
                        {
                            IsViewIncomeSaleOrRent = true;
                        }
                    }
                    break;
                case 2:
                    {
                        sourceViewIncome = Globals.DataSetSprs.ViewIncome2;
                        NotifyPropertyChanged("SourceViewIncome");
                        Content = informationSecuritiesDataViewModel;
                        HeaderContent = "Сведения о ценных бумагах";
                        // Case 2 calls ExcludeElementOrgLegalForm and cases 4 and 5 call
                        // AllElementOrgLegalForm on the same organization editor, so each of these
                        // types sets that editor's form list on entry.
                        organizationDataViewModel.ExcludeElementOrgLegalForm();
                        ContentOrganizationData = organizationDataViewModel;
                    }
                    break;
                case 3:
                    {
                        sourceViewIncome = Globals.DataSetSprs.ViewIncome3;
                        NotifyPropertyChanged("SourceViewIncome");
                    }
                    break;
                case 4:
                    {
                        // Type 4 has no view list; IsShowViewIncomeSelectedControl is false for
                        // it.
                        sourceViewIncome = null;
                        NotifyPropertyChanged("SourceViewIncome");
                        organizationDataViewModel.AllElementOrgLegalForm();
                        ContentOrganizationData = organizationDataViewModel;
                    }
                    break;
                case 5:
                    {
                        sourceViewIncome = Globals.DataSetSprs.ViewIncome5;
                        NotifyPropertyChanged("SourceViewIncome");
                        organizationDataViewModel.AllElementOrgLegalForm();
                        ContentOrganizationData = organizationDataViewModel;
                    }
                    break;
                case 6:
                    {
                        sourceViewIncome = Globals.DataSetSprs.ViewIncome6;
                        NotifyPropertyChanged("SourceViewIncome");
                    }
                    break;
                case 7:
                    {
                        sourceViewIncome = Globals.DataSetSprs.ViewIncome7;
                        NotifyPropertyChanged("SourceViewIncome");
                    }
                    break;
                default:
                    // Any other index, including -1 for no type, clears the view list.
                    sourceViewIncome = null;
                    NotifyPropertyChanged("SourceViewIncome");
                    break;
            }
        }

        private void ResetViewIncome()
        {
            // ViewIncome revalidates and marks the row modified only if the stored text was not
            // already null; ViewIncomeIndex only notifies.
            ViewIncome = null;
            ViewIncomeIndex = -1;
        }

        public IEnumerable<Item2Prop> SourceTypeIncome
        {
            get { return sourceTypeIncome; }
        }

        public object ContentCurrencyDataViewModel
        {
            get { return contentCurrencyDataViewModel; }
            set
            {
                if (contentCurrencyDataViewModel != value)
                {
                    contentCurrencyDataViewModel = value;
                    NotifyPropertyChanged("ContentCurrencyDataViewModel");
                }
            }
        }

        public string HeaderContentCurrencyDataViewModel
        {
            get { return "Величина дохода"; }
        }

        public bool IsExpandedContentCurrencyData
        {
            // Delegates to the currency editor, so it reflects that editor's state rather than a
            // field here.
            get { return currencyDataViewModel.IsExpanded; }
        }

        public string HeaderContent
        {
            get { return headerContent; }
            private set
            {
                headerContent = value;
                NotifyPropertyChanged("HeaderContent");
            }
        }

        public bool IsVisibleContent
        {
            get { return Item.TypeIncomeIndex > -1 && Item.TypeIncomeIndex < 3; }
        }

        public object ContentOrganizationData
        {
            get { return contentOrganizationData; }
            set
            {
                if (contentOrganizationData != value)
                {
                    contentOrganizationData = value;
                    NotifyPropertyChanged("ContentOrganizationData");
                }
            }
        }

        public bool IsExpandedContent
        {
            get { return true; }
        }

        public bool IsExpandedContentOrganizationData
        {
            get { return true; }
        }

        public bool IsVisibleContentOrganizationData
        {
            get { return Item.TypeIncomeIndex == 2 || Item.TypeIncomeIndex == 4 || Item.TypeIncomeIndex == 5; }
        }

        public string HeaderContentOrganizationData
        {
            get
            {
                // Only types 2, 4 and 5 show this panel, so in use the first text appears for type
                // 2 and the second for types 4 and 5.
                if (Item.TypeIncomeIndex != 5 && Item.TypeIncomeIndex != 4)
                {
                    return "Лицо, выпустившее ценную бумагу";
                }
                else
                {
                    return "Данные об организации";
                }
            }
        }

        /// <summary>
        /// OR of the editor's own flag and the property, vehicle, securities and organization
        /// editors; the setter writes the same value to all five.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                return
                    base.IsModifed ||
                    propertyInformationDataViewModel.IsModifed ||
                    informationVehicleDataViewModel.IsModifed ||
                    informationSecuritiesDataViewModel.IsModifed ||
                    organizationDataViewModel.IsModifed;
            }
            set
            {
                base.IsModifed = value;
                propertyInformationDataViewModel.IsModifed = value;
                informationVehicleDataViewModel.IsModifed = value;
                informationSecuritiesDataViewModel.IsModifed = value;
                organizationDataViewModel.IsModifed = value;
            }
        }

        public IEnumerable<Item2Prop> SourceViewIncome
        {
            get { return sourceViewIncome; }
        }

        public string ViewIncome
        {
            get { return Item.ViewIncome ?? string.Empty; }
            set
            {
                if (Item.ViewIncome != value)
                {
                    Item.ViewIncome = value;
                    NotifyPropertyChanged("ViewIncome");
                    Validate();
                    IsModifed = true;
                }
            }
        }

        public bool IsShowErrorUnfilledViewIncome { get { return Item.ViewIncome_errorType == ErrorType.UNFILLED; } }
        public string ErrorMessageViewIncome { get { return Item.ViewIncome_errorMessage; } }

        public string HeaderViewIncome
        {
            get { return "Вид дохода"; }
        }

        public object ViewIncomeIndex
        {
            get { return Item.ViewIncomeIndex; }
            set
            {
                int newInt = -1;
                // The same parsing rule as TypeIncomeIndex: null becomes -1, non-numeric text 0.
                if (value != null)
                {
                    int.TryParse(value.ToString(), out newInt);
                }

                // Only notifies; unlike ViewIncome, it neither validates nor marks the row
                // modified.
                if (Item.ViewIncomeIndex != newInt)
                {
                    Item.ViewIncomeIndex = newInt;
                    NotifyPropertyChanged("ViewIncomeIndex");
                }
            }
        }

        public bool IsViewIncomeSaleOrRent
        {
            get
            {
                // -1 (nothing chosen) and 0 both read as sale; for example, index 1 gives false.
                // Reading also pushes IsRent to the property editor's address part, so a binding
                // refresh keeps it in step with the index.
                bool value = Item.ViewIncomeIndex <= 0;
                propertyInformationDataViewModel.ContentMatchesAddressViewModel.IsRent = !value;
                return value;
            }
            set
            {
                // Computed before the write, so IsModifed is set only on a real change, while
                // validation runs every time.
                bool changed = value != IsViewIncomeSaleOrRent;
                SetViewIncomeSaleOrRent(value);
                NotifyPropertyChanged("IsViewIncomeSaleOrRent");
                Validate();
                if (changed)
                {
                    IsModifed = true;
                }
            }
        }

        public string TextVariant1ViewIncomeSaleOrRent
        {
            get { return "От продажи"; }
        }

        public string TextVariant2ViewIncomeSaleOrRent
        {
            get { return "От сдачи в аренду"; }
        }

        public string HeaderIsViewIncomeSaleOrRent
        {
            get { return "Доход"; }
        }

        /// <summary>
        /// The fields are written directly without the ViewIncome setter; the caller handles
        /// Validate and IsModifed.
        /// </summary>
        private void SetViewIncomeSaleOrRent(bool value)
        {
            // Indexes 0 and 1 match the getter's rule, so after a write the getter reads back the
            // same value.
            if (value)
            {
                Item.ViewIncome = "Доход, полученный от продажи";

                Item.ViewIncomeIndex = 0;
                propertyInformationDataViewModel.ContentMatchesAddressViewModel.IsRent = false;
            }
            else
            {
                Item.ViewIncome = "Доход, полученный от сдачи в аренду";

                Item.ViewIncomeIndex = 1;
                propertyInformationDataViewModel.ContentMatchesAddressViewModel.IsRent = true;
            }
        }

        public bool IsShowViewIncomeSaleOrRent
        {
            // Includes -1, so the sale/rent pair is shown while no type is selected.
            get { return Item.TypeIncomeIndex <= 1; }
        }

        public bool IsShowViewIncomeSelectedControl
        {
            // True for types 2, 3, 5 and above; types 0, 1 and 4 have no list.
            get { return Item.TypeIncomeIndex > 1 && Item.TypeIncomeIndex != 4; }
        }

        public string AdditionalInfo
        {
            get { return Item.AdditionalInfo ?? string.Empty; }
            set
            {
                if (Item.AdditionalInfo != value)
                {
                    Item.AdditionalInfo = value;
                    NotifyPropertyChanged("AdditionalInfo");
                    // Writes base.IsModifed, so the child editors' flags are left alone, and does
                    // not call Validate.
                    base.IsModifed = true;
                }
            }
        }

        public string HeaderAdditionalInfo
        {
            get { return "Дополнительные сведения"; }
        }
    }

    /// <summary>
    /// Read-only row for the income list: shows the record's title, its income formatted through
    /// Const.FormatNumber, and error flags taken from the record's overall error type.
    /// </summary>
    public class ItemOtherIncomeRowDataViewModel : ViewModelBaseChildVisualizer<OtherIncomeRowData>
    {
        public ItemOtherIncomeRowDataViewModel(OtherIncomeRowData otherIncomeRowData, object parameter)
            : base(otherIncomeRowData, parameter)
        {
            if (otherIncomeRowData == null)
            {
                throw new ArgumentNullException("ItemOtherIncomeRowDataViewModel.OtherIncomeRowData not to be null");
            }
        }

        public string HeaderOtherIncomeRowData
        {
            get { return Item.GetTitle(); }
        }

        public string Sum
        {
            get { return Const.FormatNumber(Item.GetIncome()); }
        }

        public bool IsShowErrorUnfilledHeaderOtherIncomeRowData
        {
            get { return Item.errorType == ErrorType.UNFILLED; }
        }

        public bool IsShowErrorDateValidHeaderOtherIncomeRowData
        {
            // Both date error kinds raise the same flag.
            get { return Item.errorType == ErrorType.INVALID_DATE || Item.errorType == ErrorType.INVALID_DATE_LENGTH; }
        }

        public string ErrorMessageHeaderOtherIncomeRowData
        {
            get { return Item.errorMessage; }
        }

        public override void InitializeCheckErrors()
        {
        }
    }
}
