/*
 * Holds a list of funding sources. Each source has a text, an amount kept as text, and the name it
 * came from. The list is marked for validation and as requiring items, and each item's Text is
 * required. ToString numbers only the items that have at least one of the three values filled.
 * Clone builds a new list from item clones.
 */
using System;
using System.Text;
using SPO.Validation;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    /// <summary>
    /// Список источников средств
    /// </summary>
    [Serializable]
    public class SourceOfFundsListData : BaseData
    {
        /// <summary>
        /// Список источников средств
        /// </summary>
        [ValidateAttribute]
        [ItemsRequired]
        [XmlArray(ElementName = "IS")]
        [XmlArrayItem(ElementName = "I")]
        public BaseDataObservableCollection<SourceOfFundItemData> Items
        {
            get { return GetPVal<BaseDataObservableCollection<SourceOfFundItemData>>("Items"); }
            set { SetPVal<BaseDataObservableCollection<SourceOfFundItemData>>("Items", value); }
        }

        [XmlIgnore]
        public string Items_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType Items_errorType { get; set; }

        public SourceOfFundsListData Clone()
        {
            // The copy's collection is filled through Add, so each cloned item, having no Parent,
            // takes the new collection as its parent.
            SourceOfFundsListData returnValue = new SourceOfFundsListData();
            foreach (SourceOfFundItemData _item in Items)
                returnValue.Items.Add(_item.Clone());
            return returnValue;
        }

        /// <summary>
        /// Выгрузка в строку
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            // index counts only the items that are written. For example, with items empty, A and B
            // in that order, A is shown as 1 and B as 2.
            int index = 1;
            double _ToDouble;
            foreach (var item in Items)
            {
                if (!(string.IsNullOrEmpty(item.Text)
                    && string.IsNullOrEmpty(item.ReceivedAmount)
                    && string.IsNullOrEmpty(item.ReceivedName)))
                {
                    str.AppendWith(string.Format("{0}. Источник средств:", index), ". ");
                    str.AppendWith(item.Text, " ");
                    if (!string.IsNullOrEmpty(item.ReceivedAmount))
                    {
                        // Parsing uses the current culture. A parsed 1234.5 is written grouped
                        // with two decimals, for example 1,234.50 in an English culture.
                        if (double.TryParse(item.ReceivedAmount, out _ToDouble))
                        {
                            str.AppendWith(string.Format("Полученная сумма: {0:#,##0.00} руб", _ToDouble), ". ");
                        }
                        else
                        {
                            // A string argument ignores the numeric format, so unparsable text is
                            // written exactly as entered.
                            str.AppendWith(string.Format("Полученная сумма: {0:#,##0.00} руб", item.ReceivedAmount), ". ");
                        }                    }
                    if (!string.IsNullOrEmpty(item.ReceivedName))
                        str.AppendWith(string.Format("Получено от: {0}", item.ReceivedName), ". ");
                    index++;
                }
            }
            return str.ToString();
        }
    }

    /// <summary>
    /// Источник
    /// </summary>
    [Serializable]
    public class SourceOfFundItemData : BaseData
    {
        public SourceOfFundItemData()
        {
            TextIndex = -1;
        }

        [DisplayingName("Источник средств")]
        [XmlAttribute(AttributeName = "T")]
        [Required]
        public string Text { get; set; }

        [XmlIgnore]
        public string Text_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType Text_errorType { get; set; }

        [XmlAttribute(AttributeName = "TI")]
        public int TextIndex { get; set; }

        [XmlAttribute(AttributeName = "RA")]
        [DisplayingName("Полученная сумма")]
        public string ReceivedAmount { get; set; }

        [DisplayingName("Полученная от")]
        [XmlAttribute(AttributeName = "RN")]
        public string ReceivedName { get; set; }

        /// <summary>
        /// Only the four stored values are copied. The error properties and Parent start empty on
        /// the copy.
        /// </summary>
        public SourceOfFundItemData Clone()
        {
            return new SourceOfFundItemData()
            {
                Text = Text,
                TextIndex = TextIndex,
                ReceivedAmount = ReceivedAmount,
                ReceivedName = ReceivedName
            };
        }
    }
}
