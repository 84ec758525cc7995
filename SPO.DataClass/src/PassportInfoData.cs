/*
 * Holds a person's passport details and switches between a standard passport, a passport in
 * another format and a birth certificate. The computed flag IsAnotherFormatOrIsCertificateOfBirth
 * drives the rest. It decides which members the validation attributes require and, through the
 * ShouldSerialize methods read by XmlSerializer, which members are written. ToString builds a
 * one-line description from whichever form is active. The implicit operators map to and from
 * PassportData and carry a previous passport only one level deep.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
	[Serializable]
	public class PassportInfoData : BaseData
	{
		public PassportInfoData()
		{
			IsCertificateOfBirth = false;
		}
		/// <summary>
		/// Фамилия
		/// </summary>
		[XmlAttribute]
		public string SecondName { get; set; }
		/// <summary>
		/// Имя
		/// </summary>
		[XmlAttribute]
		public string FirstName { get; set; }
		/// <summary>
		/// Отчество
		/// </summary>
		[XmlAttribute]
		public string ThirdName { get; set; }
		[XmlIgnore]
		public bool IsAnotherFormatOrIsCertificateOfBirth
		{
			// True for a birth certificate, or when AnotherFormat exists and its Use is set; with
			// no certificate and a null AnotherFormat the passport is the standard kind, with
			// series, date and issuer.
			get { return IsCertificateOfBirth || (AnotherFormat != null && AnotherFormat.Use); }
		}
		/// <summary>
		/// Серия и номер табеля
		/// </summary>
		[RequiredIfProperty("IsAnotherFormatOrIsCertificateOfBirth", Condition.EqualTo, false, DisplayAs = "Серия и номер")]
		[ValidateIfProperty("IsAnotherFormatOrIsCertificateOfBirth", Condition.EqualTo, false, DisplayAs = "Серия и номер")]
		public PassportSerie SN { get; set; }
		/// <summary>
		/// XmlSerializer calls this to decide whether to write SN, so a non-standard passport
		/// leaves the series out of the file.
		/// </summary>
		public bool ShouldSerializeSN() { return !IsAnotherFormatOrIsCertificateOfBirth; }
		/// <summary>
		/// Дата выдачи
		/// </summary>
		[RequiredIfProperty("IsAnotherFormatOrIsCertificateOfBirth", Condition.EqualTo, false, DisplayAs = "Дата выдачи")]
		[XmlIgnore]
		public DateTime? Date { get; set; }
		public bool ShouldSerializeDate() { return !IsAnotherFormatOrIsCertificateOfBirth; }
		[XmlAttribute("Date")]
		public string DateString
		{
			// Gives the short date in the current culture, or an empty string when Date is null.
			get { return Date != null ? Date.Value.ToShortDateString() : string.Empty; }
			set
			{
				DateTime dateValue;
				// Text that does not parse leaves Date unchanged rather than clearing it, so an
				// empty attribute keeps whatever value was already set.
				if (DateTime.TryParse(value, out dateValue)) Date = dateValue;
			}
		}
		/// <summary>
		/// Кем выдан
		/// </summary>
		[RequiredIfProperty("IsAnotherFormatOrIsCertificateOfBirth", Condition.EqualTo, false, DisplayAs = "Орган, выдавший документ")]
		[XmlAttribute]
		public string IssuingAuthority { get; set; }
		public bool ShouldSerializeIssuingAuthority() { return !IsAnotherFormatOrIsCertificateOfBirth; }
		[ValidateIfProperty("IsCertificateOfBirth", Condition.EqualTo, false, DisplayAs = "Другой формат паспорта")]
		public OtherFormatPassportData AnotherFormat { get; set; }
		public bool ShouldSerializeAnotherFormat() { return IsAnotherFormatOrIsCertificateOfBirth; }
		[XmlAttribute]
		public bool HasPrevious { get; set; }
		/// <summary>
		/// Checked only for a standard passport; when HasPrevious is true, the previous passport's
		/// three name parts are required and the nested object is validated.
		/// </summary>
		[IfProperty("IsAnotherFormatOrIsCertificateOfBirth", Condition.EqualTo, false)]
		[RequiredIfProperty("HasPrevious", Condition.EqualTo, true, Path = "FirstName", DisplayAs = "Сведения о ранее выданном паспорте - Имя")]
		[RequiredIfProperty("HasPrevious", Condition.EqualTo, true, Path = "SecondName", DisplayAs = "Сведения о ранее выданном паспорте - Фамилия")]
		[RequiredIfProperty("HasPrevious", Condition.EqualTo, true, Path = "ThirdName", DisplayAs = "Сведения о ранее выданном паспорте - Отчество")]
		[ValidateIfProperty("HasPrevious", Condition.EqualTo, true, DisplayAs = "Сведения о ранее выданном паспорте")]
		public PassportInfoData PreviousPassport { get; set; }
		public bool ShouldSerializePreviousPassport() { return !IsAnotherFormatOrIsCertificateOfBirth && HasPrevious; }
		[XmlAttribute]
		public bool IsCertificateOfBirth { get; set; }

		[RequiredIfProperty("IsCertificateOfBirth", Condition.EqualTo, true, DisplayAs = "Свидетельство о рождении")]
		[ValidateIfProperty("IsCertificateOfBirth", Condition.EqualTo, true, DisplayAs = "Свидетельство о рождении")]
		public CertificateOfBirth CertificateOfBirth { get; set; }

		public override string ToString()
		{
			var builder = new StringBuilder();
			if (IsAnotherFormatOrIsCertificateOfBirth)
			{
				// A birth certificate returns its own text, without the "паспорт: " prefix.
				if (IsCertificateOfBirth) return CertificateOfBirth.ToString();
				builder.Append(AnotherFormat.Passport);
			}
			else
			{
				// SN may be null for an unfilled standard passport.
				if (SN != null) builder.AppendWith(SN.ToString(), ", ");
				if (!string.IsNullOrEmpty(GetDate()))
					builder.AppendFormat(", выдан {0} г.", GetDate());
				builder.AppendWith(IssuingAuthority, ", ");
			}
			// The prefix is added only when something was appended, so an empty passport yields an
			// empty string.
			if (builder.Length > 0) return string.Format("паспорт: {0}", builder.ToString());
			return builder.ToString();
		}

		public static string Desc
		{
			get { return "Паспортные данные"; }
		}

		public string GetDate()
		{
			return Date != null ? Date.Value.ToShortDateString() : string.Empty;
		}
	
		/// <summary>
		/// The same passport data in the model's section type, and back; the names of this type
		/// belong to a previous passport.
		/// </summary>
		public static implicit operator PassportData(PassportInfoData data)
		{
			if (data == null)
				return null;
			var result = new PassportData();
			Copy(data, result);
			// Only the first previous passport is carried over. Its names are set here and Copy
			// adds its document fields, but its own PreviousPassport is not followed, and the
			// top-level names are not copied at all.
			var previous = data.PreviousPassport;
			if (previous != null)
			{
				result.PreviousPassport = new PreviousPassportData { SecondName = previous.SecondName, FirstName = previous.FirstName, ThirdName = previous.ThirdName };
				Copy(previous, result.PreviousPassport);
			}
			return result;
		}

		public static implicit operator PassportInfoData(PassportData data)
		{
			if (data == null)
				return null;
			var result = new PassportInfoData();
			Copy(data, result);
			var previous = data.PreviousPassport;
			if (previous != null)
			{
				// Mirrors the forward conversion: the names and document fields of one previous
				// passport are restored, and deeper previous passports are not.
				result.PreviousPassport = new PassportInfoData { SecondName = previous.SecondName, FirstName = previous.FirstName, ThirdName = previous.ThirdName };
				Copy(previous, result.PreviousPassport);
			}
			return result;
		}

		/// <summary>
		/// Assigns the seven document members one by one; the name members are left to the callers.
		/// </summary>
		private static void Copy(PassportInfoData from, PassportData to)
		{
			to.SN = from.SN;
			to.Date = from.Date;
			to.IssuingAuthority = from.IssuingAuthority;
			to.AnotherFormat = from.AnotherFormat;
			to.HasPrevious = from.HasPrevious;
			to.IsCertificateOfBirth = from.IsCertificateOfBirth;
			to.CertificateOfBirth = from.CertificateOfBirth;
		}

		private static void Copy(PassportData from, PassportInfoData to)
		{
			to.SN = from.SN;
			to.Date = from.Date;
			to.IssuingAuthority = from.IssuingAuthority;
			to.AnotherFormat = from.AnotherFormat;
			to.HasPrevious = from.HasPrevious;
			to.IsCertificateOfBirth = from.IsCertificateOfBirth;
			to.CertificateOfBirth = from.CertificateOfBirth;
		}
}
}
