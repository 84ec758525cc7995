using System;
using System.Xml.Serialization;
using SPO.Validation;
using System.Collections.Generic;
using System.Text;

namespace SPO.DataClass
{
	/// <summary>
	/// Сведения об источниках получения средств, за счет которых совершена сделка
	/// </summary>
	[Serializable]
	public class SourceOfFundData : BaseData
	{
		/// <summary>
		/// Список источников получения средств, за счет которых совершена сделка
		/// </summary>
		[ItemsRequired]
		[XmlArray]
		[Validate]
		public List<SourceOfFundItemData> Items { get; set; }

		#region Over methods
		/// <summary>
		/// Numbering counts only items that pass validation, so invalid items leave no gaps, e.g.
		/// valid, invalid, valid gives "1." and "2.".
		/// </summary>
		public override string ToString()
		{
			var builder = new StringBuilder();
			var i = 1;
			double d;
			// Items must not be null here.
			foreach (var item in Items)
			{
				if (!item.Validate()) continue;
				builder.AppendWith(string.Format("{0}. Источник средств:", i), ". ");
				builder.AppendWith(item.Text, " ");
				if (!string.IsNullOrEmpty(item.ReceivedAmount))
				{
					// A number is shown with group separators and two decimals, e.g. 1234.5 as
					// "1,234.50" in the invariant culture; unparsed text is shown as entered.
					if (double.TryParse(item.ReceivedAmount, out d))
						builder.AppendWith(string.Format("Полученная сумма: {0:#,##0.00} руб.", d), ". ");
					else
						builder.AppendWith(string.Format("Полученная сумма: {0:#,##0.00} руб.", item.ReceivedAmount), ". ");
				}
				if (!string.IsNullOrEmpty(item.ReceivedName)) builder.AppendWith(string.Format("Получено от: {0}", item.ReceivedName), ". ");
				i++;
			}
			return builder.ToString();
		}
		
		#endregion
	
		/// <summary>
		/// The same sources of funds in the model's type, and back.
		/// </summary>
		public static implicit operator SourceOfFundsListData(SourceOfFundData data)
		{
			return data == null ? null : new SourceOfFundsListData { Items = data.Items };
		}

		public static implicit operator SourceOfFundData(SourceOfFundsListData data)
		{
			return data == null ? null : new SourceOfFundData { Items = data.Items };
		}
}
}
