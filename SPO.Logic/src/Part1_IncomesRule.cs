using System;
using System.Collections.Generic;
using System.Linq;
using SPO.Core;
using SPO.DataClass;

namespace SPO.Logic
{
	/// <summary>
	/// Проверка Раздела 1 (Доходы), на заполнение относящихся к нему разделов 4 и 5
	/// </summary>
	/// <remarks>п.1.12 из Решения СЕ</remarks>
	public class Part1_IncomesRule : IModelValidateRule
	{
		/// <summary>
		/// Construction goes only through the shared Instance field.
		/// </summary>
		private Part1_IncomesRule()
		{
		}

		/// <summary>
		/// Проверка, что дата не попадает в период (или границы периода не заданы)
		/// </summary>
		/// <param name="checkDate">Проверяемая дата</param>
		/// <param name="dateStart">Начало периода</param>
		/// <param name="dateEnd">Конец периода</param>
		protected bool IsNotInPeriod(DateTime checkDate, DateTime? dateStart, DateTime? dateEnd)
		{
			// A missing start or end date counts as outside the period, so securities are still
			// counted when the period is not filled in.
			return !dateStart.HasValue || !dateEnd.HasValue ||
					checkDate < dateStart.Value || checkDate > dateEnd.Value;
		}

		/// <summary>
		/// Правило на Раздел 1 (Доходы)
		/// </summary>
		/// <param name="Item"><see cref="DataClass.TitleList_Data"/></param>
		/// <param name="PropertyName">Имя свойства для проверки</param>
		/// <returns><c>true</c> при обнаружении ошибок</returns>
		public bool Evaluate(BaseData Item, string PropertyName)
		{
			var Message = new List<string>();

			var M = Item.Model;
			//Проверка вкладов в банках
			var ExcludeTypeAccountIndex = 6;

			var B = M.IncomeData.BankAccount;

			// Accounts of type index 6 are left out of the match against deposit income.
			var bankAccountsFiltered = M.BankAccountsData.Accounts.
				Where(a => a.IsValid && a.AccountTypeIndex != ExcludeTypeAccountIndex);
			var BankAccountValid = bankAccountsFiltered.Count() > 0;

			// A valid income block with a total of zero counts the same as no income.
			var IncomesValid = B.IsValid && B.GetTotal() > 0;
			
			if (!BankAccountValid)
			{
				if (IncomesValid)
				{
					Message.Add("Вы указали данные о вкладах в банках при заполнении \"" + PartNames.Part1SheetName + "\", но не указали данные в \"" +
					            PartNames.Part4SheetName + "\".");
				}
			}
			if (BankAccountValid && !IncomesValid)
			{
				Message.Add("Вы указали данные о счетах в банках при заполнении \"" + PartNames.Part4SheetName + "\", но не указали данные о доходах от вкладов в банках в \"" +
				            PartNames.Part1SheetName + "\".");
			}

			//проверка ценных бумаг

			var S = M.IncomeData.Securities;

			// Section 5.1 items count only if they have a membership date outside the period from
			// DateFrom to StateOn; items with no date are always left out.
			var securitiesPart51Filtered = M.SecuritiesData.Items.Where
					(s => 
							s.IsValid && 
							s.MembershipReason.Date.HasValue && 
							IsNotInPeriod(s.MembershipReason.Date.Value,
									M.CurrentPersonData.HelpAvailable.Period.DateFrom,
									M.CurrentPersonData.HelpAvailable.StateOn));
			var securitiesPart52Filtered = M.OtherSecuritiesData.Items.Where(s => s.IsValid);

			var securitiesPart51 = securitiesPart51Filtered.Count() > 0;
			var securitiesPart52 = securitiesPart52Filtered.Count() > 0;

			// IncomesValid is reused here for securities income; the bank result has already been
			// used above.
			IncomesValid = S.IsValid && S.GetTotal() > 0;

			if (IncomesValid)
			{
				if (!securitiesPart51 && !securitiesPart52)
				{
					Message.Add("Вы указали данные о доходах от ценных бумаг  при заполнении \"" + PartNames.Part1SheetName +
					            "\", но не указали данные в \"" + PartNames.Part5_1SheetName + "\" или в \"" +
					            PartNames.Part5_2SheetName + "\".");
				}
			}
			else
			{
				if (securitiesPart51 || securitiesPart52)
				{
					// The sheet list names 5.1, 5.2 or both, matching which sections hold items.
					Message.Add("Вы указали данные о ценных бумагах при заполнении \"" +
					            (securitiesPart51 ? PartNames.Part5_1SheetName + (securitiesPart52 ? "\" и \"" + PartNames.Part5_2SheetName : "")
						            : (securitiesPart52 ? PartNames.Part5_2SheetName : "")) +
					            "\", но не указали данные о доходах от ценных бумаг в \"" + PartNames.Part1SheetName + "\".");
				}
			}

			//запись и возврат
			M.AddValidateMessages(ErrorType.Неточно, Message);

			return Message.Count > 0;
		}

		/// <summary>
		/// Обинстанс
		/// </summary>
		public static Part1_IncomesRule Instance = new Part1_IncomesRule();
	}
}
