using System.Xml.Serialization;

namespace SPO.DataClass
{
	/// <summary>
	/// Вид транспортного средства
	/// </summary>
	public enum CarItemCls
	{
		/// <summary>
		/// Cars starts at 1 and the rest count on from it, so Trucks is 2 and Other is 7; -1 marks
		/// no choice.
		/// </summary>
		None = -1,
		Cars = 1,
		Trucks,
		Bikes,
		Agricultural,
		WaterTransport,
		AirTransport,
		Other,
		// Other names the code uses for the same classes; the file keeps the names above.
		[XmlIgnore] ТС = Cars,
		[XmlIgnore] Дорожно_строительная_техника = Trucks,
		[XmlIgnore] Мототранспортное = Bikes,
		[XmlIgnore] Сельхоз_техника = Agricultural,
		[XmlIgnore] Морские_суда = WaterTransport,
		[XmlIgnore] Воздушные_суда = AirTransport,
		[XmlIgnore] Иные_ТС = Other,
	}

	public enum IOEItemCls
	{
		/// <summary>
		/// Starts at 1, so a default zero value matches no member.
		/// </summary>
		Land = 1,
		RealEstate,
		Vehicle,
		Securities,
		[XmlIgnore] Лицо = Land,
		[XmlIgnore] Property = RealEstate,
		[XmlIgnore] ПравоСодержание = RealEstate,
	}

	/// <summary>
	/// Тип объекта недвижимости
	/// </summary>
	public enum REIItemCls
	{
		/// <summary>
		/// Land is 0 after None at -1, so a default value is Land, not None.
		/// </summary>
		None = -1,
		Land,
		Cottages,
		Apartments,
		Garages,
		Other,
		[XmlIgnore] INVALID = None,
		[XmlIgnore] НеОпределено = None,
		[XmlIgnore] AreaOfLand = Land,
		[XmlIgnore] Документ = Land,
		[XmlIgnore] HouseOfCapitalConstruction = Cottages,
		[XmlIgnore] Дача = Cottages,
		[XmlIgnore] Apartment = Apartments,
		[XmlIgnore] Квартира = Apartments,
		[XmlIgnore] Garage = Garages,
		[XmlIgnore] СтроительствоНедвижимости = Garages,
		[XmlIgnore] RecreationalHouse = Other,
		[XmlIgnore] Комната = Other,
	}

	public enum StaticIncomeType
	{
		Work,
		Science,
		Art,
		BankAccounts,
		Securities,
		[XmlIgnore] WorkingPlace = Work,
		[XmlIgnore] BankAccount = BankAccounts,
	}
	
	public enum ReferenceType
	{
		/// <summary>
		/// No type chosen yet.
		/// </summary>
		WithoutType = -1,
		Primary,
		Specified,
		[XmlIgnore] Self = Specified,
	}

	public enum FormCode
	{
		onAll,
		onSelf,
		onFamilyMember,
		onImperfectChild,
		onFail,
		[XmlIgnore] Form0 = onAll,
		[XmlIgnore] Form1 = onSelf,
		[XmlIgnore] Form2 = onFamilyMember,
		[XmlIgnore] Spouse = onFamilyMember,
		[XmlIgnore] Form3 = onImperfectChild,
		[XmlIgnore] Child = onImperfectChild,
		[XmlIgnore] SZ65 = onImperfectChild,
		[XmlIgnore] Form4 = onFail,
	}
	
	/// <summary>
	/// Пол
	/// </summary>
	public enum Sex
	{
		Male,
		Female
	}

	/// <summary>
	/// Владеет собственник/пользователь
	/// </summary>
	public enum TypeOfProperty
	{
		None = -1,
		Private,
		Common,
		Partial,
		[XmlIgnore] NotSelected = None,
		[XmlIgnore] Joint = Common,
		[XmlIgnore] Share = Partial,
	}

	public enum TermType
	{
		Normal,
		IsForNow,
		Unlimited,
		[XmlIgnore] Listed = Normal,
		[XmlIgnore] InPeriod = Normal,
		[XmlIgnore] ToThisTime = IsForNow,
		[XmlIgnore] ToTime = Unlimited,
	}

	public enum SectionType
	{
		/// <summary>
		/// Starts at 1, so FailData is 11 and a zero value matches no section.
		/// </summary>
		TitleList = 1,
		IncomeData,
		ExpensesData,
		RealEstateData,
		VehiclesData,
		BankAccountsData,
		SecuritiesInformationData,
		OtherSecuritiesInformationData,
		ObligationsRealEstatesData,
		ObligationsFinance,
		FailData,
	}

	/// <summary>
	/// Вид ошибки поля или сообщения проверки; None is the lowest, a larger value is a worse
	/// error. The pre-print check groups messages by the five distinct kinds; every other name is
	/// one of them.
	/// </summary>
	public enum ErrorType
	{
		None = 0,
		/// <summary>
		/// Inaccuracies found by the logical control.
		/// </summary>
		Great = 1,
		/// <summary>
		/// Field values that do not pass a check.
		/// </summary>
		PreviousPassport = 2,
		ErrorYearOnly = 3,
		/// <summary>
		/// Unfilled required fields.
		/// </summary>
		Error = 4,
		none = None,
		Неточно = Great,
		Warning = Great,
		Logic = Great,
		PostValidator = Great,
		Validation = PreviousPassport,
		error = Error,
	}

	/// <summary>
	/// Which address the actual address (or a registration address) of a title sheet matches;
	/// stored as its number. 3 to 5 point at the declarant's own sheet.
	/// </summary>
	public enum ActualAddressMatchTypes
	{
		NoOne = -1,
		Permanent = 0,
		Temporary = 1,
		Different = 2,
		ActualAddress = 3,
		PermanentAddress = 4,
		TemporaryAddress = 5,
		Undefined = NoOne,
		None = NoOne,
		NotActualAddress = NoOne,
		RegAddress = Permanent,
		TempAddress = Temporary,
		Set = Different,
	}

	/// <summary>
	/// Which title-sheet address the address of a property item matches; stored as its number.
	/// </summary>
	public enum RealtyAddressMatchTypes
	{
		None = 0,
		SelfActualAddress,
		FamilyActualAddress,
		SelfPermanentAddress,
		SelfTemporaryAddress,
		FamilyPermanentAddress,
		FamilyTemporaryAddress,
		MatchAddressSwitch_None = None,
		Exception = None,
	}

	/// <summary>
	/// The part of the declaration an address-matched item belongs to: First for income from
	/// property (section 1), Second for expenses (section 2).
	/// </summary>
	public enum DocPartNumber
	{
		None,
		First,
		Second,
	}

	/// <summary>
	/// Тип транспортного средства (индекс в списке типов); 0 and 1 have no view.
	/// </summary>
	public enum TypeVehicle
	{
		МоскоеРечноеСудно,
		ВоздушноеСудно,
		АвтомобильныйТранспорт,
		СельхозТехника,
		ДорожнаяТехника,
		ИноеТС,
	}
}
