/*
 * Holds the heading of a statement: where it is submitted, the reporting period, the full name in
 * three parts, and the date the data are stated on. Attributes on the properties drive the
 * required checks and the rule validation. StateOn crosses XML only through StateOnString. The
 * helper methods build display text: the joined name, and the period bounds written as long
 * Russian dates, with "<дата>" returned when a bound is missing.
 */
using System;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
  /// <summary>
  /// Куда представляется справка
  /// </summary>
  [Serializable]
  public class HelpAvailableData : BaseData
	{
    #region Fields

    TermsData m_Period;

    #endregion

    #region Constructors

    public HelpAvailableData() : base()
    {
    }

    #endregion

    #region Properies

    [XmlAttribute(AttributeName = "TO")]
    [Required(DisplayAs="Справка представляется в")]
    public string To { get; set; }
    [XmlIgnore]
    public string To_errorMessage { get; set; }
    [XmlIgnore]
    public ErrorType To_errorType { get; set; }


    [XmlElement(ElementName="P")]
    [Validate(DisplayAs="Сведения о доходах, расходах за отчетный период")]
    public TermsData Period
    {
			get { return GetPVal<TermsData>("Period"); }
			set { SetPVal("Period", value); }
    }


    [XmlAttribute(AttributeName = "F")]
    [Required(DisplayAs = "Фамилия")]
    public string SecondName { get; set; }
    [XmlIgnore]
    public string SecondName_errorMessage { get; set; }
    [XmlIgnore]
    public ErrorType SecondName_errorType { get; set; }


    [XmlAttribute(AttributeName = "I")]
    [Required(DisplayAs = "Имя")]
    public string FirstName { get; set; }
    [XmlIgnore]
    public string FirstName_errorMessage { get; set; }
    [XmlIgnore]
    public ErrorType FirstName_errorType { get; set; }
    

    [XmlAttribute(AttributeName = "O")]
    [Required(DisplayAs = "Отчество")]
    public string ThirdName { get; set; }
    [XmlIgnore]
    public string ThirdName_errorMessage { get; set; }
    [XmlIgnore]
    public ErrorType ThirdName_errorType { get; set; }

    /// <summary>
    /// Date on which any information is submitted
    /// </summary>
    [XmlIgnore]
    [ValidateByRuleClass("DateLessThan1900YearToRule", "StateOn")]
    [ValidateByRuleClass("ApplicantDateRule", "StateOn")]
    [Required(DisplayAs = "Состояние на дату")]
    public DateTime? StateOn { get; set; }
    [XmlIgnore]
    public string StateOn_errorMessage { get; set; }
    [XmlIgnore]
    public ErrorType StateOn_errorType { get; set; }
    [XmlAttribute(AttributeName = "StateOn")]
    public string StateOnString
    {
      get
      {
        return StateOn.HasValue ? StateOn.Value.ToString(DateTimeFormatToString) : null;
      }
      set
      {
        // Unparsable text, including null, leaves StateOn as it was. Parsing follows the current
        // culture.
        DateTime val;
        if(DateTime.TryParse(value, out val))
          StateOn = val;
      }
    }

    #endregion


    public static string Desc
    {
      get{
        return "Куда представляется справка";
      }
    }
    /// <summary>
    /// Очистить ФИО
    /// </summary>
    public void NullFIO()
    {
      // Sets empty strings rather than null, so GetStr returns an empty string afterwards.
      this.SecondName = string.Empty;
      this.FirstName = string.Empty;
      this.ThirdName = string.Empty;
    }

    public string GetStr()
    {
      // Joins the three parts with single spaces once any part is non-empty, so a missing part
      // leaves a double, leading or trailing space. If all three are empty or null, the result is
      // an empty string.
      if ((!String.IsNullOrEmpty(this.SecondName)) || (!String.IsNullOrEmpty(this.FirstName)) || (!String.IsNullOrEmpty(this.ThirdName)))
        return this.SecondName + " " + this.FirstName + " " + this.ThirdName;
      return string.Empty;
    }

    /// <summary>
    /// Получить начало отчетного периода.
    /// </summary>
    public string GetPeriodFrom()
    {
      // A missing period or start date gives the literal "<дата>". Otherwise format "D" with ru-RU
      // gives the long date with the month written out.
      if (this.Period == null || Period.DateFrom == null)
      {
        return "<дата>";
      }
      return this.Period.DateFrom.Value.ToString("D", System.Globalization.CultureInfo.CreateSpecificCulture("ru-RU"));
    }

    /// <summary>
    /// Получить окончание отчетного периода.
    /// </summary>
    public string GetPeriodTo()
    {
      // Same rules as GetPeriodFrom, applied to DateTo.
      if (this.Period == null || Period.DateTo == null)
      {
        return "<дата>";
      }
      return this.Period.DateTo.Value.ToString("D", System.Globalization.CultureInfo.CreateSpecificCulture("ru-RU"));
    }

    /// <summary>
    /// Copies the three name parts from another instance, which must not be null.
    /// </summary>
    public void GetFIOFromSelf(HelpAvailableData HAD)
    {
      this.SecondName = HAD.SecondName;
      this.FirstName = HAD.FirstName;
      this.ThirdName = HAD.ThirdName;
    }

  }
}
