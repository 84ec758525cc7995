/*
 * Merges Part1_Data. Each of the Work, Science, Art, BankAccount and Securities rows comes from
 * the last input whose row has items, and OtherIncomeData lists are concatenated.
 */
using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
	internal sealed class IncomeDataMerger : BaseDataMerger<Part1_Data>
	{
		protected override Part1_Data InternalMerge(IEnumerable<Part1_Data> dataEnumeration)
		{
			var result = new Part1_Data();

			foreach (Part1_Data part1Data in dataEnumeration)
			{
				// Rows are replaced whole, not combined, so the items of two inputs' Work rows are
				// never summed or appended.
				if (!IsEmptyIncomeRowData(part1Data.Work))
				{
					result.Work = part1Data.Work;
				}

				if (!IsEmptyIncomeRowData(part1Data.Science))
				{
					result.Science = part1Data.Science;
				}

				if (!IsEmptyIncomeRowData(part1Data.Art))
				{
					result.Art = part1Data.Art;
				}

				if (!IsEmptyIncomeRowData(part1Data.BankAccount))
				{
					result.BankAccount = part1Data.BankAccount;
				}

				if (!IsEmptyIncomeRowData(part1Data.Securities))
				{
					result.Securities = part1Data.Securities;
				}

				result.OtherIncomeData.AddRange(part1Data.OtherIncomeData);
			}

			return result;
		}

		/// <summary>
		/// A row counts as empty when its Items list has no entries; the row and its Items must be
		/// non-null.
		/// </summary>
		private bool IsEmptyIncomeRowData(IncomeRowData incomeRowData)
		{
			bool result = true;

			result &= incomeRowData.Items.Count == 0;

			return result;
		}
	}
}
