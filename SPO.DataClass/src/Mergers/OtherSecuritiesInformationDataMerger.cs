using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
	internal sealed class OtherSecuritiesInformationDataMerger : BaseDataMerger<Part5_2Data>
	{
		protected override Part5_2Data InternalMerge(IEnumerable<Part5_2Data> dataEnumeration)
		{
			// Merges Part5_2Data by concatenating every input's Items list, in input order, into a
			// new instance.
			var result = new Part5_2Data();

			foreach (Part5_2Data part52Data in dataEnumeration)
			{
				result.Items.AddRange(part52Data.Items);
			}

			return result;
		}
	}
}
