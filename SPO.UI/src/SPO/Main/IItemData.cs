/*
 * Contract for returning an item's data as a BaseData instance.
 */
using SPO.DataClass;

namespace SPO.Main
{
    interface IItemData
    {
        BaseData GetItemData();
    }
}
