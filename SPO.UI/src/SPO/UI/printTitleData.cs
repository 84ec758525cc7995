/*
 * Pairs two TitleListData instances, TLD and TLDMember, in one object.
 */
using SPO.DataClass;

namespace SPO.UI
{
    public class printTitleData
    {
        public TitleListData TLD { get; set; }
        public TitleListData TLDMember { get; set; }
    }
}
