/*
 * Describes one job as organization, subdivision, post type and post, each name beside its code,
 * and converts it to and from three model types. Each name and its code carry IfProperty on the
 * other being not empty, so validation ties them together as a pair. Each conversion copies only
 * the members its target shares: PublicServiceData takes all seven, ClaimJobData only the post
 * type and post with their codes, and JobData everything but the post type. Null always converts
 * to null.
 */
using System;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
	/// <summary>
	/// Должность
	/// </summary>
	[Serializable]
	public class Job
	{
		/// <summary>
		/// Наименование организации
		/// </summary>
		[XmlAttribute]
		[IfProperty("OrganizationCode", Condition.IsNotEmpty)]
		public string Organization { get; set; }
		/// <summary>
		/// Код организации
		/// </summary>
		[IfProperty("Organization", Condition.IsNotEmpty)]
		[XmlAttribute]
		public string OrganizationCode { get; set; }
		/// <summary>
		/// Подразделение
		/// </summary>
		[XmlAttribute]
		public string Subdivision { get; set; }
		/// <summary>
		/// Тип должности
		/// </summary>
		[XmlAttribute]
		[IfProperty("PostTypeCode", Condition.IsNotEmpty)]
		public string PostType { get; set; }
		/// <summary>
		/// Код типа должности
		/// </summary>
		[IfProperty("PostType", Condition.IsNotEmpty)]
		[XmlAttribute]
		public string PostTypeCode { get; set; }
		/// <summary>
		/// Должность
		/// </summary>
		[IfProperty("PostCode", Condition.IsNotEmpty)]
		[XmlAttribute]
		public string Post { get; set; }
		/// <summary>
		/// Код должности
		/// </summary>
		[IfProperty("Post", Condition.IsNotEmpty)]
		[XmlAttribute]
		public string PostCode { get; set; }
	
		/// <summary>
		/// The same job in the model's types, and back: public service, sought position and other
		/// work.
		/// </summary>
		public static implicit operator PublicServiceData(Job job)
		{
			return job == null ? null : new PublicServiceData { Organization = job.Organization, OrganizationCode = job.OrganizationCode, Subdivision = job.Subdivision, PostType = job.PostType, PostTypeCode = job.PostTypeCode, Post = job.Post, PostCode = job.PostCode };
		}

		public static implicit operator ClaimJobData(Job job)
		{
			// A round trip through ClaimJobData loses Organization, OrganizationCode and
			// Subdivision, since they are not written here and the reverse conversion cannot
			// restore them.
			return job == null ? null : new ClaimJobData { PostType = job.PostType, PostTypeCode = job.PostTypeCode, Post = job.Post, PostCode = job.PostCode };
		}

		public static implicit operator JobData(Job job)
		{
			// PostType and PostTypeCode are left out, so a Job passed through JobData comes back
			// with both null.
			return job == null ? null : new JobData { Organization = job.Organization, OrganizationCode = job.OrganizationCode, Subdivision = job.Subdivision, Post = job.Post, PostCode = job.PostCode };
		}

		public static implicit operator Job(PublicServiceData job)
		{
			// Assigns all seven members, the same set the forward conversion writes.
			return job == null ? null : new Job { Organization = job.Organization, OrganizationCode = job.OrganizationCode, Subdivision = job.Subdivision, PostType = job.PostType, PostTypeCode = job.PostTypeCode, Post = job.Post, PostCode = job.PostCode };
		}

		public static implicit operator Job(ClaimJobData job)
		{
			return job == null ? null : new Job { PostType = job.PostType, PostTypeCode = job.PostTypeCode, Post = job.Post, PostCode = job.PostCode };
		}

		public static implicit operator Job(JobData job)
		{
			return job == null ? null : new Job { Organization = job.Organization, OrganizationCode = job.OrganizationCode, Subdivision = job.Subdivision, Post = job.Post, PostCode = job.PostCode };
		}
}
}
