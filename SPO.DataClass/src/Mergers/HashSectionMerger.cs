/*
 * Merges HashSectionData by choosing each of the twelve hash fields independently: it takes the
 * value from the last input where that field is non-null and non-empty. Fields no input supplies
 * keep the defaults of the new object. Because each field is chosen separately, the result can mix
 * hashes from different inputs. For example, input A has IncomeDataHash set and input B has an
 * empty IncomeDataHash but a FailDataHash; the result then carries A's income hash and B's fail
 * hash.
 */
using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
    internal sealed class HashSectionMerger : BaseDataMerger<HashSectionData>
    {
        protected override HashSectionData InternalMerge(IEnumerable<HashSectionData> dataEnumeration)
        {
            var result = new HashSectionData();

            // Order matters: a later input overrides an earlier one, field by field.
            foreach (var hashSection in dataEnumeration)
            {
                // A null input contributes nothing and is skipped instead of dereferenced.
                if (hashSection != null)
                {
                    // The Length check makes a zero-length value count as missing, so it never
                    // overwrites one taken from an earlier input; every field below follows the
                    // same rule.
                    if (hashSection.SelfTitleDataHash != null && hashSection.SelfTitleDataHash.Length > 0 )
                    {
                        result.SelfTitleDataHash = hashSection.SelfTitleDataHash;
                    }

                    if (hashSection.FamilyMemberDataHash != null && hashSection.FamilyMemberDataHash.Length > 0)
                    {
                        result.FamilyMemberDataHash = hashSection.FamilyMemberDataHash;
                    }

                    if (hashSection.IncomeDataHash != null && hashSection.IncomeDataHash.Length > 0)
                    {
                        result.IncomeDataHash = hashSection.IncomeDataHash;
                    }

                    if (hashSection.ExpencesDataHash != null && hashSection.ExpencesDataHash.Length > 0)
                    {
                        result.ExpencesDataHash = hashSection.ExpencesDataHash;
                    }

                    if (hashSection.RealEstateHash != null && hashSection.RealEstateHash.Length > 0)
                    {
                        result.RealEstateHash = hashSection.RealEstateHash;
                    }

                    if (hashSection.VehiclesDataHash != null && hashSection.VehiclesDataHash.Length > 0)
                    {
                        result.VehiclesDataHash = hashSection.VehiclesDataHash;
                    }

                    if (hashSection.BankAccountsDataHash != null && hashSection.BankAccountsDataHash.Length > 0)
                    {
                        result.BankAccountsDataHash = hashSection.BankAccountsDataHash;
                    }

                    if (hashSection.SecuritiesDataHash != null && hashSection.SecuritiesDataHash.Length > 0)
                    {
                        result.SecuritiesDataHash = hashSection.SecuritiesDataHash;
                    }

                    if (hashSection.OtherSecuritiesDataHash != null && hashSection.OtherSecuritiesDataHash.Length > 0)
                    {
                        result.OtherSecuritiesDataHash = hashSection.OtherSecuritiesDataHash;
                    }

                    if (hashSection.ObligationsRealEstatesDataHash != null && hashSection.ObligationsRealEstatesDataHash.Length > 0)
                    {
                        result.ObligationsRealEstatesDataHash = hashSection.ObligationsRealEstatesDataHash;
                    }

                    if (hashSection.ObligationsFinanceHash != null && hashSection.ObligationsFinanceHash.Length > 0)
                    {
                        result.ObligationsFinanceHash = hashSection.ObligationsFinanceHash;
                    }

                    if (hashSection.FailDataHash != null && hashSection.FailDataHash.Length > 0)
                    {
                        result.FailDataHash = hashSection.FailDataHash;
                    }
                }
            }

            // If every input is null or carries no hashes, a fresh HashSectionData is returned
            // rather than null.
            return result;
        }
    }
}
