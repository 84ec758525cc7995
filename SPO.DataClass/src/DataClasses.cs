using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Linq;
using SPO.Validation;
using System.Text;

namespace SPO.DataClass
{
	#region Base items

	/// <summary>
	/// Item types that carry a BaseAcquisition override GetBaseAcquisitionObj; the default null
	/// means the item has none.
	/// </summary>
	public abstract class BaseItemData : BaseData
	{
		/// <summary>
		/// Необходимо переопределить в дочерних классах с полем BaseAcquisition
		/// </summary>
		public virtual  BaseAcquisition GetBaseAcquisitionObj() { return null; }
	}

	/// <summary>
	/// Адрес объекта и площадь
	/// </summary>
	public class AddressAreaData : BaseItemData
	{
		/// <summary>
		/// Местонахождение (адрес)
		/// </summary>
		[Validation.Required]
		[Validate]
		[DisplayingName("Местонахождение (адрес)")]
		public AddressSystemData Address { get; set; }

		/// <summary>
		/// Площадь (м2)
		/// </summary>
		[DisplayingName("Площадь (м2)"), Required]
		public String Area { get; set; }

		/// <summary>
		/// «Основание приобретения и источник средств». Дата и номер документа
		/// </summary>
		public string AdditionalInfo { get; set; }
	}

	/// <summary>
	/// Банковский или ссудный счет
	/// </summary>
	[System.Serializable]
	public class BankAccountData : BaseItemData
	{
		public BankAccountData()
		{
			// A value of -1 means no list index is chosen; the ShouldSerialize methods below leave
			// such index attributes out of the XML.
			NameIndex = -1;
			AccountTypeIndex = -1;
			IsAmountFundsReceived = false;
		}

		/// <summary>
		/// Банк
		/// </summary>
		[XmlAttribute, DisplayingName("Наименование"), Required]
		public string Name { get; set; }
		[XmlAttribute]
		public int NameIndex { get; set; }
		public bool ShouldSerializeNameIndex() { return NameIndex != -1; }

		/// <summary>
		/// Адрес кредитной организации
		/// </summary>
		[Validate, DisplayingName("Адрес банка или иной кредитной организации")]
		public AddressSystemData Address { get; set; }

		/// <summary>
		/// Вид счета
		/// </summary>
		[XmlAttribute, DisplayingName("Вид"), Required]
		public string AccountType { get; set; }
		[XmlAttribute]
		public int AccountTypeIndex { get; set; }
		public bool ShouldSerializeAccountTypeIndex() { return AccountTypeIndex != -1; }

		/// <summary>
		/// Валюта счета
		/// </summary>
		[XmlAttribute, DisplayingName("Валюта"), Required]
		public string AccountCurrency { get; set; }
		[XmlAttribute]
		public int AccountCurrencyIndex { get; set; }
		/// <summary>
		/// Unlike the other indexes, this one is written only when greater than 0, so index 0 is
		/// never saved and reloads as 0 anyway.
		/// </summary>
		public bool ShouldSerializeAccountCurrencyIndex() { return AccountCurrencyIndex > 0; }

		/// <summary>
		/// Номер счета
		/// </summary>
		[XmlAttribute]
		public string Number { get; set;}

		// Дата открытия
		[XmlIgnore, Required, DisplayingName("Дата открытия счета")]
		public DateTime? Date { get; set; }

		/// <summary>
		/// Date is kept out of the XML and round-trips through this string in the current culture's
		/// short date format, so a file may not parse under another culture.
		/// </summary>
		[XmlAttribute("Date")]
		public string DateString
		{
			get 
			{ 
				return Date == null ? null: Date.Value.ToShortDateString(); 
			}
			set 
			{
				DateTime tempDateTime;
				// Text that does not parse leaves Date unchanged instead of throwing, so a bad
				// attribute loads as a missing date.
				if (DateTime.TryParse(value, out tempDateTime))
				{
					Date = tempDateTime; 
				}
			}
		}

		/// <summary>
		/// Сумма остатка на счету
		/// </summary>
		[Required(Path = "Sum", DisplayAs = "Остаток на счете"), DisplayingName("Отстаток на счете"), Validate]
		public CurrencyData Balance { get; set; }

		#region IsReceived

		[XmlAttribute]
		public bool IsAmountFundsReceived { get; set; }

		/// <summary>
		/// Сумма денежных средств, поступивших на банковский счет за отчетный период
		/// </summary>
		[ValidateIfProperty("IsAmountFundsReceived", Condition.Equal, false, DisplayAs = "Сумма поступивших на счет денежных средств"), DisplayingName("Сумма поступивших на счет денежных средств")]
		public CurrencyData RecievedFunds { get; set; }


