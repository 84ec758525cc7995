/*
 * Describes a time span of one of three kinds: listed dates from and to, from a date up to now, or
 * without end. The kind decides which dates are required and checked, which text ToString builds,
 * and how IsInRange tests a date. Both dates stay out of XML and travel as the text attributes DF
 * and DT through their string properties.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Сроки
    /// </summary>
    [Serializable]
    public class TermsData : BaseData
    {
        public TermsData()
        {
            Type = TermType.Listed;
        }

        /// <summary>
        /// Дата с
        /// </summary>
        [XmlIgnore]
        [DisplayingName("Дата начала")]
        [ValidateByRuleClassIfProperty("Type", Condition.In, new TermType[] { TermType.ToThisTime, TermType.Listed }, "DateLessThan1900YearToRule", "DateFrom")]
        [RequiredIfProperty("Type", Condition.In, new TermType[] { TermType.ToThisTime, TermType.Listed })]
        public DateTime? DateFrom { get; set; }

        [XmlIgnore]
        public string DateFrom_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType DateFrom_errorType { get; set; }

        /// <summary>
        /// DateFrom is required and date-checked for Listed and ToThisTime. A null DateFrom leaves
        /// DF out, and text that fails to parse, null included, leaves DateFrom unchanged.
        /// </summary>
        [XmlAttribute(AttributeName = "DF")]
        public string DateFromString
        {
            get
            {
                if (DateFrom == null)
                    return null;
                else
                    return DateFrom.Value.ToString(DateTimeFormatToString);
            }
            set
            {
                DateTime _value;
                if (DateTime.TryParse(value, out _value))
                    DateFrom = _value;
            }
        }

        /// <summary>
        /// Дата по
        /// </summary>
        [XmlIgnore]
        [DisplayingName("Дата окончания")]
        [ValidateByRuleClassIfProperty("Type", Condition.Equal, TermType.Listed, "DateLessThan1900YearToRule", "DateTo")]
        [RequiredIfProperty("Type", Condition.Equal, TermType.Listed)]
        public DateTime? DateTo { get; set; }

        [XmlIgnore]
        public string DateTo_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType DateTo_errorType { get; set; }

        /// <summary>
        /// DateTo is required and checked only for Listed. Here too, text that fails to parse
        /// leaves it unchanged.
        /// </summary>
        [XmlAttribute(AttributeName = "DT")]
        public string DateToString
        {
            get
            {
                if (DateTo == null)
                    return null;
                else
                    return DateTo.Value.ToString(DateTimeFormatToString);
            }
            set
            {
                DateTime _value;
                if (DateTime.TryParse(value, out _value))
                    DateTo = _value;
            }
        }

        /// <summary>
        /// Тип срока
        /// </summary>
        [XmlAttribute(AttributeName = "T")]
        public TermType Type { get; set; }

        /// <summary>
        /// Выгрузка в строку
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            switch (Type)
            {
                // For Listed, each date is written only if present. A term with only DateTo
                // therefore gives " по " plus the date, with a leading space.
                case TermType.Listed:               
                    string _DateFrom = DateFrom == null ? null : DateFrom.Value.ToString(DateTimeFormatToString);
                    string _DateTo = DateTo == null ? null : DateTo.Value.ToString(DateTimeFormatToString);
                    if (!string.IsNullOrEmpty(_DateFrom))
                        str.AppendFormat("с {0}", _DateFrom);
                    if (!string.IsNullOrEmpty(_DateTo))
                        str.AppendFormat(" по {0}", _DateTo);
                    break;
                case TermType.ToThisTime:
                    string _DateFromThis = DateFrom == null ? null : DateFrom.Value.ToString(DateTimeFormatToString);
                    if (!string.IsNullOrEmpty(_DateFromThis))
                        str.AppendFormat("с {0}", _DateFromThis);
                    // For ToThisTime the "up to now" text is always added, even when DateFrom is
                    // missing.
                    str.AppendWith("по настоящее время", " ");
                    break;
                // ToTime ignores both dates, and any other Type value leaves the text empty.
                case TermType.ToTime:
                    str.Append("бессрочное");
                    break;
            }
            return str.ToString();
        }

        /// <summary>
        /// Проверка на принадлежность доату в указанный период
        /// </summary>
        /// <param name="date">Дата</param>
        /// <returns></returns>
        public bool IsInRange(DateTime date)
        {
            // For Listed both ends must be set, or the result is false. Both ends are inclusive,
            // so a date equal to DateTo counts as inside. ToTime and any other type accept every
            // date.
            if (Type == TermType.Listed)
            {
                if (DateFrom != null && DateTo != null)
                    return date >= DateFrom && date <= DateTo;
                else
                    return false;
            }
            else if (Type == TermType.ToThisTime)
            {
                // ToThisTime compares with the current clock time, so the upper bound moves with
                // each call. A missing DateFrom gives false.
                if (DateFrom != null)
                    return date >= DateFrom && date <= DateTime.Now;
                else
                    return false;
            }
            else
                return true;
        }
    }
}
