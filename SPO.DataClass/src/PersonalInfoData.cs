/*
 * Holds the personal data of the person who submits the information: full name, date of birth and
 * sex, with the names and the birth date marked Required. The birth date is kept as a nullable
 * DateTime and written to XML through a string attribute. ToString, GetDate and
 * GetFileNameTemplate format these values for display and for file names. The implicit operators
 * map to and from PersonData.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
	[Serializable]
	public class PersonalInfoData : BaseData
	{
		public PersonalInfoData() {}

		#region Properties
		/// <summary>
		/// Фамилия
		/// </summary>
		[XmlAttribute]
		[Required(DisplayAs = "Фамилия")]
		public string SecondName { get; set; }
		/// <summary>
		/// Имя
		/// </summary>
		[XmlAttribute]
		[Required(DisplayAs = "Имя")]
		public string FirstName { get; set; }
		/// <summary>
		/// Отчество
		/// </summary>
		[XmlAttribute]
		[Required(DisplayAs = "Отчество")]
		public string ThirdName { get; set; }
		/// <summary>
		/// Дата рождения
		/// </summary>
		[Required(DisplayAs = "Дата рождения")]
		[XmlIgnore]
		public DateTime? DateOfBirth { get; set; }
		[XmlAttribute("DateOfBirth")]
		public string DateOfBirthString
		{
			get { return DateOfBirth != null ? DateOfBirth.Value.ToShortDateString() : string.Empty; }
			set
			{
				DateTime dateValue;
				// Unparsable text leaves DateOfBirth as it was instead of setting it to null.
				if (DateTime.TryParse(value, out dateValue)) DateOfBirth = dateValue;
			}
		}
		/// <summary>
		/// Пол
		/// </summary>
		[XmlAttribute]
		public Sex Sex { get; set; }
		#endregion

		public static string Desc
		{
			get { return "Личные данные лица, представляющего сведения"; }
		}

		public override string ToString()
		{
			var builder = new StringBuilder();
			builder.AppendWith(SecondName, " ");
			builder.AppendWith(FirstName, " ");
			builder.AppendWith(ThirdName, " ");
			return builder.ToString();
		}

		/// <summary>
		/// Gets the template for a file name.
		/// </summary>
		/// <returns>Second name and first name with the current date</returns>
		public string GetFileNameTemplate()
		{
			var dateString = DateTime.Now.ToShortDateString();
			// Fallback used when neither name part is filled: a fixed placeholder followed by the
			// current short date.
			var fileNameTemplate = "Фамилия_Имя_" + dateString;
			var builder = new StringBuilder();
			if (!string.IsNullOrEmpty(SecondName)) builder.Append(SecondName);
			if (!string.IsNullOrEmpty(FirstName)) builder.AppendWith(FirstName, "_");
			// With SecondName set and FirstName empty, the result is SecondName followed by the
			// date, joined through AppendWith with "_". The fallback is replaced only when some
			// name was appended.
			if (builder.Length > 0)
			{
				builder.AppendWith(dateString, "_");
				fileNameTemplate = builder.ToString();
			}
			return fileNameTemplate;
		}

		public string GetDate()
		{
			var dateString = DateOfBirth != null ? DateOfBirth.Value.ToShortDateString() : string.Empty;
			// A present date gets the " г.р." suffix; a null date returns the empty string
			// unchanged.
			return !string.IsNullOrWhiteSpace(dateString) ? string.Format("{0} г.р.", dateString) : dateString;
		}
	
		/// <summary>
		/// The same personal data in the model's section type, and back: the pages still hold this
		/// older type.
		/// </summary>
		public static implicit operator PersonData(PersonalInfoData data)
		{
			// Copies all five members and maps null to null; the reverse operator assigns the same
			// set.
			return data == null ? null : new PersonData { SecondName = data.SecondName, FirstName = data.FirstName, ThirdName = data.ThirdName, DateOfBirth = data.DateOfBirth, Sex = data.Sex };
		}

		public static implicit operator PersonalInfoData(PersonData data)
		{
			return data == null ? null : new PersonalInfoData { SecondName = data.SecondName, FirstName = data.FirstName, ThirdName = data.ThirdName, DateOfBirth = data.DateOfBirth, Sex = data.Sex };
		}
}
}
