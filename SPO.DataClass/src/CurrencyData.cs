/*
 * Describes one currency amount: the sum, the currency name and index, and, for a currency that
 * needs conversion, the rate and the date. GetTotal turns the sum into roubles.
 * IsRequiredFirstCurrency is derived from IsMetalCurrency and CurrencyIndex. It decides both
 * whether Date and Rate are required and whether GetTotal applies the rate. Date crosses XML only
 * as the text in DateString.
 */
using System;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
  [Serializable]
  public class CurrencyData : BaseData
  {
    #region Properties

    [XmlAttribute(AttributeName = "IMC")]
    public bool IsMetalCurrency { get; set; }
    
    /// <summary>
    /// Свойство не сериализуем, т.к. оно опрделяет доступность таких свойств как Date, Rate
    /// </summary>
    [XmlIgnore]
    public bool IsRequiredFirstCurrency
    {
      // For metal, any index other than -1 counts; for money, any index other than 0. A fresh
      // instance has index -1 and is not metal, so this is true until CurrencyIndex is set.
      get { return IsMetalCurrency ? (CurrencyIndex != -1) : (CurrencyIndex != 0); }
    }

    [XmlAttribute(AttributeName="S")]
    [Required]
    [DisplayingName("Сумма")]
    public string Sum { get; set; }
    [XmlIgnore]
    public string Sum_errorMessage { get; set; }
    [XmlIgnore]
    public ErrorType Sum_errorType { get; set; }

    [DisplayingName("Валюта")]
    [XmlAttribute(AttributeName = "C")]
    [Required]
    public string Currency { get; set; }
    [XmlIgnore]
    public string Currency_errorMessage { get; set; }
    [XmlIgnore]
    public ErrorType Currency_errorType { get; set; }

    [XmlAttribute(AttributeName="CI")]
    public int CurrencyIndex { get; set; }
    
    [DisplayingName("Дата")]
    [XmlIgnore]
    [RequiredIfProperty("IsRequiredFirstCurrency", Condition.Equal, true)]
    [ValidateByRuleClassIfProperty("IsRequiredFirstCurrency", Condition.Equal, true, "DateLessThan1900YearToRule", "Date")]
    public DateTime? Date { get; set; }
    [XmlIgnore]
    public string Date_errorMessage { get; set; }
    [XmlIgnore]
    public ErrorType Date_errorType { get; set; }

    [XmlAttribute(AttributeName = "D")]
    public string DateString
    {
      get
      {
        return Date.HasValue ? Date.Value.ToString(DateTimeFormatToString) : null;
      }
      set
      {
        // Text that does not parse, including null, leaves Date as it was rather than clearing it.
        // Parsing follows the current culture.
        DateTime val;
        if(DateTime.TryParse(value, out val))
          Date = val;
      }
    }

    [DisplayingName("Курс")]
    [RequiredIfProperty("IsRequiredFirstCurrency", Condition.Equal, true)]
    [XmlAttribute(AttributeName="R")]
    public string Rate { get; set; }
    [XmlIgnore]
    public string Rate_errorMessage { get; set; }
    [XmlIgnore]
    public ErrorType Rate_errorType { get; set; }
    #endregion


    /// <summary>
    /// Подсчет в рублях
    /// </summary>
    public decimal GetTotal()
    {
      // An unparsable Sum counts as 0, and an unparsable Rate leaves the sum unconverted. For
      // example, Sum "100" and Rate "2.5" with the flag true give 250. Parsing follows the current
      // culture.
      decimal sum = 0;
      decimal parseSum;
      if (decimal.TryParse(Sum, out parseSum))
        sum = parseSum;
      
      decimal rate;
      if (IsRequiredFirstCurrency && decimal.TryParse(Rate, out rate))
        sum = sum * rate;

      return sum;
    }

    #region Constructors

    public CurrencyData() : base()
    {
      // -1 marks that no currency has been chosen; IsRequiredFirstCurrency reads it differently
      // for metal and for money.
      this.CurrencyIndex = -1;
      this.IsMetalCurrency = false;
    }

    #endregion
  }
}
