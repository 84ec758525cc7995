/*
 * Contracts for combining a sequence of data objects into a single one, in an untyped and a typed
 * form.
 */
using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
    public interface IDataMerger
    {
        BaseData Merge(IEnumerable<BaseData> dataEnumeration);
    }

    public interface IDataMerger<T> : IDataMerger where T : BaseData
    {
        T Merge(IEnumerable<T> dataEnumeration);
    }
}
