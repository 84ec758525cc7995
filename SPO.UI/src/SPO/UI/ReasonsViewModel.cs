/*
 * Provides the editing layer for a ReasonsCollection. ReasonsCollectionViewModel keeps one
 * ReasonsItemViewModel per ReasonsItem in Item.Items, in the same order. Values typed into an item
 * view model are written straight to its ReasonsItem, validated, and reported through OnChanged,
 * which the collection forwards to its own listeners. New entries come from OnAddCommand, which
 * appends to the model first and then builds the view model. A delete starts in an item's
 * DeleteCommand; the collection then removes the model entry and rebuilds every item view model so
 * headers are renumbered. Modified state is kept per item and rolled up by the collection's
 * IsModifed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SPO.ControlLibraryGreen;
using SPO.DataClass;

namespace SPO.UI
{
    public class ReasonsItemViewModel : ViewModelBaseChildVisualizer<ReasonsItem>
    {

        #region "Events"
        public event EventHandler OnChanged;
        #endregion

        #region constructors

        public ReasonsItemViewModel(ReasonsItem reasonsItem, object parameter)
            : base(reasonsItem, parameter)
        {
            if (reasonsItem == null)
            {
                throw new ArgumentNullException("ReasonsItem in ReasonsItemViewModel not to be null");
            }
            // Starts from the full TOD2 list in Globals.DataSetSprs; the field is assigned
            // directly, so no SourceDocumentType notification is raised here.
            sourceDocumentType = Globals.DataSetSprs.TOD2;
            if (parameter != null)
            {
                // The parameter must be null or a boxed IOEItemCls; a value of any other type
                // makes this unboxing cast throw InvalidCastException.
                IOEItemCls cls = (IOEItemCls)parameter;
                switch (cls)
                {
                    //Исключаем из ТОД2 выбор ДДУ, так как это прерогатива застройщика формировать. 
                    case IOEItemCls.Property_inItem:
                    case IOEItemCls.Document_inItem:
                    case IOEItemCls.Litigation_inItem:
                        // Except yields a lazily evaluated sequence, re-run on each enumeration,
                        // that drops the entry whose Value matches the fixed contract-type text
                        // and also collapses duplicate entries, since Except returns distinct
                        // elements. Other IOEItemCls values, or a null parameter, keep the full
                        // list.
                        sourceDocumentType = sourceDocumentType.Except(sourceDocumentType.Where(p => p.Value == "Договор участия в долевом строительстве"));
                        break;

                    default:
                        break;
                }
            }
        }
        #endregion constructors

        #region helpers methods

        /// <summary>
        /// Raises OnChanged with this item view model as sender; the null check skips the call when
        /// nothing has subscribed yet.
        /// </summary>
        private void CallOnChanged()
        {
            if (OnChanged != null)
            {
                OnChanged(this, EventArgs.Empty);
            }
        }
        #endregion helpers methods


        #region implement iViewModel
        /// <summary>
        /// Данные ViewModel
        /// </summary>

        public override void InitializeCheckErrors()
        {
            Item.NotifiedView = this;

            // InitializeCheckErrors runs twice per item, once from the base constructor and again
            // from AddItemDataViewModel, so clearing first keeps the mappings from being added
            // twice.
            Item.DataVSViewProps.Clear();
            //Связывание между полями модели и модели представлениями 
            //Необходимо чтобы определять ошибки точечно для каждого поля в представлениях
            Item.DataVSViewProps.Add("Date@Date");
            Item.DataVSViewProps.Add("Number@Number");
            Item.DataVSViewProps.Add("DocumentType@DocumentType");
        }

        /// <summary>
        /// Заголов для эелемента. Устанавливается в ViewModel контейнер (секция документа)
        /// </summary>
        public string HeaderText
        {
            // A null headerText reads as an empty string, so bindings never receive null.
            get { return headerText == null ? string.Empty : headerText; }
            set
            {
                if (headerText != value)
                {
                    headerText = value;
                    NotifyPropertyChanged("HeaderText");
                }
            }
        }
        private string headerText = string.Empty;
        #endregion


        #region custom properties
        public string DocumentType
        {
            get { return Item.DocumentType == null ? string.Empty : Item.DocumentType; }
            set
            {
                // DocumentType, Date and Number share one order: write to Item, notify, Validate
                // so Item's error fields match the new value, then raise OnChanged and mark
                // modified, so listeners run after validation. Assigning the current value does
                // nothing, so no change event and no modified flag.
                if (Item.DocumentType != value)
                {
                    Item.DocumentType = value;
                    NotifyPropertyChanged("DocumentType");
                    Validate();
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        public bool IsShowErrorUnfilledDocumentType
        {
            // The error getters read Item's error fields at read time and raise no notification of
            // their own.
            get { return this.Item.DocumentType_errorType == ErrorType.Unfilled; }
        }

        public string ErrorMessageDocumentType
        {
            get { return this.Item.DocumentType_errorMessage; }
        }

        public string HeaderDocumentType
        {
            get { return "Тип документа"; }
        }

        public object DocumentTypeIndex
        {
            get { return Item.DocumentTypeIndex; }
            set
            {
                // Null becomes -1; non-numeric text becomes 0, because int.TryParse writes 0 when
                // parsing fails. For example "3" gives 3 and "abc" gives 0.
                int index = -1;
                if (value != null)
                    int.TryParse(value.ToString(), out index);

                // Only a real change marks the item modified; this setter does not run Validate or
                // raise OnChanged.
                if (Item.DocumentTypeIndex != index)
                {
                    Item.DocumentTypeIndex = index;
                    NotifyPropertyChanged("DocumentTypeIndex");
                    IsModifed = true;
                }
            }
        }

        public int m_DocTypeIndex = -1;

        /// <summary>
        /// Bound list of document-type choices; filled in the constructor, and the setter notifies
        /// only when the reference changes.
        /// </summary>
        private IEnumerable<Item2Prop> sourceDocumentType;
        public IEnumerable<Item2Prop> SourceDocumentType
        {
            get { return sourceDocumentType; }
            set
            {
                if (sourceDocumentType != value)
                {
                    sourceDocumentType = value;
                    NotifyPropertyChanged("SourceDocumentType");
                }
            }
        }


        public Nullable<DateTime> m_Date { get; set; }
        public Nullable<DateTime> Date
        {
            get { return Item.Date; }
            set
            {
                // Nullable comparison treats null against null as equal, so clearing an already
                // empty date does nothing.
                if (Item.Date != value)
                {
                    Item.Date = value;
                    NotifyPropertyChanged("Date");
                    Validate();
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        public bool IsShowErrorUnfilledDate
        {
            get { return this.Item.Date_errorType == ErrorType.Unfilled; }
        }

        public bool IsShowErrorDateValidDate
        {
            // Both date flags test the one Date_errorType field, so at most one of Unfilled and
            // Invalid is true.
            get { return this.Item.Date_errorType == ErrorType.Invalid; }
        }

        public string ErrorMessageDate
        {
            get { return this.Item.Date_errorMessage; }
        }

        public string HeaderDate
        {
            get { return "Дата"; }
        }

        public string m_Number { get; set; }
        public string Number
        {
            get { return Item.Number == null ? string.Empty : Item.Number; }
            set
            {
                if (Item.Number != value)
                {
                    Item.Number = value;
                    NotifyPropertyChanged("Number");
                    Validate();
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        public bool IsShowErrorUnfilledNumber
        {
            get { return this.Item.Number_errorType == ErrorType.Unfilled; }
        }

        public string ErrorMessageNumber
        {
            get { return this.Item.Number_errorMessage; }
        }

        public string HeaderNumber
        {
            get { return "Номер"; }
        }


        public string m_Place { get; set; }
        public string Place
        {
            get { return Item.Place == null ? string.Empty : Item.Place; }
            set
            {
                // Place follows the other setters but skips Validate, so changing it never updates
                // error state.
                if (Item.Place != value)
                {
                    Item.Place = value;
                    NotifyPropertyChanged("Place");
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        public string HeaderPlace
        {
            // The doubled backslash is an escape and shows as a single backslash in the header.
            get { return "Место заключения\\ составления"; }
        }
        #endregion custom properties

    }


    public class ReasonsCollectionViewModel : ViewModelBaseGeneric<ReasonsCollection>
    {
        #region "Events"
        public event EventHandler OnChanged;
        #endregion

        #region fields
        /// <summary>
        /// Prefix for each item header; AddItemDataViewModel appends the 1-based position, so the
        /// third item gets this prefix followed by 3.
        /// </summary>
        private string templateNameItem = "Основание приобретение №";
        #endregion

        #region constructors

        public ReasonsCollectionViewModel(ReasonsCollection reasonsCollection, object parameter)
            : base(reasonsCollection, parameter)
        {
            if (reasonsCollection == null)
            {
                throw new ArgumentNullException("ReasonsCollection in ReasonsCollectionViewModel not to be null");
            }

            // The base constructor has already run InitializeCheckErrors, which uses only Item,
            // before this command and the list below exist.
            this.addCommand = new ControlLibraryGreen.RelayCommand(new Action(OnAddCommand));
            sourceReasonsItemViewModel = new ObservableCollection<ReasonsItemViewModel>();
            m_parameter = parameter;
            // IsRequired is false when Initialize first runs, so construction never auto-adds an
            // item and an empty model yields an empty list.
            IsRequired = false;
            Initialize();
        }
        #endregion constructors

        #region public properties

        public bool IsRequired { get; set; }
        #endregion


        #region implement iViewModel


        /// <summary>
        /// Данные ViewModel
        /// </summary>
        public override void InitializeCheckErrors()
        {
            Item.NotifiedView = this;

            Item.DataVSViewProps.Clear();
            //Связывание между полями модели и модели представлениями 
            //Необходимо чтобы определять ошибки точечно для каждого поля в представлениях
            Item.DataVSViewProps.Add("Items@SourceCertificateOfRegistrationItemViewModel");
        }
        #endregion


        #region helpers methods
        private void Initialize()
        {
            //Необходимо чтобы при обновлении данных в существующем проекте при необходимости создать
            //минимально необходимый первоначальный набор элементов данных
            //важно обновлять только, если IsRequired == true
            if (Item.Items.Count == 0 && IsRequired)
            {
                // Reached only through ReInitialize after a caller set IsRequired to true on an
                // empty model; one blank ReasonsItem is added so a required section shows at least
                // one entry.
                OnAddCommand();
            }
            else
            {
                foreach (ReasonsItem data in Item.Items)
                    AddItemDataViewModel(data);
            }
            // AddItemDataViewModel sets IsModifed to true for each entry; resetting it here,
            // through the overridden setter, clears the flag on the collection and every child, so
            // loaded or auto-added entries do not count as edits.
            IsModifed = false;
        }

        public void ReInitialize()
        {
            foreach (ReasonsItemViewModel vm in this.sourceReasonsItemViewModel)
            {
                // Handlers are detached before Clear so discarded view models stop calling into
                // this collection; removing a new delegate instance works because delegates
                // compare equal by target and method.
                vm.OnDelete -= new EventHandler<BaseDataEventArgs<ReasonsItem>>(OnDeleteHandler);
                vm.OnChanged -= new EventHandler(ReasonsItemViewModelOnChanged);
            }
            sourceReasonsItemViewModel.Clear();
            Initialize();
        }

        private void AddItemDataViewModel(ReasonsItem data)
        {
            ReasonsItemViewModel viewmodel = new ReasonsItemViewModel(data, this.m_parameter);
            // InitializeCheckErrors and Validate run before the view first shows the item, so its
            // error flags are already set.
            viewmodel.InitializeCheckErrors();
            viewmodel.Validate();
            viewmodel.OnDelete += new EventHandler<BaseDataEventArgs<ReasonsItem>>(OnDeleteHandler);
            viewmodel.OnChanged += new EventHandler(ReasonsItemViewModelOnChanged);
            sourceReasonsItemViewModel.Add(viewmodel);
            // Uses the count after Add, giving 1-based numbering in list order.
            viewmodel.HeaderText = templateNameItem + sourceReasonsItemViewModel.Count;
            // The overridden setter also pushes true to every child already in the list.
            IsModifed = true;
        }

        private void ReasonsItemViewModelOnChanged(object sender, EventArgs e)
        {
            if (OnChanged != null)
            {
                // Forwards the original sender, which is the item view model, not this collection.
                OnChanged(sender, e);
            }
        }

        private void OnDeleteHandler(object sender, BaseDataEventArgs<ReasonsItem> e)
        {
            // With IsRequired, a delete needs at least two items, so the last one stays: one item
            // with IsRequired true matches neither branch and nothing happens. Without IsRequired,
            // items can be deleted down to zero.
            if (IsRequired && sourceReasonsItemViewModel.Count > 1)
            {
                CallDelete(sender, e);
                return;
            }
            if (!IsRequired && sourceReasonsItemViewModel.Count > 0)
            {
                CallDelete(sender, e);
                return;
            }
        }

        private void CallDelete(object sender, BaseDataEventArgs<ReasonsItem> e)
        {
            // Only item view models are subscribed to OnDeleteHandler, so the sender is expected
            // to be one; any other sender makes this cast throw.
            ReasonsItemViewModel vmsender = (ReasonsItemViewModel)sender;
            vmsender.OnDelete -= new EventHandler<BaseDataEventArgs<ReasonsItem>>(OnDeleteHandler);
            vmsender.OnChanged -= new EventHandler(ReasonsItemViewModelOnChanged);
            // The whole list is rebuilt from the model after the removal so headers have no gaps:
            // deleting item 2 of 3 turns the former item 3 into item 2. The rebuilt view models
            // are new instances, and AddItemDataViewModel leaves them all marked modified.
            sourceReasonsItemViewModel.Clear();
            Item.Items.Remove(e.Item);
            IsModifed = true;
            foreach (ReasonsItem data in Item.Items)
            {
                AddItemDataViewModel(data);
            }
        }
        #endregion helpers methods


        #region custom public properties
        public System.Windows.Input.ICommand AddCommand
        {
            get { return addCommand; }
        }
        RelayCommand addCommand;

        public string HeaderAddCommand
        {
            get { return "Добавить"; }
        }

        private void OnAddCommand()
        {
            // The model entry is added before its view model so Item.Items and the view list keep
            // the same order and count.
            ReasonsItem data = new ReasonsItem();
            Item.Items.Add(data);
            AddItemDataViewModel(data);
        }

        /// <summary>
        /// Passed unchanged to every item view model, where it selects the document-type filter.
        /// </summary>
        object m_parameter;

        private ObservableCollection<ReasonsItemViewModel> sourceReasonsItemViewModel;
        public ObservableCollection<ReasonsItemViewModel> SourceReasonsItemViewModel
        {
            get { return sourceReasonsItemViewModel; }
        }

        public override bool IsModifed
        {
            get
            {
                // Reports modified when the collection's own flag is set or any child reports
                // modified; a clear flag with no children gives false.
                if (!base.IsModifed)
                {
                    return sourceReasonsItemViewModel.Any(o => o.IsModifed == true);
                }
                else
                {
                    return true;
                }
            }
            set
            {
                // Writing sends the same value to every current child, so setting false also
                // clears all item flags.
                base.IsModifed = value;
                ForEachActions.ForEach(sourceReasonsItemViewModel, (o) => { o.IsModifed = value; });
            }
        }
        #endregion
    }
}
