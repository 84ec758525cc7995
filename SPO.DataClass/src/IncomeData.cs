using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using SPO.Validation;

namespace SPO.DataClass
{
	/// <summary>
	/// Раздел 2 справки - Сведения о доходах
	/// </summary>
	[Serializable]
	public class IncomeData : BaseData
	{
		/// <summary>
		/// While loading, the serializer fills this list. The first getter of a single income then
		/// moves each typed item into its own field and clears the list. The Incomes getter
		/// rebuilds it from those fields.
		/// </summary>
		private List<OIRStaticData> m_IncomeData;
		private OIRStaticData m_Work;
		private OIRStaticData m_Science;
		private OIRStaticData m_Art;
		private OIRStaticData m_BankAccount;
		private OIRStaticData m_Securities;

		/// <summary>
		/// Перечень полей "Вид дохода" 2.1-2.5
		/// </summary>
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		public List<OIRStaticData> Incomes 
		{
			// The single incomes are added back only if missing, so calling the getter more than
			// once adds no duplicates; the order is Work, Science, Art, BankAccount, Securities
			// after any items already present.
			get
			{
				if (m_IncomeData == null)
					m_IncomeData = new List<OIRStaticData>();

				if (m_Work != null && !(m_IncomeData.Contains(m_Work)))
					m_IncomeData.Add(m_Work);

				if (m_Science != null && !(m_IncomeData.Contains(m_Science)))
					m_IncomeData.Add(m_Science);				

				if (m_Art != null && !(m_IncomeData.Contains(m_Art)))
					m_IncomeData.Add(m_Art);
				
				if (m_BankAccount != null && !(m_IncomeData.Contains(m_BankAccount)))
					m_IncomeData.Add(m_BankAccount);				
				
				if (m_Securities != null && !(m_IncomeData.Contains(m_Securities)))
					m_IncomeData.Add(m_Securities);

				return m_IncomeData;
			}
			set
			{
				// Takes the list as is and clears the typed fields; they pick it up on the
				// next getter of a single income.
				m_IncomeData = value;
				m_Work = m_Science = m_Art = m_BankAccount = m_Securities = null;
			}
		}

		/// <summary>
		/// Never serialized; the caller must set it after each load for Work to be validated.
		/// </summary>
		[XmlIgnore]
		public bool IsWorkRequired { get; set; }

		/// <summary>
		/// Доход по основному месту работы (Заработная плата по основному месту работы)
		/// </summary>
		[DisplayingName("Доход по основному месту работы")]
		[ValidateIfProperty("IsWorkRequired", Condition.Equal, true, DisplayAs = "Доход по основному месту работы")]
		[XmlIgnore]
		[ValidateIfProperty("Work.Currency", Condition.NotEqual, "Рубль", DisplayAs = "Доход по основному месту работы")]
		public OIRStaticData Work
		{
			get
			{
				// When the list is non-null, calling this getter rebuilds all five fields from it.
				// Assigning a field and then setting Incomes would lose that assignment.
				if (m_IncomeData != null) InitStaticItems();
				return m_Work;
			}
			set
			{
				if (m_IncomeData != null) InitStaticItems();
				m_Work = value;
				// The Type tag is how InitStaticItems finds this item again after a round trip, so
				// the setter always stamps it.
				if (m_Work != null)
					m_Work.Type = StaticIncomeType.Work;
			}
		}

		/// <summary>
		/// Доход от педагогической и научной деятельности
		/// </summary>
		[ValidateIfProperty("Science.Currency", Condition.NotEqual, "Рубль", DisplayAs = "Доход от педагогической и научной деятельности")]
		[XmlIgnore]
		public OIRStaticData Science
		{
			get
			{
				if (m_IncomeData != null) InitStaticItems();
				return m_Science;
			}
			set 
			{ 
				if (m_IncomeData != null) InitStaticItems();
				m_Science = value;
				if (m_Science != null)
					m_Science.Type = StaticIncomeType.Science;
			}
		}

		/// <summary>
		/// Доход от иной творческой деятельности
		/// </summary>
		[XmlIgnore]
		[ValidateIfProperty("Art.Currency", Condition.NotEqual, "Рубль", DisplayAs = "Доход от иной творческой деятельности")]
		public OIRStaticData Art
		{
			get
			{
				if (m_IncomeData != null) InitStaticItems();
				return m_Art;
			}
			set
			{
				if (m_IncomeData != null) InitStaticItems();
				m_Art = value;
				if (m_Art != null)
					m_Art.Type = StaticIncomeType.Art;
			}
		}

