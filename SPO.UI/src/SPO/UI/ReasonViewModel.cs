/*
 * Wraps a Reason data object for editing its document type, date, number and place, along with the
 * flags that control which panels are shown. The constructor reads the optional parameter as an
 * IOEItemCls kind: it narrows the document type list for some kinds and, for
 * ТерриторияЗемельногоУчастка and Здание, creates child view models for the certificate list and
 * the reasons collection. Most setters write straight to the wrapped Item, raise a property
 * change, revalidate, raise OnChanged and set the base modified flag. The add and remove commands
 * stash entered values in the m_ members and bring them back, so collapsing the panel keeps the
 * input.
 */
using SPO.DataClass;
using System;
using System.Collections.Generic;
using System.Linq;
using SPO.ControlLibraryGreen;

namespace SPO.UI
{
    /// <summary>
    /// ViewModel представляет класс <see cref="SPO.DataClass.Reason"/>Reason согласно принципу MVVM
    /// </summary>
    public class ReasonViewModel : ViewModelBaseGeneric<Reason>
    {
        public event System.EventHandler OnChanged;

        /// <summary>
        /// Created only for ТерриторияЗемельногоУчастка and Здание; stays null otherwise, which the
        /// members below check before use.
        /// </summary>
        CertificateOfRegistrationsViewModel certificateOfRegistrationsViewModel;
        ReasonsCollectionViewModel reasonsCollectionViewModel;
        Reason _reason;
        object contentCertificateOfRegistrations;
        bool isShowSelectedBasePurchase;
        IEnumerable<Item2Prop> sourceDocumentType;
        object contentReasonsCollection;
        /// <summary>
        /// Document type index stashed by the remove command and restored by the add command; -1
        /// means nothing is stashed.
        /// </summary>
        public int m_DocTypeIndex = -1;

        public ReasonViewModel(Reason reason, object parameter)
            : base(reason, parameter)
        {
            if (reason == null)
            {
                throw new System.ArgumentNullException("ReasonViewModel.Reason not to be null");
            }
            // Starts with the full document type list; the switch below may filter it.
            sourceDocumentType = Globals.DataSetSprs.TOD2;
            // The field starts false, so this setter call always raises OnChanged and marks this
            // object modified.
            IsShowSelectedBasePurchase = true;
            // Writes through to Item.IsSetRegNum and marks this object modified only if Item had
            // that flag set.
            IsShowRegNum = false;
            addReasonCommand = new RelayCommand(OnAddReasonCommand);
            removeReasonCommand = new RelayCommand(OnRemoveReasonCommand);
            _reason = reason;

            if (parameter != null)
            {
                // A non-null parameter that is not an IOEItemCls makes this cast throw
                // InvalidCastException.
                switch ((IOEItemCls)parameter)
                {
                    case IOEItemCls.ТерриторияЗемельногоУчастка:
                    case IOEItemCls.Сооружение:
                    case IOEItemCls.ОбъектНезавершенногоСтроительства:
                        //для этих видов объектов исключаем "Договор участия в долевом строительстве"
                        sourceDocumentType = sourceDocumentType.Except(sourceDocumentType.Where(p => p.Value == @"Договор участия в долевом строительстве"));
                        break;
                }

                // ТерриторияЗемельногоУчастка passes both this test and the switch above, so it
                // gets the filtered list and the child view models.
                if (((IOEItemCls)parameter == IOEItemCls.ТерриторияЗемельногоУчастка) || ((IOEItemCls)parameter == IOEItemCls.Здание))
                {
                    IsShowRegNum = true;
                    certificateOfRegistrationsViewModel = new CertificateOfRegistrationsViewModel(Item.CertificateOfRegistrations);
                    certificateOfRegistrationsViewModel.Validate();
                    certificateOfRegistrationsViewModel.OnChanged += certificateOfRegistrationsViewModelChangeDateCertificate;
                    ContentCertificateOfRegistrations = certificateOfRegistrationsViewModel;
                    // Set before CheckIfShowBasePurchase runs, so for these kinds the basis panel
                    // is not auto-expanded.
                    IsReasonsCollection = true;
                    reasonsCollectionViewModel = new ReasonsCollectionViewModel(Item.ReasonsCollection, parameter);
                    reasonsCollectionViewModel.Validate();
                    reasonsCollectionViewModel.OnChanged += ReasonsCollectionViewModelOnChanged;
                    contentReasonsCollection = reasonsCollectionViewModel;
                }
            }

            // Expands the panel when loaded data already holds values; through the
            // IsShowBasePurchase setter this also validates and marks the object modified.
            CheckIfShowBasePurchase();

            // An empty date is marked as a required error from the start.
            if (Item.Date == null)
                Item.Date_errorType = ErrorType.Required;
        }

