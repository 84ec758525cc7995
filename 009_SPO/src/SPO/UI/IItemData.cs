using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// Returns the data item behind an element as its BaseData base type.
    /// </summary>
    interface IItemData
    {
        BaseData GetItemData();
    }
}
