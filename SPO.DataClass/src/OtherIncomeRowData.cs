/*
 * One row of other income: a chosen income type and kind, one detail tab picked by TypeIncomeIndex
 * (property, vehicle or securities), an issuer organization, the amount and free text. Validation
 * attributes tie each tab's checks to that index. Each field has _errorMessage and _errorType
 * companions that hold results but are not serialized. GetTitle uses the same index to turn the
 * row into one display line, and GetIncome returns the total from CurrencyData.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class OtherIncomeRowData : BaseData
    {
        /// <summary>
        /// Both indexes start at -1, which matches no tab constant and neither case 4 nor 5, so
        /// GetTitle falls back to DefaultTitle until a type is chosen.
        /// </summary>
        public OtherIncomeRowData()
        {
            TypeIncomeIndex = -1;
            ViewIncomeIndex = -1;
        }
        /// <summary>
        /// Вкладка "Тип дохода"
        /// </summary>
        [XmlAttribute(AttributeName = "TI")]
        [Validation.RequiredAttribute]
        [Validation.DisplayingNameAttribute("Тип дохода")]
        public string TypeIncome
        {
            get; set;
        }
        /// <summary>
        /// Holds the last validation result for TypeIncome and is not saved; every other
        /// _errorMessage and _errorType pair here follows the same pattern.
        /// </summary>
        [XmlIgnore]
        public string TypeIncome_errorMessage
        {
            get; set;
        }
        [XmlIgnore]
        public ErrorType TypeIncome_errorType
        {
            get; set;
        }
        /// <summary>
        /// Saved as TII beside the TypeIncome text. The text is what is displayed, while the index
        /// picks the tab, the validation branch and the GetTitle case.
        /// </summary>
        [XmlAttribute(AttributeName = "TII")]
        public int TypeIncomeIndex
        {
            get; set;
        }
        /// <summary>
        /// Required for every TypeIncomeIndex except 4.
        /// </summary>
        [XmlAttribute(AttributeName = "VI")]
        [Validation.RequiredIfPropertyAttribute("TypeIncomeIndex", Validation.Condition.NotContainedIn, new int[] { 4 })]
        [Validation.DisplayingNameAttribute("Вид дохода")]
        public string ViewIncome
        {
            get; set;
        }
        [XmlIgnore]
        public string ViewIncome_errorMessage
        {
            get; set;
        }
        [XmlIgnore]
        public ErrorType ViewIncome_errorType
        {
            get; set;
        }
        [XmlAttribute(AttributeName = "VII")]
        public int ViewIncomeIndex
        {
            get; set;
        }
        /// <summary>
        /// Вкладка "Сведения об имуществе"
        /// </summary>
        [XmlElement(ElementName = "P")]
        [Validation.ValidateAttribute]
        [Validation.IfPropertyAttribute("TypeIncomeIndex", Validation.Condition.Equals, TypeIncomeIndex_Property)]
        [Validation.DisplayingNameAttribute("Сведения об имуществе")]
        public PropertyInformationData Property
        {
            // Validated only when TypeIncomeIndex is 0, the property tab; GetTitle reads Type,
            // View, Rooms, Address and Area from it.
            get
            {
                return GetPVal<PropertyInformationData>("Property");
            }
            set
            {
                SetPVal<PropertyInformationData>("Property", value);
            }
        }
        [XmlIgnore]
        public string Property_errorMessage
        {
            get; set;
        }
        [XmlIgnore]
        public ErrorType Property_errorType
        {
            get; set;
        }


        /// <summary>
        /// Вкладка "Сведения о транспортном средстве"
        /// </summary>
        [XmlElement(ElementName = "V")]
        [Validation.ValidateByRuleClassAttribute("YearLessThan1900YearRule", "Vehicle.Year")]
        [Validation.IfPropertyAttribute("TypeIncomeIndex", Validation.Condition.Equals, TypeIncomeIndex_Vehicle)]
        [Validation.ValidateByRuleClassAttribute("YearMoreThanYearReportRule", "Vehicle.Year")]
        [Validation.DisplayingNameAttribute("Сведения о транспортном средстве")]
        [Validation.RequiredIfPropertyAttribute("TypeIncomeIndex", Validation.Condition.Equals, TypeIncomeIndex_Vehicle,PathName="Vehicle.Type")] 
        [Validation.RequiredIfPropertyAttribute("Vehicle.TypeIndex", Validation.Condition.NotContainedIn, new int[] { -1,0,1 }, PathName = "Vehicle.View")]
        public InformationVehicleData Vehicle
        {
            // Both year rules run on Vehicle.Year. Vehicle.Type is required when the row is a
            // vehicle income, and Vehicle.View is required when Vehicle.TypeIndex is anything
            // other than -1, 0 or 1.
            get
            {
                return GetPVal<InformationVehicleData>("Vehicle");
            }
            set
            {
                SetPVal<InformationVehicleData>("Vehicle", value);
            }
        }
        [XmlIgnore]
        public string Vehicle_errorMessage
        {
            get; set;
        }
        [XmlIgnore]
        public ErrorType Vehicle_errorType
        {
            get; set;
        }
        /// <summary>
        /// Вкладка "Сведения о ценных бумагах"
        /// </summary>
        [XmlElement(ElementName = "S")]
        [Validation.IfPropertyAttribute("TypeIncomeIndex", Validation.Condition.Equals, TypeIncomeIndex_Securities)]
        [Validation.ValidateAttribute]
        [Validation.DisplayingNameAttribute("Сведения о ценных бумагах")]
        public InformationSecuritiesData Securities
        {
            // Validated only when TypeIncomeIndex is 2; its TypeIndex picks what GetTitle shows
            // for it.
            get
            {
                return GetPVal<InformationSecuritiesData>("Securities");
            }
            set
            {
                SetPVal<InformationSecuritiesData>("Securities", value);
            }
        }
        [XmlIgnore]
        public string Securities_errorMessage
        {
            get; set;
        }
        [XmlIgnore]
        public ErrorType Securities_errorType
        {
            get; set;
        }
        /// <summary>
        /// Вкладка "Организация-эмитент"
        /// </summary>
        [XmlElement(ElementName = "RS")]
        public OrganizationData ReleasedSecurity
        {
            // Carries no validation attributes. Besides the securities tab, GetTitle also reads it
            // for income types 4 and 5 through GetOrganizationToString.
            get
            {
                return GetPVal<OrganizationData>("ReleasedSecurity");
            }
            set
            {
                SetPVal<OrganizationData>("ReleasedSecurity", value);
            }
        }
        [XmlIgnore]
        public string ReleasedSecurity_errorMessage
        {
            get; set;
        }
        [XmlIgnore]
        public ErrorType ReleasedSecurity_errorType
        {
            get; set;
        }
        /// <summary>
        /// Вкладка "Величина дохода"
        /// </summary>
        [XmlElement(ElementName = "C")]
        [Validation.ValidateAttribute]
        [Validation.DisplayingNameAttribute("Величина дохода")]
        [Validation.ValidateByRuleClassIfPropertyAttribute("Currency.IsRequiredFirstCurrency",Validation.Condition.Equals, true, "DateInRepPeriodRule", "Currency.Date")]        
        public CurrencyData Currency
        {
            // DateInRepPeriodRule checks Currency.Date only when Currency.IsRequiredFirstCurrency
            // is true; GetIncome takes its total from this object.
            get
            {
                return GetPVal<CurrencyData>("Currency");
            }
            set
            {
                SetPVal<CurrencyData>("Currency", value);
            }
        }        
        [XmlIgnore]
        public string Currency_errorMessage
        {
            get; set;
        }
        [XmlIgnore]
        public ErrorType Currency_errorType
        {
            get; set;
        }
        
        /// <summary>
        /// Free text that every GetTitle branch, DefaultTitle included, appends last.
        /// </summary>
        [XmlAttribute(AttributeName = "AI")]
        public string AdditionalInfo
        {
            get; set;
        }
        [XmlIgnore]
        public string AdditionalInfo_errorMessage
        {
            get; set;
        }
        [XmlIgnore]
        public ErrorType AdditionalInfo_errorType
        {
            get; set;
        }
        /// <summary>
        /// These indexes pick the tab whose data is validated and used in GetTitle.
        /// </summary>
        private const int TypeIncomeIndex_Property = 0;
        private const int TypeIncomeIndex_Vehicle = 1;
        private const int TypeIncomeIndex_Securities = 2;

        /// <summary>
        /// Used by GetTitle for the property tab. It returns empty when Property is null or has no
        /// Area, so that step adds nothing.
        /// </summary>
        public string Area()
        {
            if (this.Property != null)
                if (!string.IsNullOrEmpty(this.Property.Area))
                    return $"Площадь: {this.Property.Area} м2";
            return string.Empty;
        }

        /// <summary>
        /// Builds a display line in two parts. The head is TypeIncome, then ViewIncome and the
        /// tab's own type text, each passed with ". ". After a space comes an optional group in
        /// parentheses, joined with the separators given to AppendWith, and it is added only when
        /// it ends up non-empty. Index 3, -1 or any other unlisted value discards this work and
        /// returns DefaultTitle instead.
        /// </summary>
        public string GetTitle()
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(TypeIncome))
                sb.Append(TypeIncome);
            sb.AppendWith(ViewIncome, ". ");
            switch (TypeIncomeIndex)
            {
                case TypeIncomeIndex_Property:
                    if (!string.IsNullOrEmpty(Property.Type))
                        sb.AppendWith(Property.Type.Trim(), ". ");
                    // The group is built only if view, address, area or additional info has text;
                    // Rooms alone does not start it.
                    if (!string.IsNullOrEmpty(Property.View) || !string.IsNullOrEmpty(Property.Address.ToString()) || !string.IsNullOrEmpty(Area()) || !string.IsNullOrEmpty(this.AdditionalInfo))
                    {
                        var sbProperty = new StringBuilder();
                        // Rooms replaces View only when TypeIndex is 2, ViewIndex is 0 and Rooms
                        // is filled; otherwise View is used if present. Address, area and
                        // additional info then follow with ". ".
                        if (Property.TypeIndex == 2 && Property.ViewIndex == 0 && !string.IsNullOrEmpty(Property.Rooms))
                        {   //Квартира
                            sbProperty.AppendFormat("Количество комнат: {0}", Property.Rooms);
                        }
                        else if (!string.IsNullOrEmpty(Property.View))
                        {
                            sbProperty.AppendFormat("{0}", Property.View);
                        }
                        if (!string.IsNullOrEmpty(Property.Address.ToString()))
                            sbProperty.AppendWith($"Адрес: {Property.Address.ToString()}", ". ");
                        sbProperty.AppendWith(Area(), ". ");
                        sbProperty.AppendWith(this.AdditionalInfo, ". ");
                        if (sbProperty.Length > 0)
                            sb.AppendWith($"({sbProperty.ToString()})", " ");
                    }
                    break;
                case TypeIncomeIndex_Vehicle:
                    if (!string.IsNullOrEmpty(Vehicle.Type))
                        sb.AppendWith(Vehicle.Type.Trim(), ". ");
                    var sbVehicle = new StringBuilder();
                    // View is included only while IsViewEnabled is true. Brand follows with ". ",
                    // then model, year, registration and additional info with ", "; for example,
                    // Brand "X", ModelCar "Y" and Year "2010" put X, Y and "2010 г.в." into the
                    // group in that order.
                    if (!string.IsNullOrEmpty(Vehicle.View) && Vehicle.IsViewEnabled)
                        sbVehicle.Append(Vehicle.View);

                    sbVehicle.AppendWith(Vehicle.Brand, ". ");
                    sbVehicle.AppendWith(Vehicle.ModelCar, ", ");
                    if (!string.IsNullOrEmpty(Vehicle.Year))
                        sbVehicle.AppendWith($"{Vehicle.Year} г.в.", ", ");
                    if (!string.IsNullOrEmpty(Vehicle.Registration))
                        sbVehicle.AppendWith($"место регистрации: {Vehicle.Registration}", ", ");
                    sbVehicle.AppendWith(this.AdditionalInfo, ", ");
                    if (sbVehicle.Length > 0)
                        sb.AppendWith($"({sbVehicle.ToString()})", " ");
                    break;
                case TypeIncomeIndex_Securities:                    
                    if (!string.IsNullOrEmpty(Securities.Type))
                        sb.AppendWith(Securities.Type.Trim(), ". ");
                    var sbSecurities = new StringBuilder();
                    // Securities.TypeIndex 0 adds a share line only when Percent is filled, so
                    // Percent "25" gives "Доля 25%."; 1 adds View; any other index adds nothing
                    // here. The issuer's form, company and address from ReleasedSecurity follow.
                    switch (Securities.TypeIndex)
                    {
                        case 0:
                            if (!string.IsNullOrEmpty(Securities.Percent))
                                sbSecurities.Append(string.Format("Доля {0}%.", Securities.Percent));
                            break;
                        case 1:
                            sbSecurities.AppendFormat("{0}", Securities.View);
                            break;
                    }
                    sbSecurities.AppendWith(ReleasedSecurity.OrganizationForm, " ");
                    sbSecurities.AppendWith(ReleasedSecurity.Company, " ");
                    if (!string.IsNullOrEmpty(ReleasedSecurity.Address.ToString()))
                        sbSecurities.AppendWith($"Адрес: {ReleasedSecurity.Address.ToString()}", ". ");
                    if (!string.IsNullOrEmpty(this.AdditionalInfo))
                        sbSecurities.AppendWith(this.AdditionalInfo, ". ");
                    if (sbSecurities.Length > 0)
                        sb.AppendWith($"({sbSecurities.ToString()})", " ");
                    break;                
                // These two types add no tab type text to the head and show only the organization
                // group built from ReleasedSecurity.
                case 4://Иной доход
                case 5://Вознаграждение, полученное в связи с выполнением иной оплачиваемой работы
                    var sbBonus = GetOrganizationToString();
                    if (sbBonus.Length > 0)
                        sb.AppendWith($"({sbBonus.ToString()})", " ");
                    break;
                default:
                    return DefaultTitle();                    
            }
            return sb.ToString();
        }
        /// <summary>
        /// Same issuer sequence as the securities branch: organization form and company joined with
        /// spaces, then "Адрес: ..." when the address text is non-empty, then additional info with
        /// ". ".
        /// </summary>
        private StringBuilder GetOrganizationToString()
        {
            var sbBonus = new StringBuilder();
            sbBonus.AppendWith(ReleasedSecurity.OrganizationForm, " ");
            sbBonus.AppendWith(ReleasedSecurity.Company, " ");
            if (!string.IsNullOrEmpty(ReleasedSecurity.Address.ToString()))
                sbBonus.AppendWith($"Адрес: {ReleasedSecurity.Address.ToString()}", ". ");
            if (!string.IsNullOrEmpty(this.AdditionalInfo))
                sbBonus.AppendWith(this.AdditionalInfo, ". ");
            return sbBonus;
        }
        /// <summary>
        /// Starts from an empty builder, so nothing from GetTitle's head is kept; TypeIncome,
        /// ViewIncome and AdditionalInfo make up the whole title.
        /// </summary>
        private string DefaultTitle()
        {
            var sb = new StringBuilder();
            sb.Append(TypeIncome);                        
            if (!string.IsNullOrEmpty(ViewIncome))
                sb.AppendWith(ViewIncome, ". ");
            if (!string.IsNullOrEmpty(this.AdditionalInfo))
                sb.AppendWith(this.AdditionalInfo, ". ");
            return sb.ToString();
        }

        /// <summary>
        /// Delegates to CurrencyData.GetTotal, so Currency must be set.
        /// </summary>
        public decimal GetIncome()
        {
            return this.Currency.GetTotal();
        }
        /// <summary>
        /// Fixed caption for this kind of row, shared by all instances.
        /// </summary>
        public static string Desc
        {
            get
            {
                return "Иные доходы";
            }
        }
    }
}
