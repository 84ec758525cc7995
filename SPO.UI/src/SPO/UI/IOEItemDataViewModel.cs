/*
 * Edits one IOEItemData record in a form whose layout depends on the record's class, which arrives
 * with the title in the constructor parameter. The constructor first forces the record's class to
 * that value. It then builds the class-specific child view models (area, vehicle, or securities
 * plus issuing organization), always a source-of-funds and a purchase-reason child, and finally
 * registers validation bindings. Property setters write through to the record, raise change
 * notifications, often rerun Validate, and set the modified flag. Some setters also push the new
 * value into a child view model, and the modified state is combined over this view model and its
 * children.
 */
using System;
using System.Collections.Generic;
using SPO.Core;
using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// Carries the window title and the record class that the editor's constructor expects as its
    /// untyped parameter argument.
    /// </summary>
    public class IOEItemDataViewModelParemeter
    {
        public IOEItemDataViewModelParemeter(string header, IOEItemCls iOEItemCls)
        {
            Header = header;
            IOEItemCls = iOEItemCls;
        }
        public string Header { get; private set; }
        public IOEItemCls IOEItemCls { get; private set; }
    }
    public class IOEItemDataViewModel : ViewModelBaseChildEditor<IOEItemData>
    {
        /// <summary>
        /// Record class chosen by the caller; it decides which child view models exist and which
        /// type selectors are visible.
        /// </summary>
        IOEItemCls iOEItemCls;
        /// <summary>
        /// These child fields start null and are filled only for the classes handled in
        /// SelectShowView, so later code either null-checks them or relies on the class that
        /// creates them.
        /// </summary>
        InformationAreaDataViewModel informationAreaDataViewModel = null;
        InformationSecurities2DataViewModel informationSecurities2DataViewModel = null;
        OrganizationDataViewModel organizationDataViewModel = null;
        InformationVehicleDataViewModel informationVehicleDataViewModel = null;
        SourceOfFundDataViewModel sourceOfFundDataViewModel = null;
        ReasonViewModel reasonViewModel = null;

        string headerContent;
        /// <summary>
        /// Lookup list for the property type selector, loaded for every class even though only
        /// Part2 shows that selector.
        /// </summary>
        IEnumerable<Item2Prop> sourceTypeProperty;

        /// <summary>
        /// Set only for Part3, like the transaction list below only for Part4; both stay null for
        /// other classes.
        /// </summary>
        IEnumerable<Item2Prop> sourceTypeVehicle;
        IEnumerable<Item2Prop> sourceTypeTransaction;

        object contentOrganizationData;
        object contentSourceFunds;
        object contentPurchaseReason;

        public IOEItemDataViewModel(IOEItemData iOEItemData, object parameter)
            : base(iOEItemData, parameter)
        {
            if (iOEItemData == null)
            {
                throw new ArgumentNullException("IOEItemDataViewModel.IOEItemData not to be null");
            }
            sourceTypeProperty = Globals.DataSetSprs.Part2Other;
            // The parameter must be an IOEItemDataViewModelParemeter; any other object makes this
            // cast throw.
            IOEItemDataViewModelParemeter ioe = (IOEItemDataViewModelParemeter)parameter;
            this.Title = ioe.Header;
            iOEItemCls = ioe.IOEItemCls;
            // Syncs the record's class before the views are built, so the stored record and the
            // chosen layout agree.
            CheckedIOEItemCls();
            SelectShowView();

            // The source-of-funds and reason children are created for every class, which is why
            // the IsModifed setter uses them without null checks.
            sourceOfFundDataViewModel = new SourceOfFundDataViewModel(Item.SourceFunds);
            ContentSourceFunds = sourceOfFundDataViewModel;
            reasonViewModel = new ReasonViewModel(Item.PurchaseReason, iOEItemCls);
            // Any change reported by the reason child revalidates this record.
            reasonViewModel.OnChanged += new EventHandler(reasonViewModelChangeDate);
            reasonViewModel.IsShowSelectedBasePurchase = false;
            // The base purchase option is hidden for Part1_3 and Part2 records and shown for every
            // other class.
            reasonViewModel.IsShowBasePurchase = iOEItemCls != IOEItemCls.Part1_3 && iOEItemCls != IOEItemCls.Part2;
            reasonViewModel.IsRequiredReason = true;
            ContentPurchaseReason = reasonViewModel;

            // Runs last because it configures only the children that already exist at this point.
            InitializeCheckErrors();
        }

        void reasonViewModelChangeDate(object sender, EventArgs e)
        {
            Validate();
        }

        public override void InitializeCheckErrors()
        {
            // Makes this view model the one the record reports to, then rebuilds the binding list
            // from empty so repeated calls add no duplicates; each entry pairs a record property
            // with the view property of the same name in the form name@name.
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();
            Item.DataVSViewProps.Add("TypeProperty@TypeProperty");
            Item.DataVSViewProps.Add("AmountTransaction@AmountTransaction");
            Item.DataVSViewProps.Add("TypeVehicle@TypeVehicle");
            Item.DataVSViewProps.Add("TypeTransaction@TypeTransaction");

            if (informationAreaDataViewModel != null)
            {
                informationAreaDataViewModel.InitializeCheckErrors();
            }
            if (reasonViewModel != null)
            {
                reasonViewModel.InitializeCheckErrors();
            }
            // The vehicle child is configured here directly rather than through its own
            // InitializeCheckErrors, binding only its View and Year properties.
            if (informationVehicleDataViewModel != null)
            {
                informationVehicleDataViewModel.Item.NotifiedView = informationVehicleDataViewModel;
                informationVehicleDataViewModel.Item.DataVSViewProps.Clear();
                informationVehicleDataViewModel.Item.DataVSViewProps.Add("View@View");
                informationVehicleDataViewModel.Item.DataVSViewProps.Add("Year@Year");
            }
            if (informationSecurities2DataViewModel != null)
            {
                informationSecurities2DataViewModel.InitializeCheckErrors();
            }
            if (organizationDataViewModel != null)
            {
                organizationDataViewModel.InitializeCheckErrors();
                // Validation checking is switched off for the organization child after its
                // bindings are set.
                organizationDataViewModel.IsCheckedValidate = false;
            }

        }

        /// <summary>
        /// Builds the class-specific child and places it in Content with a matching section header;
        /// Part1_1 and Part5 build nothing, so Content and HeaderContent keep their earlier values.
        /// </summary>
        void SelectShowView()
        {
            switch (iOEItemCls)
            {
                case IOEItemCls.Part1_1:
                    break;
                case IOEItemCls.Part1_3:
                    informationAreaDataViewModel = new InformationAreaDataViewModel(Item.AreaDataInfo);
                    // Part1_3 always uses area type index 3, while Part2 follows the record's own
                    // property type index.
                    informationAreaDataViewModel.SetTypeIndex(3);
                    Content = informationAreaDataViewModel;
                    HeaderContent = "Сведения о земельном участке";
                    break;
                case IOEItemCls.Part2:
                    informationAreaDataViewModel = new InformationAreaDataViewModel(Item.AreaDataInfo);
                    informationAreaDataViewModel.SetTypeIndex(Item.TypePropertyIndex);
                    Content = informationAreaDataViewModel;
                    HeaderContent = "Сведения об имуществе";
                    break;
                case IOEItemCls.Part3:
                    sourceTypeVehicle = Globals.DataSetSprs.TypeVehicle;
                    informationVehicleDataViewModel = new InformationVehicleDataViewModel(Item.VehicleDataInfo);
                    // The vehicle type is set from this editor through TypeVehicle and
                    // TypeVehicleIndex, so the child's own type control is disabled; the child's
                    // changes revalidate this record.
                    informationVehicleDataViewModel.TypeEnabled = false;
                    informationVehicleDataViewModel.OnChanged += InformationVehicleDataViewModelOnChanged;
                    Content = informationVehicleDataViewModel;
                    HeaderContent = "Сведения о TC";
                    break;
                case IOEItemCls.Part4:
                    sourceTypeTransaction = Globals.DataSetSprs.TypeTransaction;
                    informationSecurities2DataViewModel = new InformationSecurities2DataViewModel(Item.SecuritiesInfo);
                    // The securities child starts with the record's current transaction type; the
                    // TypeTransactionIndex setter keeps it in step afterwards.
                    informationSecurities2DataViewModel.TransactionType = Item.TypeTransactionIndex;
                    Content = informationSecurities2DataViewModel;
                    HeaderContent = "Сведения о ценных бумагах";
                    organizationDataViewModel = new OrganizationDataViewModel(Item.ReleasedSecurityInfo);
                    // The issuing organization gets its own section through
                    // ContentOrganizationData, beside the securities content.
                    organizationDataViewModel.ExcludeElementOrgLegalForm();
                    ContentOrganizationData = organizationDataViewModel;
                    break;
                case IOEItemCls.Part5:
                    break;
            }
        }
        void InformationVehicleDataViewModelOnChanged(object sender, EventArgs e)
        {
            Validate();
        }

        public string HeaderContent
        {
            get { return headerContent; }
            private set
            {
                // Notifies only on a real change, as the other setters in this class do.
                if (headerContent != value)
                {
                    headerContent = value;
                    NotifyPropertyChanged("HeaderContent");
                }
            }
        }

        void CheckedIOEItemCls()
        {
            if (Item.Class != iOEItemCls)
            {
                Item.Class = iOEItemCls;
            }
        }
        /// <summary>
        /// The three IsShow flags make each type selector visible for exactly one class: property
        /// for Part2, vehicle for Part3, transaction for Part4.
        /// </summary>
        public bool IsShowTypeProperty
        {
            get
            {
                return (iOEItemCls == IOEItemCls.Part2);
            }
        }

        public bool IsShowTypeVechicle
        {
            get { return (iOEItemCls == IOEItemCls.Part3); }
        }

        public bool IsShowTypeTransaction
        {
            get { return (iOEItemCls == IOEItemCls.Part4); }
        }
        // Тип имущества
        public string TypeProperty
        {
            get
            {
                // A null record value is shown as an empty string; the other string properties
                // follow the same rule.
                return Item.TypeProperty ?? string.Empty;
            }
            set
            {
                if (Item.TypeProperty != value)
                {
                    Item.TypeProperty = value;
                    NotifyPropertyChanged("TypeProperty");
                    // Validate runs after the record changes so the error flags below reflect the
                    // new value.
                    Validate();
                    base.IsModifed = true;
                }
            }
        }
        /// <summary>
        /// True only when the record's last validation marked this field as a missing required
        /// value; other error kinds leave this flag false.
        /// </summary>
        public bool IsShowErrorUnfilledTypeProperty
        {
            get
            {
                return (Item.TypeProperty_errorType == ErrorType.requiredField);
            }
        }
        public string ErrorMessageTypeProperty
        {
            get
            {
                return Item.TypeProperty_errorMessage;
            }
        }
        public string HeaderTypeProperty
        {
            get
            {
                return "Тип имущества";
            }
        }

        public int TypePropertyIndex 
        {
            get
            {
                return Item.TypePropertyIndex;
            }
            set
            {
                if (Item.TypePropertyIndex != value)
                {
                    Item.TypePropertyIndex = value;
                    NotifyPropertyChanged("TypePropertyIndex");
                    // IsShowRoomsCount derives from this index, so bindings to it must refresh
                    // too.
                    NotifyPropertyChanged("IsShowRoomsCount");
                    // Requires the area child, which exists only for Part1_3 and Part2; its
                    // address selection is cleared before the new type index is applied.
                    informationAreaDataViewModel.SetRealityAddressIsCheckedNone();
                    informationAreaDataViewModel.SetTypeIndex(value);
                    base.IsModifed = true;
                }

            }
        }

        public IEnumerable<Item2Prop> SourceTypeProperty
        {
            get
            {
                return sourceTypeProperty;
            }
        }

        public string RoomsCount
        {
            get
            {
                return Item.RoomsCount?? string.Empty;
            }
            set
            {
                // Changing the room count marks the record modified but does not rerun Validate.
                if (Item.RoomsCount != value)
                {
                    Item.RoomsCount = value;
                    NotifyPropertyChanged("RoomsCount");
                    base.IsModifed = true;
                }
            }
        }

        public bool IsShowRoomsCount
        {
            get
            {
                // For example, a type index of 1 shows the rooms field, while 0 or 2 hides it.
                return (TypePropertyIndex == 1);
            }
        }

        public string TypeVehicle
        {
            get
            {
                return Item.TypeVehicle ?? string.Empty;
            }
            set
            {
                if (Item.TypeVehicle != value)
                {
                    Item.TypeVehicle = value;
                    // The vehicle child receives the same type text; it exists only for Part3, so
                    // this setter is meant for that class.
                    informationVehicleDataViewModel.Type = value;
                    NotifyPropertyChanged("TypeVehicle");
                    Validate();
                    base.IsModifed = true;
                }
            }
        }

        public bool IsShowErrorUnfilledTypeVehicle
        {
            get
            {
                return (Item.TypeVehicle_errorType == ErrorType.requiredField);
            }
        }
        public string ErrorMessageTypeVehicle
        {
            get
            {
                return Item.TypeVehicle_errorMessage;
            }
        }
        public string HeaderTypeVehicle
        {
            get
            {
                return "Тип ТС";
            }
        }


        public int TypeVehicleIndex
        {
            get
            {
                return Item.TypeVehicleIndex;
            }
            set
            {
                if (Item.TypeVehicleIndex != value)
                {
                    Item.TypeVehicleIndex = value;
                    // Keeps the index in step with the vehicle child, again present only for
                    // Part3; unlike the text setter, this one does not validate.
                    informationVehicleDataViewModel.TypeIndex = value;
                    NotifyPropertyChanged("TypeVehicleIndex");
                    base.IsModifed = true;
                }

            }
        }

        public IEnumerable<Item2Prop> SourceTypeVehicle
        {
            get
            {
                return sourceTypeVehicle;
            }
        }

        public string TypeTransaction
        {
            get
            {
                return Item.TypeTransaction?? string.Empty;
            }
            set
            {
                if (Item.TypeTransaction != value)
                {
                    Item.TypeTransaction = value;
                    NotifyPropertyChanged("TypeTransaction");
                    Validate();
                    base.IsModifed = true;
                }
            }
        }

        public bool IsShowErrorUnfilledTypeTransaction
        {
            get
            {
                return (Item.TypeTransaction_errorType == ErrorType.requiredField);
            }
        }
        public string ErrorMessageTypeTransaction
        {
            get
            {
                return Item.TypeTransaction_errorMessage;
            }
        }

        public string HeaderTypeTransaction
        {
            get
            {
                return "Тип операции";
            }
        }

        public int TypeTransactionIndex
        {
            get
            {
                return Item.TypeTransactionIndex;
            }
            set
            {
                if (Item.TypeTransactionIndex != value)
                {
                    Item.TypeTransactionIndex = value;
                    NotifyPropertyChanged("TypeTransactionIndex");
                    // Forwards the new index to the securities child, which exists only for Part4.
                    informationSecurities2DataViewModel.TransactionType = Item.TypeTransactionIndex;
                    base.IsModifed = true;
                }
            }
        }

        public IEnumerable<Item2Prop> SourceTypeTransaction
        {
            get
            {
                return sourceTypeTransaction;
            }
        }

        /// <summary>
        /// This section and the ones below are always shown expanded; these flags are constants.
        /// </summary>
        public bool IsExpandedContent
        {
            get
            {
                return true;
            }
        }

        public string HeaderContentOrganizationData
        {
            get
            {
                return "Лицо, выпустившее ценную бумагу";
            }
        }
        public bool IsExpandedContentOrganizationData
        {
            get
            {
                return true;
            }
        }
        public bool IsVisibleContentOrganizationData
        {
            get
            {
                // The organization section is visible exactly when the transaction selector is,
                // which means only for Part4.
                return IsShowTypeTransaction;
            }
        }

        public object ContentOrganizationData
        {
            get
            {
                return contentOrganizationData;
            }
            set
            {
                if (contentOrganizationData != value)
                {
                    contentOrganizationData = value;
                    NotifyPropertyChanged("ContentOrganizationData");
                }
            }
        }

        public string AmountTransaction
        {
            get
            {
                return Item.AmountTransaction?? string.Empty;
            }
            set
            {
                if (Item.AmountTransaction != value)
                {
                    Item.AmountTransaction = value;
                    NotifyPropertyChanged("AmountTransaction");
                    Validate();
                    base.IsModifed = true;

                }
            }
        }

        public bool IsShowErrorUnfilledAmountTransaction
        {
            get
            {
                return (Item.AmountTransaction_errorType == ErrorType.requiredField);
            }
        }
        public string ErrorMessageAmountTransaction
        {
            get
            {
                return Item.AmountTransaction_errorMessage;
            }
        }
        public string HeaderAmountTransaction
        {
            get
            {
                return "Сумма сделки (руб.)";
            }
        }

        public object ContentSourceFunds
        {
            get
            {
                return contentSourceFunds;
            }
            set
            {
                if (contentSourceFunds != value)
                {
                    contentSourceFunds = value;
                    NotifyPropertyChanged("ContentSourceFunds");
                }
            }
        }
        public string HeaderContentSourceFunds
        {
            get
            {
                return "Источник получения средств";
            }
        }
        public bool IsExpandedContentSourceFunds
        {
            get
            {
                return true;
            }
        }

        public object ContentPurchaseReason
        {
            get
            {
                return contentPurchaseReason;
            }
            set
            {
                if (contentPurchaseReason != value)
                {
                    contentPurchaseReason = value;
                    NotifyPropertyChanged("ContentPurchaseReason");
                }
            }
        }

        public string HeaderContentPurchaseReason
        {
            get
            {
                return "Основания приобретения";
            }
        }
        public bool IsExpandedContentPurchaseReason
        {
            get
            {
                return true;
            }
        }
        public string AdditionalInfo
        {
            get
            {
                return Item.AdditionalInfo ?? string.Empty;
            }
            set
            {
                if (Item.AdditionalInfo != value)
                {
                    Item.AdditionalInfo = value;
                    NotifyPropertyChanged("AdditionalInfo");
                    base.IsModifed = true;
                }
            }
        }
        public string HeaderAdditionalInfo
        {
            get
            {
                return "Дополнительные сведения";
            }
        }


        /// <summary>
        /// Reports a change if this view model or any existing child (source of funds,
        /// organization, reason) is modified; a child not created for the record's class counts as
        /// unmodified.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                if (!base.IsModifed &&
                    (sourceOfFundDataViewModel == null || !sourceOfFundDataViewModel.IsModifed) &&
                    (organizationDataViewModel == null || !organizationDataViewModel.IsModifed) &&
                    (reasonViewModel== null || !reasonViewModel.IsModifed)
                )
                {
                    return false;
                }
                return true;
            }
            set
            {
                // Setting the flag pushes it to the children too, so clearing it here also clears
                // them; only the organization child needs a null check because only Part4 creates
                // it.
                base.IsModifed = value;
                sourceOfFundDataViewModel.IsModifed = value;
                if (organizationDataViewModel != null)
                {
                    organizationDataViewModel.IsModifed = value;
                }
                reasonViewModel.IsModifed = value;
        }
    }
    }
}
