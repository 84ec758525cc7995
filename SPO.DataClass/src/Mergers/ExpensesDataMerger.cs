/*
 * Merges Part2_Data by appending each input's Lands, OtherEstates, Vehicles and Securities lists;
 * NoLegalFields ends up true if any input has it set.
 */
using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
	internal sealed class ExpensesDataMerger : BaseDataMerger<Part2_Data>
	{
		protected override Part2_Data InternalMerge(IEnumerable<Part2_Data> dataEnumeration)
		{
			var result = new Part2_Data();

			foreach (Part2_Data part2Data in dataEnumeration)
			{
				// Only a true value is copied, so a later input never clears the flag.
				if (part2Data.NoLegalFields)
				{
					result.NoLegalFields = part2Data.NoLegalFields;
				}

				result.Lands.AddRange(part2Data.Lands);
				result.OtherEstates.AddRange(part2Data.OtherEstates);
				result.Vehicles.AddRange(part2Data.Vehicles);
				result.Securities.AddRange(part2Data.Securities);
			}

			return result;
		}
	}
}
