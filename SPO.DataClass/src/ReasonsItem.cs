/*
 * Holds one document record (type, directory index, date, number, place) that is written to XML as
 * short attributes. Date itself is excluded from XML and travels through DateString, which formats
 * it with DateTimeFormatToString and parses it back. Required fields carry paired error message
 * and type properties that never reach XML. Clone copies the five data fields, and ToString joins
 * the filled ones into one line.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;

using SPO.Validation;

namespace SPO.DataClass
{
  /// <summary>
  /// Основания для проведения ОМП
  /// </summary>
  [Serializable]
  public class ReasonsItem : BaseData
  {
    public  ReasonsItem()
    {
      // Starts at -1 rather than 0, so a new item does not carry index 0 until one is assigned.
      DocumentTypeIndex = -1;
    }

    /// <summary>
    /// Тип документа
    /// </summary>
    [DisplayingName("Тип документа")]
    [XmlAttribute(AttributeName = "DT")]
    [Required]
    public  string DocumentType { get; set; }

    [XmlIgnore]
    public string DocumentType_errorMessage { get; set; }

    [XmlIgnore]
    public ErrorType DocumentType_errorType { get; set; }

    /// <summary>
    /// Индекс типа документа (по справочнику)
    /// </summary>
    [XmlAttribute(AttributeName = "DTI")]
    public int DocumentTypeIndex { get; set; }

    /// <summary>
    /// Дата составления
    /// </summary>
    [DisplayingName("Дата")]
    [XmlIgnore]
    [Required]
    [ValidateByRuleClass("DateLessThan1900YearToRule", "Date")]
    public DateTime? Date { get; set; }

    [XmlIgnore]
    public string Date_errorMessage { get; set; }

    [XmlIgnore]
    public ErrorType Date_errorType { get; set; }

    [XmlAttribute("D")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string DateString
    {
      get
      {
        // A missing date yields null, so the serializer writes no D attribute.
        return Date.HasValue ? Date.Value.ToString(DateTimeFormatToString) : null;
      }
      set
      {
        DateTime dt;
        // Parsing uses the current culture; unparsable or null text leaves Date unchanged instead
        // of throwing.
        if (DateTime.TryParse(value, out dt))
        {
          Date = dt;
        }
      }
    }

    /// <summary>
    /// Номер
    /// </summary>
    [DisplayingName("Номер")]
    [XmlAttribute(AttributeName = "N")]
    [Required]
    public  string Number { get; set; }

    [XmlIgnore]
    public string Number_errorMessage { get; set; }

    [XmlIgnore]
    public ErrorType Number_errorType { get; set; }

    /// <summary>
    /// Место составления
    /// </summary>
    [XmlAttribute(AttributeName = "P")]
    public  string Place { get; set; }

    /// <summary>
    /// Возвращает копию объекта
    /// </summary>
    public ReasonsItem Clone()
    {
      // Error messages and error types are not copied, so the copy starts with none.
      return new ReasonsItem { 
        DocumentType = DocumentType,
        DocumentTypeIndex = DocumentTypeIndex,
        Date = Date,
        Number = Number,
        Place = Place
      };
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();

      if (!string.IsNullOrEmpty(DocumentType))
      {
        sb.AppendWith(DocumentType, ". ");
      }

      if (!string.IsNullOrEmpty(Number))
      {
        sb.AppendWith(string.Format("№ {0}", Number), " ");
      }

      if (Date.HasValue)
      {
        // Goes through DateString, so the date shows in the same format as in XML.
        sb.AppendWith(DateString, " от ");
      }

      if (!string.IsNullOrEmpty(Place))
      {
        sb.AppendWith(string.Format("Составлен: {0}", Place), ". ");
      }

      return sb.ToString();
    }
  }
}
