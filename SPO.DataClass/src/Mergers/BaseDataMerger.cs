/*
 * Gives every merger the same front end. Merge rejects a null sequence, returns null for an empty
 * one and returns a lone item unchanged. Only two or more items reach the subclass's
 * InternalMerge.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SPO.DataClass.Mergers
{
	internal abstract class BaseDataMerger<T> : IDataMerger<T> where T : BaseData
	{
		protected abstract T InternalMerge(IEnumerable<T> dataEnumeration);

		BaseData IDataMerger.Merge(IEnumerable<BaseData> dataEnumeration)
		{
			return Merge(dataEnumeration.Cast<T>());
		}

        public T Merge(IEnumerable<T> dataEnumeration)
		{
			if (dataEnumeration == null)
			{
				throw new ArgumentNullException("dataEnumeration");
			}

			var count = dataEnumeration.Count();
			
			if (count == 0)
			{
				return null;
			}

			if (count == 1)
			{
				// The single input is returned as is, not copied, so the caller shares that
				// instance.
				return dataEnumeration.First();
			}

			return InternalMerge(dataEnumeration);
		}
	}
}
