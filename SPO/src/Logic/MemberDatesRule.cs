using System;
using SPO.DataClass;

namespace SPO.Logic
{
    /// <summary>
    /// DatesRule with the period and the reporting date of the relative's sheet. The office-seeker
    /// flag stays the filer's: the filer is the one who seeks the office.
    /// </summary>
    public class MemberDatesRule : DatesRule
    {
        protected override TermsData GetPeriod(Model m)
        {
            return m.FamilyMemberData.HelpAvailable.Period;
        }

        protected override DateTime? GetStateOn(Model m)
        {
            return m.FamilyMemberData.HelpAvailable.StateOn;
        }
    }
}
