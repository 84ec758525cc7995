/*
 * Base rule for passport date consistency, registered under the name PassportInfo, reading the
 * applicant's own data from SelfTitleData. Evaluate pulls three nullable dates through virtual
 * getters. Subclasses point it at other parts of the model by overriding those getters, and may
 * also replace Evaluate to change the message text. A getter returns null whenever a container on
 * its path is null, and each check runs only when its dates are present.
 */
namespace SPO.Logic
{
    using SPO.DataClass;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PassportInfoRule : LogicalRule
    {
        /// <summary>
        /// Subclasses call this constructor implicitly, so every derived rule shown shares the
        /// PassportInfo name.
        /// </summary>
        public PassportInfoRule() : base("PassportInfo")
        {
        }

        protected virtual DateTime? GetDateBirthDay(Model m)
        {
            if ((m.SelfTitleData != null) && (m.SelfTitleData.PersonalInfo != null))
            {
                return m.SelfTitleData.PersonalInfo.DateOfBirth;
            }
            return null;
        }

        protected virtual DateTime? GetDateOldPassport(Model m)
        {
            // The previous passport date is used only when the PreviousPassport object exists and
            // HasPrevious is set.
            if (((m.SelfTitleData != null) && (m.SelfTitleData.PassportInfo != null)) && ((m.SelfTitleData.PassportInfo.PreviousPassport != null) && m.SelfTitleData.PassportInfo.HasPrevious))
            {
                return m.SelfTitleData.PassportInfo.PreviousPassport.Date;
            }
            return null;
        }

        protected virtual DateTime? GetDatePassport(Model m)
        {
            if ((m.SelfTitleData != null) && (m.SelfTitleData.PassportInfo != null))
            {
                return m.SelfTitleData.PassportInfo.Date;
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
                // Birth on 1990-05-10 gives 2004-05-10. An issue date of 2004-05-09 is reported,
                // and 2004-05-10 is accepted.
                DateTime passportAgeDate = dateBirthDay.Value.AddYears(14);
                if (datePassport.Value < dateBirthDay.Value)
                {
                    source.Add("Дата выдачи паспорта не может быть меньше даты рождения");
                }
                else if (passportAgeDate > datePassport.Value)
                {
                    source.Add("Разница между датой рождения и датой выдачи паспорта должна составлять не менее 14 лет");
                }
            }
            // Equal dates pass; only a previous passport dated strictly after the current one is
            // reported.
            if (datePassport.HasValue && (dateOldPassport.HasValue && (datePassport.Value < dateOldPassport.Value)))
            {
                source.Add("Дата ранее выданного паспорта не может быть позже даты выдачи нового паспорта");
            }
            // The list is deduplicated, and true is returned when it is non-empty, meaning at
            // least one check failed.
            message = source.Distinct<string>().ToList<string>();
            return (message.Count > 0);
        }
    }
}
