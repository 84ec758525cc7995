/*
 * Holds one vehicle entry, written to XML under short names, that pairs vehicle details with a
 * property type that is required and validated. Setting Class also writes the matching numeric
 * vehicle type into Vehicle.TypeIndex, which keeps the two in step. The constructor does this with
 * None, which maps to -1.
 */
using System;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
  [Serializable]
  public class CarItemData : BaseData
  {
    #region Fields

    private CarItemCls _class;
    private InformationVehicleData m_Vehicle;
    private TypePropertyData m_Property;

    #endregion

    #region Properties

    [XmlAttribute(AttributeName = "C")]
    public CarItemCls Class
    {
      get
      {
        return _class;
      }
      set
      {
        _class = value;
        // Dereferences Vehicle, so the Vehicle getter must already return an instance whenever
        // Class is set, including from the constructor.
        Vehicle.TypeIndex = ClassToTypeIndex(value);
      }
    }
    [Validate]
    [XmlElement(ElementName = "V")]
    public InformationVehicleData Vehicle
    {
      get { return GetPVal<InformationVehicleData>("Vehicle"); }
      set { SetPVal("Vehicle", value); }
    }
    [XmlIgnore]
    public string Vehicle_errorMessage { get; set; }
    [XmlIgnore]
    public ErrorType Vehicle_errorType { get; set; }

    [XmlElement(ElementName = "P")]
    [Required]
    [Validate]
    public TypePropertyData Property
    {
      get { return GetPVal<TypePropertyData>("Property"); }
      set { SetPVal("Property", value); }
    }
    [XmlIgnore]
    public string Property_errorMessage { get; set; }
    [XmlIgnore]
    public ErrorType Property_errorType { get; set; }

    #endregion

    public CarItemData() : base() { this.Class = CarItemCls.None; }

    /// <summary>
    /// Maps a class to the TypeVehicle value stored in Vehicle.TypeIndex. Мототранспортное, None
    /// and any unlisted class all fall through to -1.
    /// </summary>
    int ClassToTypeIndex(CarItemCls cls)
    {
      switch (cls)
      {
        case CarItemCls.Морские_суда:
          return (int)TypeVehicle.МоскоеРечноеСудно;

        case CarItemCls.Воздушные_суда:
          return (int)TypeVehicle.ВоздушноеСудно;

        case CarItemCls.ТС:
          return (int)TypeVehicle.АвтомобильныйТранспорт;

        case CarItemCls.Сельхоз_техника:
          return (int)TypeVehicle.СельхозТехника;

        case CarItemCls.Дорожно_строительная_техника:
          return (int)TypeVehicle.ДорожнаяТехника;

        case CarItemCls.Иные_ТС:
          return (int)TypeVehicle.ИноеТС;

        case CarItemCls.Мототранспортное:
          break;
      }
      return -1;
    }


    /// <summary>
    /// Delegates to Vehicle.ShortToString, so it depends on Vehicle being set.
    /// </summary>
    public string GetCarDesc()
    {
      return Vehicle.ShortToString();
    }
    public string GetTOP()
    {
      return Property.ToString();
    }
  }
}
