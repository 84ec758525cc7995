using System;
using System.Linq;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Amounts of one income line, each in its currency, written as "I" elements.
    /// </summary>
    [Serializable]
    public class CurrencyMonthData : BaseData
    {
        [XmlElement(ElementName = "I")]
        [Validate]
        public BaseDataObservableCollection<CurrencyMonthDataItem> Items
        {
            get { return GetPVal<BaseDataObservableCollection<CurrencyMonthDataItem>>("Items"); }
            set { SetPVal("Items", value); }
        }

        /// <summary>
        /// Сумма в рублях по всем строкам
        /// </summary>
        public decimal GetTotal()
        {
            return Items.Sum(i => i.GetTotal());
        }
    }

    /// <summary>
    /// One amount of an income line: sum, currency, and for a foreign currency its date and rate.
    /// </summary>
    [Serializable]
    public class CurrencyMonthDataItem : CurrencyData
    {
    }
}
