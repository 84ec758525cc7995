/*
 * Picks the greatest non-null VersionNumber using the type's > operator.
 */
using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
	internal sealed class VersionNumberDataMerger : BaseDataMerger<VersionNumber>
	{
		protected override VersionNumber InternalMerge(IEnumerable<VersionNumber> dataEnumeration)
		{
			// The starting value is a default VersionNumber, which is returned when no input
			// compares greater than it.
			var result = new VersionNumber();

			foreach (VersionNumber item in dataEnumeration)
			{
				if (item != null && item > result)
				{
					result = item;
				}
			}

			return result;
		}
	}
}
