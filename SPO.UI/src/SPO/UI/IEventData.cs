/*
 * Exposes a typed data object, restricted to BaseData or its subclasses.
 */
using System.Windows.Controls;
using SPO.DataClass;

namespace SPO.UI
{
    public interface IEventData<TData> where TData : BaseData
    {
        TData Data { get; }
    }
}
