/*
 * Holds one vehicle entry: type, kind, brand, model, year and registration place as display text,
 * with list-backed fields paired with an index. Kind is required and shown only when the type is
 * neither МоскоеРечноеСудно nor ВоздушноеСудно; the RequiredIfProperty rule on View, IsViewEnabled
 * and Clone all test the same two values. ShortToString joins kind, brand, model and year, and
 * ToString puts Type in front of that text.
 */
using System;
using System.Xml.Serialization;

using SPO;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Holds information about vehicle (using in PO_3_6)
    /// </summary>
    [Serializable]
    public class InformationVehicleData : BaseData
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public InformationVehicleData()
        {
            // Every index starts at -1 instead of the int default 0. ModelIndex is XmlIgnore, so
            // an entry read back from XML keeps the -1 set here, while the other indexes are
            // restored from their attributes.
            BrandIndex = -1;
            TypeIndex = -1;
            ModelIndex = -1;
            YearIndex = -1;
        }


        #region Public

        /// <summary>
        /// Тип
        /// </summary>
        [DisplayingName("Тип")]
        [RequiredIfProperty("TypeEnabled", Condition.Equal, true)]
        [XmlAttribute(AttributeName = "T")]
        public string Type { get; set; }


        /// <summary>
        /// Тип Индекс
        /// </summary>
        [XmlAttribute(AttributeName = "TI")]
        public int TypeIndex { get; set; }


        /// <summary>
        /// Тип Доступность
        /// </summary>
        [XmlAttribute(AttributeName = "TE")]
        public bool TypeEnabled { get; set; }


        /// <summary>
        /// Вид
        /// </summary>
        [DisplayingName("Вид")]
        [RequiredIfProperty("TypeIndex", Condition.NotIn, new int[] { (int)TypeVehicle.МоскоеРечноеСудно, (int)TypeVehicle.ВоздушноеСудно }, DisplayAs = "Вид")]
        [XmlAttribute(AttributeName = "V")]
        public string View { get; set; }

        
        /// <summary>
        /// Test for enabled property
        /// </summary>
        [XmlIgnore]
        public bool IsViewEnabled { get { return TypeIndex != (int)TypeVehicle.МоскоеРечноеСудно && TypeIndex != (int)TypeVehicle.ВоздушноеСудно; } }


        /// <summary>
        /// Марка
        /// </summary>
        [DisplayingName("Марка")]
        [Required()]
        [XmlAttribute(AttributeName = "B")]
        public string Brand { get; set; }


        /// <summary>
        /// Марка Индекс
        /// </summary>
        [XmlAttribute(AttributeName = "BI")]
        public int BrandIndex { get; set; }


        /// <summary>
        /// Модель
        /// </summary>
        [DisplayingName("Модель")]
        [Required()]
        [XmlAttribute(AttributeName = "M")]
        public string ModelCar { get; set; }


        /// <summary>
        /// Модель индекс
        /// </summary>
        [XmlIgnore]
        public int ModelIndex { get; set; }


        /// <summary>
        /// Год изготовления
        /// </summary>
        [DisplayingName("Год изготовления")]
        [Required()]
        [XmlAttribute(AttributeName = "Y")]
        [ValidateByRuleClass("YearLessThan1900YearRule", "Year")]
        [ValidateByRuleClass("YearMoreThanYearReportRule", "Year")]
        public string Year { get; set; }
        /// <summary>
        /// The year error text and error type are XmlIgnore and are not set anywhere in this class;
        /// they live only in memory and are not written to XML.
        /// </summary>
        [XmlIgnore]
        public string Year_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Year_errorType { get; set; }


        /// <summary>
         /// Год индекс
        /// </summary>
        [XmlAttribute(AttributeName = "YI")]
        public int YearIndex { get; set; }


        /// <summary>
        /// Место регистрации
        /// </summary>
        [DisplayingName("Место регистрации")]
        [Required()]
        [XmlAttribute(AttributeName = "R")]
        public string Registration { get; set; }
        #endregion


        #region Public methods

        /// <summary>
        /// Copies the listed fields one by one; Year_errorMessage and Year_errorType are not
        /// copied.
        /// </summary>
        public InformationVehicleData Clone()
        {
            // View is cleared when the type is one of the two vessel values, so a kind left from
            // an earlier type choice does not reach the copy even though the source still holds
            // it.
            return new InformationVehicleData()
            {
                Type = Type,
                TypeIndex = TypeIndex,
                TypeEnabled = TypeEnabled,
                View = ((TypeIndex == (int)TypeVehicle.МоскоеРечноеСудно || TypeIndex == (int)TypeVehicle.ВоздушноеСудно) ? String.Empty : View),
                Brand = Brand,
                BrandIndex = BrandIndex,
                ModelCar = ModelCar,
                ModelIndex = ModelIndex,
                Year = Year,
                YearIndex = YearIndex,
                Registration = Registration
            };
        }


        /// <summary>
        /// Краткое строковое представление
        /// </summary>
        public string ShortToString()
        {
            var l_String = new System.Text.StringBuilder();

            // View is skipped when IsViewEnabled is false, so a leftover kind on a vessel type is
            // hidden here too. Example: View "C", Brand "A", ModelCar "B", Year "2010" gives the
            // parts C, A, B and "2010 г.в.", each added with the ", " separator.
            if (!String.IsNullOrEmpty(View) && IsViewEnabled)
                l_String.AppendWith(View, ", ");

            if (!String.IsNullOrEmpty(Brand))
                l_String.AppendWith(Brand, ", ");

            if (!String.IsNullOrEmpty(ModelCar))
                l_String.AppendWith(ModelCar, ", ");

            // Year is printed as entered, with the "г.в." suffix; it is not parsed here.
            if (!String.IsNullOrEmpty(Year))
                l_String.AppendWith(string.Format("{0} г.в.", Year), ", ");

            return l_String.ToString(); ;
        }


        /// <summary>
        /// Type comes first, then the short form as one more part; with every field empty the
        /// result is an empty string.
        /// </summary>
        public override string ToString()
        {
            var l_String = new System.Text.StringBuilder();

            if (!String.IsNullOrEmpty(Type))
                l_String.AppendWith(Type, ", ");

            // ShortToString is called once and appended as a single part, so it is separated from
            // Type by the same ", ".
            var l_ShortString = ShortToString();
            if (!string.IsNullOrEmpty(l_ShortString))
                l_String.AppendWith(l_ShortString, ", ");

            return l_String.ToString();
        }
        #endregion        
    }
}
