/*
 * Checks the dates entered for a minor child held in FamilyMemberData. It compares the passport
 * issue date with the birth date and with the previous passport, or compares the birth certificate
 * date with the birth date. Each failed check adds a message tagged for the child section. The
 * date getters are overridden to read FamilyMemberData instead of SelfTitleData, and a private
 * getter supplies the certificate date. When IsCertificateOfBirth is set, the previous-passport
 * getter returns null; the passport getter also returns null if a CertificateOfBirth object
 * exists. In that case only the certificate check can fire.
 */
namespace SPO.Logic
{
    using SPO.DataClass;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ChildPassportInfoRule : PassportInfoRule
    {
        protected override DateTime? GetDateBirthDay(Model m)
        {
            if ((m.FamilyMemberData != null) && (m.FamilyMemberData.PersonalInfo != null))
            {
                return m.FamilyMemberData.PersonalInfo.DateOfBirth;
            }
            return null;
        }

        /// <summary>
        /// Returns the certificate date only when the data is flagged as a birth certificate and
        /// its OtherFormat is absent or not in use. Otherwise it returns null, which disables the
        /// certificate check in Evaluate.
        /// </summary>
        private DateTime? GetDateCertificateOfBirth(Model m)
        {
            if ((((m.FamilyMemberData != null) && (m.FamilyMemberData.PassportInfo != null)) && (m.FamilyMemberData.PassportInfo.IsCertificateOfBirth && (m.FamilyMemberData.PassportInfo.CertificateOfBirth != null))) && ((m.FamilyMemberData.PassportInfo.CertificateOfBirth.OtherFormat == null) || !m.FamilyMemberData.PassportInfo.CertificateOfBirth.OtherFormat.Use))
            {
                return m.FamilyMemberData.PassportInfo.CertificateOfBirth.Date;
            }
            return null;
        }

        protected override DateTime? GetDateOldPassport(Model m)
        {
            // A previous passport counts only when HasPrevious is set and the document is not
            // flagged as a birth certificate.
            if ((((m.FamilyMemberData != null) && (m.FamilyMemberData.PassportInfo != null)) && (((m.FamilyMemberData.PassportInfo.PreviousPassport != null) && m.FamilyMemberData.PassportInfo.HasPrevious) && !m.FamilyMemberData.PassportInfo.IsCertificateOfBirth)))
            {
                return m.FamilyMemberData.PassportInfo.PreviousPassport.Date;
            }
            return null;
        }

        protected override DateTime? GetDatePassport(Model m)
        {
            // Returns null when AnotherFormat is in use, or when IsCertificateOfBirth is set and a
            // CertificateOfBirth object exists. Either case skips both passport checks in
            // Evaluate.
            if ((m.FamilyMemberData != null) && (((m.FamilyMemberData.PassportInfo != null) && ((m.FamilyMemberData.PassportInfo.AnotherFormat == null) || !m.FamilyMemberData.PassportInfo.AnotherFormat.Use)) && ((m.FamilyMemberData.PassportInfo.CertificateOfBirth == null) || !m.FamilyMemberData.PassportInfo.IsCertificateOfBirth)))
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
            DateTime? dateCertificateOfBirth = GetDateCertificateOfBirth(m);
            if (dateBirthDay.HasValue && datePassport.HasValue)
            {
                // Birth on 2010-03-01 gives 2024-03-01. A passport issued 2024-02-28 is reported,
                // and one issued 2024-03-01 passes because the comparison is strict.
                DateTime passportAgeDate = dateBirthDay.Value.AddYears(14);
                // Issue before birth is reported on its own; the else keeps the age message from
                // also appearing for the same date.
                if (datePassport.Value < dateBirthDay.Value)
                {
                    source.Add("Дата выдачи паспорта не может быть меньше даты рождения (Cведения о несовершеннолетнем ребенке)");
                }
                else if (passportAgeDate > datePassport.Value)
                {
                    source.Add("Разница между датой рождения и датой выдачи паспорта должна составлять не менее 14 лет (Cведения о несовершеннолетнем ребенке)");
                }
            }
            if (datePassport.HasValue && (dateOldPassport.HasValue && (datePassport.Value < dateOldPassport.Value)))
            {
                source.Add("Дата ранее выданного паспорта не может быть позже даты выдачи нового паспорта (Cведения о несовершеннолетнем ребенке)");
            }
            if (dateCertificateOfBirth.HasValue && dateBirthDay.HasValue)
            {
                DateTime certificateAgeDate = dateBirthDay.Value.AddYears(14);
                // Unlike the passport branch, this fires when the certificate was issued after the
                // 14th birthday. For example, birth 2010-03-01 with a certificate dated 2024-03-02
                // is reported, while 2024-03-01 passes.
                if (dateCertificateOfBirth.Value < dateBirthDay.Value)
                {
                    source.Add("Дата выдачи свидетельства о рождении не может быть меньше даты рождения (Cведения о несовершеннолетнем ребенке)");
                }
                else if (certificateAgeDate < dateCertificateOfBirth.Value)
                {
                    source.Add("Паспорт обязаны иметь все граждане РФ, достигшие 14-летнего возраста (Cведения о несовершеннолетнем ребенке)");
                }
            }
            // Returns true when at least one check failed, so true means the data is invalid;
            // message is always assigned and is empty when nothing failed.
            message = source.Distinct<string>().ToList<string>();
            return (message.Count > 0);
        }
    }
}
