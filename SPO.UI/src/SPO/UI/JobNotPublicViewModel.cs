/*
 * Backs the current-job section: organization, subdivision and position text plus organization and
 * position codes. Each value is kept in the wrapped JobData and validated through the pairs
 * registered in InitializeCheckErrors. It has no lookup lists or timers, and the isOnSelf flag is
 * only passed on to the view.
 */
using System;
using System.Windows;
using SPO.Core;
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using SPO.Model;

namespace SPO.UI
{
    public class JobNotPublicViewModel : ViewModelBaseGeneric<JobData>
    {
        #region Fields

        private Boolean isOnSelf;

        #endregion Fields

        #region constructors

        /// <summary>
        /// A null job throws ArgumentNullException before anything is stored.
        /// </summary>
        public JobNotPublicViewModel(Boolean isOnSelf, JobData job)
            : base(job, null)
        {
            if (job == null)
            {
                throw new ArgumentNullException("JobNotPublicViewModel.Job not to be null");
            }

            this.isOnSelf = isOnSelf;

            InitializeCheckErrors();
        }

        #endregion constructors

        #region IDataErrorInfo memebers

        /// <summary>
        /// Registers three same-named pairs after clearing old ones, so the errors of Organization,
        /// Subdivision and Post reach the matching view properties.
        /// </summary>
        public override void InitializeCheckErrors()
        {
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();

            Item.DataVSViewProps.Add("Organization@Organization");
            Item.DataVSViewProps.Add("Subdivision@Subdivision");
            Item.DataVSViewProps.Add("Post@Post");
        }

        #endregion IDataErrorInfo memebers

        #region IsOnSelf Property

        public Boolean IsOnSelf 
        {
            get { return isOnSelf; } 
        }

        #endregion IsOnSelf Property

        #region Organization Property memebers
        
        /// <summary>
        /// Writes validate but do not mark the data modified; setting OrganizationCode does that.
        /// </summary>
        public String Organization
        {
            get
            { return Item.Organization ?? String.Empty; }
            set
            {
                Item.Organization = value;
                NotifyPropertyChanged("Organization");
                Validate();
            }
        }

        public Boolean IsShowErrorUnfilledOrganization
        {
            get { return Item.Organization_errorType == ErrorType.Unfilled; }
        }

        public String ErrorMessageOrganization
        {
            get { return Item.Organization_errorMessage; }
        }

        public String HeaderOrganization
        {
            get { return "Наименование организации"; }
        }

        /// <summary>
        /// Changing the code also raises Organization, so the name bound beside it is read again.
        /// </summary>
        public String OrganizationCode
        {
            get { return Item.OrganizationCode ?? String.Empty; }
            set { Item.OrganizationCode = value; NotifyPropertyChanged("OrganizationCode"); NotifyPropertyChanged("Organization"); SetIsModifedTrue(); }
        }

        #endregion Organization Property memebers

        #region Subdivision Property memebers

        /// <summary>
        /// Unlike Organization and Post, a subdivision write also marks the data modified.
        /// </summary>
        public String Subdivision
        {
            get { return Item.Subdivision ?? String.Empty; }
            set
            {
                Item.Subdivision = value; NotifyPropertyChanged("Subdivision"); Validate(); SetIsModifedTrue();
            }
        }

        public Boolean IsShowErrorUnfilledSubdivision
        {
            get { return Item.Subdivision_errorType == ErrorType.Unfilled; }
        }

        public String ErrorMessageSubdivision
        {
            get { return Item.Subdivision_errorMessage; }
        }

        public String HeaderSubdivision
        {
            get { return "Структурное подразделение"; }
        }

        #endregion Subdivision Property memebers

        #region Post Property memebers

        /// <summary>
        /// Handled like Organization: writes only validate, and the modified flag is set through
        /// PostCode.
        /// </summary>
        public String Post
        {
            get { return Item.Post ?? String.Empty; }
            set
            {
                Item.Post = value; NotifyPropertyChanged("Post"); Validate();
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
            get { return "Занимаемая (замещаемая) должность"; }
        }

        /// <summary>
        /// Setting the code also raises Post so the bound position text is read again, and it marks
        /// the data modified.
        /// </summary>
        public String PostCode
        {
            get { return Item.PostCode ?? String.Empty; }
            set { Item.PostCode = value; NotifyPropertyChanged("PostCode"); NotifyPropertyChanged("Post"); SetIsModifedTrue(); }
        }

        #endregion Post Property memebers

        public String Descriptions
        {
            get
            { return "Необходимо указать место работы (службы) на дату заполнения справки"; }
        }

        #region IsExpanded Property

        /// <summary>
        /// Fixed at true, with no setter.
        /// </summary>
        public Boolean IsExpanded
        {
            get { return true; }
        }

        #endregion IsExpanded Property
    }
}
