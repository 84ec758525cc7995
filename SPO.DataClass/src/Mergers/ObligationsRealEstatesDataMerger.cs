using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
	internal sealed class ObligationsRealEstatesDataMerger : BaseDataMerger<Part6_1Data>
	{
		protected override Part6_1Data InternalMerge(IEnumerable<Part6_1Data> dataEnumeration)
		{
			// Merges Part6_1Data by concatenating every input's Items list, in input order, into a
			// new instance.
			var result = new Part6_1Data();

			foreach (Part6_1Data part61Data in dataEnumeration)
			{
				result.Items.AddRange(part61Data.Items);
			}

			return result;
		}
	}
}
