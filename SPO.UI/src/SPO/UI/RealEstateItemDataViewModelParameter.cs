/*
 * Carries a header text and a REIItemCls value for a real-estate view model; the constructor sets
 * both, and only this class can change them.
 */
namespace SPO.UI
{
    using DataClass;

    /// <summary>
    /// Параметры для ViewModel Недвижимое имущество
    /// </summary>
    public class RealEstateItemDataViewModelParameter
    {
        public RealEstateItemDataViewModelParameter(string header, REIItemCls rEIItemCls)
        {
            Header = header;
            REIItemCls = rEIItemCls;
        }

        public string Header { get; private set; }
        public REIItemCls REIItemCls { get; private set; }
    }
}
