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
	}
}
