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
        /// Returns the entries above the one with the given id.
        /// </summary>
        IEnumerable<T> GetAllParents(Guid id);
    }
}
