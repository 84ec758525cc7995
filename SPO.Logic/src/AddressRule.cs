/*
 * Checks the title-sheet addresses of the declarant or a family member against each other and
 * against real estate, and records warnings in the model. Evaluate collects the permanent,
 * temporary and actual addresses and compares them pairwise through Comparers.CompareAddresses. It
 * then counts, for each address in use, the matching owned apartments and cottages plus the used
 * dachas and apartments from the obligations list. It also checks that no address appears in both
 * lists and that an owned cottage has land at the same reference. All messages go to the model at
 * the Неточно level, and the result is true when any message was produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPO.Core;
using SPO.DataClass;

namespace SPO.Logic
{
	/// <summary>
	/// Правило на адреса РГУ
	/// </summary>
	/// <remarks>П.1.5, п.1.9 РГУ</remarks>
	public class AddressRule : IModelValidateRule
	{
		/// <summary>
		/// The constructor is private, so callers use the shared Instance field at the end of the
		/// class.
		/// </summary>
		private AddressRule()
		{
		}

		/// <summary>
		/// Правило на адреса
		/// </summary>
		/// <param name="Item"><see cref="DataClass.TitleList_Data"/></param>
		/// <param name="PropertyName">Имя свойства для проверки</param>
		/// <returns><c>true</c> при обнаружении ошибок</returns>
		/// <exception cref="NullReferenceException">Model == <c>null</c></exception>
		public bool Evaluate(BaseData Item, string PropertyName)
		{
			var Message = new List<string>();

			// Any item other than TitleList_Data is rejected with a general Exception before a
			// cast is attempted.
			if (!(Item is TitleList_Data)) throw new Exception("Некорректный тип входного параметра Item");

			var TitleInfo = (TitleList_Data) Item;
			AddressSystemData addressPermanent = TitleInfo.AddressInfo;
			AddressSystemData addressTemporary = TitleInfo.TemporaryAddress;
			AddressSystemData addressActual = TitleInfo.ActualAddress;

			var M = TitleInfo.Model;
			// Reference equality decides whether the messages point to the family member's sheet
			// or to the declarant's own sheet.
			var isMemberData = TitleInfo == M.FamilyMemberData;
			var accordActualSwitch = TitleInfo.MatchActualAddressSwitch;

			bool isPermanentAddressValid =
					TitleInfo.IsPermanentAddress && addressPermanent.IsValid;
			bool isTemporaryAddressValid =
					TitleInfo.IsTemporaryAddress && addressTemporary.IsValid;
			// The actual address takes part only when the switch says it is entered separately, as
			// Different or NotActualAddress; a Permanent or Temporary switch leaves it out.
			bool isActualAddressValid =
					addressActual.IsValid &&
					(accordActualSwitch == ActualAddressMatchTypes.Different ||
					 accordActualSwitch == ActualAddressMatchTypes.NotActualAddress);

			bool IsPermanentActualRules =
					isPermanentAddressValid && Comparers.CompareAddresses(addressPermanent, addressActual);
			bool IsTemporaryActualRules =
					isTemporaryAddressValid && Comparers.CompareAddresses(addressTemporary, addressActual);
			bool IsPermanentTemporaryRules =
					isPermanentAddressValid && isTemporaryAddressValid &&
					Comparers.CompareAddresses(addressPermanent, addressTemporary);
			
			// Only entries with a valid address are kept, so incomplete addresses never count as
			// matches below.
			var realtyList = M.RealEstate.Apartments.Concat(M.RealEstate.Cottages).
					Where(i => i.Address.IsValid).ToList();
			var ioeRealtyList = M.ObligationsRealEstatesData.Items.
					Where(i => (i.TypeIndex == (int)REIItemCls.Дача || i.TypeIndex == (int)REIItemCls.Квартира) && 
							i.Address.IsValid).ToList();

			// Both filtered lists are copied into IRealtyAddress lists so the cross-list loop
			// further down can read Address from either kind of item.
			var realtyAddrList = new List<IRealtyAddress>();
			foreach (var item in realtyList)
				realtyAddrList.Add(item);

			var ioeRealtyAddrList = new List<IRealtyAddress>();
			foreach (var item in ioeRealtyList)
				ioeRealtyAddrList.Add(item);

			// A match in either list counts. For example, a permanent address that equals one
			// apartment and one used dacha gives 2, which fails the check on the next line.
			var permCount =
					!isPermanentAddressValid
					? 0
					: realtyList.Count(i => Comparers.CompareAddresses(i.Address, addressPermanent)) +
							ioeRealtyList.Count(i => Comparers.CompareAddresses(i.Address, addressPermanent));

			var permRealtyCountIsValid =
					!isPermanentAddressValid || permCount == 1;

			var tempCount =
					!isTemporaryAddressValid
					? 0
					: realtyList.Count(i => Comparers.CompareAddresses(i.Address, addressTemporary)) +
							ioeRealtyList.Count(i => Comparers.CompareAddresses(i.Address, addressTemporary));

			var tempRealtyCountIsValid =
					!isTemporaryAddressValid || tempCount == 1;

			var actualCount =
					!isActualAddressValid
					? 0
					: realtyList.Count(i => Comparers.CompareAddresses(i.Address, addressActual)) +
							ioeRealtyList.Count(i => Comparers.CompareAddresses(i.Address, addressActual));

			// isActualAddressValid already requires Different or NotActualAddress, so whenever
			// this comparison runs the expected count is 1.
			var actualIsPermanentRealtyCountIsValid =
					!isActualAddressValid ||
					actualCount == (accordActualSwitch == ActualAddressMatchTypes.Different ||
					                accordActualSwitch == ActualAddressMatchTypes.NotActualAddress ? 1 : 0);

			// Genitive address names, inserted into the count messages after the word "адреса".
			var addressPermanentRP = "постоянной регистрации";
			var addressActualRP = "фактического проживания";
			var addressTemporaryRP = "временной регистрации";

			if (IsPermanentTemporaryRules)
			{
				Message.Add("Вы указали один и тот же адрес при заполнении сведений о постоянной и временной регистрации " +
					GetSheetNameEnding(isMemberData) + "." +
							" Адрес постоянной регистрации не может совпадать с адресом временной регистрации.");
			}

			// A temporary address equal to the actual one is accepted only when the switch says
			// the actual address is the temporary one.
			if (IsTemporaryActualRules && accordActualSwitch != ActualAddressMatchTypes.Temporary)
			{
				Message.Add(
						"Вы указали, что адрес фактического проживания не соответствует" +
								" адресу временной регистрации " + GetSheetNameEnding(isMemberData) + "." +
										" При данных параметрах, адрес временной регистрации не может совпадать с адресом" +
										" фактического проживания.");
			}

			if (IsPermanentActualRules && accordActualSwitch != ActualAddressMatchTypes.Permanent)
			{
				Message.Add(
						"Вы указали, что адрес фактического проживания не соответствует" +
								" адресу постоянной регистрации " + GetSheetNameEnding(isMemberData)+ "." +
										" При данных параметрах, адрес постоянной регистрации не может совпадать с адресом" +
										" фактического проживания.");
			}

			// Only counts above one produce a message here. Zero counts are reported only by the
			// combined check below, which fires only when every count is zero.
			if (!permRealtyCountIsValid && permCount > 1)
			{
				Message.Add(GetInvalidAddressInRealtyMessage(permCount, addressPermanentRP, isMemberData));
			}
			if (!tempRealtyCountIsValid && tempCount > 1)
			{
				Message.Add(GetInvalidAddressInRealtyMessage(tempCount, addressTemporaryRP, isMemberData));
			}
			if (!actualIsPermanentRealtyCountIsValid && actualCount > 1)
			{
				Message.Add(GetInvalidAddressInRealtyMessage(actualCount, addressActualRP, isMemberData));
			}
			// Example: a valid permanent address with no matching property but a temporary address
			// with one match gives no message here, because tempCount is 1.
			if ((isActualAddressValid || isPermanentAddressValid || isTemporaryAddressValid) &&
					(permCount == 0 && tempCount == 0 && actualCount == 0))
			{
				Message.Add("Вы указали адрес места регистрации и/или проживания при заполнении титульного листа " + GetSheetNameEnding(isMemberData) +
				            ", но не указали данные о соответствующем имуществе в '" + PartNames.Part3_1SheetName + "' или '" + PartNames.Part6_1SheetName + "'.");
			}

			// The break leaves only the inner loop, so each owned item adds at most one message,
			// but several owned items can each add the same text.
			if (realtyAddrList.Count() > 0 && ioeRealtyAddrList.Count() > 0 &&
			    (permRealtyCountIsValid || tempRealtyCountIsValid || actualIsPermanentRealtyCountIsValid))
			{
				foreach (IRealtyAddress r in realtyAddrList)
				{
					foreach (IRealtyAddress i in ioeRealtyAddrList)
					{
						if (Comparers.CompareAddresses(r.Address, i.Address))
						{
							Message.Add("Вы указали объекты недвижимого имущества, находящиеся по одному и тому же адресу в '" + 
							            PartNames.Part3_1SheetName + "' и '" + PartNames.Part6_1SheetName + "'. " +
									"Имущество, находящееся в собственности, не может быть в пользовании того же лица.");
							break;
						}
					}
				}
			}

			//допроверка для жилых домов
			var cottages = 
					M.RealEstate.Cottages.Where(i => i.Address.IsValid);
			// One cottage with a land plot at the same ReferenceId sets cottagesSuccess, and that
			// covers all cottages. Unmatched ones are then not reported.
			if (cottages != null && cottages.Count() > 0)
			{
				var cottagesSuccess = false;
				foreach (RealEstateItemData r in cottages)
				{
					foreach (RealEstateItemData l in M.RealEstate.Lands)
					{
						if (l.Address.ReferenceId == r.Address.ReferenceId)
						{
							cottagesSuccess = true;
							break;
						}
					}
				}

				if (!cottagesSuccess)
				{
					Message.Add("При наличии в собственности жилого дома, дачи должен быть указан находящийся в собственности" +
							" земельный участок по тому же адресу.");
				}
			}

			// The messages are added at the Неточно level, and an empty list still passes through
			// this call.
			M.AddValidateMessages(ErrorType.Неточно, Message);

			return Message.Count > 0;
		}

		/// <summary>
		/// Закончить предложение отсылкой к чужим листам в зависимости от истинности предиката
		/// </summary>
		/// <param name="isMemberData">Если <c>true</c> - объявитель это член семьи, и следует отмечать его лист.
		/// Иначе - разделы объявителя</param>
		private string GetSheetNameEnding(bool isMemberData)
		{
			// Produces, for example, в "<sheet name>", with the sheet name taken from PartNames.
			return "в \"" + (isMemberData ? PartNames.FamilyMemberSheetName : PartNames.SelfSheetName) + "\"";
		}

		/// <summary>
		/// Проверить равенство данного адреса и переданных адресов объектов недвижимости.
		/// При не равенстве у реалти адрес.соответствует != Несоответствует, становится неудачной проверка
		/// </summary>
		/// <param name="isCheck">Проверка адреса запущена</param>
		/// <param name="Address">Адрес</param>
		/// <param name="list">Список объектов недвижимости</param>
		/// <param name="errorMessages">Список ошибок</param>
		/// <param name="addressNameRP">Название адреса</param>
		/// <param name="partName">Имя секции</param>
		/// <param name="isMemberData">Член семьи или сам объявитель</param>
		private void CheckAdressesOnEquality(
				bool isCheck, AddressSystemData Address, List<IRealtyAddress> list,
				List<string> errorMessages, string addressNameRP, string partName, bool isMemberData)
		{
			// Adds a message when some property is marked as not matching yet its address still equals the
			// given one, and only while isCheck is true.
			if (isCheck && 
					list.Where(i => i.MatchAddressSwitch == RealtyAddressMatchTypes.None && Comparers.CompareAddresses(Address, i.Address)).Count() > 0)
			{
				errorMessages.Add(
						string.Format(
								"Вы указали один или несколько объектов недвижимости в \"{0}\" как не соответствующие адресу " +
								"{1} {2}, но фактически равный ему.",
								partName, addressNameRP, GetSheetNameEnding(isMemberData)));
			}
		}

		/// <summary>
		/// Сообщение об ошибке при отсутствии или наличии более 1 объекта с переданным адресом
		/// </summary>
		/// <param name="elementsCount">Количество найденных реалти с переданным адресов</param>
		/// <param name="addressNameRP">Имя Адреса в родительном падеже</param>
		/// <param name="isMemberData">Член семьи или сам объявитель</param>
		private string GetInvalidAddressInRealtyMessage(int elementsCount, string addressNameRP, bool isMemberData)
		{
			// For a count of 3 the text reads "указали более одного " and "или/и". For a count of
			// 0 it reads "не указали ни одного" and "или". In Evaluate it is called only with
			// counts above one.
			return
					string.Format("Вы указали данные адреса {0} {1}, но {2} соответствующего ему объекта недвижимости в \"{3}\" " +
					              "или{4} в \"{5}\".",
							addressNameRP, GetSheetNameEnding(isMemberData), 
							elementsCount == 0 ? "не указали ни одного" : "указали более одного ",
							PartNames.Part3_1SheetName, elementsCount == 0 ? "" : "/и", PartNames.Part6_1SheetName);
		}

		/// <summary>
		/// Обинстанс
		/// </summary>
		public static AddressRule Instance = new AddressRule();
	}

}
