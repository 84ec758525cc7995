namespace SPO.Logic
{
    using SPO.DataClass;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Birth date of the filer on the filer's own declaration: not after today, not before 1900,
    /// and at least 18 years old today. Subclasses read another sheet, tag the messages with it,
    /// or change the age check.
    /// </summary>
    public class BirthDateRule : LogicalRule
    {
        public BirthDateRule() : base("BirthDate")
        {
        }

        protected virtual TitleList_Data GetPerson(Model m)
        {
            return m.SelfTitleData;
        }

        /// <summary>
        /// Added to every message, e.g. " (Сведения о себе)"; empty on the filer's own declaration.
        /// </summary>
        protected virtual string Sheet
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Returns the message of a failed age check, or null.
        /// </summary>
        protected virtual string CheckAge(Model m, DateTime dateBirthDay)
        {
            if (dateBirthDay.AddYears(18) > DateTime.Now)
            {
                return "В данном типе справки возраст не должен составлять менее 18 лет. Убедитесь, что дата рождения указана верно";
            }
            return null;
        }

        public override bool Evaluate(Model m, out List<string> message)
        {
            message = new List<string>();
            TitleList_Data person = GetPerson(m);
            // A missing sheet or birth date skips every check.
            DateTime? dateBirthDay = (person != null && person.PersonalInfo != null) ? person.PersonalInfo.DateOfBirth : null;
            if (dateBirthDay.HasValue)
            {
                // One message at most: a date after today is not also reported as under age.
                string error;
                if (dateBirthDay.Value > DateTime.Now)
                {
                    error = "Дата рождения не может быть больше текущей даты";
                }
                else if (dateBirthDay.Value.Year < 1900)
                {
                    error = "Проверьте корректность даты рождения";
                }
                else
                {
                    error = CheckAge(m, dateBirthDay.Value);
                }
                if (error != null)
                {
                    message.Add(error + Sheet);
                }
            }
            return message.Count > 0;
        }
    }
}
