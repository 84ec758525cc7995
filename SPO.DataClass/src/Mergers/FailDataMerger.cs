/*
 * Merges FailData. Statement, Reason, SpecifiedInformation and SelfInfo take the last input that
 * has a non-empty value, while AdditionalMaterialsList and Persons are concatenated across inputs
 * in order.
 */
using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
	internal sealed class FailDataMerger : BaseDataMerger<FailData>
	{
		protected override FailData InternalMerge(IEnumerable<FailData> dataEnumeration)
		{
			var result = new FailData();

			foreach (var failData in dataEnumeration)
			{
				// Blank strings are skipped, so a later input with an empty Statement does not
				// erase an earlier one.
				if (!string.IsNullOrEmpty(failData.Statement))
				{
					result.Statement = failData.Statement;
				}

				if (!string.IsNullOrEmpty(failData.Reason))
				{
					result.Reason = failData.Reason;
				}

				if (!string.IsNullOrEmpty(failData.SpecifiedInformation))
				{
					result.SpecifiedInformation = failData.SpecifiedInformation;
				}
                
                // SelfInfo is replaced as a whole object; an input whose seven checked fields are
                // all null or empty is treated as absent.
                if (!IsEmptyPersonalFailInfo(failData.SelfInfo))
                {
                    result.SelfInfo = failData.SelfInfo;
                }

				if (failData.AdditionalMaterialsList.Count > 0)
			    {
			        result.AdditionalMaterialsList.AddRange(failData.AdditionalMaterialsList);
			    }

				if (failData.Persons.Count > 0)
				{
					result.Persons.AddRange(failData.Persons);
				}
			}

			return result;
		}

        /// <summary>
        /// Returns true only when all seven string fields are null or empty; the argument itself
        /// must be non-null.
        /// </summary>
        private bool IsEmptyPersonalFailInfo(PersonalInfoFailData personalInfoFailData)
        {
            var result = true;

            result &= string.IsNullOrEmpty(personalInfoFailData.name);
            result &= string.IsNullOrEmpty(personalInfoFailData.phone);
            result &= string.IsNullOrEmpty(personalInfoFailData.positionName);
            result &= string.IsNullOrEmpty(personalInfoFailData.patronymic);
            result &= string.IsNullOrEmpty(personalInfoFailData.surname);
            result &= string.IsNullOrEmpty(personalInfoFailData.structural_subdivision);
            result &= string.IsNullOrEmpty(personalInfoFailData.typeposition);
            
            return result;
        }
	}
}
