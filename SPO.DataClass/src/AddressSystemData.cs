/*
 * Holds an address made of a directory reference plus free-text parts, and renders it as one line
 * of text. DirectoryBaseData keeps only a Guid and looks the item and its parents up in an
 * IDirectory<T> when asked. AddressSystemData always binds that lookup to FIASCollection.Instance.
 * For each part it adds a visible flag, which is serialized and gates output in ToString, an
 * enabled flag, which is not serialized and is named in the part's IfProperty attributes, and an
 * error message and type. ToString builds the full text from the parent chain only when Country is
 * "Россия".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
	#region DirectoryBaseData

	/// <summary>
	/// Keeps a Guid that points into an IDirectory&lt;T&gt; and resolves it on every read, so only
	/// the id has to be stored.
	/// </summary>
	[Serializable()]
	public abstract class DirectoryBaseData<T> : BaseData
	{
		public DirectoryBaseData(IDirectory<T> dir)
		{
			// Directory has a private setter, so the directory given here stays fixed for the life
			// of the instance.
			Directory = dir;
		}

		/// <summary>
		/// Excluded from XML, so after loading, the directory comes from whatever the derived
		/// parameterless constructor passes to base.
		/// </summary>
		[XmlIgnore]
		protected IDirectory<T> Directory { get; private set; }

		/// <summary>
		/// Guid.Empty, which is the default, means "nothing selected": ReferencedItem and
		/// GetAllParents then never touch Directory.
		/// </summary>
		[XmlAttribute(AttributeName="Id")]
		public Guid ReferenceId { get; set; }

		[XmlIgnore]
		public T ReferencedItem
		{
			// With an empty id this yields default(T), null for a reference type; otherwise it
			// returns whatever Directory.Get returns for the id.
			get { return ReferenceId == Guid.Empty ? default(T) : Directory.Get(ReferenceId); }
		}

		public IEnumerable<T> GetAllParents()
		{
			// Returns an empty sequence rather than null, so ToString can foreach over it without
			// a check.
			return ReferenceId == Guid.Empty ? Enumerable.Empty<T>() : Directory.GetAllParents(ReferenceId);
		}
	}

	#endregion

	#region AddressData

	/// <summary>
	/// Every address part follows the same pattern: a value, Is*Visible (saved as an XML
	/// attribute), Is*Enabled (not saved), and XmlIgnore'd _errorMessage and _errorType companions.
	/// </summary>
	[Serializable()]
	public class AddressSystemData : DirectoryBaseData<FIASItem>
	{
		private string m_HouseNumber;
		private string m_BuildingNumber;
		private string m_Apartment;
		private string m_Index;
		private string m_AreaNumber;
		private string m_ObjectNumber;

		/// <summary>
		/// Every instance, including those built by XmlSerializer and by Clone, resolves
		/// ReferenceId against the shared FIASCollection.Instance.
		/// </summary>
		public AddressSystemData()
			: base(FIASCollection.Instance)
		{
			// Enabled flags start false and are XmlIgnore'd, so a freshly loaded address has them
			// false again until code sets them.
			IsApartmentEnabled = false;
			IsAreaNumberEnabled = false;
			IsBuildingNumberEnabled = false;
			IsHouseNumberEnabled = false;
			IsObjectNumberEnabled = false;

			// Visible flags start true but are serialized, so a loaded value of false overrides
			// this and hides the part in ToString.
			IsApartmentVisible = true;
			IsAreaNumberVisible = true;
			IsBuildingNumberVisible = true;
			IsHouseNumberVisible = true;
			IsObjectNumberVisible = true;
		}

		/// <summary>
		/// Страна
		/// </summary>
		[XmlAttribute(AttributeName = "CO")]
		public string Country { get; set; }

		/// <summary>
		/// Город/поселение
		/// </summary>
		[XmlAttribute(AttributeName="CI")]
		public int City { get; set; }

		/// <summary>
		/// Дом (владение)
		/// </summary>
		[DisplayingName("Дом (владение)")]
		[IfProperty("Country", Condition.Equal, "Россия")]
		[IfProperty("IsHouseNumberEnabled", Condition.Equal, true)]
		[Required]
		[XmlAttribute(AttributeName="HN")]
		public string HouseNumber
		{
			get { return m_HouseNumber; }
			set { m_HouseNumber = value; }
		}

		[XmlAttribute(AttributeName="HV")]
		public bool IsHouseNumberVisible { get; set; }
		[XmlIgnore()]
		public string HouseNumber_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType HouseNumber_errorType { get; set; }
		[XmlIgnore()]
		public bool IsHouseNumberEnabled { get; set; }

		/// <summary>
		/// Корпус(строение)
		/// </summary>
		[DisplayingName("Корпус (строение)")]
		[XmlAttribute(AttributeName = "BN")]
		public string BuildingNumber
		{
			get { return m_BuildingNumber; }
			set { m_BuildingNumber = value; }
		}

		[XmlAttribute(AttributeName="BV")]
		public bool IsBuildingNumberVisible { get; set; }
		[XmlIgnore()]
		public string BuildingNumber_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType BuildingNumber_errorType { get; set; }
		[XmlIgnore()]
		public bool IsBuildingNumberEnabled { get; set; }

		/// <summary>
		/// Квартира
		/// </summary>
		[DisplayingName("Квартира")]
		[IfProperty("Country", Condition.Equal, "Россия")]
		[IfProperty("IsApartmentEnabled", Condition.Equal, true)]
		[Required]
		[XmlAttribute(AttributeName = "A")]
		public string Apartment
		{
			get { return m_Apartment; }
			set { m_Apartment = value; }
		}

		[XmlAttribute(AttributeName="AV")]
		public bool IsApartmentVisible { get; set; }
		[XmlIgnore()]
		public string Apartment_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType Apartment_errorType { get; set; }
		[XmlIgnore()]
		public bool IsApartmentEnabled { get; set; }

		/// <summary>
		/// Индекс
		/// </summary>
		[DisplayingName("Индекс")]
		[XmlAttribute(AttributeName="I")]
		public string Index
		{
			get { return m_Index; }
			set { m_Index = value; }
		}

		[XmlIgnore()]
		public string Index_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType Index_errorType { get; set; }
		/// <summary>
		/// Index has no visible flag and no IfProperty attributes; ToString prints it whenever it
		/// is non-empty.
		/// </summary>
		[XmlIgnore()]
		public bool IsIndexEnabled { get; set; }

		/// <summary>
		/// № участка (владение)
		/// </summary>
		[DisplayingName("№ участка (владение)")]
		[IfProperty("Country", Condition.Equal, "Россия")]
		[IfProperty("IsAreaNumberEnabled", Condition.Equal, true)]
		[Required]
		[XmlAttribute(AttributeName="AN")]
		public string AreaNumber
		{
			get { return m_AreaNumber; }
			set { m_AreaNumber = value; }
		}

		[XmlAttribute(AttributeName="ANV")]
		public bool IsAreaNumberVisible { get; set; }
		[XmlIgnore()]
		public string AreaNumber_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType AreaNumber_errorType { get; set; }
		[XmlIgnore()]
		public bool IsAreaNumberEnabled { get; set; }

		/// <summary>
		/// Номер объекта
		/// </summary>
		[DisplayingName("Номер объекта")]
		[IfProperty("Country", Condition.Equal, "Россия")]
		[IfProperty("IsObjectNumberEnabled", Condition.Equal, true)]
		[Required]
		[XmlAttribute(AttributeName="ON")]
		public string ObjectNumber
		{
			get { return m_ObjectNumber; }
			set { m_ObjectNumber = value; }
		}

		[XmlAttribute(AttributeName="OV")]
		public bool IsObjectNumberVisible { get; set; }
		[XmlIgnore()]
		public string ObjectNumber_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType ObjectNumber_errorType { get; set; }
		[XmlIgnore()]
		public bool IsObjectNumberEnabled { get; set; }

		/// <summary>
		/// Используется для пометки необходимости дополнительных данных
		/// </summary>
		[XmlIgnore()]
		public bool IsDopInfoRequired { get; set; }
		/// <summary>
		/// Дополнительная информация для отдельных полей не вошедших в структуру ФИАС
		/// или для полей ввода адреса вручную
		/// </summary>
		[DisplayingName("Дополнение или другой формат адреса")]
		[IfProperty("Country", Condition.NotEqual, "Россия")]
		[IfProperty("IsDopInfoRequired", Condition.Equal, true)]
		[Required]
		[XmlAttribute(AttributeName="AI")]		
		public string AdditionalInfo { get; set; }
		[XmlIgnore()]
		public string AdditionalInfo_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType AdditionalInfo_errorType { get; set; }

		/// <summary>
		/// Произвольный адрес вне структуры ФИАС
		/// </summary>
		[XmlAttribute(AttributeName="AD")]
		public string Additional { get; set; }

		/// <summary>
		/// Copies the reference, values and enabled flags. Visible flags and error fields are not
		/// copied, so the clone has every part visible, from the constructor.
		/// </summary>
		public AddressSystemData Clone()
		{
			return new AddressSystemData()
			{
				ReferenceId = this.ReferenceId,
				Country = Country,
				City = City,
				HouseNumber = HouseNumber,
				IsHouseNumberEnabled = IsHouseNumberEnabled,
				BuildingNumber = BuildingNumber,
				IsBuildingNumberEnabled = IsBuildingNumberEnabled,
				Apartment = Apartment,
				IsApartmentEnabled = IsApartmentEnabled,
				Index = Index,
				IsIndexEnabled = IsIndexEnabled,
				AreaNumber = AreaNumber,
				IsAreaNumberEnabled = IsAreaNumberEnabled,
				ObjectNumber = ObjectNumber,
				IsObjectNumberEnabled = IsObjectNumberEnabled,
				IsDopInfoRequired = IsDopInfoRequired,
				AdditionalInfo = AdditionalInfo,
				Additional = Additional
			};
		}

		/// <summary>
		/// Non-Russian: Country, then AdditionalInfo and Additional. Russian: parent names, visible
		/// numbered parts, Index, then the same two texts.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			// The comparison lower-cases Country in the current culture, so "РОССИЯ" also counts;
			// a null, empty or whitespace Country never does.
			bool isRussianCountry = !string.IsNullOrWhiteSpace(Country) && Country.ToLower() == "россия";
			// For a foreign country only its name is written here; house, apartment and the other
			// parts are skipped entirely.
			if (!isRussianCountry)
				sb.Append(Country);

			if (isRussianCountry)
			{
				// Yields nothing when ReferenceId is Guid.Empty, so an address without a directory
				// item starts with the house part.
				foreach (var parent in GetAllParents())
				{
					sb.AppendWith(parent.ToString(), ", ");
				}

				// A part needs both its visible flag and a non-empty value. For example,
				// HouseNumber "5" with IsHouseNumberVisible false is left out. A whitespace-only
				// value still passes IsNullOrEmpty.
				if (IsHouseNumberVisible && !string.IsNullOrEmpty(HouseNumber))
				{
					sb.AppendWith(string.Format("д.(вл.) {0}", HouseNumber), ", ");
				}
				if (IsBuildingNumberVisible && !string.IsNullOrEmpty(BuildingNumber))
				{
					sb.AppendWith(string.Format("к.(стр.) {0}", BuildingNumber), ", ");
				}
				if (IsApartmentVisible && !string.IsNullOrEmpty(Apartment))
				{
					sb.AppendWith(string.Format("кв. {0}", Apartment), ", ");
				}
				if (IsAreaNumberVisible && !string.IsNullOrEmpty(AreaNumber))
				{
					sb.AppendWith(string.Format("уч. №(вл.) {0}", AreaNumber), ", ");
				}
				if (IsObjectNumberVisible && !string.IsNullOrEmpty(ObjectNumber))
				{
					sb.AppendWith(string.Format("объект № {0}", ObjectNumber), ", ");
				}
				if (!string.IsNullOrEmpty(Index))
				{
					// Index is the only part in the Russian branch joined with ". " instead of ",
					// ", and it always comes last there.
					sb.AppendWith(string.Format("Индекс: {0}", Index), ". ");
				}
			}

			// Both free-text fields are trimmed and appended in either branch, after everything
			// else.
			if (!string.IsNullOrWhiteSpace(AdditionalInfo))
			{
				sb.AppendWith(AdditionalInfo.Trim(), ". ");
			}
			if (!string.IsNullOrWhiteSpace(Additional))
			{
				sb.AppendWith(Additional.Trim(), ". ");
			}

			return sb.ToString();
		}

		public static string Desc
		{
			get { return "Место регистрации"; }
		}

		/// <summary>
		/// Same as setting the property directly; a null address throws NullReferenceException.
		/// </summary>
		public static void SetIsDopInfoRequired(AddressSystemData address, bool value)
		{
			address.IsDopInfoRequired = value;
		}
	}
	#endregion
}
