/*
 * Runs the base rule's passport date checks on the applicant's own data, using the inherited
 * getters that read SelfTitleData, and tags each message with the self section.
 */
namespace SPO.Logic
{
    using SPO.DataClass;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class OnSelfPassportInfoRule : PassportInfoRule
    {
        public override bool Evaluate(Model m, out List<string> message)
        {
            List<string> source = new List<string>();
            DateTime? dateBirthDay = GetDateBirthDay(m);
            DateTime? datePassport = GetDatePassport(m);
            DateTime? dateOldPassport = GetDateOldPassport(m);
            // Each check needs both of its dates; a missing birth or issue date silently skips it.
            if (dateBirthDay.HasValue && datePassport.HasValue)
            {
                // AddYears moves a 29 February birth to 28 February in a non-leap year, so
                // 2008-02-29 yields 2022-02-28 as the earliest accepted issue date.
                DateTime passportAgeDate = dateBirthDay.Value.AddYears(14);
                if (datePassport.Value < dateBirthDay.Value)
                {
                    source.Add("Дата выдачи паспорта не может быть меньше даты рождения (Сведения о себе)");
                }
                else if (passportAgeDate > datePassport.Value)
                {
                    source.Add("Разница между датой рождения и датой выдачи паспорта должна составлять не менее 14 лет (Сведения о себе)");
                }
            }
            if (datePassport.HasValue && (dateOldPassport.HasValue && (datePassport.Value < dateOldPassport.Value)))
            {
                source.Add("Дата ранее выданного паспорта не может быть позже даты выдачи нового паспорта (Сведения о себе)");
            }
            // True is returned when any message was produced.
            message = source.Distinct<string>().ToList<string>();
            return (message.Count > 0);
        }
    }
}