        /// <summary>
        /// Reports false and ignores writes when no reasons collection exists; a write passes the
        /// value on and then calls ReInitialize on the collection.
        /// </summary>
        public bool IsRequiredReason
        {
            get
            {
                return reasonsCollectionViewModel != null && reasonsCollectionViewModel.IsRequired;
            }
            set
            {
                if (reasonsCollectionViewModel != null)
                {
                    reasonsCollectionViewModel.IsRequired = value;
                    reasonsCollectionViewModel.ReInitialize();
                }
            }
        }

        private void ReasonsCollectionViewModelOnChanged(object sender, EventArgs e)
        {
            if (OnChanged != null)
            {
                OnChanged(sender, e);
            }
        }

        /// <summary>
        /// Raises OnChanged with this object as sender, while the two forwarding handlers pass on
        /// the child's sender unchanged.
        /// </summary>
        private void CallOnChanged()
        {
            if (OnChanged != null)
            {
                OnChanged(this, EventArgs.Empty);
            }
        }

        private void certificateOfRegistrationsViewModelChangeDateCertificate(object sender, EventArgs e)
        {
            if (OnChanged != null)
            {
                OnChanged(sender, e);
            }
        }

        /// <summary>
        /// Only Date, Number and DocumentType are linked for error checking; Place is not listed,
        /// and its setter does not call Validate.
        /// </summary>
        public override void InitializeCheckErrors()
        {
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();
            Item.DataVSViewProps.Add(@"Date@Date");
            Item.DataVSViewProps.Add(@"Number@Number");
            Item.DataVSViewProps.Add(@"DocumentType@DocumentType");
        }

        #region Prop RegNums

        public string HeaderTitleRegNum
        {
            get
            {
                return "Свидетельство о государственной регистрации права";
            }
        }

        public bool IsShowRegNum
        {
            get
            {
                return Item.IsSetRegNum;
            }
            set
            {
                if (Item.IsSetRegNum != value)
                {
                    Item.IsSetRegNum = value;
                    NotifyPropertyChanged("IsShowRegNum");
                    // Uses base.IsModifed so the certificate view model's flag is left untouched;
                    // the override at the end of the class would push the value down to it.
                    base.IsModifed = true;
                }
            }
        }

        public object ContentCertificateOfRegistrations
        {
            get
            {
                return contentCertificateOfRegistrations;
            }
            set
            {
                if (contentCertificateOfRegistrations != value)
                {
                    contentCertificateOfRegistrations = value;
                    NotifyPropertyChanged("ContentCertificateOfRegistrations");
                }
            }
        }


        #endregion Prop IsSetRegNum

        #region Prop - BasePurchase

        public string HeaderBasePurchase
        {
            get
            {
                return "Основания приобретения";
            }
        }

        public bool IsShowBasePurchase
        {
            get
            {
                return Item.IsBasePurchase;
            }
            set
            {
                if (Item.IsBasePurchase != value)
                {
                    Item.IsBasePurchase = value;
                    NotifyPropertyChanged("IsShowBasePurchase");
                    // IsShowAddButton is derived from this value, so its change is announced as
                    // well.
                    NotifyPropertyChanged("IsShowAddButton");
                    Validate();
                    CallOnChanged();
                    base.IsModifed = true;
                }
            }
        }

        public bool IsShowAddButton
        {
            get
            {
                return !IsShowBasePurchase;
            }
        }
        #endregion Prop - BasePurchase

        #region prop ShowSelectedBasePurchase
        public bool IsShowSelectedBasePurchase
        {
            get
            {
                return isShowSelectedBasePurchase;
            }
            set
            {
                if (isShowSelectedBasePurchase != value)
                {
                    isShowSelectedBasePurchase = value;
                    NotifyPropertyChanged("IsShowSelectedBasePurchase");
                    CallOnChanged();
                    base.IsModifed = true;
                }
            }
        }

        #endregion prop ShowSelectedBasePurchase

        /// <summary>
        /// Установка представления раскрывающейся панели при первой загрузке в соответствии с заполнением данных
        /// </summary>
        private void CheckIfShowBasePurchase()
        {
            if (!Item.IsReasonCollection)
            {
                // Any filled field counts: a chosen type (index 0 or above), a non-blank place or
                // number, or a set date.
                if (Item.DocumentTypeIndex >= 0 || !string.IsNullOrWhiteSpace(Item.Place) || !string.IsNullOrWhiteSpace(Item.Number) || Item.Date != null)
                {
                    IsShowBasePurchase = true;
                }
            }
        }

