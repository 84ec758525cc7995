/*
 * Checks the dates in a declaration model against its reporting period and its reporting date, and
 * collects a warning for each group of fields that fails. Evaluate reads the period and the
 * reporting date through virtual getters, then walks income, purchases, real estate, vehicles,
 * accounts, securities and obligations in turn, adding one formatted message per failing group.
 * Income and purchase dates are tested against the period, vehicle years against the period's end
 * year, and most later dates against the reporting date. Repeated messages are dropped at the end,
 * and the result is true when any warning remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPO.DataClass;
using SPO.Logic;

namespace SPO.Logic
{
	/// <summary>
	/// Ошибки в датах 
	/// </summary>
	public class DatesRule : LogicalRule
	{
		public DatesRule() : base("Dates")
		{

		}

		/// <summary>
		/// Virtual so a derived rule can read the period from another part of the model; it
		/// dereferences SelfTitleData and HelpAvailable without checks, so both must be set.
		/// </summary>
		protected virtual TermsData GetPeriod(Model m)
		{
			return m.SelfTitleData.HelpAvailable.Period;
		}

		/// <summary>
		/// A null result skips every block that compares against the reporting date, including the
		/// office-seeker check at the end.
		/// </summary>
		protected virtual DateTime? GetStateOn(Model m)
		{
			return m.SelfTitleData.HelpAvailable.StateOn;
		}

		/// <summary>
		/// Unlike the other getters, this one tests each step for null and yields false when the
		/// title data or place of work is missing, so the office-seeker check is then skipped.
		/// </summary>
		protected virtual bool GetIsOfficeSeeker(Model m)
		{
			return m.SelfTitleData != null && m.SelfTitleData.PlaceWork != null && m.SelfTitleData.PlaceWork.IsClaim;
		}

		/// <summary>
		/// int.TryParse writes 0 into result when parsing fails, so the starting value is
		/// overwritten and both returns give the same variable: "2024" yields 2024, while an empty,
		/// null or non-numeric year yields 0, which never exceeds the period's end year and so
		/// never raises a warning.
		/// </summary>
		private int GetYear(string year)
		{
			int result = DateTime.MinValue.Year;

			if (int.TryParse(year, out result))
			{
				return result;
			}
			return result;
		}

		public override bool Evaluate(Model m, out List<string> message)
		{
			message = new List<string>();

			// Sections 1 and 2 call IsInRange on period directly and so need a non-null period;
			// section 3.2 tests it first.
			TermsData period = GetPeriod(m);
			DateTime? stateOn = GetStateOn(m);
			// Read from the local clock and used only to cap the end of usage terms in section
			// 6.1.
			DateTime today = DateTime.Now;

			const string checkDatesMessage = "Указанная дата не соответствует отчетному периоду. Убедитесь, что дата указана верно";

			const string section1 = "Раздел 1";
			const string section2 = "Раздел 2";
			const string section3_1 = "Раздел 3.1";
			const string section3_2 = "Раздел 3.2";
			const string section4 = "Раздел 4";
			const string section5_1 = "Раздел 5.1";
			const string section5_2 = "Раздел 5.2";
			const string section6_1 = "Раздел 6.1";
			const string section6_2 = "Раздел 6.2";

			// Each income line holds several amounts with their own dates; a line gives one message
			// however many of its dates fall outside, as the Distinct at the end drops repeats.
			IncomeRowData work = m.IncomeData.Work;
			IncomeRowData art = m.IncomeData.Art;
			IncomeRowData science = m.IncomeData.Science;
			IncomeRowData bankAccount = m.IncomeData.BankAccount;
			IncomeRowData securities = m.IncomeData.Securities;

			// The Where is lazy, so Validate runs again each time the sequence is enumerated; rows
			// that fail Validate are ignored by every check below.
			IEnumerable<OtherIncomeRowData> otherIncome = m.IncomeData.OtherIncomeData.Where(l => l.Validate());

			// Section 1
			if (work != null)
			{
				// Items with no date are skipped, so an empty income date passes here, unlike
				// section 2 where a missing purchase date counts as an error.
				foreach (var item in work.Items.Where(i => i.Date != null))
				{
					if (!period.IsInRange(item.Date.Value))
					{
						message.Add(string.Format("{0}. Доход по основному месту работы. {1}", section1, checkDatesMessage));
					}
				}
			}

			if (science != null)
			{
				foreach (var item in science.Items.Where(i => i.Date != null))
				{
					if (!period.IsInRange(item.Date.Value))
					{
						message.Add(string.Format("{0}. Доход от педагогической и научной деятельности. {1}", section1, checkDatesMessage));
					}
				}
			}

			if (art != null)
			{
				foreach (var item in art.Items.Where(i => i.Date != null))
				{
					if (!period.IsInRange(item.Date.Value))
					{
						message.Add(string.Format("{0}. Доход от иной творческой деятельности. {1}", section1, checkDatesMessage));
					}
				}
			}

			if (bankAccount != null)
			{
				foreach (var item in bankAccount.Items.Where(i => i.Date != null))
				{
					if (!period.IsInRange(item.Date.Value))
					{
						message.Add(string.Format("{0}. Доход от вкладов в банках и иных кредитных организациях. {1}", section1, checkDatesMessage));
					}
				}
			}

			if (securities != null)
			{
				foreach (var item in securities.Items.Where(i => i.Date != null))
				{
					if (!period.IsInRange(item.Date.Value))
					{
						message.Add(string.Format("{0}. Доход от ценных бумаг и долей участия в коммерческих организациях. {1}", section1, checkDatesMessage));
					}
				}
			}

			// Only the currency date of each other-income row is tested, and a row with no
			// currency or no date passes; one message covers any number of failing rows.
			if (otherIncome.Any(l => l.Currency != null && l.Currency.Date != null && !period.IsInRange(l.Currency.Date.Value)))
			{
				message.Add(string.Format("{0}. Иные доходы. Величина дохода. {1}", section1, checkDatesMessage));	
			}

			// Section 2
			var lands = m.ExpencesData.Lands.Where(l => l.Validate());
			var securitiesAcquired = m.ExpencesData.Securities.Where(l => l.Validate());
			var vehiclesAcquired = m.ExpencesData.Vehicles.Where(l => l.Validate());
			var otherAcquired = m.ExpencesData.OtherEstates.Where(l => l.Validate());

			// Only rows flagged as a base purchase are checked; for those, a missing date fails,
			// and the null test sits before the range test so Date.Value is never read on null.
			if (lands.Any(l => l.PurchaseReason.IsBasePurchase && (l.PurchaseReason.Date == null || !period.IsInRange(l.PurchaseReason.Date.Value))))
			{
				message.Add(string.Format("{0}. Земельные участки. Основание приобретения. {1}", section2, checkDatesMessage));
			}

			if (securitiesAcquired.Any(s => s.PurchaseReason.IsBasePurchase && (s.PurchaseReason.Date == null || !period.IsInRange(s.PurchaseReason.Date.Value))))
			{
				message.Add(string.Format("{0}. Ценные бумаги. Основание приобретения. {1}", section2, checkDatesMessage));
			}

			if (vehiclesAcquired.Any(v => v.PurchaseReason.IsBasePurchase && (v.PurchaseReason.Date == null || !period.IsInRange(v.PurchaseReason.Date.Value))))
			{
				message.Add(string.Format("{0}. Транспортные средства. Основание приобретения. {1}", section2, checkDatesMessage));
			}

			if (otherAcquired.Any(o => o.PurchaseReason.IsBasePurchase && (o.PurchaseReason.Date == null || !period.IsInRange(o.PurchaseReason.Date.Value))))
			{
				message.Add(string.Format("{0}. Иное недвижимое имущество. Основание приобретения. {1}", section2, checkDatesMessage));
			}
			// Section 3.1
			if (stateOn != null)
			{
				// Dates strictly after the reporting date fail and a date equal to it passes: with
				// a reporting date of the 1st of a month, a purchase on that day passes and one on
				// the 2nd fails.
				DateTime untilDate = stateOn.Value;

				var realLands = m.RealEstate.Lands.Where(l => l.Validate());
				var apartments = m.RealEstate.Apartments.Where(l => l.Validate());
				var cottages = m.RealEstate.Cottages.Where(l => l.Validate());
				var garages = m.RealEstate.Garages.Where(l => l.Validate());
				var other = m.RealEstate.Other.Where(l => l.Validate());

				// Same pattern as section 2, except the limit is the reporting date rather than
				// the period range, so a purchase made before the period starts still passes here.
				if (realLands.Any(l => l.PurchaseReason.IsBasePurchase && (l.PurchaseReason.Date == null || l.PurchaseReason.Date.Value > untilDate)))
				{
					message.Add(string.Format("{0}. Земельные участки. Основание приобретения и источник средств. {1}", section3_1, checkDatesMessage));
				}

				if (apartments.Any(s => s.PurchaseReason.IsBasePurchase && (s.PurchaseReason.Date == null || s.PurchaseReason.Date.Value > untilDate)))
				{
					message.Add(string.Format("{0}. Квартиры. Основание приобретения и источник средств. {1}", section3_1, checkDatesMessage));
				}

				if (cottages.Any(v => v.PurchaseReason.IsBasePurchase && (v.PurchaseReason.Date == null || v.PurchaseReason.Date.Value > untilDate)))
				{
					message.Add(string.Format("{0}. Жилые дома, дачи. Основание приобретения и источник средств. {1}", section3_1, checkDatesMessage));
				}

				if (garages.Any(o => o.PurchaseReason.IsBasePurchase && (o.PurchaseReason.Date == null || o.PurchaseReason.Date.Value > untilDate)))
				{
					message.Add(string.Format("{0}. Гаражи. Основание приобретения и источник средств. {1}", section3_1, checkDatesMessage));
				}

				if (other.Any(o => o.PurchaseReason.IsBasePurchase && (o.PurchaseReason.Date == null || o.PurchaseReason.Date.Value > untilDate)))
				{
					message.Add(string.Format("{0}. Иное недвижимое имущество. Основание приобретения и источник средств. {1}", section3_1, checkDatesMessage));
				}
			}

			// Section 3.2
			if (period != null)
			{
				if (period.DateTo != null)
				{
					// Only whole years are compared: a period ending in 2023 makes a car year of
					// "2023" pass and "2024" fail.
					int yearPeriodTo = period.DateTo.Value.Year;

					var cars = m.VehiclesData.Cars.Where(l => l.Validate());
					var trucks = m.VehiclesData.Trucks.Where(l => l.Validate());
					var bikes = m.VehiclesData.Bikes.Where(l => l.Validate());
					var agriculturals = m.VehiclesData.Agricultural.Where(l => l.Validate());
					var waterTransports = m.VehiclesData.WaterTransport.Where(l => l.Validate());
					var airTransports = m.VehiclesData.AirTransport.Where(l => l.Validate());
					var others = m.VehiclesData.Other.Where(l => l.Validate());

					// Rows with no Vehicle object are skipped, and an unparsable year becomes 0
					// through GetYear and passes.
					if (cars.Any(l => l.Vehicle != null && GetYear(l.Vehicle.Year) > yearPeriodTo))
					{
						message.Add(string.Format("{0}. Автомобили легковые. Год изготовления. {1}", section3_2, checkDatesMessage));
					}

					if (trucks.Any(l => l.Vehicle != null && GetYear(l.Vehicle.Year) > yearPeriodTo))
					{
						message.Add(string.Format("{0}. Автомобили грузовые. Год изготовления. {1}", section3_2, checkDatesMessage));
					}

					if (bikes.Any(l => l.Vehicle != null && GetYear(l.Vehicle.Year) > yearPeriodTo))
					{
						message.Add(string.Format("{0}. Мототранспортные средства. Год изготовления. {1}", section3_2, checkDatesMessage));
					}

					if (agriculturals.Any(l => l.Vehicle != null && GetYear(l.Vehicle.Year) > yearPeriodTo))
					{
						message.Add(string.Format("{0}. Сельскохозяйственная техника. Год изготовления. {1}", section3_2, checkDatesMessage));
					}

					if (waterTransports.Any(l => l.Vehicle != null && GetYear(l.Vehicle.Year) > yearPeriodTo))
					{
						message.Add(string.Format("{0}. Водный транспорт. Год изготовления. {1}", section3_2, checkDatesMessage));
					}

					if (airTransports.Any(l => l.Vehicle != null && GetYear(l.Vehicle.Year) > yearPeriodTo))
					{
						message.Add(string.Format("{0}. Воздушный транспорт. Год изготовления. {1}", section3_2, checkDatesMessage));
					}

					if (others.Any(l => l.Vehicle != null && GetYear(l.Vehicle.Year) > yearPeriodTo))
					{
						message.Add(string.Format("{0}. Иные транспортные средства. Год изготовления. {1}", section3_2, checkDatesMessage));
					}
				}
			}

			// Section 4 // 5.1// 6.1
			if (stateOn != null)
			{
				DateTime untilDate = stateOn.Value;

				var bankAccounts = m.BankAccountsData.Accounts.Where(l => l.Validate());

				// A missing opening date counts as an error, while a missing balance date on the
				// next check does not.
				if (bankAccounts.Any(o => o.Date == null || o.Date.Value > untilDate))
				{
					message.Add(string.Format("{0}. Дата открытия счета. {1}", section4, checkDatesMessage));
				}

				if (bankAccounts.Any(o => o.Balance != null && o.Balance.Date != null && o.Balance.Date.Value > untilDate))
				{
					message.Add(string.Format("{0}. Остаток на счете. {1}", section4, checkDatesMessage));
				}

				// The received-funds date and the statement date are checked only for accounts
				// whose IsAmountFundsReceived flag is false; then a missing received-funds date or
				// a missing statement date fails.
				if (bankAccounts.Any(o => !o.IsAmountFundsReceived && o.RecievedFunds != null && (o.RecievedFunds.Date == null || o.RecievedFunds.Date.Value > untilDate)))
				{
					message.Add(string.Format("{0}. Сумма поступивших на счет денежных средств - «Дата». {1}", section4, checkDatesMessage));
				}

				if (bankAccounts.Any(o => !o.IsAmountFundsReceived && (o.CheckDate == null || o.CheckDate.Value > untilDate)))
				{
					message.Add(string.Format("{0}. Сумма поступивших на счет денежных средств - «Выписка по счету от». {1}", section4, checkDatesMessage));
				}
			}

			if (stateOn != null)
			{
				DateTime untilDate = stateOn.Value;

				var securitesItems = m.SecuritiesData.Items.Where(l => l.Validate());

				// Authorized capital fails only on a date that is present and later than the
				// reporting date, whereas a membership reason with no date fails outright.
				if (securitesItems.Any(o => o.AuthorizedCapital != null && o.AuthorizedCapital.Date != null && o.AuthorizedCapital.Date.Value > untilDate))
				{
					message.Add(string.Format("{0}. Уставный капитал. {1}", section5_1, checkDatesMessage));
				}

				if (securitesItems.Any(o => o.MembershipReason != null && (o.MembershipReason.Date == null || o.MembershipReason.Date.Value > untilDate)))
				{
					message.Add(string.Format("{0}. Основание участия. {1}", section5_1, checkDatesMessage));
				}
			}

			if (stateOn != null)
			{
				DateTime untilDate = stateOn.Value;

				var securitesItems = m.OtherSecuritiesData.Items.Where(l => l.Validate());

				// Both the nominal amount and the total price are checked only when their dates
				// are filled in; missing dates pass.
				if (securitesItems.Any(o => o.Amount != null && o.Amount.Date != null && o.Amount.Date.Value > untilDate))
				{
					message.Add(string.Format("{0}. Номинальная величина обязательства. {1}", section5_2, checkDatesMessage));
				}

				if (securitesItems.Any(o =>o.Price != null && o.Price.Date != null && o.Price.Date.Value > untilDate))
				{
					message.Add(string.Format("{0}. Общая стоимость. {1}", section5_2, checkDatesMessage));
				}

			}

			if (stateOn != null)
			{
				DateTime untilDate = stateOn.Value;
				// Раздел «6.1.2. Вид и сроки пользования»
				var realEstateObligations = m.ObligationsRealEstatesData.Items.Where(l => l.Validate());

				// The start of a usage term is compared with the reporting date but its end with
				// today, so a term ending after the reporting date yet before today passes, and a
				// missing start or end is not an error.
				if (realEstateObligations.Any(o => o.UsingData != null
					&& o.UsingData.Terms != null
					&& ((o.UsingData.Terms.DateFrom != null && o.UsingData.Terms.DateFrom.Value > untilDate) 
					|| (o.UsingData.Terms.DateTo != null && o.UsingData.Terms.DateTo.Value > today))))
				{
					message.Add(string.Format("{0}. Вид и сроки пользования. {1}", section6_1, checkDatesMessage));
				}

				// A reason of use with no date passes; only a date later than the reporting date
				// fails.
				if (realEstateObligations.Any(o => o.ReasonOfUsing != null && (o.ReasonOfUsing.Date != null && o.ReasonOfUsing.Date.Value > untilDate)))
				{
					message.Add(string.Format("{0}. Основание пользования. {1}", section6_1, checkDatesMessage));
				}
			}

			// Section 6.2
			if (stateOn != null)
			{
				DateTime untilDate = stateOn.Value;

				var obligations = m.ObligationsFinance.Items.Where(l => l.Validate());

				// CreationReason is dereferenced without a null test, so every valid obligation
				// row must carry one; a missing creation date fails.
				if (obligations.Any(o => o.CreationReason.Date == null || o.CreationReason.Date.Value > untilDate))
				{
					message.Add(string.Format("{0}. Основание возникновения. {1}", section6_2, checkDatesMessage));
				}

				// The row fails when either the total amount's date or the size's date is later
				// than the reporting date; either part may be absent.
				if (obligations.Any(o => o.Amount != null
					&& ((o.Amount.Total != null && o.Amount.Total.Date != null && o.Amount.Total.Date.Value > untilDate)
					|| (o.Amount.Size != null && o.Amount.Size.Date != null && o.Amount.Size.Date.Value > untilDate))))
				{
					message.Add(string.Format("{0}. Сумма обязательства / размер обязательства по состоянию на отчетную дату. {1}", section6_2, checkDatesMessage));
				}
			}

			if (stateOn != null && GetIsOfficeSeeker(m))
			{
				DateTime onDate = stateOn.Value;
				DateTime now = DateTime.Now;
				// The date is built from the first of the current month before subtracting a
				// month, so the day never overflows: on the 15th of March, or on the 31st, the
				// expected reporting date is the 1st of February, and in January it rolls back to
				// the 1st of December of the previous year.
				DateTime expectedDate = new DateTime(now.Year, now.Month, 1).AddMonths(-1);

				// Day, month and year are compared separately so that any time of day on the
				// reporting date is ignored.
				if (onDate.Day != 1 || onDate.Month != expectedDate.Month || onDate.Year != expectedDate.Year)
				{
					message.Add("Для граждан, представляющих сведения в связи с назначением на должность, отчетной датой является первое число месяца, предшествующего месяцу подачи документов");
				}
			}

			// Distinct collapses the repeated section 1 messages produced per income item into one
			// each; the order of first occurrence is kept.
			message = message.Distinct().ToList();

			// True means at least one date problem was found; the list passed back then holds the
			// warnings to show.
			return message.Count > 0;
		}
	}
}
