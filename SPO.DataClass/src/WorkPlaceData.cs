using System;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
	/// <summary>
	/// Класс Места работы
	/// </summary>
	[Serializable]
	public class WorkPlaceData : BaseData
	{
	    private PublicServiceData m_PublicService;
	    private ClaimJobData m_ClaimJob;
	    private JobData m_Job;

	    /// <summary>
	    /// Конструктор
	    /// </summary>
	    public WorkPlaceData()
	    {
	        // By default the person is working and not an applicant, so Occupation is not required
	        // and Job is validated.
	        IsClaim = false;
	        IsWorking = true;
	    }

		/// <summary>
		/// Работает
		/// </summary>
		[XmlAttribute(AttributeName = "IW")]
        [ValidateByRuleClass("TitleList_WorkingPlaceRule", "IsWorking")]
		public bool IsWorking { get; set; }

		/// <summary>
		/// Является претендентом на должность
		/// </summary>
		[XmlAttribute(AttributeName = "IC")]
        [ValidateByRuleClass("ApplicantDateRule","IsClaim")]
		public bool IsClaim { get; set; }

		/// <summary>
		/// Является государственным служащим
		/// </summary>
		[XmlAttribute(AttributeName = "IPS")]
        public bool IsPublicService { get; set; }

	    /// <summary>
	    /// Род занятий
	    /// </summary>
	    [XmlAttribute(AttributeName = "O")]
	    [RequiredIfProperty("IsWorking", Condition.Equal, false, DisplayAs = "Род занятий")]
	    public string Occupation { get; set; }

		/// <summary>
		/// сообщение о некорректном значении Occupation
		/// </summary>
		[XmlIgnore]
		public string Occupation_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении Occupation
		/// </summary>
		[XmlIgnore]
		public ErrorType Occupation_errorType { get; set; }
	    
		/// <summary>
		/// Государственный сетивец
		/// </summary>
		[IfProperty("IsWorking", Condition.Equal, true)]
        [Validation.Validate]
        [IfProperty("IsPublicService", Condition.Equal, true)]
        [XmlElement(ElementName = "PS")]
        public PublicServiceData PublicService
		{
		    get { return GetPVal<PublicServiceData>(); }
            set { SetPVal(value); }
		}

		/// <summary>
		/// сообщение о некорректном значении PublicService
		/// </summary>
		[XmlIgnore]
		public string PublicService_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении PublicService
		/// </summary>
		[XmlIgnore]
		public ErrorType PublicService_errorType { get; set; }

        /// <summary>
        /// Является ли муниципальным служащим и претендентом на должность
        /// </summary>
        [XmlIgnore]
        public bool IsClaimAndIsPublicService
        {
            // ClaimJob is only validated when the person is both an applicant and a public
            // servant.
            get { return IsClaim && IsPublicService; }
        }

		/// <summary>
		/// Претендуемая должность
		/// </summary>
        [IfProperty("IsClaimAndIsPublicService", Condition.Equal, true)]
        [Validation.Validate]
	    [XmlElement(ElementName = "CJ")]
        public ClaimJobData ClaimJob
		{
            get { return GetPVal<ClaimJobData>(); }
		    set { SetPVal(value); }
		}

		/// <summary>
		/// сообщение о некорректном значении ClaimJob
		/// </summary>
		[XmlIgnore]
		public string ClaimJob_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении ClaimJob
		/// </summary>
		[XmlIgnore]
		public ErrorType ClaimJob_errorType { get; set; }

		/// <summary>
		/// Должность
		/// </summary>
		[XmlElement(ElementName = "J")]
        [IfProperty("IsWorking", Condition.Equal, true)]
        [IfProperty("IsPublicService", Condition.Equal, false)]
        [Validation.Validate]
		public JobData Job
		{
            get { return GetPVal<JobData>(); }
            set { SetPVal(value); }
		}

		/// <summary>
		/// сообщение о некорректном значении Job
		/// </summary>
		[XmlIgnore]
		public string Job_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении Job
		/// </summary>
		[XmlIgnore]
		public ErrorType Job_errorType { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
	    public static string Desc
	    {
	        get { return "Место работы/службы"; }
	    }

	    /// <summary>
	    /// Представление объекта
	    /// </summary>
	    /// <returns>Представление объекта</returns>
	    public override string ToString()
	    {
            if (IsWorking)
            {
                // The cast implies that PublicServiceData is a JobData; whichever one is chosen
                // must not be null, because Organization is read without a check.
                JobData j = IsPublicService ? (JobData)PublicService : Job;

                StringBuilder str = new StringBuilder();
                str.Append(j.Organization);

                str.AppendWith(j.Subdivision, ", ");
                str.AppendWith(j.Post, ", ");

                if (IsClaim)
                {
                    // ClaimJob is read whenever IsClaim is set, even if IsPublicService is false,
                    // and it is not checked for null.
                    string post = this.ClaimJob.Post;
                    if (!string.IsNullOrEmpty(post))
                    {
                        str.AppendWith(string.Format("претендую на должность {0}",post), ", ");
                    }
                }

                return str.ToString();
            }

            // A person who is not working is shown only by occupation, which may be empty.
            return string.Format("Род занятий: {0}", Occupation);
	    }

        public string GetSeekOffice(string s, bool flag)
        {
            // Both branches return the input unchanged, so the flag has no effect on the result.
            string result = s;
            
            if(flag)
            {
                return result;
            }
            else
            {
                return result;
            }
        }
	}
}