        #region Prop - SelectedBasePurchase

        public string HeaderSelectBasePurchase
        {
            get
            {
                return "Наличие";
            }
        }

        #endregion Prop - SelectedBasePurchase

        #region AddReasonContent

        public string ButtonAddContent
        {
            get
            {
                return @"Добавить";
            }
        }

        public string ButtonRemoveContent
        {
            get
            {
                return @"Удалить";
            }
        }

        RelayCommand addReasonCommand { get; set; }

        public RelayCommand AddReasonCommand
        {
            get
            {
                return addReasonCommand;
            }
        }

        RelayCommand removeReasonCommand { get; set; }

        public RelayCommand RemoveReasonCommand
        {
            get
            {
                return removeReasonCommand;
            }
        }

        /// <summary>
        /// Restores values stashed by OnRemoveReasonCommand through the public setters, so each
        /// restored value is validated and announced, then clears the stash and opens the panel.
        /// Example: after a remove that stashed index 3, this sets DocumentTypeIndex back to 3 and
        /// m_DocTypeIndex to -1.
        /// </summary>
        void OnAddReasonCommand()
        {
            if (m_DocTypeIndex >= 0)
            {
                DocumentTypeIndex = m_DocTypeIndex;
                m_DocTypeIndex = -1;
            }
            if (!string.IsNullOrWhiteSpace(m_Place))
            {
                Place = m_Place;
                m_Place = string.Empty;
            }
            if (!string.IsNullOrWhiteSpace(m_Number))
            {
                Number = m_Number;
                m_Number = string.Empty;
            }
            if (m_Date != null)
            {
                Date = m_Date;
                m_Date = null;
            }
            IsShowBasePurchase = true;
        }

        /// <summary>
        /// Moves each filled value into its m_ member and clears it on Item, then collapses the
        /// panel; empty values are not stashed, so an earlier stash for that field is kept.
        /// </summary>
        void OnRemoveReasonCommand()
        {
            if (Item.DocumentTypeIndex >= 0)
            {
                m_DocTypeIndex = Item.DocumentTypeIndex;
                DocumentTypeIndex = -1;
            }
            if (!string.IsNullOrWhiteSpace(Place))
            {
                m_Place = Place;
                Place = string.Empty;
            }
            if (!string.IsNullOrWhiteSpace(Number))
            {
                m_Number = Number;
                Number = string.Empty;
            }
            // A date equal to default(DateTime) is neither stashed nor cleared.
            if (Date != default(DateTime) && Date != null)
            {
                m_Date = Date;
                Date = null;
            }
            IsShowBasePurchase = false;
        }

        #endregion AddReasonContent

        #region Prop - DocumentType

        public string DocumentType
        {
            get
            {
                // A null type reads as an empty string, but the setter compares against the raw
                // value, so writing an empty string over null counts as a change.
                return Item.DocumentType ?? string.Empty;
            }
            set
            {
                if (Item.DocumentType != value)
                {
                    Item.DocumentType = value;
                    NotifyPropertyChanged("DocumentType");
                    Validate();
                    CallOnChanged();
                    base.IsModifed = true;
                }
            }
        }

        public bool IsShowErrorUnfilledDocumentType
        {
            get
            {
                return Item.DocumentType_errorType == ErrorType.Required;
            }
        }

        public string ErrorMessageDocumentType
        {
            get
            {
                return Item.DocumentType_errorMessage;
            }
        }

        public string HeaderDocumentType
        {
            get
            {
                // The header depends on the display name of the wrapped reason, compared as an
                // exact string.
                if (_reason.DisplayName == "Основание пользования")
                {
                    return "Основание пользования";
                }
                else
                {
                    return "Тип документа";
                }
            }
        }