		/// <summary>
		/// Доход от вкладов в банках и иных кредитных организациях
		/// </summary>
		[XmlIgnore]
		[ValidateIfProperty("BankAccount.Currency", Condition.NotEqual, "Рубль", DisplayAs = "Доход от вкладов в банках и иных кредитных организациях")]
		public OIRStaticData BankAccount
		{
			get
			{
				if (m_IncomeData != null) InitStaticItems();
				return m_BankAccount;
			}
			set
			{
				if (m_IncomeData != null) InitStaticItems();
				m_BankAccount = value;
				if (m_BankAccount != null)
					m_BankAccount.Type = StaticIncomeType.BankAccounts;
			}
		}

		/// <summary>
		/// Доход от ценных бумаг и долей участия в коммерческих организациях
		/// </summary>
		[XmlIgnore]
		[ValidateIfProperty("Securities.Currency", Condition.NotEqual, "Рубль", DisplayAs = "Доход от ценных бумаг и долей участия в коммерческих организациях")]
		public OIRStaticData Securities
		{
			get
			{
				if (m_IncomeData != null) InitStaticItems();
				return m_Securities;
			}
			set
			{
				if (m_IncomeData != null) InitStaticItems();
				m_Securities = value;
				if (m_Securities != null)
					m_Securities.Type = StaticIncomeType.Securities;
			}
		}
		/// <summary>
		/// Takes the first item of each type. Any other item in the list, including a duplicate of
		/// a type, is dropped when the list is cleared.
		/// </summary>
		private void InitStaticItems()
		{
			if (m_IncomeData != null)
			{
				m_Work = m_IncomeData.Where(i => i.Type == StaticIncomeType.Work).FirstOrDefault();
				m_Art = m_IncomeData.Where(i => i.Type == StaticIncomeType.Art).FirstOrDefault();
				m_BankAccount = m_IncomeData.Where(i => i.Type == StaticIncomeType.BankAccounts).FirstOrDefault();
				m_Securities = m_IncomeData.Where(i => i.Type == StaticIncomeType.Securities).FirstOrDefault();
				m_Science = m_IncomeData.Where(i => i.Type == StaticIncomeType.Science).FirstOrDefault();
			}
			// Cleared even when it is already null, so later getters return the fields and do not
			// search again.
			m_IncomeData = null;
		}
		
		/// <summary>
		/// Иные доходы (указать вид дохода)
		/// </summary>
		[DisplayingName("Иные доходы (указать вид дохода)")]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		[Validate]
		public List<OtherIncomeRowData> OtherIncomeData { get; set; }
	}

	/// <summary>
	/// Раздел 3 Сведения об имуществе
	/// </summary>
	[Serializable]
	public class ExpensesData : BaseData
	{
		/// <summary>
		/// NoLegalFields being false means the four lists are validated.
		/// </summary>
		public ExpensesData()
			: base()
		{
			NoLegalFields = false;
		}

		[DisplayingName("Правовые основания для заполнения данного раздела отсутствуют")]
		public bool NoLegalFields { get; set; }

		/// <summary>
		/// Земельные участки
		/// </summary>
		[ValidateIfProperty("NoLegalFields", Condition.Equal, false)]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		[DisplayingName("Земельные участки")]
		public List<IOEItemData> Lands { get; set; }
        /// <summary>
        /// Иное недвижимое имущество
        /// </summary>
        [ValidateIfProperty("NoLegalFields", Condition.Equal, false)]
        [XmlArray, XmlArrayItem(ElementName = "Item")]
        [DisplayingName("Иное недвижимое имущество")]
        public List<IOEItemData> OtherEstates { get; set; }
        /// <summary>
        /// Транспортные средства
        /// </summary>
		[ValidateIfProperty("NoLegalFields", Condition.Equal, false)]
        [XmlArray, XmlArrayItem(ElementName = "Item")]
        [DisplayingName("Транспортные средства")]
		public List<IOEItemData> Vehicles { get; set; }

        /// <summary>
        /// Ценные бумаги
        /// </summary>
		[ValidateIfProperty("NoLegalFields", Condition.Equal, false)]
        [XmlArray, XmlArrayItem(ElementName = "Item")]
        [DisplayingName("Ценные бумаги")]
		public List<IOEItemData> Securities { get; set; }
	}

	/// <summary>
	/// Общий класс для разделов 3.1 Недвижимость, 3.2 транспорт
	/// </summary>
	[Serializable]
    public class RealEstateData : BaseData
	{
		/// <summary>
		/// Земельные участки (поля описания)
		/// </summary>
		[DisplayingName("Земельные участки")]
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		public List<RealEstateItemData> Lands { get; set; }

		/// <summary>
		/// Жилые дома, дачи (поля описания)
		/// </summary>
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		[Validate]
		[DisplayingName("Жилые дома, дачи")]
		public List<RealEstateItemData> Cottages { get; set; }

		/// <summary>
		/// Квартиры(поля описания)
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		[DisplayingName("Квартиры")]
		public List<RealEstateItemData> Apartments { get; set; }

