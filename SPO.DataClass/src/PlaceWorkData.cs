/*
 * Describes where a person works. Three flags, IsWorking, IsClaim and IsPublicService, select
 * which of the occupation, public-service job, claimed job and ordinary job are validated, and
 * which are written to XML through the ShouldSerialize methods. ToString describes the active job,
 * or the occupation when the person does not work. The implicit operators copy all seven members
 * to and from WorkPlaceData.
 */
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
	/// <summary>
	/// Сведения о месте работы/службы
	/// </summary>
	public class PlaceWorkData : BaseData
	{
		/// <summary>
		/// Работает ли данное лицо
		/// </summary>
		[XmlAttribute]
		public bool IsWorking { get; set; }
		/// <summary>
		/// Претендует ли данное лицо на должность
		/// </summary>
		[XmlAttribute]
		public bool IsClaim { get; set; }
		/// <summary>
		/// Работает ли данное лицо на государственной или муниципальной службе
		/// </summary>
		[XmlAttribute]
		public bool IsPublicService { get; set; }
		/// <summary>
		/// Род занятий
		/// </summary>
		[RequiredIfProperty("IsWorking", Condition.EqualTo, false, DisplayAs = "Род занятий")]
		[XmlAttribute]
		public string Occupation { get; set; }
		/// <summary>
		/// Occupation is written only for a person who does not work, the same condition under
		/// which it is required.
		/// </summary>
		public bool ShouldSerializeOccupation() { return !IsWorking; }
		/// <summary>
		/// Место работы/службы на государственной или муниципальной службе
		/// </summary>
		[RequiredIfProperty("PublicService", Condition.IsNotEmpty, null, PathIndex = "OrganizationCode", PathName = "Organization", DisplayAs = "Наименование организации")]
		[RequiredIfProperty("PublicService", Condition.IsNotEmpty, null, PathIndex = "PostCode", PathName = "Post", DisplayAs = "Занимаемая (замещаемая) должность")]
		[RequiredIfProperty("PublicService", Condition.IsNotEmpty, null, PathIndex = "PostTypeCode", PathName = "PostType", DisplayAs = "Тип должности")]
		[IfProperty("IsPublicService", Condition.EqualTo, true)]
		[IfProperty("IsWorking", Condition.EqualTo, true)]
		public Job PublicService { get; set; }
		public bool ShouldSerializePublicService() { return IsPublicService; }
		/// <summary>
		/// Претендуемая должность
		/// </summary>
		[RequiredIfProperty("ClaimJob", Condition.IsNotEmpty, null, PathIndex = "PostCode", PathName = "Post", DisplayAs = "Претендуемая должность")]
		[RequiredIfProperty("ClaimJob", Condition.IsNotEmpty, null, PathIndex = "PostTypeCode", PathName = "PostType", DisplayAs = "Тип должности")]
		[IfProperty("IsClaim", Condition.EqualTo, true)]
		[IfProperty("IsWorking", Condition.EqualTo, true)]
		public Job ClaimJob { get; set; }
		public bool ShouldSerializeClaimJob() { return IsClaim; }
		/// <summary>
		/// Занимаемая (замещаемая) должность
		/// </summary>
		[RequiredIfProperty("Job", Condition.IsNotEmpty, null, PathIndex = "OrganizationCode", PathName = "Organization", DisplayAs = "Наименование организации")]
		[RequiredIfProperty("Job", Condition.IsNotEmpty, null, PathIndex = "PostCode", PathName = "Post", DisplayAs = "Занимаемая (замещаемая) должность")]
		[IfProperty("IsWorking", Condition.EqualTo, true)]
		[IfProperty("IsPublicService", Condition.EqualTo, false)]
		public Job Job { get; set; }
		/// <summary>
		/// Job is written whenever IsPublicService is false, even when IsWorking is false, while
		/// its validation also needs IsWorking to be true.
		/// </summary>
		public bool ShouldSerializeJob() { return !IsPublicService; }
		
		public static string Desc
		{
			get { return "Место работы/службы"; }
		}

		public override string ToString()
		{
			if (IsWorking)
			{
				// A public servant is described by PublicService and anyone else by Job; the
				// chosen object supplies organization, subdivision and post, in that order.
				var curJob = IsPublicService ? PublicService : Job;
				var builder = new StringBuilder();
				builder.Append(curJob.Organization);
				builder.AppendWith(curJob.Subdivision, ", ");
				builder.AppendWith(curJob.Post, ", ");
				// The claimed post is appended only when IsClaim is set and the post text is not
				// empty.
				if (IsClaim)
				{
					var post = ClaimJob.Post;
					if (!string.IsNullOrEmpty(post)) builder.AppendWith(string.Format("претендую на должность {0}", post), ", ");
				}
				return builder.ToString();
			}
			// For a person who does not work only the occupation is shown: Occupation "X" gives
			// "Род занятий: X".
			return string.Format("Род занятий: {0}", Occupation);
		}

		public string GetSeekOffice(string s, bool flag)
		{
			string str = s;
			if (flag)
			{
				return str;
			}
			return str;
		}
	
		/// <summary>
		/// The same place of work in the model's section type, and back.
		/// </summary>
		public static implicit operator WorkPlaceData(PlaceWorkData data)
		{
			return data == null ? null : new WorkPlaceData { IsWorking = data.IsWorking, IsClaim = data.IsClaim, IsPublicService = data.IsPublicService, Occupation = data.Occupation, PublicService = data.PublicService, ClaimJob = data.ClaimJob, Job = data.Job };
		}

		public static implicit operator PlaceWorkData(WorkPlaceData data)
		{
			return data == null ? null : new PlaceWorkData { IsWorking = data.IsWorking, IsClaim = data.IsClaim, IsPublicService = data.IsPublicService, Occupation = data.Occupation, PublicService = data.PublicService, ClaimJob = data.ClaimJob, Job = data.Job };
		}
}
}
