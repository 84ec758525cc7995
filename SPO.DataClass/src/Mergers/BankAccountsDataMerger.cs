/*
 * Combines several Part4_Data instances into a new one whose Accounts list holds every input's
 * accounts, in input order.
 */
using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
	internal sealed class BankAccountsDataMerger : BaseDataMerger<Part4_Data>
	{
		protected override Part4_Data InternalMerge(IEnumerable<Part4_Data> dataEnumeration)
		{
			var result = new Part4_Data();

			foreach (var part4Data in dataEnumeration)
			{
				result.Accounts.AddRange(part4Data.Accounts);
			}

			return result;
		}
	}
}
