/*
 * Merges Part3_1Data by appending each input's Lands, Cottages, Apartments, Garages and Other
 * lists, in input order, to a new instance; duplicates are kept.
 */
using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
	internal sealed class RealEstateDataMerger : BaseDataMerger<Part3_1Data>
	{
		protected override Part3_1Data InternalMerge(IEnumerable<Part3_1Data> dataEnumeration)
		{
			var result = new Part3_1Data();

			foreach (Part3_1Data part31Data in dataEnumeration)
			{
				result.Lands.AddRange(part31Data.Lands);
				result.Cottages.AddRange(part31Data.Cottages);
				result.Apartments.AddRange(part31Data.Apartments);
				result.Garages.AddRange(part31Data.Garages);
				result.Other.AddRange(part31Data.Other);
			}

			return result;
		}
	}
}
