/*
 * Lets a row entered in the income or expense section be copied into the real estate, vehicle or
 * securities sections. When a source section raises its event, the matching handler picks a target
 * section by the row's category index and asks the user with a Yes/No message box. On Yes, it
 * builds a new item from the row's fields plus empty containers and fires a private delegate that
 * the constructor pointed at the target section's handler. Land items reported by the real estate
 * section are also offered as an address-only house entry for that same section. All of the wiring
 * happens once, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using SPO.DataClass;

namespace SPO {
    /// <summary>
    /// These are the payloads for the copy events: each carries one row or item, and the expense
    /// variant also carries the category that CopyEventExpensesDataHandler switches on.
    /// </summary>
    public class CopyEventIncomeDataArg : EventArgs {
        public OtherIncomeRowData OtherIncomeRowData { get; set; }
    }
    public class CopyEventRealEstateDataArg : EventArgs {
        public RealEstateItemData RealEstateItemData { get; set; }
    }
    public class CopyEventVehiclesDataArg : EventArgs {
        public CarItemData CarItemData { get; set; }
    }
    public class CopyEventSecuritiesInformationDataArg : EventArgs {
        public IS51ItemData IS51ItemData { get; set; }
    }
    public class CopyEventOtherSecuritiesInformationDataArg : EventArgs {
        public IS52ItemData IS52ItemData { get; set; }
    }
    public class CopyEventExpensesDataArg : EventArgs {
        public IOEItemData IOEItemData { get; set; }
        public IOEItemCls IOEItemCls { get; set; }
    }

    /// <summary>
    /// Holds the six sections only to connect them. It keeps no row state between events, so each
    /// copy request is handled on its own.
    /// </summary>
    public class CopyDataSection {
        /// <summary>
        /// These are the prompt formats: {0} receives one of the section names below, so a vehicle
        /// row, for example, asks about "раздел 3.2".
        /// </summary>
        private const string questionText = "Копировать данные в {0}?";
        private const string questionTextAddress = "Копировать адрес в {0}?";
        private const string questionHeader = "Вопрос";

        private const string namePart3_1 = @"раздел 3.1";
        private const string namePart3_2 = @"раздел 3.2";
        private const string namePart5_1 = @"раздел 5.1";
        private const string namePart5_2 = @"раздел 5.2";
        /// <summary>
        /// This is the target name shown in the address prompt for the land-to-house copy.
        /// </summary>
        private const string nameTypeProperty = @"Жилые дома, дачи";

        /// <summary>
        /// These are plain delegate fields rather than public events, invoked with this object as
        /// sender. Only the constructor attaches handlers to them, one target-section handler each,
        /// so the null checks before each call only skip the call when nothing is attached.
        /// </summary>
        private EventHandler<CopyEventRealEstateDataArg> CopyRealEstateData;
        private EventHandler<CopyEventVehiclesDataArg> CopyVehiclesData;
        private EventHandler<CopyEventSecuritiesInformationDataArg> CopySecuritiesInformationData;
        private EventHandler<CopyEventOtherSecuritiesInformationDataArg> CopyOtherSecuritiesInformationData;


        private onSelfIncome incomeData;
        private InformationOnTheCosts expensesData;
        private RealEstate realEstateData;
        private Vehicles vechicleData;

        private InformationSecurities_5 securityData;
        private IS52 otherSecutityData;



        /// <summary>
        /// All six sections must be non-null, since each is dereferenced here to subscribe. Income,
        /// expenses and real estate act as sources, so this object's handlers are attached to their
        /// events. Real estate, vehicles and both securities sections act as targets, so their
        /// handlers are attached to the private delegates. Real estate therefore plays both roles.
        /// </summary>
        public CopyDataSection( onSelfIncome incomeData, InformationOnTheCosts expensesData, RealEstate realEstateData, Vehicles vechicleData,InformationSecurities_5 securityData,IS52 otherSecutityData) {
            this.incomeData = incomeData;
            this.expensesData = expensesData;
            this.realEstateData = realEstateData;
            this.vechicleData = vechicleData;
            this.securityData = securityData;
            this.otherSecutityData = otherSecutityData;


            this.incomeData.AddNewIncome += CopyIncomeDataHandler;
            this.expensesData.CopyEventExpensesData += CopyEventExpensesDataHandler;

            this.CopyRealEstateData += this.realEstateData.CopyRealEstateHandler;
            this.CopyVehiclesData += this.vechicleData.CopyVechicleDataHandler;
            this.CopySecuritiesInformationData += this.securityData.CopySecuritiesInformationDataHandler;
            this.CopyOtherSecuritiesInformationData += this.otherSecutityData.CopyOtherSecuritiesInformationDataHandler;

            // Closes a loop with the real estate section: land items it reports come back here and
            // may be sent to it again as a house item.
            this.realEstateData.CopyEventRealEstateData += CopyRealEstateHandler;

        }
        //обработка копирования для раздела Расходы
        private void CopyEventExpensesDataHandler(object sender, CopyEventExpensesDataArg arg) {
            // Land and other real estate both use the 3.1 prompt, and vehicles use 3.2. Any
            // category not listed here is ignored without a prompt, and a No answer drops the copy
            // entirely.
            switch (arg.IOEItemCls) {
                case IOEItemCls.Land :
                    if(ShowQuestionCopyData(namePart3_1)) {
                        CopyLandExpensesData(arg.IOEItemData);
                    }
                    break;
                case IOEItemCls.RealEstate :
                    if (ShowQuestionCopyData(namePart3_1)) {
                        CopyRealEstateExpensesData(arg.IOEItemData);
                    }
                    break;
                case IOEItemCls.Vehicle:
                    if (ShowQuestionCopyData(namePart3_2)) {
                        CopyVehicleExpensesData(arg.IOEItemData);
                    }
                    break;
                case IOEItemCls.Securities :
                    // The transaction type chooses between 5.1 (Action) and 5.2 (Other). The index
                    // cannot equal both, so at most one prompt appears. A null row, or any other
                    // transaction type, prompts nothing.
                    if (arg.IOEItemData != null && arg.IOEItemData.TypeTransactionIndex == (int)IOEItemData.TypeTransactions.Action) {
                        if (ShowQuestionCopyData(namePart5_1)) {
                            CopySecuritiesExpensesData(arg.IOEItemData);
                        }
                    }
                    if (arg.IOEItemData != null && arg.IOEItemData.TypeTransactionIndex == (int)IOEItemData.TypeTransactions.Other) {
                        if (ShowQuestionCopyData(namePart5_2)) {
                            CopyOtherSecuritiesExpensesData(arg.IOEItemData);
                        }
                    }
                    break;
            }
        }

        //копирование формы Прочие сделки с цен.бумагами
        private void CopyOtherSecuritiesExpensesData(IOEItemData iOEItemData) {
            // Only the view, its index and the issuer are carried over. Price and Amount start as
            // fresh empty objects, so the target item arrives with non-null parts for the user to
            // fill.
            if (iOEItemData != null) {
                IS52ItemData is52ItemData = new IS52ItemData() {
                    View = iOEItemData.SecuritiesInfo.View,
                    ViewIndex = iOEItemData.SecuritiesInfo.ViewIndex,
                    ReleasedSecurity = iOEItemData.ReleasedSecurityInfo,
                    Price = new TotalPriceData(),
                    Amount = new CurrencyData()

                };
                if(CopyOtherSecuritiesInformationData != null) {
                    CopyOtherSecuritiesInformationData(this, new CopyEventOtherSecuritiesInformationDataArg() { IS52ItemData = is52ItemData });
                }

            }
        }

        //копирование формы Сведения о счетах, операциях и ценных бумагах (акции и иное участие в коммерческих организациях и фондах)
        private void CopySecuritiesExpensesData(IOEItemData iOEItemData) {
            // The security's Share becomes the share percentage and the issuer becomes the
            // organization. The membership reason and authorized capital start empty.
            if (iOEItemData != null) {
                IS51ItemData is51ItemData = new IS51ItemData() {
                    MembershipReason = new Reason(),
                    Organization = iOEItemData.ReleasedSecurityInfo,
                    SharePercentage = iOEItemData.SecuritiesInfo.Share,
                    AuthorizedCapital = new CurrencyData()
                 
                };
                if(CopySecuritiesInformationData != null) {
                    CopySecuritiesInformationData(this, new CopyEventSecuritiesInformationDataArg() { IS51ItemData = is51ItemData });
                }
            }
        }
        //копирование для формы траснпортные средства
        private void CopyVehicleExpensesData(IOEItemData iOEItemData) {
            if (iOEItemData != null) {
                // The class comes from GetClassCar, which reads the expense list's vehicle types;
                // income rows use GetClassVehicle instead. For example, a Truck index yields
                // Trucks.
                CarItemData carItemData = new CarItemData() {
                    Class = GetClassCar(iOEItemData.TypeVehicleIndex),
                    Vehicle = iOEItemData.VehicleDataInfo,
                    Property = new TypePropertyData()
                 
                };
                if(CopyVehiclesData != null) {
                    CopyVehiclesData(this, new CopyEventVehiclesDataArg() { CarItemData = carItemData });
                }

            }
        }
        //копирование для формы недвижимость
        private void CopyRealEstateExpensesData(IOEItemData iOEItemData) {
            // Location, ownership kind, area and room count come from the expense's area data and
            // the row. An empty source-of-funds list is created so the target receives an Items
            // collection rather than null.
            if (iOEItemData != null) {
                RealEstateItemData realEstateItemData = new RealEstateItemData() {
                    Class = GetClassRealEstateFrom(iOEItemData.TypePropertyIndex),
                    Address = iOEItemData.AreaDataInfo.Address,
                    ProcessionType = iOEItemData.AreaDataInfo.Type,
                    ProcessionTypeIndex = iOEItemData.AreaDataInfo.TypeIndex,
                    Area = iOEItemData.AreaDataInfo.Area,
                    RoomsCount = iOEItemData.RoomsCount,
                    PropertyType = new TypePropertyData(),
                    PurchaseReason = new Reason(),
                    SourceFunds = new SourceOfFundData(){Items = new List<SourceOfFundItemData>()} 
                };
                if(CopyRealEstateData != null) {                    
                    CopyRealEstateData(this, new CopyEventRealEstateDataArg() { RealEstateItemData = realEstateItemData });

                }
            }
        }

        /// <summary>
        /// Maps the expense property index to a class: 0 Country (houses), 1 Apartment, 2
        /// GarageOrPlacement, anything else Other. This differs from GetClassRealEstate, which
        /// reserves 0 for Land.
        /// </summary>
        private REIItemCls GetClassRealEstateFrom(int p) {
            switch (p) {
                case (int)IOEItemData.TypeProperties.Cottage :
                    return SPO.DataClass.REIItemCls.Country;
                case (int)IOEItemData.TypeProperties.Apartment :
                    return SPO.DataClass.REIItemCls.Apartment;
                case (int)IOEItemData.TypeProperties.Garage:
                    return SPO.DataClass.REIItemCls.GarageOrPlacement;
                default :
                    return  SPO.DataClass.REIItemCls.Other;
            }
        }
        //копирование для формы земельные участки
        private void CopyLandExpensesData(IOEItemData iOEItemData) {
            // Builds the same item as CopyRealEstateExpensesData, but the class is fixed to Land
            // and no room count is set.
            if (iOEItemData != null) {
                RealEstateItemData realEstateItemData = new RealEstateItemData() {
                    Class = REIItemCls.Land,
                    Address = iOEItemData.AreaDataInfo.Address,
                    ProcessionType = iOEItemData.AreaDataInfo.Type,
                    ProcessionTypeIndex = iOEItemData.AreaDataInfo.TypeIndex,
                    Area = iOEItemData.AreaDataInfo.Area,
                    PropertyType = new TypePropertyData(),
                    PurchaseReason = new Reason(),
                    SourceFunds = new SourceOfFundData() { Items = new List<SourceOfFundItemData>()}

            };
                if(CopyRealEstateData != null) {
                    CopyRealEstateData(this, new CopyEventRealEstateDataArg() { RealEstateItemData = realEstateItemData });
                }

            }
        }
        //копирование адреса земельного участка в "Жилые дома"
        private void CopyRealEstateHandler(object sender, CopyEventRealEstateDataArg arg) {
            // The real estate section must pass an argument with a non-null item, because both are
            // read here without checks.
            RealEstateItemData item = arg.RealEstateItemData;

            // Only Land items prompt; every other class is ignored, which also stops the house
            // item made by CopyRealEstateAddress from asking again.
            switch (item.Class) {
                case REIItemCls.Land :  //копировать для этого типа объекта в "Жилые дома"
                if (ShowQuestionCopyAddress(nameTypeProperty)) {
                        CopyRealEstateAddress(item);
                    }
                    break;
            }
        }
        //копирование только адреса
        private void CopyRealEstateAddress(RealEstateItemData itemData) {
            // Builds a house item that carries only the land's address, plus empty containers.
            // Area, rooms and ownership kind stay at their defaults.
            if (itemData != null) {
                // The address is copied, so clearing AreaNumber below leaves the land item's own.
                RealEstateItemData realEstateItemData = new RealEstateItemData() {
                    Class = REIItemCls.Cottage,        //копировать в  "Жилые дома"
                    Address = itemData.Address.Clone(),
                    PropertyType = new TypePropertyData(),
                    PurchaseReason = new Reason(),
                    SourceFunds = new SourceOfFundData() { Items = new List<SourceOfFundItemData>()}

                };
                // Clearing this gives the new house row the plot's address without the plot's area
                // number.
                realEstateItemData.Address.AreaNumber = null;
          
                if(CopyRealEstateData != null) {
                    CopyRealEstateData(this, new CopyEventRealEstateDataArg() { RealEstateItemData = realEstateItemData });

                }
            }

        }



        //отображение запроса на копирование
        private bool ShowQuestionCopyData(string nameSection) {

            // The box is modal, so the copy runs only after the user answers, and any answer other
            // than Yes cancels it.
            return (MessageBox.Show(string.Format(questionText, nameSection),
                questionHeader,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question)) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// This is the same prompt with the address wording, used only for the land-to-house copy.
        /// </summary>
        private bool ShowQuestionCopyAddress(string nameSection) {

            return (MessageBox.Show(string.Format(questionTextAddress, nameSection),
                questionHeader,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question)) == MessageBoxResult.Yes;
        }


        //копирование различных секций на основе раздела 3 
        private void CopyIncomeDataHandler(object sender, CopyEventIncomeDataArg args) {
            OtherIncomeRowData itemOtherIncome = args.OtherIncomeRowData;


            // TypeIncomeIndex picks the target: 0 goes to real estate (3.1), 1 to vehicles (3.2)
            // and 2 to securities, while other values do nothing. For example, a row with index 1
            // asks about 3.2 and, on Yes, sends its Vehicle data.
            switch(itemOtherIncome.TypeIncomeIndex){
                //Иное недвижимое имущество 8 (Ячейка №3)
                case 0:
                    if(ShowQuestionCopyData(namePart3_1)) {
                        CopyPropertyInformationData(itemOtherIncome.Property);
                    }
                    break;
                //Транспорт 8 (Ячейка №3)
                case 1:
                    if(ShowQuestionCopyData(namePart3_2)) {
                        CopyInformationVehicleData(itemOtherIncome.Vehicle);
                    }
                break;
                //Приобретение ЦБ, долей в имуществе ( Копировать либо в Ценные бумаги (5.1) или Ценные бумаги(5.2)
                case 2:
                    
                    // Securities.TypeIndex 0 goes to 5.1 and 1 goes to 5.2, each behind its own
                    // prompt. A null Securities, or any other index, skips both.
                    if(itemOtherIncome.Securities != null && itemOtherIncome.Securities.TypeIndex == 0 ) {
                        if(ShowQuestionCopyData(namePart5_1)) {
                            CopySecuritiesData(itemOtherIncome.Securities, itemOtherIncome.ReleasedSecurity);
                        }
                    }

                    if(itemOtherIncome.Securities != null && itemOtherIncome.Securities.TypeIndex == 1) {
                        if(ShowQuestionCopyData(namePart5_2)) {
                            CopyOtherSecuritiesData(itemOtherIncome.Securities, itemOtherIncome.ReleasedSecurity);
                        }
                    }

                    break;
                    
                    

            }
            
          
        }

        //копирование в форму Прочие сделки по ценным бумагам и иным финансовым активам(5.2) в форму Вид имущества ЦБ
        private void CopyOtherSecuritiesData(InformationSecuritiesData informationSecuritiesData, OrganizationData organizationData) {
            // Both inputs must be non-null. If the row has no issuer, the user can answer Yes and
            // still nothing is sent.
            if (informationSecuritiesData != null && organizationData != null) {
                IS52ItemData is52ItemData = new IS52ItemData() {
                    View        = informationSecuritiesData.View,
                    ViewIndex   = informationSecuritiesData.ViewIndex,
                    ReleasedSecurity = organizationData,
                    Price = new TotalPriceData(),                    
                    Amount = new CurrencyData()

                };
                if(CopyOtherSecuritiesInformationData != null) {
                    CopyOtherSecuritiesInformationData(this, new CopyEventOtherSecuritiesInformationDataArg() { IS52ItemData = is52ItemData });
                }

            }

        }
        //Сведения о счетах, операциях и ценных бумагах (акции и иное участие в коммерческих организациях и фондах) 5.1
        private void CopySecuritiesData(InformationSecuritiesData informationSecuritiesData, OrganizationData organizationData) {

            // The percentage here comes from Percent, whereas the expense path takes Share from
            // its securities info.
            if (informationSecuritiesData != null && organizationData != null) {
                IS51ItemData is51ItemData = new IS51ItemData() {
                    MembershipReason = new Reason(),
                   Organization = organizationData,
                    SharePercentage = informationSecuritiesData.Percent,
                    AuthorizedCapital = new CurrencyData()

                };
                if(CopySecuritiesInformationData != null) {
                    CopySecuritiesInformationData(this, new CopyEventSecuritiesInformationDataArg() { IS51ItemData = is51ItemData });

                }
            }

        }

        //трансопортные средства (копирование данных)
        private void CopyInformationVehicleData(InformationVehicleData informationVehicleData) {
            // The income row's vehicle record itself becomes the item's Vehicle, and its TypeIndex
            // is mapped to a class through GetClassVehicle.
            if (informationVehicleData != null) {
                CarItemData carItemData = new CarItemData {
                    Class = GetClassVehicle(informationVehicleData.TypeIndex),                   
                    Vehicle = informationVehicleData,
                    Property = new TypePropertyData()
                };
                if(CopyVehiclesData != null) {
                    CopyVehiclesData(this, new CopyEventVehiclesDataArg() { CarItemData = carItemData });                  
                }
            }
        }

        private CarItemCls GetClassCar(int p) {
            // Maps the expense vehicle type index onto the car classes; any index not listed gives
            // Other.
            switch(p) {
                case (int)IOEItemData.TypeVehicles.Car :
                    return CarItemCls.Cars;
                case (int)IOEItemData.TypeVehicles.Truck :
                    return CarItemCls.Trucks;
                case (int)IOEItemData.TypeVehicles.Bike :
                    return CarItemCls.Bikes;
                case (int)IOEItemData.TypeVehicles.Agricultural :
                    return CarItemCls.Agricultural;
                case (int)IOEItemData.TypeVehicles.Water:
                    return CarItemCls.WaterTransport;
                case (int)IOEItemData.TypeVehicles.Air :
                    return CarItemCls.AirTransport;
                default :
                    return CarItemCls.Other;
                   
            }
        }

        /// <summary>
        /// Maps an index of the income's TypeVehicle list onto the car classes; no choice gives Other.
        /// </summary>
        private CarItemCls GetClassVehicle(int p) {
            switch((TypeVehicle)p) {
                case TypeVehicle.МоскоеРечноеСудно :
                    return CarItemCls.Морские_суда;
                case TypeVehicle.ВоздушноеСудно :
                    return CarItemCls.Воздушные_суда;
                case TypeVehicle.АвтомобильныйТранспорт :
                    return CarItemCls.ТС;
                case TypeVehicle.СельхозТехника :
                    return CarItemCls.Сельхоз_техника;
                case TypeVehicle.ДорожнаяТехника :
                    return CarItemCls.Дорожно_строительная_техника;
                default :
                    return CarItemCls.Иные_ТС;
            }
        }

        //Данные по недвижимости (копирование данных для 3.1)
        private void CopyPropertyInformationData(PropertyInformationData propertyInformationData) {
            // Builds the same shape of item as CopyRealEstateExpensesData, but the fields come
            // from the income row's property info. View and ViewIndex fill ProcessionType and its
            // index, and the class comes from GetClassRealEstate, where index 0 yields Land.
            if (propertyInformationData != null) {
                RealEstateItemData realEstateItemData = new RealEstateItemData() {
                    Class = GetClassRealEstate(propertyInformationData.TypeIndex),
                    Address = propertyInformationData.Address,
                    ProcessionType = propertyInformationData.View,
                    ProcessionTypeIndex = propertyInformationData.ViewIndex,
                    Area = propertyInformationData.Area,
                    RoomsCount = propertyInformationData.Rooms,
                    PropertyType = new TypePropertyData(),
                    PurchaseReason = new Reason(),
                    SourceFunds = new SourceOfFundData(){Items = new List<SourceOfFundItemData>()} 
                };
                if(CopyRealEstateData != null) {                    
                    CopyRealEstateData(this, new CopyEventRealEstateDataArg() { RealEstateItemData = realEstateItemData });

                }

            }
        }

        /// <summary>
        /// Maps the other-income property index: 0 Land, 1 Country (houses), 2 Apartment, 3
        /// GarageOrPlacement, anything else Other.
        /// </summary>
        private REIItemCls GetClassRealEstate(int p) {
            switch(p) {
                case 0 :
                    return REIItemCls.Land;
                case 1 :
                    return REIItemCls.Country;
                case 2 :
                    return REIItemCls.Apartment;
                case 3 :
                    return REIItemCls.GarageOrPlacement;
                default :
                    return REIItemCls.Other;
            }
        }
    }
}
