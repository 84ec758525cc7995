/*
 * Describes one bank account entry: bank name and address, account type, currency and number,
 * opening date, balance, and optionally received funds with statement details. Dates are kept as
 * DateTime? and reach XML only through string surrogate properties that format with
 * DateTimeFormatToString and parse with TryParse. Address, Balance and RecievedFunds are stored
 * through GetPVal/SetPVal under their property names. GetBank, GetTypeAndCurrency,
 * GetAccountBalance and GetAmountFundsReceived turn these fields into display text or totals, and
 * they expect Address, Balance and RecievedFunds to be non-null.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
	#region BankAccountItemData

	[Serializable()]
	public class BankAccountItemData : BaseData
	{
		private AddressSystemData m_Address;
		private CurrencyData m_Balance;
		private CurrencyData m_RecievedFunds;

		/// <summary>
		/// NameIndex and AccountTypeIndex start at -1 rather than the int default 0;
		/// AccountCurrencyIndex keeps 0.
		/// </summary>
		public BankAccountItemData()
		{
			NameIndex = -1;
			AccountTypeIndex = -1;
			IsAmountFundsReceived = false;
		}

		/// <summary>
		/// Name
		/// </summary>
		[DisplayingName("Наименование")]
		[Required]
		[XmlAttribute(AttributeName= "N")]
		public string Name { get; set; }

		[XmlIgnore()]
		public string Name_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType Name_errorType { get; set; }

		/// <summary>
		/// список отобранных банков
		/// </summary>
		[XmlAttribute(AttributeName = "NI")]
		public int NameIndex { get; set; }

		/// <summary>
		/// Address
		/// </summary>
		[DisplayingName("Адрес банка или иной кредитной организации")]
		[Validate]
		[XmlElement(ElementName="A")]
		public AddressSystemData Address
		{
			// The value is read and written under the literal key "Address", independent of the
			// property's own name.
			get { return GetPVal<AddressSystemData>("Address"); }
			set { SetPVal<AddressSystemData>("Address", value); }
		}
		[XmlIgnore()]
		public string Address_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType Address_errorType { get; set; }

		/// <summary>
		/// Kind
		/// </summary>
		[DisplayingName("Вид")]
		[Required]
		[XmlAttribute(AttributeName="AT")]
		public string AccountType { get; set; }

		[XmlIgnore()]
		public string AccountType_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType AccountType_errorType { get; set; }

		/// <summary>
		/// список отобранных типов счетов
		/// </summary>
		[XmlAttribute(AttributeName = "ATI")]
		public int AccountTypeIndex { get; set; }

		/// <summary>
		/// Валюта
		/// </summary>
		[DisplayingName("Валюта")]
		[Required]
		[XmlAttribute(AttributeName="AC")]
		public string AccountCurrency { get; set; }

		[XmlIgnore()]
		public string AccountCurrency_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType AccountCurrency_errorType { get; set; }

		/// <summary>
		/// список валют со счетов
		/// </summary>
		[XmlAttribute(AttributeName="ACI")]
		public int AccountCurrencyIndex { get; set; }

		/// <summary>
		/// Number
		/// </summary>
		[XmlAttribute(AttributeName= "NU")]
		public string Number { get; set; }

		/// <summary>
		/// Дата открытия счета
		/// </summary>
		[DisplayingName("Дата открытия счета")]
		[Required]
		[ValidateByRuleClass("DateLessThan1900YearToRule", "Date")]
		[ValidateByRuleClass("DateLessThanStateOnDateRule", "Date")]
		[XmlIgnore()]
		public DateTime? Date { get; set; }
		[XmlIgnore()]
		public string Date_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType Date_errorType { get; set; }
		/// <summary>
		/// Date is XmlIgnore'd; this string under attribute "D" is its only persisted form.
		/// </summary>
		[XmlAttribute(AttributeName="D")]
		public string DateString
		{
			// A null Date gives a null string, which XmlSerializer leaves out of the element.
			get { return Date.HasValue ? Date.Value.ToString(DateTimeFormatToString) : null; }
			set
			{
				DateTime parseDate;
				// Parses with the current culture. A null or unparseable string leaves Date
				// unchanged instead of clearing it.
				if (DateTime.TryParse(value, out parseDate))
					Date = parseDate;
			}
		}

		/// <summary>
		/// Остаток на счете
		/// </summary>
		[Validate]
		[DisplayingName("Остаток на счете")]
		[ValidateByRuleClassIfProperty("Balance.IsRequiredFirstCurrency", Condition.Equal, true, "DateEqualThanStateOnDateRule", "Balance.Date")]
		[XmlElement(ElementName="B")]
		public CurrencyData Balance
		{
			// Stored under key "Balance"; GetAccountBalance dereferences it, so it must be set
			// before that call.
			get { return GetPVal<CurrencyData>("Balance"); }
			set { SetPVal<CurrencyData>("Balance", value); }
		}
		[XmlIgnore()]
		public string Balance_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType Balance_errorType { get; set; }

		/// <summary>
		/// Наличие сведений о поступлении средств на счет в указанном банке или иной кредитной организации
		/// </summary>
		[XmlAttribute(AttributeName="IAFR")]
		public bool IsAmountFundsReceived { get; set; }

		/// <summary>
		/// Сумма поступивших на счет денежных средств
		/// </summary>
		[DisplayingName("Сумма поступивших на счет денежных средств")]
		[Validate]
		[IfProperty("IsAmountFundsReceived", Condition.Equal, false)]
		[ValidateByRuleClassIfProperty("RecievedFunds.IsRequiredFirstCurrency", Condition.Equal, true,"DateEqualThanStateOnDateRule","RecievedFunds.Date")]
		[XmlElement(ElementName="RF")]
		public CurrencyData RecievedFunds
		{
			// Stored under key "RecievedFunds"; GetAmountFundsReceived calls GetTotal on it
			// whenever IsAmountFundsReceived is false.
			get { return GetPVal<CurrencyData>("RecievedFunds"); }
			set { SetPVal<CurrencyData>("RecievedFunds", value); }
		}
		[XmlIgnore()]
		public string RecievedFunds_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType RecievedFunds_errorType { get; set; }

		/// <summary>
		/// CheckDate
		/// </summary>		
		[DisplayingName("Выписка по счету от")]
		[ValidateByRuleClassIfProperty("IsAmountFundsReceived", Condition.Equal, false, "DateLessThan1900YearToRule", "CheckDate")]
		[ValidateByRuleClassIfProperty("IsAmountFundsReceived", Condition.Equal, false, "DateMoreThanRepPeriodDateToDateRuleForCheckDateBankAccount", "CheckDate")]
		[XmlIgnore()]
		public DateTime? CheckDate { get; set; }
		[XmlIgnore()]
		public string CheckDate_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType CheckDate_errorType { get; set; }

		/// <summary>
		/// Hidden from designers and IntelliSense; it only carries CheckDate to and from XML
		/// attribute "CD", with the same null and parse rules as DateString.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute(AttributeName="CD")]
		public string CheckDateSurrogate
		{
			get { return CheckDate.HasValue ? CheckDate.Value.ToString(DateTimeFormatToString) : null; }
			set
			{
				DateTime parseDate;
				if (DateTime.TryParse(value, out parseDate))
					CheckDate = parseDate;
			}
		}

		/// <summary>
		/// CheckNumber
		/// </summary>
		[XmlElement(ElementName="CN")]
		[DisplayingName("Выписка №")]
		public string CheckNumber { get; set; }
		[XmlIgnore()]
		public string CheckNumber_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType CheckNumber_errorType { get; set; }

		/// <summary>
		/// CheckListsCount
		/// </summary>
		[XmlElement(ElementName="CLC")]
		[DisplayingName("Количество листов")]
		public string CheckListsCount { get; set; }
		[XmlIgnore()]
		public string CheckListsCount_errorMessage { get; set; }
		[XmlIgnore()]
		public ErrorType CheckListsCount_errorType { get; set; }

		/// <summary>
		/// Name comes first, then "Адрес: " with the address text, joined by ". ". Address must not
		/// be null here.
		/// </summary>
		public string GetBank()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(Name);
			sb.AppendWith(string.Format("Адрес: {0}", Address.ToString()), ". ");
			return sb.ToString();
		}

		/// <summary>
		/// Joins the non-empty parts with ", " in the order type, currency, number. For example,
		/// AccountType "X", empty currency and Number "123" give "X, номер счета: 123". All three
		/// empty gives string.Empty.
		/// </summary>
		public string GetTypeAndCurrency()
		{
			string result = string.Empty;
			bool notEmptyAccountType = !string.IsNullOrEmpty(AccountType);
			bool notEmptyAccountCurrency = !string.IsNullOrEmpty(AccountCurrency);
			bool notEmptyAccountNumber = !string.IsNullOrEmpty(Number);
			if (notEmptyAccountType || notEmptyAccountCurrency || notEmptyAccountNumber)
			{
				if (notEmptyAccountType) result += AccountType;
				if (notEmptyAccountCurrency)
				{
					if (!string.IsNullOrEmpty(result))
						result += ", ";
					result += AccountCurrency;
				}
				if (notEmptyAccountNumber)
				{
					if (!string.IsNullOrEmpty(result))
						result += ", ";
					result += "номер счета: " + Number;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns Balance.GetTotal() as is, with no null check on Balance.
		/// </summary>
		public decimal GetAccountBalance()
		{
			return Balance.GetTotal();
		}

		/// <summary>
		/// Details are shown only when IsAmountFundsReceived is false and the total is positive.
		/// Otherwise the result is the single dash "—".
		/// </summary>
		public string GetAmountFundsReceived()
		{
			StringBuilder sb = new StringBuilder();
			if (!IsAmountFundsReceived && RecievedFunds.GetTotal() > 0)
			{
				// The format groups thousands and keeps two decimals, using the current culture's
				// separators; 1234.5 becomes "1,234.50" under a culture with comma grouping.
				sb.AppendFormat("Поступило: {0:###,##0.00} руб", RecievedFunds.GetTotal());
				if (CheckDate != null)
					sb.AppendWith(string.Format("выписка от {0}", CheckDate.Value.ToString(DateTimeFormatToString)), ", ");
				// The statement number is appended with " № " as the separator, so it follows the
				// date text, or the amount if there is no date.
				if (!string.IsNullOrWhiteSpace(CheckNumber))
					sb.AppendWith(CheckNumber, " № ");
				if (!string.IsNullOrWhiteSpace(CheckListsCount))
					sb.AppendWith(string.Format("прилагается на {0} л.", CheckListsCount), " ");
			}
			else
			{
				sb.Append("—");
			}
			return sb.ToString();
		}
	}

	#endregion
}
