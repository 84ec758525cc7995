using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
	internal sealed class SecuritiesInformationDataMerger : BaseDataMerger<Part5_1Data>
	{
		protected override Part5_1Data InternalMerge(IEnumerable<Part5_1Data> dataEnumeration)
		{
			// Merges Part5_1Data by concatenating every input's Items list, in input order, into a
			// new instance.
			var result = new Part5_1Data();

			foreach (Part5_1Data part51Data in dataEnumeration)
			{
				result.Items.AddRange(part51Data.Items);
			}

			return result;
		}
	}
}
