/*
 * Merges TitleList_Data by seeding the result from the first input and then letting each input, in
 * order, override the sections it fills in. A section counts as empty only when every field its
 * IsEmpty helper checks is null, empty or without a value. Presence flags are updated with, or
 * apart from, the data they guard.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SPO.DataClass.Mergers
{
	internal sealed class SelfTitleListDataMerger : BaseDataMerger<TitleList_Data>
	{
		protected override TitleList_Data InternalMerge(IEnumerable<TitleList_Data> dataEnumeration)
		{
			// The base Merge calls InternalMerge only with two or more items, so First always
			// finds one.
			var first = dataEnumeration.First();

			// Empty seed addresses go through SetDefaultAddress. ActualAddress keeps the first
			// input's data only when its switch is Set or Undefined; otherwise it gets a default
			// built from a new AddressSystemData.
			var result = new TitleList_Data
				{
					Type = first.Type,
					IsHelpAvailable = first.IsHelpAvailable,
					HelpAvailable = first.HelpAvailable,
					IsPermanentAddress = first.IsPermanentAddress,
					AddressInfo = GetAddressForFirst(first.AddressInfo),
					IsTemporaryAddress = first.IsTemporaryAddress,
					TemporaryAddress = GetAddressForFirst(first.TemporaryAddress),
					MatchActualAddressType = first.MatchActualAddressType,
					ActualAddress = first.MatchActualAddressSwitch == ActualAddressMatchTypes.Set || first.MatchActualAddressSwitch == ActualAddressMatchTypes.Undefined ? GetAddressForFirst(first.ActualAddress) : TitleList_Data.SetDefaultAddress(new AddressSystemData()),
					MatchAddressInfoType = first.MatchAddressInfoType,
                    MatchTemporaryAddressType = first.MatchTemporaryAddressType,
					PersonalInfo = first.PersonalInfo,
					PassportInfo = first.PassportInfo,
					PlaceWork = first.PlaceWork,
					AdditionalInfo = first.AdditionalInfo
				};

			// The loop revisits the first input, so its sections pass through the same rules as
			// the rest.
			foreach (TitleList_Data titleListData in dataEnumeration)
			{
				// Type comes from the last input whose reference type is Self; any other type
				// keeps the seeded value.
				if (titleListData.Type != null && titleListData.Type.Type == ReferenceType.Self)
				{
					result.Type = titleListData.Type;
				}

				// A filled help block replaces both data and flag. An input with the flag off
				// clears the flag but leaves the stored data, and a flagged but empty block
				// changes nothing.
				if (titleListData.IsHelpAvailable && !IsEmptyHelpAvailable(titleListData.HelpAvailable))
				{
					result.HelpAvailable = titleListData.HelpAvailable;
					result.IsHelpAvailable = titleListData.IsHelpAvailable;
				}
				else if (!titleListData.IsHelpAvailable)
                {
                    result.IsHelpAvailable = titleListData.IsHelpAvailable;
                }

				// The permanent address is replaced only by a non-empty one from an input that
				// marks it present.
				if (titleListData.IsPermanentAddress && !IsEmptyAddressSystemData(titleListData.AddressInfo))
				{
					result.AddressInfo = titleListData.AddressInfo;
				}

                // The switch is copied when the match type is not NoOne. IsPermanentAddress can
                // only be cleared, never set true here, and only by an input whose match type is
                // NoOne.
                if (titleListData.MatchAddressInfoType != (int)ActualAddressMatchTypes.NoOne)
                {
                    result.MatchAddressInfoSwitch = titleListData.MatchAddressInfoSwitch;
                }
				else if (!titleListData.IsPermanentAddress)
                {
                    result.IsPermanentAddress = titleListData.IsPermanentAddress;
                }

				// Flag and data change together here, so IsTemporaryAddress can become true but
				// never false; MatchTemporaryAddressType keeps the first input's value.
				if (titleListData.IsTemporaryAddress && !IsEmptyAddressSystemData(titleListData.TemporaryAddress))
				{
					result.TemporaryAddress = titleListData.TemporaryAddress;
					result.IsTemporaryAddress = titleListData.IsTemporaryAddress;
				}

				// The last input whose match type is not NoOne decides the actual-address switch.
				if (titleListData.MatchActualAddressType != (int)ActualAddressMatchTypes.NoOne)
				{
					result.MatchActualAddressSwitch = titleListData.MatchActualAddressSwitch;
				}

				// Actual address data is taken only from inputs whose match type is NoOne or
				// Different, and only when non-empty.
				if (titleListData.MatchActualAddressType == (int)ActualAddressMatchTypes.NoOne || titleListData.MatchActualAddressType == (int)ActualAddressMatchTypes.Different)
				{
					if (!IsEmptyAddressSystemData(titleListData.ActualAddress))
					{
						result.ActualAddress = titleListData.ActualAddress;
					}
				}

				// Passport, personal, work-place and additional-info blocks each take the last
				// non-empty block whole.
				if (!IsEmptyPassportInfo(titleListData.PassportInfo))
				{
					result.PassportInfo = titleListData.PassportInfo;
				}

				if (!IsEmptyPersonalInfo(titleListData.PersonalInfo))
				{
					result.PersonalInfo = titleListData.PersonalInfo;
				}

				if (!IsEmptyPlaceWork(titleListData.PlaceWork))
				{
					result.PlaceWork = titleListData.PlaceWork;
				}

				if (!IsEmptyAdditionalInfo(titleListData.AdditionalInfo))
				{
					result.AdditionalInfo = titleListData.AdditionalInfo;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the address unchanged when it has any data; otherwise it returns the result of
		/// SetDefaultAddress on it.
		/// </summary>
		private AddressSystemData GetAddressForFirst(AddressSystemData address)
		{
			if (!IsEmptyAddressSystemData(address))
			{
				return address;
			}

			return TitleList_Data.SetDefaultAddress(address);
		}

	    /// <summary>
	    /// Only INN and SNILS decide emptiness.
	    /// </summary>
	    private bool IsEmptyAdditionalInfo(AdditionalInformation additionalInformation)
	    {
			bool result = true;

			result &= string.IsNullOrEmpty(additionalInformation.INN);
			result &= string.IsNullOrEmpty(additionalInformation.SNILS);

	        return result;
	    }

	    /// <summary>
	    /// Checks fifteen strings across PublicService, ClaimJob, Job and Occupation; the nested
	    /// objects must be non-null.
	    /// </summary>
	    private bool IsEmptyPlaceWork(WorkPlaceData workPlaceData)
	    {
			bool result = true;

			result &= string.IsNullOrEmpty(workPlaceData.PublicService.Organization);
			result &= string.IsNullOrEmpty(workPlaceData.PublicService.OrganizationCode);
			result &= string.IsNullOrEmpty(workPlaceData.PublicService.Subdivision);
			result &= string.IsNullOrEmpty(workPlaceData.PublicService.Post);
			result &= string.IsNullOrEmpty(workPlaceData.PublicService.PostCode);
			result &= string.IsNullOrEmpty(workPlaceData.PublicService.PostType);
			result &= string.IsNullOrEmpty(workPlaceData.ClaimJob.PostType);
			result &= string.IsNullOrEmpty(workPlaceData.ClaimJob.Post);
			result &= string.IsNullOrEmpty(workPlaceData.ClaimJob.PostCode);
			result &= string.IsNullOrEmpty(workPlaceData.Job.Organization);
			result &= string.IsNullOrEmpty(workPlaceData.Job.OrganizationCode);
			result &= string.IsNullOrEmpty(workPlaceData.Job.Subdivision);
			result &= string.IsNullOrEmpty(workPlaceData.Job.Post);
			result &= string.IsNullOrEmpty(workPlaceData.Job.PostCode);
			result &= string.IsNullOrEmpty(workPlaceData.Occupation);

			return result;
	    }

	    /// <summary>
	    /// Empty only when the current passport, the previous passport and the birth certificate
	    /// are all blank, dates included.
	    /// </summary>
	    private bool IsEmptyPassportInfo(PassportData passportData)
	    {
			bool result = true;

			result &= string.IsNullOrEmpty(passportData.SN.Serie);
			result &= string.IsNullOrEmpty(passportData.SN.Number);
			result &= !passportData.Date.HasValue;
			result &= string.IsNullOrEmpty(passportData.IssuingAuthority);
			result &= string.IsNullOrEmpty(passportData.AnotherFormat.Passport);
			result &= string.IsNullOrEmpty(passportData.PreviousPassport.SN.Serie);
			result &= string.IsNullOrEmpty(passportData.PreviousPassport.SN.Number);
			result &= !passportData.PreviousPassport.Date.HasValue;
			result &= string.IsNullOrEmpty(passportData.PreviousPassport.IssuingAuthority);
			result &= string.IsNullOrEmpty(passportData.PreviousPassport.AnotherFormat.Passport);
			result &= string.IsNullOrEmpty(passportData.PreviousPassport.FirstName);
			result &= string.IsNullOrEmpty(passportData.PreviousPassport.SecondName);
			result &= string.IsNullOrEmpty(passportData.PreviousPassport.ThirdName);
			result &= string.IsNullOrEmpty(passportData.CertificateOfBirth.SN.Serie);
			result &= string.IsNullOrEmpty(passportData.CertificateOfBirth.SN.Number);
			result &= !passportData.CertificateOfBirth.Date.HasValue;
			result &= string.IsNullOrEmpty(passportData.CertificateOfBirth.IssuingAuthority);
			result &= string.IsNullOrEmpty(passportData.CertificateOfBirth.OtherFormat.CertificateOfBirth);

	        return result;
	    }

	    /// <summary>
	    /// Empty when all three name parts are null or empty and DateOfBirth has no value.
	    /// </summary>
	    private bool IsEmptyPersonalInfo(PersonData personData)
	    {
			bool result = true;

			result &= string.IsNullOrEmpty(personData.FirstName);
			result &= string.IsNullOrEmpty(personData.SecondName);
			result &= string.IsNullOrEmpty(personData.ThirdName);
			result &= !personData.DateOfBirth.HasValue;

			return result;
	    }

		/// <summary>
		/// Empty when ReferenceId is Guid.Empty and all eight string parts are blank; an address
		/// with only Index set therefore counts as filled.
		/// </summary>
		private bool IsEmptyAddressSystemData(AddressSystemData addressSystemData)
		{
			bool result = true;

			result &= addressSystemData.ReferenceId == Guid.Empty;
			result &= string.IsNullOrEmpty(addressSystemData.AreaNumber);
			result &= string.IsNullOrEmpty(addressSystemData.Apartment);
			result &= string.IsNullOrEmpty(addressSystemData.AdditionalInfo);
			result &= string.IsNullOrEmpty(addressSystemData.Additional);
			result &= string.IsNullOrEmpty(addressSystemData.BuildingNumber);
			result &= string.IsNullOrEmpty(addressSystemData.HouseNumber);
			result &= string.IsNullOrEmpty(addressSystemData.Index);
			result &= string.IsNullOrEmpty(addressSystemData.ObjectNumber);

			return result;
		}

		/// <summary>
		/// Empty when To and the three name strings are blank and none of Period.DateFrom,
		/// Period.DateTo or StateOn has a value.
		/// </summary>
		private bool IsEmptyHelpAvailable(HelpAvailableData helpAvailableData)
		{
			bool result = true;

			result &= string.IsNullOrEmpty(helpAvailableData.To);
			result &= !helpAvailableData.Period.DateFrom.HasValue;
			result &= !helpAvailableData.Period.DateTo.HasValue;
			result &= string.IsNullOrEmpty(helpAvailableData.FirstName);
			result &= string.IsNullOrEmpty(helpAvailableData.SecondName);
			result &= string.IsNullOrEmpty(helpAvailableData.ThirdName);
			result &= !helpAvailableData.StateOn.HasValue;

			return result;
		}
	}
}
