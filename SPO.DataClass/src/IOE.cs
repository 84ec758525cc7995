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
		[XmlIgnore] Unknown = None,
		[XmlIgnore] Car = Cars,
		[XmlIgnore] ciLegkovie = Cars,
		[XmlIgnore] Легковые = Cars,
		[XmlIgnore] Truck = Trucks,
		[XmlIgnore] ciGruzoviki = Trucks,
		[XmlIgnore] Грузовые = Trucks,
		[XmlIgnore] Motorbike = Bikes,
		[XmlIgnore] ciMototransport = Bikes,
		[XmlIgnore] Мототранспортные_средства = Bikes,
		[XmlIgnore] ciSpecTehnika = Agricultural,
		[XmlIgnore] Самоходные_машины_и_другие_виды_техники = Agricultural,
		[XmlIgnore] special_technics = Agricultural,
		[XmlIgnore] Водные = WaterTransport,
		[XmlIgnore] water = WaterTransport,
		[XmlIgnore] air = AirTransport,
		[XmlIgnore] ciAvtobusi = Other,
		[XmlIgnore] ciIoe = Other,
		[XmlIgnore] Прицепы = Other,
		[XmlIgnore] other_vehicles = Other,
		[XmlIgnore] other = Other,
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
		[XmlIgnore] Property = RealEstate,
		[XmlIgnore] ПравоСодержание = RealEstate,
		[XmlIgnore] Lands = Land,
		[XmlIgnore] AreaProperty = Land,
		[XmlIgnore] OtherEstates = RealEstate,
		[XmlIgnore] Vehicles = Vehicle,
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
		[XmlIgnore] HouseOfCapitalConstruction = Cottages,
		[XmlIgnore] Дача = Cottages,
		[XmlIgnore] Apartment = Apartments,
		[XmlIgnore] Квартира = Apartments,
		[XmlIgnore] Garage = Garages,
		[XmlIgnore] RecreationalHouse = Other,
		[XmlIgnore] Комната = Other,
		[XmlIgnore] DoNotSelect = None,
		[XmlIgnore] InEmptyField = None,
		[XmlIgnore] Earth = Land,
		[XmlIgnore] LandPlot = Land,
		[XmlIgnore] land_allotment = Land,
		[XmlIgnore] RE_Lands = Land,
		[XmlIgnore] Земельные_участки = Land,
		[XmlIgnore] Cottage = Cottages,
		[XmlIgnore] House = Cottages,
		[XmlIgnore] Country = Cottages,
		[XmlIgnore] house_residential_flat_garage_other = Cottages,
		[XmlIgnore] RE_House_Cottages = Cottages,
		[XmlIgnore] Жилые_дома = Cottages,
		[XmlIgnore] apartment = Apartments,
		[XmlIgnore] RE_Apartments = Apartments,
		[XmlIgnore] Квартиры = Apartments,
		[XmlIgnore] GarageOrPlacement = Garages,
		[XmlIgnore] garage_place = Garages,
		[XmlIgnore] RE_Garages = Garages,
		[XmlIgnore] Гаражи = Garages,
		[XmlIgnore] Ore = Other,
		[XmlIgnore] Parcel = Other,
		[XmlIgnore] Otherproperty = Other,
		[XmlIgnore] other = Other,
		[XmlIgnore] RE_Other = Other,
		[XmlIgnore] Иное_недвижимое_имущество = Other,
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
		[XmlIgnore] None = WithoutType,
		[XmlIgnore] NotDefined = WithoutType,
		[XmlIgnore] AfterFrom = Primary,
		[XmlIgnore] BeforeTo = Specified,
		[XmlIgnore] Actual = Specified,
		[XmlIgnore] CorrectiveRefernce = Specified,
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
		[XmlIgnore] AllForm = onAll,
		[XmlIgnore] FormCodeOnSelf = onSelf,
		[XmlIgnore] fReferOnFL = onSelf,
		[XmlIgnore] form1 = onSelf,
		[XmlIgnore] OnSelfCoverSheet = onSelf,
		[XmlIgnore] FormCodeFamilyMember = onFamilyMember,
		[XmlIgnore] FamilyCoverSheet = onFamilyMember,
		[XmlIgnore] FormCodeOnImperfectChild = onImperfectChild,
		[XmlIgnore] OnChild = onImperfectChild,
		[XmlIgnore] ChildCoverSheet = onImperfectChild,
		[XmlIgnore] FormCodeFail = onFail,
		[XmlIgnore] failform = onFail,
		[XmlIgnore] Fail = onFail,
		[XmlIgnore] form4 = onFail,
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
		[XmlIgnore] Один_объект = Common,
		[XmlIgnore] Доля = Partial,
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
		[XmlIgnore] Fix = Normal,
		[XmlIgnore] Current = IsForNow,
		[XmlIgnore] Indefinitely = Unlimited,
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
		// Other names the pages use for the same sections.
		[XmlIgnore] self = TitleList,
		[XmlIgnore] SelfTitleList = TitleList,
		[XmlIgnore] income = IncomeData,
		[XmlIgnore] expencess = ExpensesData,
		[XmlIgnore] Expences = ExpensesData,
		[XmlIgnore] realty = RealEstateData,
		[XmlIgnore] ST3_RealEstate = RealEstateData,
		[XmlIgnore] vehicles = VehiclesData,
		[XmlIgnore] accountList = BankAccountsData,
		[XmlIgnore] securities = SecuritiesInformationData,
		[XmlIgnore] Part5 = SecuritiesInformationData,
		[XmlIgnore] securitiesOther = OtherSecuritiesInformationData,
		[XmlIgnore] is52 = OtherSecuritiesInformationData,
		[XmlIgnore] obligationsRealEstates = ObligationsRealEstatesData,
		[XmlIgnore] ATPO61 = ObligationsRealEstatesData,
		[XmlIgnore] obligationsFinance = ObligationsFinance,
		[XmlIgnore] fail = FailData,
		[XmlIgnore] Fail_TitlePage = FailData,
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
