using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    public partial class BaseDataObservableCollection<TItemData>
    {
        private ErrorType _errorType;
        private string _errorMessage;

        [XmlIgnore]
        public IBaseData Parent { get; set; }

        [XmlIgnore]
        public MemberInfo thisMemberInfo { get; set; }

        /// <summary>
        /// The same items as the plain lists of the older section types hold them, and back.
        /// </summary>
        public static implicit operator BaseDataObservableCollection<TItemData>(List<TItemData> items)
        {
            if (items == null)
                return null;
            var result = new BaseDataObservableCollection<TItemData>();
            foreach (var item in items)
                result.Add(item);
            return result;
        }

        public static implicit operator List<TItemData>(BaseDataObservableCollection<TItemData> items)
        {
            return items == null ? null : new List<TItemData>(items);
        }
    }
}
