using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
	internal sealed class ObligationsFinanceMerger : BaseDataMerger<Part6_2Data>
	{
		protected override Part6_2Data InternalMerge(IEnumerable<Part6_2Data> dataEnumeration)
		{
			// Merges Part6_2Data by concatenating every input's Items list, in input order, into a
			// new instance.
			var result = new Part6_2Data();

			foreach (Part6_2Data part62Data in dataEnumeration)
			{
				result.Items.AddRange(part62Data.Items);
			}

			return result;
		}
	}
}
