/*
 * Checks a person's date of birth against an 18-year threshold and reports a validation error on
 * DateOfBirth. It does nothing when the date of birth is empty and always returns true. On form
 * SZ65, a person whose parent's member info is named FamilyMemberData must still be under 18 on
 * the family member's reporting date. Any other person must already be 18 today.
 */
using SPO.DataClass;
using SPO.Core;
using System;

namespace SPO.Logic
{
    public class DateBirthDayRule : IModelValidateRule
    {
        public static DateBirthDayRule Instance = new DateBirthDayRule();

        private DateBirthDayRule()
        { }

        public bool Evaluate(BaseData objInstance, string propertyName)
        {
            string msg = string.Empty;
            PersonData person = (PersonData)objInstance;
            DateTime dateReport = DateTime.Now;
            DateTime? date18 = person.DateOfBirth?.AddYears(18);
            if (person.DateOfBirth != null)
            {
                if (person.Model.Form == FormCode.SZ65 && person.Parent.thisMemberInfo.Name == "FamilyMemberData")
                {
                    DateTime? stateOn = person.Model.FamilyMemberData.HelpAvailable.StateOn;
                    // Lifted comparison: an empty StateOn makes it false, so no error is raised.
                    // AddYears keeps day and month, so someone born on 10 May turns 18 on 10 May
                    // eighteen years later.
                    if (date18 < stateOn)
                    {
                        msg = "Сведения о доходах, расходах, об имуществе и обязательствах имущественного характера представляются на ребенка, не достигшего совершеннолетия на отчетную дату. Убедитесь, что дата рождения указана верно";
                        CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "DateOfBirth", person);
                    }
                }
                else if (date18 > dateReport)
                {
                    msg = "В данном типе справки возраст не должен составлять менее 18 лет. Убедитесь, что дата рождения указана верно";
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "DateOfBirth", person);
                }
            }
            return true;
        }
    }
}
