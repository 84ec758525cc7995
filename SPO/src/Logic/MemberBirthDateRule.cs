using SPO.DataClass;

namespace SPO.Logic
{
    /// <summary>
    /// The spouse's birth date, read from FamilyMemberData, with the same checks as the filer's.
    /// </summary>
    public class MemberBirthDateRule : BirthDateRule
    {
        protected override TitleList_Data GetPerson(Model m)
        {
            return m.FamilyMemberData;
        }

        protected override string Sheet
        {
            get { return " (Сведения о супруге)"; }
        }
    }
}
