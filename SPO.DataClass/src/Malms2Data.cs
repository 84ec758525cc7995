using System;
using System.Text;
using System.Xml.Serialization;

namespace SPO.DataClass
{
	#region FailData

	/// <summary>
	/// Complaint record. The collections and the applicant are kept in the base class property
	/// store through GetPVal and SetPVal, so the m_SelfInfo field is never read or written here.
	/// </summary>
	[Serializable()]
	public class FailData : BaseData
	{
		private PersonalInfoFailData m_SelfInfo;

		/// <summary>
		/// Содержимое
		/// </summary>
		[XmlAttribute(AttributeName="S")]
		public string Statement { get; set; }
		/// <summary>
		/// Причины выносимые на рассмотрение
		/// </summary>
		[XmlAttribute(AttributeName="R")]
		public string Reason { get; set; }
		/// <summary>
		/// Конкретные сведения, содержащиеся в представленных документах, 
		/// подтверждающие доводы, приведенные гражданином
		/// </summary>
		[XmlAttribute(AttributeName="SPI")]
		public string SpecifiedInformation { get; set; }
		/// <summary>
		/// Дополнительные материалы
		/// </summary>
		[XmlElement(ElementName="AML")]
		public BaseDataObservableCollection<AdditionalMaterialsData> AdditionalMaterialsList
		{
			get { return GetPVal<BaseDataObservableCollection<AdditionalMaterialsData>>("AdditionalMaterialsList"); }
			set { SetPVal<BaseDataObservableCollection<AdditionalMaterialsData>>("AdditionalMaterialsList", value); }
		}
		/// <summary>
		/// Заявитель
		/// </summary>
		[XmlElement(ElementName="SI")]
		public PersonalInfoFailData SelfInfo
		{
			get { return GetPVal<PersonalInfoFailData>("SelfInfo"); }
			set { SetPVal<PersonalInfoFailData>("SelfInfo", value); }
		}
		/// <summary>
		/// Перечень лиц, от которых неоднократно поступали письменные и устные обращения по жалобе
		/// </summary>
		[XmlElement(ElementName="P")]
		public BaseDataObservableCollection<PersonInfoData> Persons
		{
			get { return GetPVal<BaseDataObservableCollection<PersonInfoData>>("Persons"); }
			set { SetPVal<BaseDataObservableCollection<PersonInfoData>>("Persons", value); }
		}

		/// <summary>
		/// Returns the applicant's surname, name and patronymic wrapped in bold tags, or null when
		/// no applicant is set, so callers must handle null as well as an empty string.
		/// </summary>
		public string GetFIO()
		{
			if (SelfInfo != null)
				return SelfInfo.GetFIO(true);
			return null;
		}

		/// <summary>
		/// Returns null when no applicant is set; otherwise the applicant's position, subdivision
		/// and phone joined by commas.
		/// </summary>
		public string GetJobPhone()
		{
			if (SelfInfo != null)
				return SelfInfo.GetJobPhone();
			return null;
		}

		/// <summary>
		/// Line breaks become spaces so the reason prints as a single line; a null reason yields an
		/// empty string rather than null.
		/// </summary>
		public string GetReason()
		{
			// Each break character is replaced separately, so a "\r\n" pair becomes two spaces,
			// not one.
			if (Reason != null)
				return Reason.Replace("\n", " ").Replace("\r", " ");
			return string.Empty;
		}
	}

	#endregion

	#region AdditionalMaterialsData
	[Serializable()]
	public class AdditionalMaterialsData : BaseData
	{
		/// <summary>
		/// Номер в списке
		/// </summary>
		[XmlElement(ElementName="N")]
		public string Num { get; set; }
		/// <summary>
		/// Вид документа
		/// </summary>
		[XmlElement(ElementName = "D")]
		public string Document { get; set; }
	}

	#endregion

	#region PersonInfoData

	/// <summary>
	/// One person from whom repeated appeals about the complaint were received; the element names
	/// follow the applicant's own where the fields match.
	/// </summary>
	[Serializable()]
	public class PersonInfoData : BaseData
	{
		/// <summary>
		/// Чьи данные указанны
		/// </summary>
		[XmlElement(ElementName="WD")]
		public string whose_data { get; set; }

		/// <summary>
		/// True - мужской
		/// </summary>
		[XmlElement(ElementName="IM")]
		public bool ismale { get; set; }
		/// <summary>
		/// Фамилия
		/// </summary>
		[XmlElement(ElementName="S")]
		public string surname { get; set; }
		/// <summary>
		/// Имя
		/// </summary>
		[XmlElement(ElementName="N")]
		public string name { get; set; }
		/// <summary>
		/// Отчество
		/// </summary>
		[XmlElement(ElementName="PC")]
		public string patronymic { get; set; }
		[XmlElement(ElementName="ILEC")]
		public bool IsLivesWithExSponseChildren { get; set; }
	}

	#endregion

	#region PersonalInfoData

	/// <summary>
	/// The applicant's personal and job details as printed on the form.
	/// </summary>
	[Serializable()]
	public class PersonalInfoFailData : BaseData
	{
		/// <summary>
		/// True - мужской
		/// </summary>
		[XmlElement(ElementName="IM")]
		public bool ismale { get; set; }
		/// <summary>
		/// Фамилия 
		/// </summary>
		[XmlElement(ElementName="S")]
		public string surname { get; set; }
		/// <summary>
		/// Имя
		/// </summary>
		[XmlElement(ElementName="N")]
		public string name { get; set; }
		/// <summary>
		/// Отчество
		/// </summary>
		[XmlElement(ElementName="PC")]
		public string patronymic { get; set; }
		/// <summary>
		/// Тип должности (председатель / должностное лицо и т.п)
		/// </summary>
		[XmlElement(ElementName="TP")]
		public string typeposition { get; set; }
		/// <summary>
		/// Должность
		/// </summary>
		[XmlElement(ElementName="P")]
		public string position { get; set; }
		/// <summary>
		/// Полное наименование должности
		/// </summary>
		[XmlElement(ElementName="PN")]
		public string positionName { get; set; }
		/// <summary>
		/// Структурное подразделение
		/// </summary>
		[XmlElement(ElementName="SS")]
		public string structural_subdivision { get; set; }
		/// <summary>
		/// Телефон
		/// </summary>
		[XmlElement(ElementName="PE")]
		public string phone { get; set; }

		/// <summary>
		/// Parts are joined with single spaces and empty parts are left to AppendWith. With bold
		/// set, the result is wrapped in "&lt;b&gt;...&lt;/b&gt;" markup, so it must be rendered
		/// where that markup is understood.
		/// </summary>
		public string GetFIO(bool bold = false)
		{
			StringBuilder sbFIO = new StringBuilder();
			sbFIO.AppendWith(surname, " ");
			sbFIO.AppendWith(name, " ");
			sbFIO.AppendWith(patronymic, " ");
			if (bold) return string.Format("<b>{0}</b>", sbFIO.ToString());
			return sbFIO.ToString();
		}

		/// <summary>
		/// Only the phone gets a "телефон: " label, and it is added only when the phone is not
		/// blank, so no empty label is printed.
		/// </summary>
		public string GetJobPhone()
		{
			StringBuilder sbJob = new StringBuilder();
			sbJob.AppendWith(positionName, ", ");
			sbJob.AppendWith(structural_subdivision, ", ");
			if (!string.IsNullOrWhiteSpace(phone))
				sbJob.AppendWith("телефон: " + phone, ", ");
			return sbJob.ToString();
		}
	}

	#endregion
}
