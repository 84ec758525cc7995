/*
 * Backs a form section for one place of work: organization, subdivision, position type and
 * position, each read from and written to the wrapped PublicServiceData item. The constructor
 * loads the organization, position-type and position sources, creates two one-shot timers and
 * registers the item's error-check properties. A text change in the organization or position box
 * starts a timer. When it fires, a background filter replaces the matching source list and opens
 * its drop-down. Setters write through to the item and raise change notifications, and the name
 * setters also call Validate. Changing the position type clears the chosen position and reloads
 * the position list for the new type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SPO.Core;
using System.Timers;
using System.Windows;
using SPO.Contants;
using System.Threading.Tasks;
using SPO.ControlLibraryGreen;

using SPO.DataClass;
namespace SPO.UI
{
    /// <summary>
    /// Wraps one PublicServiceData as Item; the editable properties are pass-throughs to fields on
    /// it, with null read back as an empty string.
    /// </summary>
    public class JobViewModel : ViewModelBaseGeneric<PublicServiceData>
    {

        #region Constant

        /// <summary>
        /// Each JobViewModel has its own organization timer, so one firing runs the search only
        /// in the instance that started it.
        /// </summary>
        private Timer timerfoiv;

        /// <summary>
        /// One-shot timer for the position search, paired with timerfoiv and set up the same way in
        /// InitializeCollections.
        /// </summary>
        private Timer timerPosition;

        #endregion

        #region Fields.
        /// <summary>
        /// Set once by the constructor and exposed read-only through IsOnSelf.
        /// </summary>
        private bool isOnSelf;

        private List<Position> listPosition;

        /// <summary>
        /// Holds whatever the last organization load or filter returned; null until the first
        /// background load completes.
        /// </summary>
        private  List<Foiv> sourceTreeViewOrganization;

        /// <summary>
        /// Position types read synchronously from Globals.DataSetSprs when the collections are
        /// initialized.
        /// </summary>
        private List<Item2Prop> sourcePostType;

        /// <summary>
        /// Position tree for the current position type, replaced by the initial load, by each
        /// PostTypeCode change and by each position search.
        /// </summary>
        private List<IHierarchicalItem> sourceTreeViewPost;

        #endregion Fields.

        #region Commands.

        private RelayCommand textChangedFoivCommand;

        #endregion Commands.

        #region Initialize collections.
        /// <summary>
        /// Инициализировать списки.
        /// </summary>
        private void InitializeCollections()
        {
            // Each command only starts its timer; the actual search runs when that timer elapses.
            textChangedFoivCommand = new RelayCommand(OnTextChangedFoivCommand);
            textChangedPositionCommand = new RelayCommand(OnTextChangedPositionCommand);
            

            // The organization and position sources load in the background, so
            // SourceTreeViewOrganization and SourceTreeViewPost return null until their tasks
            // finish; each load announces its list when it is done.
            Task.Factory.StartNew(()=> FoivCollection.Instance.TreeItems)
               .ContinueWith(t => { sourceTreeViewOrganization = t.Result; NotifyPropertyChanged("SourceTreeViewOrganization"); });

            sourcePostType = Globals.DataSetSprs.TypeOfPositions.ToList();

            // PostTypeCode is read inside the background task; with no type set on the item it
            // yields -1, so the first position list is loaded for code -1.
            Task.Factory.StartNew(() => PositionCollection.Instance.GetListPositionOnPart(PostTypeCode))
                .ContinueWith(t => { sourceTreeViewPost = t.Result; NotifyPropertyChanged("SourceTreeViewPost"); });         
           
            
            // The interval is 1500 ms and AutoReset is false, so each Start produces a single
            // Elapsed callback 1.5 seconds later, raised on a thread-pool thread rather than the
            // UI thread.
            timerfoiv = new System.Timers.Timer(1500);
            timerfoiv.Elapsed += new ElapsedEventHandler(timerfoivElapsed);
            timerfoiv.AutoReset = false;
            timerPosition = new System.Timers.Timer(1500);
            timerPosition.Elapsed += new ElapsedEventHandler(timerPositionElapsed);
            timerPosition.AutoReset = false;
        }
        
        #endregion Initialize collections.

        #region Constructors.

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="isOnSelf">Признак "Должность замещается на себя".</param>
        /// <param name="job">Данные о месте работы (службы).</param>
        public JobViewModel(bool isOnSelf, PublicServiceData job)
            : base(job)
        {
            // A null job is rejected with ArgumentNullException before any collection, timer or
            // error setup runs.
            if (job == null)
                throw new ArgumentNullException("JobViewModel.Job not to be null");

            // Collections and timers are set up first, then the item is linked to this view model
            // for error checks; isOnSelf is stored last and neither call reads it.
            InitializeCollections();
            InitializeCheckErrors();
            this.isOnSelf = isOnSelf;
          
        }
        #endregion Constructor.

        #region  Инициирование проверки ошибок.

        /// <summary>
        /// инициирует проверку ошибок.
        /// </summary>
        public override void InitializeCheckErrors()
        {
            // Points the item back at this view model and rebuilds its property list; Clear makes
            // repeated calls replace the four entries instead of adding duplicates.
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();
            // Each entry joins two names with '@'; here every item property is listed under the
            // same name on both sides, e.g. Organization@Organization.
            Item.DataVSViewProps.Add("Organization@Organization");
            Item.DataVSViewProps.Add("Subdivision@Subdivision");
            Item.DataVSViewProps.Add("Post@Post");
            Item.DataVSViewProps.Add("PostType@PostType");
        }

        #endregion Инициирование проверки ошибок.

        #region Свойства

        /// <summary>
        /// признак "Должность замещается на себя"
        /// </summary>
        public bool IsOnSelf
        {
            get
            {
                return isOnSelf;
            }
        }

        /// <summary>
        /// Организация
        /// </summary>
        public string Organization
        {
            get
            {
                // Null on the item reads as empty, so bindings and the organization filter in
                // timerfoivElapsed do not get null from this getter.
                return Item.Organization ?? string.Empty;
            }
            set
            {
                // Writes to the item first, then notifies and calls Validate, so validation sees
                // the new value.
                Item.Organization = value;
                NotifyPropertyChanged("Organization");
                Validate();

            }
        }
        /// <summary>
        /// проверка ошибок из-за пустого функционального органа
        /// </summary>

        public bool IsShowErrorUnfilledOrganization
        {
            // True only when the item's organization error type is ErrorNotFilled; any other error
            // type gives false.
            get { return Item.Organization_errorType == ErrorType.ErrorNotFilled; }
        }
        /// <summary>
        /// сообщение об ошибке из-за пустого функционального органа
        /// </summary>

        public string ErrorMessageOrganization
        {
            get
            {
                return Item.Organization_errorMessage;
            }
        }
        /// <summary>
        /// подсказка
        /// </summary>
        public string HeaderOrganization
        {
            get
            {
                return "Наименование организации";
            }
        }
        /// <summary>
        /// код организации
        /// </summary>
        public string OrganizationCode
        {
            get { return Item.OrganizationCode ?? string.Empty; }
            set
            {
                // Also notifies Organization so views bound to the name re-read it after a code is
                // picked, and marks the data modified.
                Item.OrganizationCode = value;
                NotifyPropertyChanged("OrganizationCode");
                NotifyPropertyChanged("Organization");
                SetIsModifedTrue();
            }
        }

        public RelayCommand TextChangedFoivCommand
        {
            get { return textChangedFoivCommand; }
        }
        /// <summary>
        /// A text edit only starts the one-shot timer; the search itself runs in timerfoivElapsed.
        /// </summary>
        private void OnTextChangedFoivCommand()
        {
            timerfoiv.Start();
        }
        private void timerfoivElapsed(object sender, ElapsedEventArgs e)
        {
            // Filters by the current Organization text on a background task; the continuation
            // swaps in the result, notifies, and opens the drop-down through IsShowDropDownFoiv.
            Task.Factory.StartNew(() => FoivCollection.Instance.GetFiltredItems(Organization))
               .ContinueWith(t =>
                   {
                       sourceTreeViewOrganization = t.Result;
                       NotifyPropertyChanged("SourceTreeViewOrganization");
                       IsShowDropDownFoiv = true;
                   });
        }
        private bool isShowDropDownFoiv;
        public bool IsShowDropDownFoiv
        {
            get
            {
                return isShowDropDownFoiv;
            }
            set
            {
                // Notifies only on an actual change, so setting true again after another search
                // raises nothing while the drop-down is already open.
                if (isShowDropDownFoiv != value)
                {
                    isShowDropDownFoiv = value;
                    NotifyPropertyChanged("IsShowDropDownFoiv");
                }
            }
        }



        /// <summary>
        /// Подраздсление
        /// </summary>
        public string Subdivision
        {
            get
            {
                return Item.Subdivision ?? string.Empty;
            }
            set
            {
                // Same write, notify, validate order as Organization, and also marks the data
                // modified.
                Item.Subdivision = value;
                NotifyPropertyChanged("Subdivision");
                Validate();
                SetIsModifedTrue();

            }
        }
        /// <summary>
        /// проверка ошибок из-за пустого подразделения
        /// </summary>

        public bool IsShowErrorUnfilledSubdivision
        {
            get { return Item.Subdivision_errorType == ErrorType.ErrorNotFilled; }
        }
        /// <summary>
        /// сообщение об ошибке из-за пустого подразделения
        /// </summary>

        public string ErrorMessageSubdivision
        {
            get
            {
                return Item.Subdivision_errorMessage;
            }
        }
        /// <summary>
        /// подсказка
        /// </summary>
        public string HeaderSubdivision
        {
            get
            {
                return "Структурное подразделение";
            }
        }

 
        /// <summary>
        /// Тип должности
        /// </summary>
        public string PostType
        {
            get
            {
                return Item.PostType ?? string.Empty;
            }
            set
            {
                Item.PostType = value;
                NotifyPropertyChanged("PostType");
                Validate();
            }
        }
        /// <summary>
        /// проверка ошибок из-за пустого типа должности
        /// </summary>

        public bool IsShowErrorUnfilledPostType
        {
            get { return Item.PostType_errorType == ErrorType.ErrorNotFilled; }
        }
        /// <summary>
        /// сообщение об ошибке из-за пустого типа должности
        /// </summary>

        public string ErrorMessagePostType
        {
            get
            {
                return Item.PostType_errorMessage;
            }
        }
        /// <summary>
        /// подсказка
        /// </summary>
        public string HeaderPostType
        {
            get
            {
                return "Тип должности";
            }
        }
        /// <summary>
        /// Код типа должности
        /// </summary>
        public int PostTypeCode
        {
            // Stored as a string on the item; null reads as -1 and "7" gives 7, while a
            // non-numeric string makes Convert.ToInt32 throw FormatException.
            get { return Convert.ToInt32(Item.PostTypeCode ?? "-1"); }
            set
            {
                // Example: setting 3 stores "3" on the item.
                Item.PostTypeCode = value.ToString();
                // A new type no longer matches the chosen position, so both name and code are
                // cleared through their setters, which validate and mark the data modified.
                Post = string.Empty;
                PostCode = string.Empty;
                // The lambda uses the setter's captured value, so the reload targets the type just
                // assigned rather than re-reading the property.
                Task.Factory.StartNew(() => PositionCollection.Instance.GetListPositionOnPart(value))
                    .ContinueWith(t =>
                    {
                        sourceTreeViewPost = t.Result;
                        NotifyPropertyChanged("SourceTreeViewPost");
                    });
                // Notifications and SetIsModifedTrue run right after the reload is started,
                // without waiting for the new list.
                NotifyPropertyChanged("PostTypeCode");
                NotifyPropertyChanged("PostType");
                SetIsModifedTrue();
            }
        }

        /// <summary>
        /// Должность
        /// </summary>
        public string Post
        {
            get
            {
                return Item.Post ?? string.Empty;
            }
            set
            {
                // Same write, notify, validate order as Organization.
                Item.Post = value;
                NotifyPropertyChanged("Post");
                Validate();
            }
        }
        /// <summary>
        /// проверка ошибок из-за пустой должности
        /// </summary>

        public bool IsShowErrorUnfilledPost
        {
            get { return Item.Post_errorType == ErrorType.ErrorNotFilled; }
        }
        /// <summary>
        /// сообщение об ошибке из-за пустой должности
        /// </summary>

        public string ErrorMessagePost
        {
            get
            {
                return Item.Post_errorMessage;
            }
        }
        /// <summary>
        /// подсказка
        /// </summary>
        public string HeaderPost
        {
            get
            {
                return "Занимаемая (замещаемая) должность";
            }
        }
        /// <summary>
        /// код должности
        /// </summary>
        public string PostCode
        {
            get { return Item.PostCode ?? string.Empty; }
            set
            {
                // Notifies Post too, so a view showing the position name refreshes after a code is
                // selected.
                Item.PostCode = value;
                NotifyPropertyChanged("PostCode");
                NotifyPropertyChanged("Post");
                SetIsModifedTrue();
            }
        }
        private RelayCommand textChangedPositionCommand;

        public RelayCommand TextChangedPositionCommand
        {
            get { return textChangedPositionCommand; }
        }
        /// <summary>
        /// Like OnTextChangedFoivCommand, this only starts timerPosition; timerPositionElapsed does
        /// the search.
        /// </summary>
        private void OnTextChangedPositionCommand()
        {
            timerPosition.Start();
        }

        /// <summary>
        /// Returns the field as is, so it is null until the first position load finishes.
        /// </summary>
        public IList<IHierarchicalItem> SourceTreeViewPost
        {
            get
            {
                return sourceTreeViewPost;
            }
        }
        private void timerPositionElapsed(object sender, ElapsedEventArgs e)
        {
            // Filters by both the typed Post text and the current PostTypeCode, keeping the search
            // within the selected type; the result replaces the list and opens the position
            // drop-down.
            Task.Factory.StartNew(() => PositionCollection.Instance.GetFiltredItems(Post, PostTypeCode))
                .ContinueWith(t =>
                {
                    sourceTreeViewPost = t.Result;
                    NotifyPropertyChanged("SourceTreeViewPost");
                    IsShowDropDownPosition = true;
                });
           
        }

        private bool isShowDropDownPosition;
        public bool IsShowDropDownPosition
        {
            get
            {
                return isShowDropDownPosition;
            }
            set
            {
                // Same change-only notification as IsShowDropDownFoiv.
                if (isShowDropDownPosition != value)
                {
                    isShowDropDownPosition = value;
                    NotifyPropertyChanged("IsShowDropDownPosition");
                }
            }
        }

        private List<Position> m_listPost;

        /// <summary>
        /// Null until the initial organization load finishes; afterwards holds the latest full or
        /// filtered list.
        /// </summary>
        public IList<Foiv> SourceTreeViewOrganization
        {
            get
            {
                return sourceTreeViewOrganization;
            }

        }

        public IList<Item2Prop> SourcePostType
        {
            get
            {
                return sourcePostType;
            }
        }

        public string Descriptions
        {
            get
            {
                return "Необходимо указать место работы (службы) на дату заполнения справки";
            }
        }

        /// <summary>
        /// Always true, so the section is reported as expanded.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return true;
            }
        }
        #endregion Properties
    }
}
