using System;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    [Serializable]
    public class ReasonsCollection : BaseData
    {
        [XmlArray(ElementName = "IS")]
        [Validate]
        [XmlArrayItem("I")]
        public BaseDataObservableCollection<ReasonsItem> Items
        {
            get { return GetPVal<BaseDataObservableCollection<ReasonsItem>>("Items"); }
            set { SetPVal("Items", value); }
        }
        [XmlIgnore]
        public string Items_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Items_errorType { get; set; }




        #region Methods

        public ReasonsCollection Clone()
        {
            ReasonsCollection clone = new ReasonsCollection();
            foreach (var item in Items)
            {
                clone.Items.Add(item.Clone());
            }
            return clone;
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            int n = 1;
            foreach (var item in Items)
            {
                // An item whose DocumentType, Number and Place are empty and whose Date is unset
                // is skipped without using up a number. So the items [empty, filled, filled] print
                // as 1 and 2.
                if (string.IsNullOrEmpty(item.DocumentType) && string.IsNullOrEmpty(item.Number) && !item.Date.HasValue &&
                    string.IsNullOrEmpty(item.Place)) continue;

                str.AppendWith(string.Format("{0}. Основание приобретение:", n), ". ");
                str.AppendWith(item.ToString(), " ");
                n++;
            }
            return str.ToString();
        }
    
        #endregion
    }
}
