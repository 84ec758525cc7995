using System;
using System.Collections.Generic;

namespace SPO.DataClass
{
    /// <summary>
    /// Интерфейс классов, представляющих элементы оглавления документа О
    /// </summary>
    public interface IDirectory<T>
    {
        /// <summary>
        /// Looks up one entry by id.
        /// </summary>
        T Get(Guid id);
        /// <summary>
        /// Returns the chain from the root down to the entry with the given id, that entry included.
        /// </summary>
        IEnumerable<T> GetAllParents(Guid id);
    }
}