        /// <summary>
        /// Индекс выбранного документа
        /// </summary>
        public object DocumentTypeIndex
        {
            get
            {
                return Item.DocumentTypeIndex;
            }
            set
            {
                // Accepts any object and parses its text: null gives -1, "5" gives 5, and text
                // that does not parse gives 0, because int.TryParse writes 0 on failure.
                int tmp = -1;
                if (value != null)
                {
                    int.TryParse(value.ToString(), out tmp);
                }
                // Unlike the date and number setters, this one neither revalidates nor raises
                // OnChanged.
                if (Item.DocumentTypeIndex != tmp)
                {
                    Item.DocumentTypeIndex = tmp;
                    NotifyPropertyChanged("DocumentTypeIndex");
                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Источник типа документов
        /// </summary>
        public IEnumerable<Item2Prop> SourceDocumentType
        {
            get
            {
                return sourceDocumentType;
            }
            set
            {
                if (sourceDocumentType != value)
                {
                    sourceDocumentType = value;
                    NotifyPropertyChanged("SourceDocumentType");
                }
            }
        }

        #endregion Prop - DocumentType

        #region Prop DateDocument

        /// <summary>
        /// Date stashed by the remove command; null means nothing is stashed.
        /// </summary>
        public DateTime? m_Date { get; set; }

        public DateTime? Date
        {
            get
            {
                return Item.Date;
            }
            set
            {
                if (Item.Date != value)
                {
                    Item.Date = value;
                    NotifyPropertyChanged("Date");
                    Validate();
                    CallOnChanged();
                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Date errors come in two kinds, Required and DateValidDate, each shown by its own flag;
        /// both read Item.Date_errorType.
        /// </summary>
        public bool IsShowErrorUnfilledDate
        {
            get
            {
                return Item.Date_errorType == ErrorType.Required;
            }
        }

        public bool IsShowErrorDateValidDate
        {
            get
            {
                return Item.Date_errorType == ErrorType.DateValidDate;
            }
        }

        public string ErrorMessageDate
        {
            get
            {
                return Item.Date_errorMessage;
            }
        }

        public string HeaderDate
        {
            get
            {
                return "Дата";
            }
        }

        #endregion Prop DateDocument

        #region Prop NumberDocument

        /// <summary>
        /// Number stashed by the remove command; null or blank means nothing is stashed.
        /// </summary>
        public string m_Number { get; set; }

        public string Number
        {
            get
            {
                return Item.Number ?? string.Empty;
            }
            set
            {
                if (Item.Number != value)
                {
                    Item.Number = value;
                    NotifyPropertyChanged("Number");
                    Validate();
                    CallOnChanged();
                    base.IsModifed = true;
                }
            }
        }

        public bool IsShowErrorUnfilledNumber
        {
            get
            {
                return Item.Number_errorType == ErrorType.Required;
            }
        }

        public string ErrorMessageNumber
        {
            get
            {
                return Item.Number_errorMessage;
            }
        }

        public string HeaderNumber
        {
            get
            {
                return "Номер";
            }
        }
        #endregion Prop NumberDocument

        #region Prop Place

        /// <summary>
        /// Place stashed by the remove command; null or blank means nothing is stashed.
        /// </summary>
        public string m_Place { get; set; }

        public string Place
        {
            get
            {
                return Item.Place ?? string.Empty;
            }
            set
            {
                // Place is not validated; changes still raise OnChanged and mark this object
                // modified.
                if (Item.Place != value)
                {
                    Item.Place = value;
                    NotifyPropertyChanged("Place");
                    CallOnChanged();
                    base.IsModifed = true;
                }
            }
        }

        public string HeaderPlace
        {
            get
            {
                return "Место заключения\\ составления";
            }
        }
        #endregion Prop Place

        #region Prop - IsReasonsCollection

        public bool IsReasonsCollection
        {
            get
            {
                return Item.IsReasonCollection;
            }
            set
            {
                // Changing this flag neither marks the object modified nor raises OnChanged.
                if (Item.IsReasonCollection != value)
                {
                    Item.IsReasonCollection = value;
                    NotifyPropertyChanged("IsReasonsCollection");
                }
            }
        }

        public object ContentReasonsCollection
        {
            get
            {
                return contentReasonsCollection;
            }
            set
            {
                if (contentReasonsCollection != value)
                {
                    contentReasonsCollection = value;
                    NotifyPropertyChanged("ContentReasonsCollection");
                }
            }
        }

        /// <summary>
        /// Заголовок коллекции оснований приобретения
        /// </summary>
        public string HeaderTitleReasonsCollection
        {
            get
            {
                return "Основания приобретения";
            }
        }
        #endregion Prop - IsReasonCollection

        /// <summary>
        /// The certificate list, when present, counts toward the flag and receives any value set;
        /// the reasons collection view model is not consulted.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                return base.IsModifed || (certificateOfRegistrationsViewModel != null && certificateOfRegistrationsViewModel.IsModifed);
            }
            set
            {
                base.IsModifed = value;
                if (certificateOfRegistrationsViewModel != null)
                    certificateOfRegistrationsViewModel.IsModifed = value;
            }
        }
    }
}