		/// <summary>
		/// Гаражи (поля описания)
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		[DisplayingName("Гаражи")]
		public List<RealEstateItemData> Garages { get; set; }

		/// <summary>
		/// Иное недвижимое имущество (поля описания)
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		[DisplayingName("Иное недвижимое имущество")]
		public List<RealEstateItemData> Other { get; set; }
	}

	/// <summary>
	/// Общий класс для разделов 3.2 Транспорт
	/// </summary>
	[Serializable]
    public class VehiclesData : BaseData
	{
		/// <summary>
		/// Автомобили легковые
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		[DisplayingName("Автомобили легковые")]
        public List<CarItemData> Cars { get; set; }

		/// <summary>
		/// Автомобили грузовые
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		[DisplayingName("Автомобили грузовые")]
        public List<CarItemData> Trucks { get; set; }

		/// <summary>
		/// Мототранспортные средства
		/// </summary>
		[DisplayingName("Мототранспортные средства")]
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		public List<CarItemData> Bikes { get; set; }

		/// <summary>
		/// Сельскохозяйственная техника
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		[DisplayingName("Сельскохозяйственная техника")]
		public List<CarItemData> Agricultural { get; set; }

		/// <summary>
		/// Водный транспорт
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		[DisplayingName("Водный транспорт")]
		public List<CarItemData> WaterTransport { get; set; }

		/// <summary>
		/// Воздушный транспорт
		/// </summary>
		[DisplayingName("Воздушный транспорт")]
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		public List<CarItemData> AirTransport { get; set; }

		/// <summary>
		/// Иные транспортные средства
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		[DisplayingName("Иные транспортные средства")]
		public List<CarItemData> Other { get; set; }
	}

	/// <summary>
	/// Раздел 4 Вклады счета и кредиты
	/// </summary>
	[Serializable]
    public class BankAccountsData : BaseData
    {
		/// <summary>
		/// Список счетов
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		public List<BankAccountData> Accounts { get; set; }
    }

	/// <summary>
	/// Ценные бумаги акции участники организаций
	/// </summary>
	[Serializable]
	public class SecuritiesInformationData : BaseData
	{
		/// <summary>
		/// Список организаций, акции и ценные бумаги которых принадлежат
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		public List<IS51ItemData> Items { get; set; }
	}

	/// <summary>
	/// 5.2 ценные бумаги, «Облигации», «Векселя»
	/// </summary>
	[Serializable]
	public class OtherSecuritiesInformationData : BaseData
	{
		/// <summary>
		/// Список организаций, облигации и векселя которых принадлежат
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		public List<IS52ItemData> Items { get; set; }
	}

	/// <summary>
	/// Раздел 6.1 Сведения об обязательствах имущественного характера, представляемые лицом, поступающим на работу на должность руководителя государственного учреждения, а также руководителем государственного учреждения
	/// </summary>
	[Serializable]
	public class ObligationsRealEstatesData : BaseData
	{
		/// <summary>
		/// Список обязательств имущественного характера
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		public List<IATPO61ItemData> Items { get; set; }
	}

	/// <summary>
	/// Раздел 6.2. Сведения об обязательствах имущественного характера, представляемые лицом, поступающим на работу на должность руководителя государственного учреждения, а также руководителем государственного учреждения
	/// </summary>
	[Serializable]
	public class ObligationsFinance : BaseData
	{
		/// <summary>
		/// Список обязательств финансового характера
		/// </summary>
		[Validate]
		[XmlArray, XmlArrayItem(ElementName = "Item")]
		public List<IATPO62ItemData> Items { get; set; }
	}

    #region Utilities

	/// <summary>
	/// A document reference. IsZero is true only when all three parts are null or empty.
	/// </summary>
	public class BaseAcquisition
	{
        public BaseAcquisition() { }
        /// <summary>
        /// Наименование документа
        /// </summary>
        public String TypeOfDocument { get; set; }
        /// <summary>
        /// Дата
        /// </summary>
		public String Date { get; set;}
        /// <summary>
        /// Номер документа
        /// </summary>
        public String Number { get; set; }

        /// <summary>
        /// Null parts concatenate as empty text, e.g. "Договор № , от " when only the type is set.
        /// </summary>
        public String GetStr() { return TypeOfDocument + " № " + Number + ", от " + Date; }

		public bool IsZero
		{
			get { return String.IsNullOrEmpty(TypeOfDocument + Date + Number); }
		}
	}

	/// <summary>
	/// Type is written as an attribute; IncomeData uses it to tell the five single incomes apart.
	/// </summary>
	[Serializable]
	public class OIRStaticData : CurrencyData
	{
		[XmlAttribute]
		public StaticIncomeType Type { get; set; }
	}
	#endregion
}
