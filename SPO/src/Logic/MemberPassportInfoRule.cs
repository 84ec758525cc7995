/*
 * Applies the base rule's passport date checks to the data in FamilyMemberData, with messages
 * tagged for the spouse section. Only the three date getters change, while the check order and the
 * true-on-error result match the base rule. Unlike the child rule, no birth-certificate flag is
 * consulted. A passport date is taken unless AnotherFormat is in use, and a previous passport date
 * is taken whenever its object exists and HasPrevious is set.
 */
namespace SPO.Logic
{
    using SPO.DataClass;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MemberPassportInfoRule : PassportInfoRule
    {
        protected override DateTime? GetDateBirthDay(Model m)
        {
            if ((m.FamilyMemberData != null) && (m.FamilyMemberData.PersonalInfo != null))
            {
                return m.FamilyMemberData.PersonalInfo.DateOfBirth;
            }
            return null;
        }

        protected override DateTime? GetDateOldPassport(Model m)
        {
            // Both a PreviousPassport object and the HasPrevious flag are required; a filled-in
            // object with HasPrevious false is ignored.
            if (((m.FamilyMemberData != null) && (m.FamilyMemberData.PassportInfo != null)) && ((m.FamilyMemberData.PassportInfo.PreviousPassport != null) && m.FamilyMemberData.PassportInfo.HasPrevious))
            {
                return m.FamilyMemberData.PassportInfo.PreviousPassport.Date;
            }
            return null;
        }

        protected override DateTime? GetDatePassport(Model m)
        {
            // Returns null when AnotherFormat is in use, which skips both the age check and the
            // previous-passport check.
            if ((m.FamilyMemberData != null) && ((m.FamilyMemberData.PassportInfo != null) && (((m.FamilyMemberData.PassportInfo.AnotherFormat == null) || !m.FamilyMemberData.PassportInfo.AnotherFormat.Use))))
            {
                return m.FamilyMemberData.PassportInfo.Date;
            }
            return null;
        }

        public override bool Evaluate(Model m, out List<string> message)
        {
            List<string> source = new List<string>();
            DateTime? dateBirthDay = GetDateBirthDay(m);
            DateTime? datePassport = GetDatePassport(m);
            DateTime? dateOldPassport = GetDateOldPassport(m);
            if (dateBirthDay.HasValue && datePassport.HasValue)
            {
                DateTime passportAgeDate = dateBirthDay.Value.AddYears(14);
                // Issue before birth and issue before the 14th birthday are exclusive, and the
                // else reports only the first.
                if (datePassport.Value < dateBirthDay.Value)
                {
                    source.Add("Дата выдачи паспорта не может быть меньше даты рождения (Сведения о супруге)");
                }
                else if (passportAgeDate > datePassport.Value)
                {
                    source.Add("Разница между датой рождения и датой выдачи паспорта должна составлять не менее 14 лет (Сведения о супруге)");
                }
            }
            // Equal dates pass; only an old passport issued strictly after the current one is
            // reported.
            if (datePassport.HasValue && (dateOldPassport.HasValue && (datePassport.Value < dateOldPassport.Value)))
            {
                source.Add("Дата ранее выданного паспорта не может быть позже даты выдачи нового паспорта (Сведения о супруге)");
            }
            message = source.Distinct<string>().ToList<string>();
            return (message.Count > 0);
        }
    }
}
