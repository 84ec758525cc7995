using System;
using SPO.DataClass;

namespace SPO.Logic
{
    /// <summary>
    /// The child's birth date, read from FamilyMemberData: instead of the 18-year minimum, the
    /// child must not have turned 18 before the reporting date of the child's sheet.
    /// </summary>
    public class ChildBirthDateRule : BirthDateRule
    {
        protected override TitleList_Data GetPerson(Model m)
        {
            return m.FamilyMemberData;
        }

        protected override string Sheet
        {
            get { return " (Сведения о несовершеннолетнем ребенке)"; }
        }

        /// <summary>
        /// Without a reporting date the age is not checked. A child whose 18th birthday is the
        /// reporting date itself passes.
        /// </summary>
        protected override string CheckAge(Model m, DateTime dateBirthDay)
        {
            DateTime? stateOn = (m.FamilyMemberData != null && m.FamilyMemberData.HelpAvailable != null) ? m.FamilyMemberData.HelpAvailable.StateOn : null;
            if (stateOn.HasValue && dateBirthDay.AddYears(18) < stateOn.Value)
            {
                return "Сведения о доходах, расходах, об имуществе и обязательствах имущественного характера представляются на ребенка, не достигшего совершеннолетия на отчетную дату. Убедитесь, что дата рождения указана верно";
            }
            return null;
        }
    }
}
