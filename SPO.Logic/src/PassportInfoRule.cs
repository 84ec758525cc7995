/*
 * Cross-checks a person's date of birth against the issue dates of the current passport, a
 * previous passport and, on form SZ65, a birth certificate, recording validation errors on every
 * field involved. It can start from a passport, a person or a birth certificate, and finds the
 * others through the parent chain up to the TitleList_Data holding PersonalInfo and PassportInfo.
 * Dates of documents in another format are left out before the pairs are compared; it always
 * returns true.
 */
using SPO.DataClass;
using SPO.Core;
using System;

namespace SPO.Logic
{
    public class PassportInfoRule : IModelValidateRule
    {
        /// <summary>
        /// The checks below pick messages by index 0 to 4, so reordering or removing an entry
        /// changes which text each check reports.
        /// </summary>
        public static readonly string[] messages = new string[]{
                            "Дата выдачи паспорта не может быть меньше даты рождения",
                            "Разница между датой рождения и датой выдачи паспорта должна составлять не менее 14 лет",
                            "Дата ранее выданного паспорта не может быть позже даты выдачи нового паспорта",
                            "Дата выдачи свидетельства о рождении не может быть меньше даты рождения",
                            "Паспорт обязаны иметь все граждане РФ, достигшие 14-летнего возраста",
                            };

        public static PassportInfoRule Instance = new PassportInfoRule();

        private PassportInfoRule()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            PassportData passport = Item as PassportData;
            PersonData person = Item as PersonData;
            CertificateOfBirth cb = Item as CertificateOfBirth;
            if (passport != null)
            {
                // A previous passport sits inside another PassportData, so its owner is one level
                // higher; when no TitleList_Data owner is found, person becomes null.
                person = (passport.Parent is PassportData ? passport.Parent.Parent : passport.Parent) as TitleList_Data != null ?
                    ((passport.Parent is PassportData ? passport.Parent.Parent : passport.Parent) as TitleList_Data).PersonalInfo : null;
            }
            else if (person != null)
            {
                // Starting from a person, the owner's PassportInfo is the passport that gets
                // checked.
                passport = (person.Parent as TitleList_Data != null ? (person.Parent as TitleList_Data).PassportInfo : null);
            }
            else if (cb != null)
            {
                passport = cb.Parent as PassportData;
                person = (passport.Parent is PassportData ? passport.Parent.Parent : passport.Parent) as TitleList_Data != null ?
                    ((passport.Parent is PassportData ? passport.Parent.Parent : passport.Parent) as TitleList_Data).PersonalInfo : null;
            }

            string msg = string.Empty;
            // From here on person and passport must be non-null, so the item must be one of the
            // three types above and have an owning TitleList_Data.
            DateTime? birthRealValue = person.DateOfBirth;
            // AddYears keeps day and month, so a birth on 10 May gives 10 May fourteen years
            // later; 29 February maps to 28 February in a non-leap year.
            DateTime? birthAdulValue = birthRealValue?.AddYears(14);

            // The date of a passport in another format or a birth certificate entry counts as
            // absent, so every check that needs it is skipped.
            DateTime? passportDate = (passport.IsAnotherFormatOrIsCertificateOfBirth ? (DateTime?)null : passport.Date);
            DateTime? previousPassportDate = (passport.PreviousPassport != null && passport.PreviousPassport.IsAnotherFormatOrIsCertificateOfBirth == false ? passport.PreviousPassport.Date : (DateTime?)null);
            // A certificate date is used only on form SZ65, when the passport entry is a birth
            // certificate that is not in another format.
            DateTime? birthCertificateDate = (!passport.IsCertificateOfBirth || passport.CertificateOfBirth.IsOtherFormat || passport.Model.Form != FormCode.SZ65 ? (DateTime?)null : passport.CertificateOfBirth.Date);

            if (birthRealValue.HasValue)
            {
                msg = messages[0];
                if (passportDate.HasValue && passportDate.Value < birthRealValue.Value)
                {
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "Date", passport);
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "DateOfBirth", person);
                }
                if (previousPassportDate.HasValue && previousPassportDate.Value < birthRealValue.Value)
                {
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "Date", passport.PreviousPassport);
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "DateOfBirth", person);
                }

                msg = messages[1];
                // Issued before the fourteenth birthday: for a birth on 10 May of year Y, an issue
                // date of 9 May of Y+14 is flagged and 10 May passes.
                if (passportDate.HasValue
                    && (birthAdulValue > passportDate.Value))
                {
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "Date", passport);
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "DateOfBirth", person);
                }
                if (previousPassportDate.HasValue
                    && (previousPassportDate.Value < birthAdulValue))
                {
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "Date", passport.PreviousPassport);
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "DateOfBirth", person);
                }
            }

            // This check does not depend on the birth date and runs even when that date is empty;
            // errors go on both passports.
            if (passportDate.HasValue
                && previousPassportDate.HasValue
                && passportDate < previousPassportDate)
            {
                msg = messages[2];
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "Date", passport);
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "Date", passport.PreviousPassport);
            }

            if (birthCertificateDate.HasValue && birthRealValue.HasValue)
            {
                if (birthCertificateDate < birthRealValue.Value) //дата выдачи св-ва о рождении < даты рождения
                {
                    msg = messages[3];
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "Date", passport.CertificateOfBirth);
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "DateOfBirth", person);
                }
                else if (birthAdulValue < birthCertificateDate.Value)
                {
                    // Reached only when the certificate is not dated before the birth. A
                    // certificate issued after the fourteenth birthday is flagged on the
                    // certificate alone, leaving DateOfBirth untouched.
                    msg = messages[4];
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, msg, "Date", passport.CertificateOfBirth);
                }
            }
            return true;
        }
    }
}
