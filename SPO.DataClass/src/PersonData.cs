using System;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
	/// <summary>
	/// КлассЛичные данные
	/// </summary>
	[Serializable]
	public class PersonData : BaseData
	{
	    /// <summary>
	    /// инициализация новых данных
	    /// </summary>
	    public PersonData()
	    {
	        // Sex defaults to Male, so a new record or an XML without the S attribute has Male
	        // set.
	        Sex = Sex.Male;
	    }

		/// <summary>
		/// Фамилия
		/// </summary>
		[XmlAttribute(AttributeName = "F")]
        [Required(DisplayAs = "Фамилия")]
		public string SecondName { get; set; }

		/// <summary>
		/// сообщение о некорректном значении SecondName
		/// </summary>
		[XmlIgnore]
		public string SecondName_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении SecondName
		/// </summary>
		[XmlIgnore]
		public ErrorType SecondName_errorType { get; set; }

		/// <summary>
		/// Имя
		/// </summary>
		[XmlAttribute(AttributeName = "I")]
		[Required(DisplayAs = "Имя")]
		public string FirstName { get; set; }

		/// <summary>
		/// сообщение о некорректном значении FirstName
		/// </summary>
		[XmlIgnore]
		public string FirstName_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении FirstName
		/// </summary>
		[XmlIgnore]
		public ErrorType FirstName_errorType { get; set; }

        /// <summary>
        /// Отчество
        /// </summary>
        [XmlAttribute(AttributeName = "O")]
        [Required(DisplayAs = "Отчество")]
        public string ThirdName { get; set; }

		/// <summary>
		/// сообщение о некорректном значении ThirdName
		/// </summary>
		[XmlIgnore]
		public string ThirdName_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении ThirdName
		/// </summary>
		[XmlIgnore]
		public ErrorType ThirdName_errorType { get; set; }

		/// <summary>
		/// Дата рождения
		/// </summary>
        [XmlIgnore]
        [ValidateByRuleClass("PassportInfoRule", "DateOfBirth")]
        [Required(DisplayAs = "Дата рождения")]
        [ValidateByRuleClass("DateBirthDayRule", "DateOfBirth")]
        [ValidateByRuleClass("DateLessThan1900YearToRule", "DateOfBirth")]
		public DateTime? DateOfBirth { get; set; }

		/// <summary>
		/// сообщение о некорректном значении DateOfBirth
		/// </summary>
		[XmlIgnore]
		public string DateOfBirth_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении DateOfBirth
		/// </summary>
		[XmlIgnore]
		public ErrorType DateOfBirth_errorType { get; set; }

		/// <summary>
		/// Дата рождения
		/// </summary>
		[XmlAttribute(AttributeName = "DOB")]
		public string DateOfBirthString
		{
			get
			{
			    // Same format as the DOB attribute, so the round trip goes through
			    // DateTimeFormatToString and the TryParse setter below.
			    return DateOfBirth != null ? DateOfBirth.Value.ToString(DateTimeFormatToString) : string.Empty;
			}
            set
            {
                DateTime d;
                // Input that does not parse, including an empty attribute, keeps the current
                // DateOfBirth.
                if (DateTime.TryParse(value, out d))
                {
                    DateOfBirth = d;
                }
            }
		}

        /// <summary>
        /// Пол
        /// </summary>
        [XmlAttribute(AttributeName = "S")]
        public Sex Sex { get; set; }

	    /// <summary>
        /// Описание
        /// </summary>
        public static string Desc
        {
            get { return "Личные данные лица, представляющего сведения"; }
        }

        /// <summary>
        /// Представление объекта
        /// </summary>
        /// <returns>Представление объекта</returns>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            str.AppendWith(SecondName, " ");
            str.AppendWith(FirstName, " ");
            str.AppendWith(ThirdName, " ");

            return str.ToString();
        }

        /// <summary>
        /// Получить название файла - шаблон
        /// </summary>
        /// <returns>шаблон</returns>
        public string GetFileNameTemplate()
        {
            // Today's date is part of the name, so the same person gets a different file name on
            // each day.
            string sDate = DateTime.Now.ToString(DateTimeFormatToString);
            // Fallback name used when both surname and first name are empty.
            string fName = "Фамилия_Имя_"+ sDate;
            StringBuilder str = new StringBuilder();
            if (!string.IsNullOrEmpty(SecondName))
            {
                str.Append(SecondName);
            }

            if (!string.IsNullOrEmpty(FirstName) )
            {
                str.AppendWith(FirstName, "_");   
            }

            // With at least one name part present, the date is joined with '_', for example
            // "Ivanov_Ivan_" followed by the date.
            if (str.Length > 0)
            {

                str.AppendWith(sDate, "_");
                fName = str.ToString();
            }
           return fName;
        }

        /// <summary>
        /// Получить дату рождения
        /// </summary>
        /// <returns>Дата рождения</returns>
        public string GetDate()
        {
            string sDate;
            sDate = DateOfBirth != null ? DateOfBirth.Value.ToString(DateTimeFormatToString) : string.Empty;
            // Only a set date gets the "г.р." suffix; otherwise the result is an empty string.
            if (!string.IsNullOrWhiteSpace(sDate))
            {
                return string.Format("{0} г.р.",sDate);
            }

            return sDate;
        }
	}
}
