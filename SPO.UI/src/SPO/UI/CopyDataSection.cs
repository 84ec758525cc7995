/*
 * Moves data entered in one declaration section into another. Income, expense, real-estate and
 * bank-account view models raise events, and this class asks the user with a Yes/No message box.
 * On Yes it builds a new item in the shared model reached through Globals.ModelInstance, then
 * raises a private event so the target section's view model receives that same item. Each copy
 * method first adds the new item to its model collection, then fills it from the source, and only
 * then notifies the target. All incoming and outgoing events are wired in the constructor, so no
 * copy can happen before an instance exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// Класс обеспечивает копирование данных из одного раздела анкету в другой.
    /// </summary>
    public class CopyDataSection
    {
        /// <summary>
        /// Recomputed on every access by casting Application.Current to App, so it works only while
        /// that App instance is the running WPF application.
        /// </summary>
        public GlobalData Globals
        {
            get { return ((App)Application.Current).Globals; }
        }

        #region Поля

        /// <summary>
        /// Used with a section name as "{0} в {1}?" in ShowQuestionCopyData, or alone with a
        /// question mark by its parameterless overload.
        /// </summary>
        private const string questionText = "Копировать данные";
        /// <summary>
        /// Format string whose {0} is filled by ShowQuestionCopyAddress with the target name.
        /// </summary>
        private const string questionTextAddress = "Копировать адрес в {0}?";
        private const string questionHeader = "Вопрос";

        /// <summary>
        /// Section names shown in the copy question; they change only the wording, while the
        /// handler's case decides which copy method runs.
        /// </summary>
        private const string namePart3_1 = "раздел 3.1";
        private const string namePart3_2 = "раздел 3.2";
        private const string namePart5_1 = "раздел 5.1";
        private const string namePart5_2 = "раздел 5.2";

        /// <summary>
        /// Target name shown when offering to copy a land plot's address into a new summer-house
        /// item.
        /// </summary>
        private const string nameTypeProperty = "Жилые дома, дачи";

        /// <summary>
        /// Outgoing notifications to the target view models; private delegate fields invoked only
        /// by this class, and each is checked for null before the call because nothing may be
        /// subscribed.
        /// </summary>
        private EventHandler<CopyEventRealEstateDataArg> CopyRealEstateData;
        private EventHandler<CopyEventVehiclesDataArg> CopyVehiclesData;
        private EventHandler<CopyEventSecuritiesInformationDataArg> CopySecuritiesInformationData;
        private EventHandler<CopyEventOtherSecuritiesInformationDataArg> CopyOtherSecuritiesInformationData;
        private EventHandler<CopyEventBankAccountDataArg> CopyBankAccountData;

        /// <summary>
        /// Section view models passed to the constructor; the subscriptions below are made on these
        /// instances.
        /// </summary>
        private Part1_IncomeInfoViewModel incomeData;
        private Part2_ExpensesInfoViewModel expensesData;
        private Part3_1_RealEstateInfoViewModel realEstateData;
        private Part3_2_VehiclesInfoViewModel vechicleData;
        private Part5_1_SecuritiesInfoViewModel securityData;
        private Part5_2_SecuritiesInfoViewModel otherSecutityData;
        private Part6_1_IATPOInfoViewModel iatpo61;
        private Part4_IBAOCInfoViewModel ibaoci;
        #endregion

        #region Конструкторы
        /// <summary>
        /// Wires both directions: source view-model events go to this class's handlers, and target
        /// view-model handlers are added to the private delegates. The bank-account view model is
        /// both: its CopyBankAccountData event reaches CopyBankAccountDataHandler here, and the
        /// account created there is sent back to its own CopyBankAccountDataHandler.
        /// </summary>
        public CopyDataSection(Part1_IncomeInfoViewModel incomeData,
                               Part2_ExpensesInfoViewModel expensesData,
                               Part3_1_RealEstateInfoViewModel realEstateData,
                               Part3_2_VehiclesInfoViewModel vechicleData,
                               Part4_IBAOCInfoViewModel ibaoci,
                               Part5_1_SecuritiesInfoViewModel securityData,
                               Part5_2_SecuritiesInfoViewModel otherSecutityData,
                               Part6_1_IATPOInfoViewModel iatpo61)
        {
            this.incomeData = incomeData;
            this.expensesData = expensesData;
            this.realEstateData = realEstateData;
            this.vechicleData = vechicleData;
            this.securityData = securityData;
            this.otherSecutityData = otherSecutityData;
            this.iatpo61 = iatpo61;
            this.ibaoci = ibaoci;

            this.incomeData.AddNewIncome += CopyIncomeDataHandler;
            this.expensesData.CopyEventExpensesData += CopyEventExpensesDataHandler;
            CopyRealEstateData += this.realEstateData.CopyRealEstateHandler;
            CopyVehiclesData += this.vechicleData.CopyVechicleDataHandler;
            CopySecuritiesInformationData += this.securityData.CopySecuritiesInformationDataHandler;
            CopyOtherSecuritiesInformationData += this.otherSecutityData.CopyOtherSecuritiesInformationDataHandler;

            // The real-estate view model is also both source and target: copying a land plot's
            // address yields a new item that goes back to the same view model.
            this.realEstateData.CopyEventRealEstateData += CopyRealEstateHandler;

            this.ibaoci.CopyBankAccountData += CopyBankAccountDataHandler;
            CopyBankAccountData += this.ibaoci.CopyBankAccountDataHandler;
        }

        #endregion

        #region Методы

        /// <summary>
        /// On Yes, adds a new account to the model with a cloned address, the name and the name
        /// index, then passes it back through CopyBankAccountData. Null account data or a No answer
        /// adds nothing and raises nothing.
        /// </summary>
        private void CopyBankAccountDataHandler(object sender, CopyEventBankAccountDataArg e)
        {
            if (e.BankAccountData != null)
            {
                if (ShowQuestionCopyData())
                {
                    var account = new BankAccountItemData();
                    // The account joins the collection before its fields are set; the collection
                    // holds the same object, so the later assignments show up there too.
                    Globals.ModelInstance.BankAccountsData.Accounts.Add(account);
                    account.Address = e.BankAccountData.Address.Clone();
                    account.Name = e.BankAccountData.Name;
                    account.NameIndex = e.BankAccountData.NameIndex;

                    // The original sender is passed on, not this instance.
                    if (CopyBankAccountData != null)
                        CopyBankAccountData(sender, new CopyEventBankAccountDataArg { BankAccountData = account });
                }
            }
        }

        /// <summary>
        /// Dispatches a new income row by TypeIncomeIndex; any index other than 0, 1 or 2 asks
        /// nothing and copies nothing.
        /// </summary>
        private void CopyIncomeDataHandler(object sender, CopyEventIncomeDataArg args)
        {
            OtherIncomeRowData item = args.OtherIncomeRowData;
            switch (item.TypeIncomeIndex)
            {
                case 0: // Недвижимость
                    if (ShowQuestionCopyData(namePart3_1))
                        CopyPropertyInformationData(item.Property);
                    break;
                case 1:  // Транспортство
                    if (ShowQuestionCopyData(namePart3_2))
                        CopyInformationVehicleData(item.Vehicle);
                    break;
                case 2:  // Ценные бумаги
                    // The && short-circuits: with TypeIndex SECURITIES the question about section
                    // 5.1 is shown, while the second condition stops at its type comparison before
                    // any dialog.
                    if (item.Securities != null && item.Securities.TypeIndex == (int)ItemSecuritiesType.SECURITIES &&
                        ShowQuestionCopyData(namePart5_1))
                        CopySecuritiesData(item.Securities, item.ReleasedSecurity);
                    if (item.Securities != null && item.Securities.TypeIndex == (int)ItemSecuritiesType.OTHERSECURITIES &&
                        ShowQuestionCopyData(namePart5_2))
                        CopyOtherSecuritiesData(item.Securities, item.ReleasedSecurity);
                    break;
            }
        }

        /// <summary>
        /// Builds a section 5.2 item from an income row, taking only the view, its index and a
        /// clone of the issuing organization. Both arguments must be non-null; otherwise nothing is
        /// added and no event is raised.
        /// </summary>
        private void CopyOtherSecuritiesData(InformationSecuritiesData informationSecuritiesData, OrganizationData organizationData)
        {
            if (informationSecuritiesData != null && organizationData != null)
            {
                var data = new IS52ItemData();
                Globals.ModelInstance.OtherSecuritiesData.Items.Add(data);

                data.View = informationSecuritiesData.View;
                data.ViewIndex = informationSecuritiesData.ViewIndex;
                data.ReleasedSecurity = organizationData.Clone();

                if (CopyOtherSecuritiesInformationData != null)
                    CopyOtherSecuritiesInformationData(this, new CopyEventOtherSecuritiesInformationDataArg { IS52ItemData = data });
            }
        }

        /// <summary>
        /// Builds a section 5.1 item from an income row: only the organization is cloned, while the
        /// membership reason and authorized capital get freshly constructed objects. Null in either
        /// argument adds nothing.
        /// </summary>
        private void CopySecuritiesData(InformationSecuritiesData informationSecuritiesData, OrganizationData organizationData)
        {
            if (informationSecuritiesData != null && organizationData != null)
            {
                var data = new IS51ItemData();
                Globals.ModelInstance.SecuritiesData.Items.Add(data);

                data.MembershipReason = new Reason();
                data.Organization = organizationData.Clone();
                data.AuthorizedCapital = new CurrencyData();

                if (CopySecuritiesInformationData != null)
                    CopySecuritiesInformationData(this, new CopyEventSecuritiesInformationDataArg { IS51ItemData = data });
            }
        }

        /// <summary>
        /// Places a new vehicle item in the VehiclesData list that GetClassCar picks for the type
        /// index. That mapping is a pure switch, so the second call below gives the same class. The
        /// vehicle is cloned and Property gets a new TypePropertyData.
        /// </summary>
        private void CopyInformationVehicleData(InformationVehicleData informationVehicleData)
        {
            if (informationVehicleData != null)
            {
                var car = new CarItemData();
                switch (GetClassCar(informationVehicleData.TypeIndex))
                {
                    // For example, TypeIndex 2 gives BIKE and the car joins Bikes; an index
                    // GetClassCar does not list falls through to Other.
                    case CarItemCls.AUTOMOBILE: Globals.ModelInstance.VehiclesData.Cars.Add(car); break;
                    case CarItemCls.TRUCK: Globals.ModelInstance.VehiclesData.Trucks.Add(car); break;
                    case CarItemCls.BIKE: Globals.ModelInstance.VehiclesData.Bikes.Add(car); break;
                    case CarItemCls.AGRICULTURAL_TECHNIQUE: Globals.ModelInstance.VehiclesData.Agricultural.Add(car); break;
                    case CarItemCls.WATER_TRANSPORT: Globals.ModelInstance.VehiclesData.WaterTransport.Add(car); break;
                    case CarItemCls.AIR_TRANSPORT: Globals.ModelInstance.VehiclesData.AirTransport.Add(car); break;
                    default: Globals.ModelInstance.VehiclesData.Other.Add(car); break;
                }

                car.Class = GetClassCar(informationVehicleData.TypeIndex);
                car.Vehicle = informationVehicleData.Clone();
                car.Property = new TypePropertyData();

                if (CopyVehiclesData != null)
                    CopyVehiclesData(this, new CopyEventVehiclesDataArg { CarItemData = car });
            }
        }        

        /// <summary>
        /// Every value outside 0 to 5, including negatives, gives OTHER, so the callers' switches
        /// always find a list.
        /// </summary>
        private CarItemCls GetClassCar(int p)
        {
            switch (p)
            {
                case 0: // Автомобиль
                    return CarItemCls.AUTOMOBILE;
                case 1: // Прицеп
                    return CarItemCls.TRUCK;
                case 2: // Мотоцикл
                    return CarItemCls.BIKE;
                case 3: // Самоходная техника
                    return CarItemCls.AGRICULTURAL_TECHNIQUE;
                case 4: // Водный транспорт
                    return CarItemCls.WATER_TRANSPORT;
                case 5: // Воздушный транспорт
                    return CarItemCls.AIR_TRANSPORT;
                default: // Иное
                    return CarItemCls.OTHER;
            }
        }

        /// <summary>
        /// Builds a real-estate item from an income row's property; GetClassRealEstate picks the
        /// list, so index 0 goes to Lands and 4 or more to Other.
        /// </summary>
        private void CopyPropertyInformationData(PropertyInformationData propertyInformationData)
        {
            if (propertyInformationData != null)
            {
                var realEstate = new RealEstateItemData();
                switch (GetClassRealEstate(propertyInformationData.TypeIndex))
                {
                    case REIItemCls.LAND: Globals.ModelInstance.RealEstate.Lands.Add(realEstate); break;
                    case REIItemCls.SUMMER_HOUSE: Globals.ModelInstance.RealEstate.Cottages.Add(realEstate); break;
                    case REIItemCls.APARTMENT: Globals.ModelInstance.RealEstate.Apartments.Add(realEstate); break;
                    case REIItemCls.PLACE: Globals.ModelInstance.RealEstate.Garages.Add(realEstate); break;
                    default: Globals.ModelInstance.RealEstate.Other.Add(realEstate); break;
                }

                realEstate.Class = GetClassRealEstate(propertyInformationData.TypeIndex);

                // The address is cloned only when the source is marked as not matching; otherwise
                // the new item keeps its constructor's address and carries the match switch. The
                // two enum types are compared through their int values.
                if ((int)propertyInformationData.MatchAddressSwitch == (int)AddressMatchType.NotMatch)
                    realEstate.Address = propertyInformationData.Address.Clone();

                realEstate.MatchAddressSwitch = propertyInformationData.MatchAddressSwitch;
                // The source's View and ViewIndex become the ProcessionType fields, and Rooms
                // becomes RoomsCount.
                realEstate.ProcessionType = propertyInformationData.View;
                realEstate.ProcessionTypeIndex = propertyInformationData.ViewIndex;
                realEstate.Area = propertyInformationData.Area;
                realEstate.RoomsCount = propertyInformationData.Rooms;

                if (CopyRealEstateData != null)
                    CopyRealEstateData(this, new CopyEventRealEstateDataArg { RealEstateItemData = realEstate });
            }
        }

        /// <summary>
        /// Index order for income rows puts land at 0; the same index 1 gives SUMMER_HOUSE here but
        /// APARTMENT in GetClassRealEstateFrom.
        /// </summary>
        private REIItemCls GetClassRealEstate(int p)
        {
            switch (p)
            {
                case 0: // Земельный участок
                    return REIItemCls.LAND;
                case 1:  // Дача
                    return REIItemCls.SUMMER_HOUSE;
                case 2:  // Квартира
                    return REIItemCls.APARTMENT;
                case 3:  // Машиноместо
                    return REIItemCls.PLACE;
                default: // Иное
                    return REIItemCls.OTHER;
            }
        }

        /// <summary>
        /// Dispatches an expense row by class. Land-plot and real-estate costs both ask about
        /// section 3.1 but run different copy methods, and any other class is ignored.
        /// </summary>
        private void CopyEventExpensesDataHandler(object sender, CopyEventExpensesDataArg arg)
        {
            switch (arg.IOEItemCls)
            {
                case IOEItemCls.SITE_COST:
                    if (ShowQuestionCopyData(namePart3_1))
                        CopyLandExpensesData(arg.IOEItemData);
                    break;
                case IOEItemCls.REAL_ESTATE_COST:
                    if (ShowQuestionCopyData(namePart3_1))
                        CopyRealEstateExpensesData(arg.IOEItemData);
                    break;
                case IOEItemCls.VEHICLE_COST:
                    if (ShowQuestionCopyData(namePart3_2))
                        CopyVehicleExpensesData(arg.IOEItemData);
                    break;
                case IOEItemCls.SECURITIES_COST:  // Покупка ценных бумаг
                    // As in the income handler, the type check comes before the dialog, so only
                    // the matching securities section is offered.
                    if (arg.IOEItemData != null &&
                        arg.IOEItemData.TypeTransactionIndex == (int)ItemSecuritiesType.SECURITIES &&
                        ShowQuestionCopyData(namePart5_1))  // Покупка ценных бумаг
                        CopySecuritiesExpensesData(arg.IOEItemData);
                    if (arg.IOEItemData != null &&
                        arg.IOEItemData.TypeTransactionIndex == (int)ItemSecuritiesType.OTHERSECURITIES &&
                        ShowQuestionCopyData(namePart5_2))  // Покупка иных ценных бумаг
                        CopyOtherSecuritiesExpensesData(arg.IOEItemData);
                    break;
            }
        }

        /// <summary>
        /// Builds a section 5.2 item from an expense row: the securities' Amount becomes Total, and
        /// Nominal becomes the Sum of a new CurrencyData stored in Amount. For example, Amount 10
        /// and Nominal 1000 give Total 10 and Amount.Sum 1000.
        /// </summary>
        private void CopyOtherSecuritiesExpensesData(IOEItemData iOEItemData)
        {
            if (iOEItemData != null)
            {
                var data = new IS52ItemData();
                Globals.ModelInstance.OtherSecuritiesData.Items.Add(data);

                data.View = iOEItemData.SecuritiesInfo.View;
                data.ViewIndex = iOEItemData.SecuritiesInfo.ViewIndex;
                data.ReleasedSecurity = iOEItemData.ReleasedSecurityInfo.Clone();

                data.Total = iOEItemData.SecuritiesInfo.Amount;
                data.Amount = new CurrencyData { Sum = iOEItemData.SecuritiesInfo.Nominal };

                if (CopyOtherSecuritiesInformationData != null)
                    CopyOtherSecuritiesInformationData(this, new CopyEventOtherSecuritiesInformationDataArg { IS52ItemData = data });
            }
        }

        /// <summary>
        /// Builds a section 5.1 item from an expense row, cloning the reason and organization and
        /// taking share, charter capital, nominal and count from SecuritiesInfo.
        /// </summary>
        private void CopySecuritiesExpensesData(IOEItemData iOEItemData)
        {
            if (iOEItemData != null)
            {
                var data = new IS51ItemData();
                Globals.ModelInstance.SecuritiesData.Items.Add(data);

                data.MembershipReason = iOEItemData.PurchaseReason.Clone();
                data.Organization = iOEItemData.ReleasedSecurityInfo.Clone();
                data.SharePercentage = iOEItemData.SecuritiesInfo.Share;
                data.AuthorizedCapital = new CurrencyData { Sum = iOEItemData.SecuritiesInfo.CharterCapital };
                data.NominalCost = iOEItemData.SecuritiesInfo.Nominal;
                data.Count = iOEItemData.SecuritiesInfo.Amount;

                // The document type is read from the source reason but changed on
                // data.MembershipReason, the object returned by Clone(), so the source row's
                // reason is not the one edited.
                if (iOEItemData.PurchaseReason.DocumentTypeIndex == (int)ReasonDocumentType.SHAREHOLDER_AGREEMENT)
                    data.MembershipReason.DocumentTypeIndex = 6;

                if (CopySecuritiesInformationData != null)
                    CopySecuritiesInformationData(this, new CopyEventSecuritiesInformationDataArg { IS51ItemData = data });
            }
        }

        /// <summary>
        /// Uses the same list placement as CopyInformationVehicleData, but keyed by
        /// TypeVehicleIndex and cloning VehicleDataInfo; Property is left as constructed.
        /// </summary>
        private void CopyVehicleExpensesData(IOEItemData iOEItemData)
        {
            if (iOEItemData != null)
            {
                var car = new CarItemData();
                switch (GetClassCar(iOEItemData.TypeVehicleIndex))
                {
                    case CarItemCls.AUTOMOBILE: Globals.ModelInstance.VehiclesData.Cars.Add(car); break;
                    case CarItemCls.TRUCK: Globals.ModelInstance.VehiclesData.Trucks.Add(car); break;
                    case CarItemCls.BIKE: Globals.ModelInstance.VehiclesData.Bikes.Add(car); break;
                    case CarItemCls.AGRICULTURAL_TECHNIQUE: Globals.ModelInstance.VehiclesData.Agricultural.Add(car); break;
                    case CarItemCls.WATER_TRANSPORT: Globals.ModelInstance.VehiclesData.WaterTransport.Add(car); break;
                    case CarItemCls.AIR_TRANSPORT: Globals.ModelInstance.VehiclesData.AirTransport.Add(car); break;
                    default: Globals.ModelInstance.VehiclesData.Other.Add(car); break;
                }
                car.Class = GetClassCar(iOEItemData.TypeVehicleIndex);
                car.Vehicle = iOEItemData.VehicleDataInfo.Clone();

                if (CopyVehiclesData != null)
                    CopyVehiclesData(this, new CopyEventVehiclesDataArg { CarItemData = car });
            }
        }

        /// <summary>
        /// Builds a real-estate item from an expense row using GetClassRealEstateFrom, whose
        /// indexes have no land entry; land plots come through CopyLandExpensesData instead.
        /// </summary>
        private void CopyRealEstateExpensesData(IOEItemData iOEItemData)
        {
            if (iOEItemData != null)
            {
                var realEstate = new RealEstateItemData();
                switch (GetClassRealEstateFrom(iOEItemData.TypePropertyIndex))
                {
                    case REIItemCls.LAND: Globals.ModelInstance.RealEstate.Lands.Add(realEstate); break;
                    case REIItemCls.SUMMER_HOUSE: Globals.ModelInstance.RealEstate.Cottages.Add(realEstate); break;
                    case REIItemCls.APARTMENT: Globals.ModelInstance.RealEstate.Apartments.Add(realEstate); break;
                    case REIItemCls.PLACE: Globals.ModelInstance.RealEstate.Garages.Add(realEstate); break;
                    default: Globals.ModelInstance.RealEstate.Other.Add(realEstate); break;
                }

                realEstate.Class = GetClassRealEstateFrom(iOEItemData.TypePropertyIndex);

                if ((int)iOEItemData.AreaDataInfo.MatchAddressSwitch == (int)AddressMatchType.NotMatch)
                    realEstate.Address = iOEItemData.AreaDataInfo.Address.Clone();

                realEstate.MatchAddressType = iOEItemData.AreaDataInfo.MatchAddressType;
                realEstate.ProcessionType = iOEItemData.AreaDataInfo.Type;
                realEstate.ProcessionTypeIndex = iOEItemData.AreaDataInfo.TypeIndex;
                realEstate.Area = iOEItemData.AreaDataInfo.Area;
                realEstate.RoomsCount = iOEItemData.AreaDataInfo.Rooms;

                realEstate.PurchaseReason = iOEItemData.PurchaseReason.Clone();
                // A shared financing agreement on a real-estate cost is recorded in the copy as a
                // real-estate-under-construction document; the edit is made on the cloned reason.
                if (iOEItemData.Class == IOEItemCls.REAL_ESTATE_COST && iOEItemData.PurchaseReason.DocumentTypeIndex == (int)ReasonDocumentType.SHARED_FINANCING_AGREEMENT)
                    realEstate.PurchaseReason.DocumentTypeIndex = (int)ReasonDocumentType.REAL_ESTATE_UNDER_CONSTRUCTION;

                // Source of funds is copied only when the address country differs from
                // Globals.Countries.DefaultCountry; the check reads the source address even when
                // the address itself was not copied.
                if (iOEItemData.AreaDataInfo.Address.Country != Globals.Countries.DefaultCountry)
                    realEstate.SourceFunds = iOEItemData.SourceFunds.Clone();

                if (CopyRealEstateData != null)
                    CopyRealEstateData(this, new CopyEventRealEstateDataArg { RealEstateItemData = realEstate });
            }
        }

        /// <summary>
        /// Index 0 maps to SUMMER_HOUSE, 1 to APARTMENT, 2 to PLACE, and 3 or any other value to
        /// OTHER.
        /// </summary>
        private REIItemCls GetClassRealEstateFrom(int p)
        {
            switch (p)
            {
                case 0: // Жилой дом
                    return REIItemCls.SUMMER_HOUSE;
                case 1:  // Квартира
                    return REIItemCls.APARTMENT;
                case 2:  // Машиноместо
                    return REIItemCls.PLACE;
                default: // Иное
                    return REIItemCls.OTHER;
            }
        }

        /// <summary>
        /// Always adds to Lands with class LAND. The address is cloned whatever the match switch
        /// says, and no room count is taken.
        /// </summary>
        private void CopyLandExpensesData(IOEItemData iOEItemData)
        {
            if (iOEItemData != null)
            {
                var land = new RealEstateItemData();
                Globals.ModelInstance.RealEstate.Lands.Add(land);

                land.Class = REIItemCls.LAND;
                land.Address = iOEItemData.AreaDataInfo.Address.Clone();
                land.MatchAddressSwitch = iOEItemData.AreaDataInfo.MatchAddressSwitch;
                land.ProcessionType = iOEItemData.AreaDataInfo.Type;
                land.ProcessionTypeIndex = iOEItemData.AreaDataInfo.TypeIndex;
                land.Area = iOEItemData.AreaDataInfo.Area;
                land.PurchaseReason = iOEItemData.PurchaseReason.Clone();

                // Same country rule as for real-estate costs.
                if (iOEItemData.AreaDataInfo.Address.Country != Globals.Countries.DefaultCountry)
                    land.SourceFunds = iOEItemData.SourceFunds.Clone();

                if (CopyRealEstateData != null)
                    CopyRealEstateData(this, new CopyEventRealEstateDataArg { RealEstateItemData = land });
            }
        }

        /// <summary>
        /// Reacts to an item raised by the real-estate view model. Only LAND leads to the question
        /// about copying its address to houses and dachas; the listed classes and any others do
        /// nothing.
        /// </summary>
        private void CopyRealEstateHandler(object sender, CopyEventRealEstateDataArg arg)
        {
            var realEstate = arg.RealEstateItemData;
            switch (realEstate.Class)
            {
                case REIItemCls.LAND:  // Земельный участок
                    if (ShowQuestionCopyAddress(nameTypeProperty))
                        CopyRealEstateAddress(realEstate);
                    break;
                case REIItemCls.ROOM:  // Жилой дом
                case REIItemCls.APARTMENT: // Квартира
                case REIItemCls.PLACE:  // Машиноместо
                case REIItemCls.SUMMER_HOUSE:  // Дача
                    break;
            }
        }

        /// <summary>
        /// Adds a SUMMER_HOUSE item to Cottages, carrying the land plot's address and match switch.
        /// It is sent back to the real-estate view model through CopyRealEstateData, not to
        /// CopyRealEstateHandler here.
        /// </summary>
        private void CopyRealEstateAddress(RealEstateItemData itemData)
        {
            if (itemData != null)
            {
                var realEstateItemData = new RealEstateItemData();
                Globals.ModelInstance.RealEstate.Cottages.Add(realEstateItemData);

                realEstateItemData.Class = REIItemCls.SUMMER_HOUSE;
                realEstateItemData.Address = itemData.Address.Clone();
                realEstateItemData.MatchAddressSwitch = itemData.MatchAddressSwitch;
                // AreaNumber is cleared on the new item's address, which was set from Clone() just
                // above.
                realEstateItemData.Address.AreaNumber = null;

                if (CopyRealEstateData != null)
                    CopyRealEstateData(this, new CopyEventRealEstateDataArg { RealEstateItemData = realEstateItemData });
            }
        }

        /// <summary>
        /// Returns true only when the user answers Yes; the text reads, for example, "Копировать
        /// данные в раздел 3.1?".
        /// </summary>
        private bool ShowQuestionCopyData(string nameSection)
        {
            return MessageBox.Show(string.Format("{0} в {1}?", questionText, nameSection), questionHeader,
                            MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Produces, for example, "Копировать адрес в Жилые дома, дачи?".
        /// </summary>
        private bool ShowQuestionCopyAddress(string nameSection)
        {
            return MessageBox.Show(string.Format(questionTextAddress, nameSection), questionHeader,
                            MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Variant without a section name, used for bank accounts, so the question reads
        /// "Копировать данные?".
        /// </summary>
        private bool ShowQuestionCopyData()
        {
            return MessageBox.Show(string.Format("{0}?", questionText), questionHeader,
                            MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        #endregion
    }
}
