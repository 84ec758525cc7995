/*
 * Backs the planned-job section: a position type picked from TypeOfPositions and a position picked
 * from a hierarchical tree, both stored in the wrapped ClaimJobData. The tree is built in the
 * background from PositionCollection for the current type code and rebuilt when that code changes.
 * After the text-changed command starts a 1500 ms one-shot timer, the tree is replaced by a
 * filtered one and shown in a drop-down. Each tree update is written to the field in a task
 * continuation, which then raises SourceTreeViewPost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SPO.Core;
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using SPO.Model;
using System.Timers;

namespace SPO.UI
{
    public class JobIsClaimViewModel : ViewModelBaseGeneric<ClaimJobData>
    {
        #region Fields

        /// <summary>
        /// Each instance owns its timer, so the handler filters this instance's tree.
        /// </summary>
        private Timer timerPosition;
        /// <summary>
        /// Kept from the constructor and exposed read-only through IsOnSelf; nothing else here uses
        /// it.
        /// </summary>
        private Boolean isOnSelf;

        #endregion Fields

        #region sources collection members

        /// <summary>
        /// Position-type list copied once from the reference data; the view reads it through
        /// SourcePostType.
        /// </summary>
        private List<Item2Prop> sourcePostType;
        private List<IHierarchicalItem> sourceTreeViewPost;

        private RelayCommand textChangedPositionCommand;
        /// <summary>
        /// Creates the timer, its handler and the command, so it must run before the command can be
        /// used.
        /// </summary>
        private void InitializeCollections()
        {
            sourcePostType = Globals.DataSetSprs.TypeOfPositions.ToList();
            // The tree loads in the background; until the task ends SourceTreeViewPost is null,
            // and this continuation announces the loaded tree.
            Task.Factory.StartNew<List<IHierarchicalItem>>(() => PositionCollection.Instance.GetListPositionOnPart(PostTypeCode))
                .ContinueWith((t) => { sourceTreeViewPost = t.Result; NotifyPropertyChanged("SourceTreeViewPost"); });
            timerPosition = new Timer(1500);
            timerPosition.Elapsed += timerPositionElapsed;
            timerPosition.AutoReset = false;
            textChangedPositionCommand = new RelayCommand(OnTextChangedPositionCommand);
        }

        #endregion sources collection members

        #region constructors

        /// <summary>
        /// A null job throws ArgumentNullException. InitializeCollections runs before isOnSelf is
        /// stored and reads PostTypeCode from the job, so a job with no code loads the tree for -1.
        /// </summary>
        public JobIsClaimViewModel(Boolean isOnSelf, ClaimJobData job)
            : base(job, null)
        {
            if (job == null)
            {
                throw new ArgumentNullException("JobViewModel.Job not to be null");
            }

            InitializeCollections();

            this.isOnSelf = isOnSelf;

            InitializeCheckErrors();
        }

        #endregion constructors

        #region IDataErrorInfo memebers

        /// <summary>
        /// Pairs Item's Post and PostType with the view properties of the same name; the list is
        /// cleared first so repeated calls add no duplicates.
        /// </summary>
        public override void InitializeCheckErrors()
        {
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();

            Item.DataVSViewProps.Add("Post@Post");
            Item.DataVSViewProps.Add("PostType@PostType");
        }

        #endregion IDataErrorInfo memebers

        #region IsOnSelf Property

        public Boolean IsOnSelf
        {
            get { return isOnSelf; }
        }

        #endregion IsOnSelf Property

        #region PostType Property memebers

        /// <summary>
        /// Writes validate but do not mark the data modified; PostTypeCode does that.
        /// </summary>
        public String PostType
        {
            get
            { return Item.PostType ?? String.Empty; }
            set
            {
                Item.PostType = value;
                NotifyPropertyChanged("PostType");
                Validate();
            }
        }

        public Boolean IsShowErrorUnfilledPostType
        {
            get { return Item.PostType_errorType == ErrorType.Unfilled; }
        }

        public String ErrorMessagePostType
        {
            get { return Item.PostType_errorMessage; }
        }

        public String HeaderPostType
        {
            get { return "Тип должности"; }
        }

        /// <summary>
        /// Item stores the code as text: a null code reads as -1, and text that Convert.ToInt32
        /// cannot parse throws. Setting the code clears Post and PostCode, starts a background
        /// reload of the tree for the new code and marks the data modified. SourceTreeViewPost is
        /// announced at once while the field still holds the old tree, then again from the
        /// continuation once the new tree arrives.
        /// </summary>
        public Int32 PostTypeCode
        {
            get
            { return Convert.ToInt32(Item.PostTypeCode ?? "-1"); }
            set
            {
                Item.PostTypeCode = value.ToString();
                Post = String.Empty;
                PostCode = String.Empty;
                Task.Factory.StartNew<List<IHierarchicalItem>>(() => PositionCollection.Instance.GetListPositionOnPart(value))
                    .ContinueWith((t) => { sourceTreeViewPost = t.Result; NotifyPropertyChanged("SourceTreeViewPost"); });
                NotifyPropertyChanged("PostTypeCode");
                NotifyPropertyChanged("PostType");
                NotifyPropertyChanged("SourceTreeViewPost");
                SetIsModifedTrue();
            }
        }

        public IEnumerable<Item2Prop> SourcePostType
        {
            get { return sourcePostType; }
        }

        #endregion PostType Property memebers

        #region Post Property memebers

        /// <summary>
        /// This text is what timerPositionElapsed filters by; writes only validate, and the
        /// modified flag comes from PostCode.
        /// </summary>
        public String Post
        {
            get { return Item.Post ?? String.Empty; }
            set
            {
                Item.Post = value;
                NotifyPropertyChanged("Post");
                Validate();
            }
        }

        public Boolean IsShowErrorUnfilledPost
        {
            get { return Item.Post_errorType == ErrorType.Unfilled; }
        }

        public String ErrorMessagePost
        {
            get { return Item.Post_errorMessage; }
        }

        public String HeaderPost
        {
            get { return "Должность"; }
        }

        public String PostCode
        {
            get { return Item.PostCode ?? String.Empty; }
            set { Item.PostCode = value; NotifyPropertyChanged("PostCode"); NotifyPropertyChanged("Post"); SetIsModifedTrue(); }
        }

        public List<IHierarchicalItem> SourceTreeViewPost
        {
            get { return sourceTreeViewPost; }
            set { sourceTreeViewPost = value; NotifyPropertyChanged("SourceTreeViewPost"); }
        }

        public RelayCommand TextChangedPositionCommand
        {
            get { return textChangedPositionCommand; }
        }

        /// <summary>
        /// Starts the one-shot timer, and the search runs in timerPositionElapsed 1500 ms later.
        /// </summary>
        private void OnTextChangedPositionCommand()
        {
            timerPosition.Start();
        }
        /// <summary>
        /// Filters positions by the current Post text within PostTypeCode, replaces the tree and
        /// opens the drop-down even when the filtered tree is empty.
        /// </summary>
        private void timerPositionElapsed(Object sender, ElapsedEventArgs e)
        {
            Task<List<IHierarchicalItem>>.Factory.StartNew(() => PositionCollection.Instance.GetFiltredItems(Post, PostTypeCode))
                .ContinueWith((t) => { sourceTreeViewPost = t.Result; NotifyPropertyChanged("SourceTreeViewPost"); IsShowDropDownPosition = true; }); 
        }

        public Boolean IsShowDropDownPosition
        {
            get { return isShowDropDownPosition; }
            set
            {
                if (isShowDropDownPosition != value)
                {
                    isShowDropDownPosition = value;
                    NotifyPropertyChanged("IsShowDropDownPosition");
                }
            }
        }

        private Boolean isShowDropDownPosition;


        #endregion Post Property memebers

        public String Descriptions
        {
            get
            { return "Необходимо указать планируемое место работы (службы) на дату заполнения справки"; }
            
        }

        #region IsExpanded Property

        /// <summary>
        /// Always true, and there is no setter.
        /// </summary>
        public Boolean IsExpanded
        {
            get { return true; }
        }

        #endregion IsExpanded Property
    }
}