		/// <summary>
		/// Выписка по счету организации
		/// </summary>
		[XmlIgnore, RequiredIfProperty("IsAmountFundsReceived", Condition.Equal, false, DisplayAs = "Выписка по счету от"), DisplayingName("Выписка по счету от")]
		public DateTime? CheckDate { get; set; }

		/// <summary>
		/// Hidden from the designer and IntelliSense; it exists only to carry CheckDate through
		/// XmlSerializer, with the same culture-dependent format as DateString.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), XmlAttribute("CheckDate"), Browsable(false)]
        public string CheckDateSurrogate
		{
			get { return CheckDate.HasValue ? CheckDate.Value.ToShortDateString() : null; }
			set
			{
				DateTime tempDateTime;
				if (DateTime.TryParse(value, out tempDateTime))
				{
					CheckDate = tempDateTime;
				}
			}
        }

        [RequiredIfProperty("IsAmountFundsReceived", Condition.Equal, false, DisplayAs = "Выписка №"), DisplayingName("Выписка №")]
		public string CheckNumber { get; set; }

		[RequiredIfProperty("IsAmountFundsReceived", Condition.Equal, false, DisplayAs = "Количество листов"), DisplayingName("Количество листов")]
		public int CheckListsCount { get; set; }
		/// <summary>
		/// A count of 0 is left out of the XML and reloads as 0.
		/// </summary>
		public bool ShouldSerializeCheckListsCount() { return CheckListsCount > 0; }
		#endregion

		#region Utilities
        /// <summary>
        /// Возвращает информацию о банке, в котором открыт счет
        /// </summary>
        public String GetBank()
        {
            StringBuilder resultString = new StringBuilder();
            resultString.Append(Name);
            // Address is validated but not marked Required, so it is skipped when null.
            if (Address != null)
                resultString.AppendWith(String.Format("Адрес: {0}", Address.ToString()), ". ");

            return resultString.ToString();
        }

        /// <summary>
        /// Возвращает информацию о типе и валюте счета
        /// </summary>
        public String GetTypeAndCurrency()
        {
            // Parts are joined with ", " and empty ones are skipped, e.g. "Текущий, Рубль, номер
            // счета: 123".
            String resultInfo = String.Empty;
            if (!string.IsNullOrEmpty(AccountType))
                resultInfo += AccountType;
            if (!string.IsNullOrEmpty(AccountCurrency))
            {
                if (!string.IsNullOrEmpty(resultInfo))
                    resultInfo += ", ";
                resultInfo += AccountCurrency;
            }
            if (!string.IsNullOrEmpty(Number))
            {
                if (!string.IsNullOrEmpty(resultInfo))
                    resultInfo += ", ";
                resultInfo += "номер счета: " + Number;
            }

            return resultInfo;
        }

		/// <summary>
		/// Остаток на счете
		/// </summary>
		public double GetAccountBalance()
		{
			return (double)Balance.GetTotal();
        }

        /// <summary>
        /// Возвращает информацию о полученных средствах
        /// </summary>
        public string GetAmountFundsReceived()
        {
            StringBuilder resultInfo = new StringBuilder();

            // A missing RecievedFunds or a total of 0 or less prints only a dash.
            if (RecievedFunds != null && RecievedFunds.GetTotal() > 0)
            {
                // The format uses group separators and two decimals, e.g. 1234567.5 becomes
                // "1,234,567.50" in an invariant-style culture.
                resultInfo.AppendFormat("Поступило: {0:#,##0.00} руб", RecievedFunds.GetTotal());
                if (CheckDate != null)
                {
                    resultInfo.AppendWith(String.Format("выписка от {0}", CheckDate.Value.ToShortDateString()), ", ");
                }
                if (!String.IsNullOrWhiteSpace(CheckNumber))
                {
                    resultInfo.AppendWith(CheckNumber, " № ");
                }
                if (CheckListsCount > 0)
                {
                    resultInfo.AppendWith(String.Format("прилагается на {0} л.", CheckListsCount), " ");
                }
            }
            else
            {
                resultInfo.Append("—");
            }

            return resultInfo.ToString();
        }
		#endregion
	}

	/// <summary>
	/// Марка и модель ТС
	/// </summary>
	public class MarkModelData : BaseItemData
	{
		/// <summary>
		/// Марка
		/// </summary>
		[Validation.Required]
		public string brand { get; set; }

		/// <summary>
		/// Индекс
		/// </summary>
		public Int32 brandIndex { get; set; }

		/// <summary>
		/// Модель
		/// </summary>
		[Validation.Required]
		public String model { get; set; }

        [Validation.Required]
        public String year { get; set; }

		/// <summary>
		/// Дополнительные сведения
		/// </summary>
        [Validation.Required]
        public String dopinfo { get; set; }
	}
	#endregion
}
