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
    }
}
