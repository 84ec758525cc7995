/*
 * Holds one item of property or obligations data, serialized to XML under short attribute and
 * element names. Its validation attributes mostly switch on the Class value, which also decides
 * which group of fields matters: AreaDataInfo for land and property, SecuritiesInfo and
 * ReleasedSecurityInfo for securities, and TypeVehicle with VehicleDataInfo for vehicles. Nested
 * objects are read and written through the base class's GetPVal and SetPVal, keyed by property
 * name. ToString builds one descriptive Russian line whose layout depends on Class. GetAUD,
 * GetAmountTransaction and IsEquilAmountTransationToSourceFunds each convert the text amount in
 * their own way.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Набор данных по имуществу и обязательствам имущественного характера
    /// </summary>
    [Serializable()]
    public class IOEItemData : BaseData
    {
        /// <summary>
        /// Тип имущества доп.поля
        /// </summary>
        public enum TypeProperties
        {
            /// <summary>
            /// Не выбрано
            /// </summary>
            None = -1,
            /// <summary>
            /// The codes 0 to 3 are the selectable kinds. None is -1, the same value the
            /// constructor puts in TypePropertyIndex, so an untouched item selects no kind.
            /// </summary>
            Cottage = 0,
            Apartment = 1,
            Garage = 2,
            Other = 3,
            // Other names the rules use for the same kinds; a value typed in by hand has no index.
            custom = None,
            UserValue = None,
            InEmptyField = None,
            НеОпределено = None,
            /// <summary>
            /// An alias has the same underlying number as its target, so Enum.Parse on "House" or
            /// "IZhD" gives the same value as Cottage. Converting any of these values back to a
            /// name may then return any one of the names that share it.
            /// </summary>
            IZhD = Cottage,
            House = Cottage,
            ДачаЗемля = Cottage,
            Kvartira = Apartment,
            Apartments = Apartment,
            Жилье = Apartment,
            Garages = Garage,
            Otherproperty = Other,
            Комната = Other
        }

        /// <summary>
        /// Contract is an alias of Action, so both have the value 0, and None is -1 as in the other
        /// enums.
        /// </summary>
        public enum TypeTransactions
        {
            /// <summary>
            /// Не выбрано
            /// </summary>
            None = -1,
            Action = 0,
            Other = 1,
            Contract = Action
        }

        public enum TypeVehicles
        {
            /// <summary>
            /// Не выбрано
            /// </summary>
            None = -1,
            Car = 0,
            Truck = 1,
            Bike = 2,
            Agricultural = 3,
            Water = 4,
            Air = 5,
            // Other names the rules use for the same kinds; a value typed in by hand has no index.
            custom = None,
            UserValue = None,
            LegkovieAutomobili = Car,
            Cars = Car,
            GruzovieAutomobili = Truck,
            Trucks = Truck,
            MototransportnieSredstva = Bike,
            Bikes = Bike,
            SelskohozTehika = Agricultural,
            VodniyTransport = Water,
            WaterTr = Water,
            VozdushniyTransport = Air,
            AirTr = Air
        }

        /// <summary>
        /// All three indices start at -1 rather than 0, because 0 is a real choice (Cottage,
        /// Action, Car), and the default would otherwise look like a selection.
        /// </summary>
        public IOEItemData()
        {
            TypePropertyIndex = -1;
            TypeTransactionIndex = -1;
            TypeVehicleIndex = -1;
        }

        /// <summary>
        /// The XML attribute and element names are short codes. Renaming one means XmlSerializer
        /// can no longer read that value from documents written earlier.
        /// </summary>
        [XmlAttribute(AttributeName = "CL")]
        public IOEItemCls Class { get; set; }

        /// <summary>
        /// TypeProperty is required only when Class is Property. The text itself is what ToString
        /// prints, and it is also compared against "квартира" there.
        /// </summary>
        [DisplayingName("Тип имущества")]
        [RequiredIfProperty("Class", Condition.Equal, IOEItemCls.Property)]
        [XmlAttribute(AttributeName = "TP")]
        public string TypeProperty { get; set; }
        /// <summary>
        /// XmlIgnore keeps this error text, and each matching _errorType property, out of the
        /// serialized XML. The same pair follows every validated property in this class.
        /// </summary>
        [XmlIgnore()]
        public string TypeProperty_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType TypeProperty_errorType { get; set; }

        /// <summary>
        /// Integer code for the property kind, serialized separately from the TypeProperty text. It
        /// stays -1 until something assigns it.
        /// </summary>
        [XmlAttribute(AttributeName = "TPI")]
        public int TypePropertyIndex { get; set; }

        /// <summary>
        /// Количество комнат
        /// </summary>
        [XmlAttribute(AttributeName = "R")]
        public string RoomsCount { get; set; }

        /// <summary>
        /// Сведения об имуществе
        /// </summary>
        [ValidateIfProperty("Class", Condition.Equal, IOEItemCls.Property, DisplayAs = "Сведения об имуществе")]
        [ValidateIfProperty("Class", Condition.Equal, IOEItemCls.Land, DisplayAs = "Сведения о земельном участке")]
        [XmlElement(ElementName = "ADI")]
        public InformationAreaData AreaDataInfo
        {
            // AreaDataInfo is kept in the base class store under its own name, not in a field.
            // ToString dereferences it and its Address for Land and Property without a null check.
            get { return GetPVal<InformationAreaData>("AreaDataInfo"); }
            set { SetPVal("AreaDataInfo", value); }
        }
        [XmlIgnore()]
        public string AreaDataInfo_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType AreaDataInfo_errorType { get; set; }

        /// <summary>
        /// The amount is kept as text. GetAUD, GetAmountTransaction and the source-of-funds check
        /// each parse it in their own way.
        /// </summary>
        [DisplayingName("Сумма сделки")]
        [XmlAttribute(AttributeName = "AT")]
        [Required]
        public string AmountTransaction { get; set; }
        [XmlIgnore()]
        public string AmountTransaction_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType AmountTransaction_errorType { get; set; }

        /// <summary>
        /// Тип операции
        /// </summary>
        [XmlAttribute(AttributeName = "TT")]
        [RequiredIfProperty("Class", Condition.Equal, IOEItemCls.Securities)]
        [DisplayingName("Тип операции")]
        public string TypeTransaction { get; set; }
        [XmlIgnore()]
        public string TypeTransaction_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType TypeTransaction_errorType { get; set; }
        /// <summary>
        /// Тип операции
        /// </summary>
        [XmlAttribute(AttributeName = "TTI")]
        public int TypeTransactionIndex { get; set; }

        /// <summary>
        /// The securities details are checked only when Class is Securities. ToString's Securities
        /// branch reads View, CharterCapital, Nominal, Amount and Share from it.
        /// </summary>
        [DisplayingName("Сведения о ценных бумагах")]
        [IfProperty("Class", Condition.Equal, IOEItemCls.Securities)]
        [Validate]
        [XmlElement(ElementName = "SI")]
        public InformationSecurities2Data SecuritiesInfo
        {
            get { return GetPVal<InformationSecurities2Data>("SecuritiesInfo"); }
            set { SetPVal("SecuritiesInfo", value); }
        }
        [XmlIgnore()]
        public string SecuritiesInfo_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType SecuritiesInfo_errorType { get; set; }

        /// <summary>
        /// ToString uses the issuer's text and its Address as the opening parts of the securities
        /// description.
        /// </summary>
        [XmlElement(ElementName = "RSI")]
        public OrganizationData ReleasedSecurityInfo
        {
            get { return GetPVal<OrganizationData>("ReleasedSecurityInfo"); }
            set { SetPVal("ReleasedSecurityInfo", value); }
        }
        [XmlIgnore()]
        public string ReleasedSecurityInfo_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType ReleasedSecurityInfo_errorType { get; set; }

        [DisplayingName("Тип ТС")]
        [XmlAttribute(AttributeName = "TV")]
        [RequiredIfProperty("Class", Condition.Equal, IOEItemCls.Vehicle)]
        public string TypeVehicle { get; set; }
        [XmlIgnore()]
        public string TypeVehicle_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType TypeVehicle_errorType { get; set; }

        /// <summary>
        /// Тип транспортного средства
        /// </summary>
        [XmlAttribute(AttributeName = "TVI")]
        public int TypeVehicleIndex { get; set; }

        /// <summary>
        /// The comparison values are the codes of None, Car and Truck (-1, 0 and 1). PathName
        /// points the requirement at VehicleDataInfo.View. Both year rules run on
        /// VehicleDataInfo.Year only when Class is Vehicle.
        /// </summary>
        [DisplayingName("Сведения о ТС")]
        [RequiredIfProperty("TypeVehicleIndex", Condition.Less, new int[] { (int)TypeVehicles.None, (int)TypeVehicles.Car, (int)TypeVehicles.Truck }, PathName = "VehicleDataInfo.View")]
        [ValidateByRuleClassIfProperty("Class", Condition.Equal, IOEItemCls.Vehicle, "YearLessThan1900YearRule", "VehicleDataInfo.Year")]
        [ValidateByRuleClassIfProperty("Class", Condition.Equal, IOEItemCls.Vehicle, "YearMoreThanYearReportRule", "VehicleDataInfo.Year")]
        [XmlElement(ElementName = "VDI")]
        public InformationVehicleData VehicleDataInfo
        {
            get { return GetPVal<InformationVehicleData>("VehicleDataInfo"); }
            set { SetPVal("VehicleDataInfo", value); }
        }
        [XmlIgnore()]
        public string VehicleDataInfo_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType VehicleDataInfo_errorType { get; set; }

        /// <summary>
        /// Its Items are summed by IsEquilAmountTransationToSourceFunds. Each item's ReceivedAmount
        /// is text.
        /// </summary>
        [DisplayingName("Источник получения средств")]
        [Required]
        [Validate]
        [XmlElement(ElementName = "SF")]
        public SourceOfFundsListData SourceFunds
        {
            get { return GetPVal<SourceOfFundsListData>("SourceFunds"); }
            set { SetPVal("SourceFunds", value); }
        }
        [XmlIgnore()]
        public string SourceFunds_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType SourceFunds_errorType { get; set; }

        /// <summary>
        /// Основание приобретения
        /// </summary>
        [DisplayingName("Основание приобретения")]
        [Required]
        [Validate]
        [ValidateByRuleClassIfProperty("PurchaseReason.IsBasePurchase", Condition.Equal, true, "DateInRepPeriodRule", "PurchaseReason.Date")]
        [ValidateByRuleClass("DateInRepPeriodRule", "PurchaseReason.ReasonsCollection.Items.Date")]
        [ValidateByRuleClass("DateInRepPeriodRule", "PurchaseReason.CertificateOfRegistrations.Items.DateRegNum")]
        [XmlElement(ElementName = "PR")]
        public Reason PurchaseReason
        {
            get { return GetPVal<Reason>("PurchaseReason"); }
            set { SetPVal("PurchaseReason", value); }
        }
        [XmlIgnore()]
        public string PurchaseReason_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType PurchaseReason_errorType { get; set; }

        /// <summary>
        /// Free text that ToString adds at the end of every branch's details.
        /// </summary>
        [XmlElement(ElementName = "AI")]
        public string AdditionalInfo { get; set; }

        /// <summary>
        /// Delegates wholly to PurchaseReason.ToString. The reason object holds the text.
        /// </summary>
        public string GetBaseAcquisition()
        {
            return PurchaseReason.ToString();
        }

        public BaseAcquisition GetBaseAcquisitionObj()
        {
            return PurchaseReason.GetBaseAcquisitionObj();
        }

        /// <summary>
        /// Получить AUD
        /// </summary>
        /// <returns></returns>
        public double GetAUD()
        {
            // A missing or unparsable amount yields 0 instead of an exception.
            double result = 0;
            try
            {
                result = Convert.ToDouble(AmountTransaction);
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Проверка по условию "Сумма получения равно или больше общей суммы сделок" 
        /// (если сумма получения меньше 0 то проверка пропускается)
        /// </summary>
        /// <returns></returns>
        public bool IsEquilAmountTransationToSourceFunds()
        {
            double transationAmount = 0;
            // If the amount does not parse as a double, the method returns true at the end, so the
            // check passes.
            if (double.TryParse(AmountTransaction, out transationAmount))
            {
                double _sumSourceFunds = 0;
                double _tmp = 0;
                // Only received amounts that parse are added, so an unparsable entry counts as 0.
                // For example, amount 500 with funds "300", "abc" and "200" gives 500 ≤ 500, which
                // is true.
                foreach (var sData in SourceFunds.Items)
                {
                    _tmp = 0;
                    if (double.TryParse(sData.ReceivedAmount, out _tmp))
                    {
                        _sumSourceFunds += _tmp;
                    }
                }
                // A negative total of funds skips the comparison and falls through to true.
                if (_sumSourceFunds >= 0)
                {
                    return transationAmount <= _sumSourceFunds;
                }
            }
            return true;
        }

        /// <summary>
        /// Возвращает сумму, округлённую до копеек
        /// </summary>
        public string GetAmountTransaction()
        {
            // Null, empty or whitespace text gives an empty string. Any other text goes to
            // Double.Parse, which throws on non-numeric input instead of defaulting to 0 as GetAUD
            // does.
            if (!String.IsNullOrWhiteSpace(AmountTransaction))
            {
                // The value is rounded to two decimals, so "1234.567" becomes 1234.57 and is then
                // printed with the current culture's default format.
                return (Math.Round((Double.Parse(AmountTransaction)), 2).ToString());
            }
            else
            {
                return string.Empty;
            }
        }

        public override string ToString()
        {
            // Land and Securities build their text in _sbProperty and return from inside the
            // switch. Property and Vehicle fill _result and break to the final return.
            string _result = string.Empty;
            StringBuilder _sbProperty = new StringBuilder();
            // Any Class value without a case here leaves _result empty, so the method returns an
            // empty string.
            switch (Class)
            {
                case IOEItemCls.Land:
                    _sbProperty.Append("Земельный участок");
                    StringBuilder _sb1 = new StringBuilder();

                    // The land text is the fixed label followed by a parenthesized detail list.
                    // The parts are added in this order: area type, "Адрес: …", the area's own
                    // text, then AdditionalInfo.
                    _sb1.AppendWith(AreaDataInfo.Type, ", ");
                    if (!string.IsNullOrEmpty(AreaDataInfo.Address.ToString()))
                    {
                        _sb1.AppendWith(string.Format("Адрес: {0}", AreaDataInfo.Address.ToString()), ". ");
                    }
                    _sb1.AppendWith(AreaDataInfo.ToString(), ". ");
                    // Text made only of whitespace is skipped here, because IsNullOrWhiteSpace is
                    // true for it.
                    if (!string.IsNullOrEmpty(AdditionalInfo) && !string.IsNullOrWhiteSpace(AdditionalInfo))
                    {
                        _sb1.AppendWith(AdditionalInfo, ". ");
                    }

                    // Without any details the result is just "Земельный участок", with no empty
                    // parentheses.
                    if (_sb1.Length > 0)
                    {
                        _sbProperty.AppendWith(string.Format("({0})", _sb1.ToString()), " ");
                    }
                    return _sbProperty.ToString();
                case IOEItemCls.Property:
                    // The trimmed kind text becomes the head of the description, and the details
                    // go in parentheses after it.
                    if (!string.IsNullOrEmpty(TypeProperty))
                    {
                        _result = TypeProperty.Trim();
                    }

                    // The four flags are computed once. The type flag only helps decide whether
                    // any detail exists; it does not choose what is written.
                    bool _addressIsNotNullOrEmpty = !string.IsNullOrEmpty(AreaDataInfo.Address.ToString());
                    bool _typeIsNotNullOrEmpty = !string.IsNullOrEmpty(AreaDataInfo.Type);
                    bool _infoIsNotNullOrEmpty = !string.IsNullOrEmpty(AreaDataInfo.ToString());
                    bool _addtitionalInfoIsNotNullOrEmpty = !string.IsNullOrEmpty(AdditionalInfo);

                    if (_addressIsNotNullOrEmpty || _typeIsNotNullOrEmpty || _infoIsNotNullOrEmpty || _addtitionalInfoIsNotNullOrEmpty)
                    {
                        StringBuilder _sb2 = new StringBuilder();
                        // The case-insensitive match does not trim, so " квартира " with spaces
                        // does not match. For an apartment with RoomsCount "2", the rooms count
                        // "Количество комнат: 2" replaces the area type as the first detail.
                        if (!string.IsNullOrEmpty(TypeProperty)
                            && TypeProperty.ToLower() == "квартира"
                            && !string.IsNullOrEmpty(RoomsCount))
                        {
                            _sb2.AppendWith(string.Format("Количество комнат: {0}", RoomsCount), ". ");
                        }
                        else
                        {
                            _sb2.AppendWith(AreaDataInfo.Type, ". ");
                        }

                        if (_addressIsNotNullOrEmpty)
                        {
                            _sb2.AppendWith(string.Format("Адрес: {0}", AreaDataInfo.Address.ToString()), ". ");
                        }
                        if (_infoIsNotNullOrEmpty)
                        {
                            _sb2.AppendWith(AreaDataInfo.ToString(), ". ");
                        }
                        if (_addtitionalInfoIsNotNullOrEmpty)
                        {
                            _sb2.AppendWith(AdditionalInfo, ". ");
                        }

                        // With a kind text, the details go in parentheses, preceded by a space
                        // unless the trimmed head is empty. Without a kind text the details are
                        // added bare.
                        if (_sb2.Length > 0 && !string.IsNullOrEmpty(TypeProperty))
                        {
                            _result += string.Format(string.IsNullOrEmpty(_result)
                                                         ? "({0})"
                                                         : " ({0})",
                                                         _sb2.ToString());
                        }
                        else if (_sb2.Length > 0)
                        {
                            _result += string.Format(string.IsNullOrEmpty(_result)
                                                         ? "{0}"
                                                         : ". {0}",
                                                         _sb2.ToString());
                        }
                    }
                    break;
                // The head is the vehicle kind text, untrimmed, unlike the property branch.
                case IOEItemCls.Vehicle:
                    if (!string.IsNullOrEmpty(TypeVehicle))
                    {
                        _result = TypeVehicle;
                    }

                    // A null Registration is treated as an empty registration, so only it is
                    // guarded. VehicleDataInfo itself is dereferenced directly.
                    string _cur_Registration = VehicleDataInfo.Registration != null ?
                        VehicleDataInfo.Registration.ToString() : string.Empty;

                    // The flag named for an address is reused here to mean that
                    // VehicleDataInfo.Type is set.
                    _addressIsNotNullOrEmpty = !string.IsNullOrEmpty(VehicleDataInfo.Type);
                    bool _brandIsNotNullOrEmpty = !string.IsNullOrEmpty(VehicleDataInfo.Brand);
                    bool _modelCarIsNotNullOrEmpty = !string.IsNullOrEmpty(VehicleDataInfo.ModelCar);
                    bool _yearIsNotNullOrEmpty = !string.IsNullOrEmpty(VehicleDataInfo.Year);
                    bool _regIsNotNullOrEmpty = !string.IsNullOrEmpty(_cur_Registration);
                    _addtitionalInfoIsNotNullOrEmpty = !string.IsNullOrEmpty(AdditionalInfo);
                    if (_addressIsNotNullOrEmpty
                        || _brandIsNotNullOrEmpty
                        || _modelCarIsNotNullOrEmpty
                        || _yearIsNotNullOrEmpty
                        || _regIsNotNullOrEmpty
                        || _addtitionalInfoIsNotNullOrEmpty)
                    {
                        StringBuilder _sb4 = new StringBuilder();
                        // View is always added first, even though only the Type flag above, not
                        // View, counts toward the decision to build details.
                        _sb4.AppendWith(VehicleDataInfo.View, " ");
                        if (_brandIsNotNullOrEmpty)
                        {
                            _sb4.AppendWith(VehicleDataInfo.Brand, ", ");
                        }
                        if (_modelCarIsNotNullOrEmpty)
                        {
                            _sb4.AppendWith(VehicleDataInfo.ModelCar, ", ");
                        }
                        if (_yearIsNotNullOrEmpty)
                        {
                            // The year is written with the suffix "г.в.", for example "2015 г.в.".
                            _sb4.AppendWith(string.Format("{0} г.в.", VehicleDataInfo.Year), ", ");
                        }
                        if (_regIsNotNullOrEmpty)
                        {
                            _sb4.AppendWith(string.Format("место регистрации: {0}", _cur_Registration), ", ");
                        }
                        if (_addtitionalInfoIsNotNullOrEmpty)
                        {
                            _sb4.AppendWith(AdditionalInfo, ". ");
                        }
                        // The details are wrapped the same way as in the Property branch, keyed on
                        // TypeVehicle instead of TypeProperty.
                        if (_sb4.Length > 0 && !string.IsNullOrEmpty(TypeVehicle))
                        {
                            _result += string.Format(string.IsNullOrEmpty(_result)
                                                         ? "({0})"
                                                         : " ({0})",
                                                         _sb4.ToString());
                        }
                        else if (_sb4.Length > 0)
                        {
                            _result += string.Format(string.IsNullOrEmpty(_result)
                                                         ? "{0}"
                                                         : ". {0}",
                                                         _sb4.ToString());
                        }
                    }
                    break;
                case IOEItemCls.Securities:
                    // The issuer's text opens the description, followed by its address and the
                    // security kind, each added with ". ".
                    if (!string.IsNullOrEmpty(ReleasedSecurityInfo.ToString()) || !string.IsNullOrWhiteSpace(ReleasedSecurityInfo.ToString()))
                    {
                        _sbProperty.Append(ReleasedSecurityInfo.ToString());
                    }
                    if (!string.IsNullOrEmpty(ReleasedSecurityInfo.Address.ToString()))
                    {
                        _sbProperty.AppendWith(string.Format("Адрес: {0}", ReleasedSecurityInfo.Address.ToString()), ". ");
                    }
                    if (!string.IsNullOrEmpty(SecuritiesInfo.View))
                    {
                        _sbProperty.AppendWith(string.Format("Вид ценной бумаги: {0}", SecuritiesInfo.View), ". ");
                    }
                    double _cur_CharterCapital;
                    if (!string.IsNullOrEmpty(SecuritiesInfo.CharterCapital))
                    {
                        // A parsable capital is printed with thousands grouping and two decimals,
                        // so 1500000 becomes "1,500,000.00" (separators follow the current
                        // culture).
                        if (Double.TryParse(SecuritiesInfo.CharterCapital, out _cur_CharterCapital))
                        {
                            _sbProperty.AppendWith(string.Format("уставной капитал: {0:#,##0.00} руб.", _cur_CharterCapital), ", ");
                        }
                        else
                        {
                            // A string argument ignores the "#,##0.00" format, so unparsable text
                            // is inserted exactly as typed.
                            _sbProperty.AppendWith(string.Format("уставной капитал: {0:#,##0.00} руб.", SecuritiesInfo.CharterCapital), ", ");
                        }
                    }
                    double _cur_Nominal;
                    if (!string.IsNullOrEmpty(SecuritiesInfo.Nominal))
                    {
                        if (Double.TryParse(SecuritiesInfo.Nominal, out _cur_Nominal))
                        {
                            _sbProperty.AppendWith(string.Format("номинальная стоимость: {0:#,##0.00} руб.", _cur_Nominal), ", ");
                        }
                        else
                        {
                            _sbProperty.AppendWith(string.Format("номинальная стоимость: {0:#,##0.00} руб.", SecuritiesInfo.Nominal), ", ");
                        }
                    }
                    // Quantity is printed as entered, with the unit "шт.".
                    if (!string.IsNullOrEmpty(SecuritiesInfo.Amount))
                    {
                        _sbProperty.AppendWith(string.Format("количество: {0} шт.", SecuritiesInfo.Amount), ", ");
                    }
                    double _cur_share = 0;
                    if (!string.IsNullOrEmpty(SecuritiesInfo.Share) && double.TryParse(SecuritiesInfo.Share, out _cur_share))
                    {
                        string _str_cur_share = string.Empty;
                        // A share of 0 or less, or one that does not parse, leaves the text empty,
                        // so a parsed non-positive value prints "доля: %".
                        if (_cur_share > 0)
                        {
                            // Precision grows from 2 digits until the formatted text reads back as
                            // non-zero. This keeps tiny shares from showing as 0.00. For 0.0004, 2
                            // and 3 digits give "0.00", and 4 digits give "0.0004", which ends the
                            // loop. At most 17 digits are tried.
                            for (int digits = 2; digits <= 17; digits++)
                            {
                                _str_cur_share = Math.Round(_cur_share, digits).ToString("#,##0.00################");
                                double _tmpDouble = 0;
                                if (Double.TryParse(_str_cur_share, out _tmpDouble) && _tmpDouble != 0) break;
                            }
                        }

                        // The share uses ", " as its separator and ends with a percent sign.
                        _sbProperty.AppendWith(string.Format("доля: {0}%", _str_cur_share), ", ");
                    }
                    if (!string.IsNullOrEmpty(AdditionalInfo))
                    {
                        _sbProperty.AppendWith(AdditionalInfo, ". ");
                    }
                    return _sbProperty.ToString();
            }

            // This is reached only by the Property and Vehicle cases and by any Class value
            // without a case.
            return _result;
        }
    }
}
