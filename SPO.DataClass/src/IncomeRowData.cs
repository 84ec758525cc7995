/*
 * A currency-by-month row tagged with a StaticIncomeType, saved as XML attribute T; the
 * parameterless constructor lets XmlSerializer create it.
 */
using System;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class IncomeRowData : CurrencyMonthData
    {
        [XmlAttribute(AttributeName = "T")]
        public StaticIncomeType Type
        {
            get; set;
        }

        public IncomeRowData()
        {
        }

        public IncomeRowData(StaticIncomeType initType)
        {
            Type = initType;
        }
    }
}
