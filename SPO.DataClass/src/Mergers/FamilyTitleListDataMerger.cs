/*
 * Merges several family title sheets into one: the first sheet seeds the address flags and form
 * code, then each sheet in turn writes its non-null parts over the result, so later sheets win.
 */
using System.Collections.Generic;
using System.Linq;

namespace SPO.DataClass.Mergers
{
	internal sealed class FamilyTitleListDataMerger : BaseDataMerger<FamilyTitleListData>
	{
		protected override FamilyTitleListData InternalMerge(IEnumerable<FamilyTitleListData> dataEnumeration)
		{
			// First() needs at least one sheet and throws on an empty sequence.
			FamilyTitleListData first = dataEnumeration.First();
			//Пройдемся по всем элементам и раскидаем по результирующей структуре
			var result = new FamilyTitleListData()
				{ 
					IsPermanentAddress = first.IsPermanentAddress, 
					IsTemporaryAddress = first.IsTemporaryAddress,
					MatchesActualAddress = first.MatchesActualAddress,
					RefType = first.RefType
				};
			foreach (FamilyTitleListData title in dataEnumeration)
			{
				if(title.HelpAvailable != null)
					result.HelpAvailable = title.HelpAvailable;
				// A sheet with the permanent flag but no address leaves the earlier address and
				// only passes on its flag.
				if (title.IsPermanentAddress && title.AddressInfo != null)
					result.AddressInfo = title.AddressInfo;
                else
                    result.IsPermanentAddress = title.IsPermanentAddress;
				if (title.IsTemporaryAddress && title.TemporaryAddress != null)
				{
				    result.TemporaryAddress = title.TemporaryAddress;
				    result.IsTemporaryAddress = title.IsTemporaryAddress;
				}
			    // A sheet marked NoOne keeps the earlier choice; only a sheet marked Different and
			    // holding an address supplies ActualAddress.
			    if (title.MatchesActualAddress != (int)ActualAddressMatchTypes.NoOne)
					result.MatchesActualAddress = title.MatchesActualAddress;
				if (title.MatchesActualAddress == (int)ActualAddressMatchTypes.Different && title.ActualAddress != null)
					result.ActualAddress = title.ActualAddress;
				
				if (title.PassportInfo != null)
					result.PassportInfo = title.PassportInfo;
				if (title.PersonalInfo != null)
					result.PersonalInfo = title.PersonalInfo;
				if (title.PlaceWork != null)
					result.PlaceWork = title.PlaceWork;
				if (title.Type != null)
					result.Type = title.Type;
			}

			return result;
		}
	}
}
