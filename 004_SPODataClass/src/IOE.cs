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
	}

	public enum StaticIncomeType
	{
		Work,
		Science,
		Art,
		BankAccounts,
		Securities,
	}
	
	public enum ReferenceType
	{
		Primary,
		Specified
	}

	public enum FormCode
	{
		onAll,
		onSelf,
		onFamilyMember,
		onImperfectChild,
		onFail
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
		Partial
	}

	public enum TermType
	{
		Normal,
		IsForNow,
		Unlimited,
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
}
