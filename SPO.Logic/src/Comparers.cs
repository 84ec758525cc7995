using SPO.DataClass;

namespace SPO.Logic
{
	/// <summary>
	/// Класс с набором статических подпрограмм для сравнения объектов
	/// </summary>
	internal static class Comparers
	{

		/// <summary>
		/// Сравнение строк на эквивалентность по IgnoreCase
		/// </summary>
		/// <param name="s1">Строка 1</param>
		/// <param name="s2">Строка 2</param>
		/// <returns>Результат сравнения</returns>
		private static bool CompareStrings(string s1, string s2)
		{
			// Null, empty and whitespace-only strings count as equal to one another, so a blank
			// field never makes two addresses differ.
			if (string.IsNullOrWhiteSpace(s1) && string.IsNullOrWhiteSpace(s2)) return true;
			// Only one side is null here; the other holds text, so they differ.
			if ((s1 == null) || (s2 == null)) return false;
			// Exact match first, skipping the Trim allocations; otherwise trimmed text is compared
			// ordinally, ignoring case. Example: " 12a" equals "12A".
			if (string.Equals(s1, s2)) return true;
			return string.Equals(s1.Trim(), s2.Trim(), System.StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Сравнение адресов
		/// </summary>
		/// <param name="address1">Адрес 1</param>
		/// <param name="address2">Адрес 2</param>
		/// <returns>Результат сравнения</returns>
		public static bool CompareAddresses(AddressSystemData address1, AddressSystemData address2)
		{
			// ReferencedItem and City use reference or Equals identity, not text comparison; the
			// text fields are compared only when ReferencedItem already matches.
			var ret = address1.ReferencedItem == address2.ReferencedItem;
			ret = ret &&
					CompareStrings(address1.Apartment, address2.Apartment) &&
					CompareStrings(address1.HouseNumber, address2.HouseNumber) &&
					CompareStrings(address1.AreaNumber, address2.AreaNumber) &&
					CompareStrings(address1.BuildingNumber, address2.BuildingNumber) &&
					object.Equals(address1.City, address2.City) &&
					CompareStrings(address1.Country, address2.Country) &&
					CompareStrings(address1.ObjectNumber, address2.ObjectNumber);
			return ret;
		}

		/// <summary>
		/// Сравнение записей расходов о физлицах на недвижимое имущество
		/// </summary>
		/// <param name="obj1">Объект РГУ</param>
		/// <param name="obj2">Объект из разделов объявителя</param>
		public static bool CompareExpenceRealEstate(IOEItemData obj1, RealEstateItemData obj2)
		{
			var ret = true;
			// Classes other than Land and ПравоСодержание leave ret true, so such records match
			// any real-estate item.
			if (obj1.Class == IOEItemCls.Land)
			{
				ret = ret && (obj1.Class == IOEItemCls.Land && obj2.Class == REIItemCls.Land);
				ret = ret && CompareAddresses(obj1.AreaDataInfo.Address, obj2.Address);
			}
			else if (obj1.Class == IOEItemCls.ПравоСодержание)
			{
				if (obj1.TypePropertyIndex == (int)IOEItemData.TypeProperties.Жилье)
				{
					ret = ret && obj2.Class == REIItemCls.Квартира;
				}
				else if (obj1.TypePropertyIndex == (int)IOEItemData.TypeProperties.ДачаЗемля)
				{
					ret = ret && obj2.Class == REIItemCls.Дача;
				}
				else if (obj1.TypePropertyIndex == (int)IOEItemData.TypeProperties.Garage)
				{
					ret = ret && obj2.Class == REIItemCls.Garages;
				}
				else if (obj1.TypePropertyIndex == (int)IOEItemData.TypeProperties.Комната ||
				         obj1.TypePropertyIndex == (int)IOEItemData.TypeProperties.НеОпределено)
				{
					// Комната and НеОпределено are treated as interchangeable on both sides.
					ret = ret && (obj2.Class == REIItemCls.Комната || obj2.Class == REIItemCls.НеОпределено);
				}
				else
				{
					// Any other property type never matches, whatever the address.
					ret = false;
				}
				ret = ret && CompareAddresses(obj1.AreaDataInfo.Address, obj2.Address);
			}

			return ret;
		}

		/// <summary>
		/// Сравнение записей расходов о физлицах на недвижимое имущество (перегрузка)
		/// (вывзывает основную логику с перевернутыми параметрами)
		/// </summary>
		/// <param name="obj2"><see cref="CompareExpenceRealEstate(DataClass.IOEItemData,DataClass.RealEstateItemData)"/></param>
		/// <param name="obj1">Объект разделов объявителя (принудительно к типу, так как параметры перевернуты)</param>
		/// <returns><see cref="CompareExpenceRealEstate(DataClass.IOEItemData,DataClass.RealEstateItemData)"/></returns>
		public static bool CompareExpenceRealEstate(RealEstateItemData obj1, IOEItemData obj2)
		{
			// Argument order is swapped so callers can pass the two objects either way round.
			return CompareExpenceRealEstate(obj2, obj1);
		}


		/// <summary>
		/// Сравнение данных о ценных бумагах в разных разделах
		/// </summary>
		/// <param name="s1">Бумаги Раздела 5.1</param>
		/// <param name="s2">Бумаги Раздела 5.2</param>
		/// <returns>Результат сравнения</returns>
		public static bool CompareSecurities(InformationSecurities2Data s1, IS52ItemData s2)
		{
			// A null on either side gives false rather than an exception.
			var ret = (s1 != null) && (s2 != null);
			// Both the type index and the type text must agree; text is compared by
			// CompareStrings.
			ret = ret && (s1.ViewIndex == s2.ViewIndex && CompareStrings(s1.View, s2.View));
			return ret;
		}

		/// <summary>
		/// Сравнение данных о ценных бумагах в разных разделах (перегрузка)
		/// (вывзывает основную логику с перевернутыми параметрами)
		/// </summary>
		/// <param name="s2"><see cref="CompareSecurities(DataClass.InformationSecurities2Data, DataClass.IS52ItemData)"/></param>
		/// <param name="s1">Бумаги Раздела 5.2 (принудительно к типу, так как параметры перевернуты)</param>
		/// <returns><see cref="CompareSecurities(DataClass.InformationSecurities2Data, DataClass.IS52ItemData)"/></returns>
		public static bool CompareSecurities(IS52ItemData s1, InformationSecurities2Data s2)
		{
			return CompareSecurities(s2, s1);
		}	
	}
}
