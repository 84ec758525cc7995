/*
 * Hosts a multi-section form about a family member inside a parent list page, with a side
 * navigation menu, a frame that shows one section page at a time, and a set of help windows. The
 * constructor builds eleven section pages, each given its position in FormList, and links them
 * through events. Menu clicks and the GoBack/GoNext calls both run the current page's fill check
 * before they switch pages. The page data is gathered into one Model for saving, printing, rule
 * checks and XML export, and SetModel pushes a loaded Model back into the pages. The IsHave*
 * methods cross-check the expense section against the property sections.
 */
namespace SPO
{
    using SPO.Controls;
    using SPO.Main;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public partial class onFamilyMember : Page, IInfoWin, ISave, IParentPage
    {
        /// <summary>
        /// Section pages in navigation order; a page's index here is the number passed to its
        /// constructor, so GoBack/GoNext can step by index.
        /// </summary>
        private List<Page> FormList = new List<Page>();
        /// <summary>
        /// Page now shown in FrameTemplate; its fill check runs before any switch away, and the
        /// menu is reselected to it when a switch is refused.
        /// </summary>
        private Page LastPage;
        /// <summary>
        /// Open modeless help windows, so ShowMethodWin can close an earlier window with the same
        /// id and CloseMethodWindows can close all of them.
        /// </summary>
        private List<Window> MethodWindows = new List<Window>();
        private NavMenu MainMenu;
        private CopyDataSection copyDataSection;
        /// <summary>
        /// Path of the file last loaded or saved; SaveToFile passes it as the source unless SaveAs
        /// is set.
        /// </summary>
        private string FSourceFile;
        /// <summary>
        /// Progress window advanced once per page while a file loads; the SourceFile setter needs
        /// it set first.
        /// </summary>
        private Progrss PWin;
        private ListFile ParentPage;
        private SettingsInfo SI = new SettingsInfo();
        private onSelfTitleList onself;
        private onSelfTitleList oST;
        private onSelfIncome oSI;
        private InformationOnTheCosts IOTC;
        private RealEstate RE;
        private Vehicles Vs;
        private IBAOCI ibaoci;
        private InformationSecurities_5 objIS51;
        private IS52 objIS52;
        private IATPO61 P61;
        private IATPO62 P62;
        private GlobalData gData;

        /// <summary>
        /// Builds the pages, the menu and the event links. gData is the application-wide object,
        /// and this page registers itself as its Page. The two title pages differ in their
        /// settings: onself is the person's own data with selection enabled, and oST is the
        /// relative's data with a back button.
        /// </summary>
        public onFamilyMember(ListFile AParentPage)
        {
            this.InitializeComponent();
            this.gData = ((App) System.Windows.Application.Current).Global;
            this.gData.Page = this;
            this.ParentPage = AParentPage;
            this.ParentPage.ParentWin.SetHelpTitle(Const.HelpTitleOnFamilyMember);
            this.onself = new onSelfTitleList(this.gData, new TitleListSettings { Index = 0, IsMember = true, SelectBt = true, BackBt = false, IsChild = false, IsSelf = true });
            this.oST = new onSelfTitleList(this.gData, new TitleListSettings { Index = 1, IsMember = false, SelectBt = false, BackBt = true, IsChild = false });
            // Data the user selects on the own-data title page is forwarded to the relative's
            // title page.
            this.onself.OnSelectedData += new EventHandler<PersonSelectDataEventArgs>(this.oST.OnSelectDataSelf);
            this.oST.addrSys.IsAdditionalEnabled = false;
            this.oST.addrSys.IsOtherFormatEnabled = true;
            this.oSI = new onSelfIncome(this.gData, 2);
            this.IOTC = new InformationOnTheCosts(this.gData, 3);
            this.RE = new RealEstate(this.gData, 4);
            this.Vs = new Vehicles(this.gData, 5, this.gData.DataSetSprs);
            this.ibaoci = new IBAOCI(this.gData, 6);
            this.objIS51 = new InformationSecurities_5(this.gData, 7);
            this.objIS52 = new IS52(this.gData, 8);
            this.P61 = new IATPO61(this.gData, 9);
            this.P62 = new IATPO62(this.gData, 10);
            this.onself.ListCaption = "Данные о себе";
            this.oST.ListCaption = "Данные о родственнике";
            this.oST.PersonalInfoTitle = "Личные данные лица, в отношении которого представляются сведения";
            this.oST.PersonalInfoMethodInfo(@"Фамилия, имя, отчество указываются в родительном падеже. При отсутствии отчества соответствующее поле не заполняется.");
            this.oST.EnableOldPassport = false;
            this.MainMenu = new NavMenu();
            // The menu's list view goes into grid cell (0, 1) of MainGrid, next to FrameTemplate.
            Const.AddToGrid(this.MainGrid, this.MainMenu.MainListView, 0, 1);
            // This item has no page and IsBackMenu set; handlerMouseUp treats a null page as the
            // request to leave the form.
            this.MainMenu.Add(new NavMenuItem { title = "Личный кабинет", IsBackMenu = true });
            // For grouped items the parent entry points at the same page as its first child, so
            // clicking the group opens that child.
            this.MainMenu.Add(new NavMenuItem { 
                title = "Титульный лист",
                page = onself,
                IsNeedNum = false,
                childs = new List<NavMenuItem> { 
                    new NavMenuItem { title = "Данные о себе", page = onself, IsNeedNum = false },
                    new NavMenuItem { title = "Данные о родственнике", page = oST, IsNeedNum = false }
                }
            });
            this.MainMenu.Add(new NavMenuItem { title = "Сведения о доходах", page = oSI, IsNeedNum = true });
            this.MainMenu.Add(new NavMenuItem { title = "Сведения о расходах", page = IOTC, IsNeedNum = true });
            this.MainMenu.Add(new NavMenuItem { 
                title = "Сведения об имуществе",
                page = RE,
                IsNeedNum = true,
                childs = new List<NavMenuItem> { 
                    new NavMenuItem { title = "Недвижимое имущество", page = RE, IsNeedNum = true },
                    new NavMenuItem { title = "Транспортные средства", page = Vs, IsNeedNum = true }
                }
            });
            this.MainMenu.Add(new NavMenuItem { title = "Сведения о счетах в банках и иных кредитных организациях", page = ibaoci, IsNeedNum = true });
            this.MainMenu.Add(new NavMenuItem { 
                title = "Сведения о ценных бумагах",
                page = objIS51,
                IsNeedNum = true,
                childs = new List<NavMenuItem> { 
                    new NavMenuItem { title = "Акции и иное участие в коммерческих организациях и фондах", page = objIS51, IsNeedNum = true },
                    new NavMenuItem { title = "Иные ценные бумаги", page = objIS52, IsNeedNum = true }
                }
            });
            this.MainMenu.Add(new NavMenuItem { 
                title = "Сведения об обязательствах имущественного характера",
                page = P61,
                IsNeedNum = true,
                childs = new List<NavMenuItem> { 
                    new NavMenuItem { title = "Объекты недвижимого имущества, находящиеся в пользовании", page = P61, IsNeedNum = true },
                    new NavMenuItem { title = "Срочные обязательства финансового характера", page = P62, IsNeedNum = true }
                }
            });
            // Menu clicks go through handlerMouseUp, which checks the current page before it
            // navigates.
            this.MainMenu.OnMouseUp += new EventHandler<NavMenuItemMouseUp>(this.handlerMouseUp);
            this.MainMenu.MainListView.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.ListView_PreviewMouseWheel);
            // Ticking the seek-office box on the own-data page changes the default state-on date
            // of the relative's help section (see OnselfOnSeekOfficeChanged).
            this.onself.placeWork.OnChangedSeekOffice += new EventHandler<SeekOfficeEventArgs>(this.OnselfOnSeekOfficeChanged);
            // Whether the relative has a workplace is passed on to the income page.
            this.oST.OnSelectedPlaceWorkIsHaveWork += new EventHandler<IsHaveWorkEventArgs>(this.oSI.OnSelectedPlaceWorkIsHaveWork);
            this.oST.helpAvailabe.stateon.onSelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(this.StateOnOnSelectedDateChanged);
            // Receives the income, expenses, real estate, vehicles and both securities pages; the
            // bank, obligation and title pages are not handed to it.
            this.copyDataSection = new CopyDataSection(this.oSI, this.IOTC, this.RE, this.Vs, this.objIS51, this.objIS52);
            this.oST.IsChild = false;
            this.onself.personaInfo.datebirth.SetCheckDateToAgeLess18YearToFixDayHint();
            this.oST.personaInfo.datebirth.SetCheckDateToAgeLess18YearToFixDayHint();
            // The order added here must match the indexes 0 to 10 given to the page constructors
            // above, or GoBack/GoNext will land on the wrong page.
            this.FormList.Add(this.onself);
            this.FormList.Add(this.oST);
            this.FormList.Add(this.oSI);
            this.FormList.Add(this.IOTC);
            this.FormList.Add(this.RE);
            this.FormList.Add(this.Vs);
            this.FormList.Add(this.ibaoci);
            this.FormList.Add(this.objIS51);
            this.FormList.Add(this.objIS52);
            this.FormList.Add(this.P61);
            this.FormList.Add(this.P62);
            // The first page is shown and highlighted in the menu; LastPage starts as that page,
            // so the first navigation checks it.
            this.LastPage = this.MainMenu.First();
            this.FrameTemplate.Navigate(this.LastPage);
            this.MainMenu.SelByItem(this.LastPage);
        }

        /// <summary>
        /// When seek-office is ticked, the relative's state-on date is set to the first day of the
        /// previous month. The string is built as day.month.year, and the month and year come from
        /// the shifted date, so in January it gives day 1 of December of the previous year.
        /// DateTime.Parse reads it with the current culture.
        /// </summary>
        private void OnselfOnSeekOfficeChanged(object sender, SeekOfficeEventArgs e)
        {
            if (e.IsSeekOffice)
            {
                DateTime time = DateTime.Now.AddMonths(-1);
                time = DateTime.Parse("01." + time.Month.ToString() + "." + time.Year.ToString());
                this.oST.helpAvailabe.SetStateOn(time);
            }
            else
            {
                this.oST.helpAvailabe.SetDefaultStateOn();
            }
        }

        /// <summary>
        /// Validates a date the user picks for state-on, and only while seek-office is ticked on
        /// the own-data page. The date must be day 1 of the month before the current one, with a
        /// matching year. In March, day 1 of February is accepted, while day 2 of February, or day
        /// 1 of February a year earlier, shows the error icon and tooltip.
        /// </summary>
        private void StateOnOnSelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            datePicker stateon = this.oST.helpAvailabe.stateon;
            DateTime? selectedDate = stateon.SelectedDate;
            if (selectedDate.HasValue)
            {
                bool? isChecked = this.onself.placeWork.CB_SeekOffice.IsChecked;
                // A null IsChecked (indeterminate) counts as not ticked, so no check is done.
                if (isChecked.HasValue && this.onself.placeWork.CB_SeekOffice.IsChecked.Value)
                {
                    DateTime time = stateon.SelectedDate.Value;
                    DateTime prev = DateTime.Now.AddMonths(-1);
                    if (((time.Day != 1) || (time.Month != prev.Month)) || (time.Year != prev.Year))
                    {
                        stateon.ShowHideImgErrDate(true);
                        stateon.I_errDate.ToolTip = SPO.Properties.Resources.ToolTipErrorMessageStateOnDate;
                    }
                    else
                    {
                        stateon.ShowHideImgErrDate(false);
                    }
                }
            }
        }

        /// <summary>
        /// A menu click either leaves the form or switches sections. Leaving asks first only if the
        /// parent reports changes; on No the menu is reselected to the current page. Switching
        /// requires IsGoodFill on the current page. In both outcomes the menu ends up highlighting
        /// LastPage, which is the new page on success and the old one on refusal.
        /// </summary>
        public void handlerMouseUp(object sender, NavMenuItemMouseUp e)
        {
            bool flag = true;
            NavMenuItem item = e.Item;
            if (item.page == null)
            {
                if (this.ParentPage.IsModifed)
                {
                    flag = MessageBox.Show("Если продолжить данные будут утеряны, продолжить?", "Справка была изменена", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
                }
                if (flag)
                {
                    this.ParentPage.ParentWin.ToBegin();
                }
                else
                {
                    this.MainMenu.SelByItem(this.LastPage);
                }
            }
            else
            {
                // All selection is cleared first, so the click's own highlight does not stay on
                // when the switch is refused.
                this.MainMenu.UnSelAll();
                flag = this.IsGoodFill(this.LastPage);
                if (flag)
                {
                    this.FrameTemplate.Navigate(item.page);
                    this.LastPage = item.page;
                }
                this.MainMenu.SelByItem(this.LastPage);
            }
        }

        /// <summary>
        /// A page that implements IChecks passes if its fields are filled, or if the user answers
        /// Yes to moving on anyway. A page that does not implement IChecks returns false, so it
        /// cannot be left by menu or GoBack/GoNext.
        /// </summary>
        private bool IsGoodFill(Page APage)
        {
            bool flag = false;
            IChecks checks = APage as IChecks;
            if (checks != null)
            {
                flag = checks.IsGoodFill();
                if (!flag)
                {
                    flag = MessageBox.Show("В данном разделе остались незаполненные поля. Перейти в другой раздел?", "Вопрос", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
                }
            }
            return flag;
        }

        /// <summary>
        /// AIndex is the calling page's FormList position; the page before it is shown. Index 0 has
        /// no predecessor, so the call is ignored there and for any position past the end.
        /// </summary>
        public void GoBack(int AIndex)
        {
            int index = AIndex - 1;
            if ((index >= 0) && (this.FormList.Count > index))
            {
                if (this.IsGoodFill(this.LastPage))
                {
                    this.MainMenu.UnSelAll();
                    Page item = this.FormList[index];
                    this.FrameTemplate.Navigate(item);
                    this.MainMenu.SelByItem(item);
                    this.LastPage = item;
                }
            }
        }

        /// <summary>
        /// Shows the page after position AIndex; from the last position, 10, index 11 is out of
        /// range and nothing happens.
        /// </summary>
        public void GoNext(int AIndex)
        {
            int index = AIndex + 1;
            if (this.FormList.Count > index)
            {
                if (this.IsGoodFill(this.LastPage))
                {
                    this.MainMenu.UnSelAll();
                    Page item = this.FormList[index];
                    this.FrameTemplate.Navigate(item);
                    this.MainMenu.SelByItem(item);
                    this.LastPage = item;
                }
            }
        }

        /// <summary>
        /// Const.SaveToFile writes the form with oST as the source page. For SaveAs the known
        /// source file is withheld, and the stored path is replaced only when a RecentFileInfo
        /// comes back, so a failed save leaves FSourceFile unchanged.
        /// </summary>
        public RecentFileInfo SaveToFile(string APath, bool SaveAs)
        {
            RecentFileInfo info = Const.SaveToFile(new saveToFile {
                Path = APath,
                SourceFile = SaveAs ? null : this.FSourceFile,
                SourcePage = this.oST,
                Code = SPO.DataClass.FormCode.onFamilyMember,
                Page = this,
                SI = this.SI
            });
            if (info != null)
            {
                this.FSourceFile = info.FileName;
            }
            return info;
        }

        public object PageInfo()
        {
            return this.oST;
        }

        /// <summary>
        /// Runs the logical checks into a fresh dictionary, then opens the print dialog modally
        /// with those results, a new Guid, all pages, the relative's sex and the current model. Any
        /// exception is shown in a message box, and the result is always true.
        /// </summary>
        public bool PrintHelp()
        {
            bool flag = true;
            if (flag)
            {
                try
                {
                    IDictionary<SPO.Logic.RuleBlock, List<string>> dictionary = new Dictionary<SPO.Logic.RuleBlock, List<string>>();
                    this.Checks(dictionary);
                    new SPO.Print.Print2( dictionary, Guid.NewGuid(), SPO.DataClass.FormCode.onFamilyMember, this.FormList, new SPO.DataClass.Sex?(this.oST.FamilyTLData.PersonalInfo.Sex), this.GetModel()) { Owner = this.ParentPage.ParentWin }.ShowDialog();
                }
                catch (Exception exception)
                {
                    MessageBox.Show("PrintHelp(): " + exception.Message);
                }
            }
            return flag;
        }

        /// <summary>
        /// Overwrites AFileName with the serialized model text; ACode is not used. File errors are
        /// not caught here and go to the caller.
        /// </summary>
        public bool GetXml(string AFileName, int ACode)
        {
            SPO.DataClass.Model model = this.GetModel();
            File.WriteAllText(AFileName, model.Save());
            return true;
        }

        /// <summary>
        /// Copies each rule block and its messages from LogicalControl into ALC. ALC should not
        /// already contain those keys, since Add throws on a duplicate key.
        /// </summary>
        private void Checks(IDictionary<SPO.Logic.RuleBlock, List<string>> ALC)
        {
            SPO.DataClass.Model model = this.GetModel();
            SPO.Logic.LogicalControl control = new SPO.Logic.LogicalControl(SPO.Logic.ControlType.OnFamilyMember);
            foreach (KeyValuePair<SPO.Logic.RuleBlock, List<string>> pair in control.Check(model))
            {
                ALC.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Gathers each page's data into one Model tagged with this form code and the current main
        /// version. CalcHashModel is called after every section is assigned, so it sees the
        /// complete model.
        /// </summary>
        private SPO.DataClass.Model GetModel()
        {
            SPO.DataClass.Model model = new SPO.DataClass.Model { Form = SPO.DataClass.FormCode.onFamilyMember, Version = Const.VersionMain, SelfTitleData = this.onself.TLData, FamilyMemberData = this.oST.FamilyTLData, IncomeData = this.oSI.Data, ExpencesData = this.IOTC.Data, RealEstate = this.RE.Data, VehiclesData = this.Vs.Data, BankAccountsData = this.ibaoci.Data, SecuritiesData = this.objIS51.Data, OtherSecuritiesData = this.objIS52.Data, ObligationsRealEstatesData = this.P61.Data, ObligationsFinance = this.P62.Data };
            model.CalcHashModel();
            return model;
        }

        /// <summary>
        /// The inverse of GetModel, field for field. A file without a version gets a new default
        /// VersionNumber, which is recorded both in gData.LoadVersion and in the static
        /// Const.VersionFile before the pages receive their data.
        /// </summary>
        private void SetModel(SPO.DataClass.Model m)
        {
            if (m.Version == null)
            {
                m.Version = new SPO.DataClass.VersionNumber();
            }
            this.gData.LoadVersion = m.Version;
            Const.VersionFile = m.Version;
            this.onself.TLData = m.SelfTitleData;
            this.oST.FamilyTLData = m.FamilyMemberData;
            this.oSI.Data = m.IncomeData;
            this.IOTC.Data = m.ExpencesData;
            this.RE.Data = m.RealEstate;
            this.Vs.Data = m.VehiclesData;
            this.ibaoci.Data = m.BankAccountsData;
            this.objIS51.Data = m.SecuritiesData;
            this.objIS52.Data = m.OtherSecuritiesData;
            this.P61.Data = m.ObligationsRealEstatesData;
            this.P62.Data = m.ObligationsFinance;
        }

        /// <summary>
        /// Part2 methods ask only whether the expense section has any vehicle of a group, i.e.
        /// whether IsHaveVehicles returns more than zero.
        /// </summary>
        public bool IsHaveVehiclesPart2_0()
        {
            // Index 0 of the expenses vehicle groups corresponds to CarItemCls.Cars in the Part32
            // check. Indexes 1 to 4 go to water, air, special_technics and other_vehicles, and -1
            // goes to other.
            return (this.IOTC.IsHaveVehicles(0) > 0);
        }

        /// <summary>
        /// True when the expense section and the Vehicles section report the same number for cars:
        /// 2 and 2, or 0 and 0, give true, while 2 and 1 give false. The other Part32 methods do
        /// the same for their own groups.
        /// </summary>
        public bool IsHaveVehiclesPart32_0()
        {
            return (this.IOTC.IsHaveVehicles(0) == this.Vs.IsHaveVehicles(SPO.DataClass.CarItemCls.Cars));
        }

        public bool IsHaveVehiclesPart2_1()
        {
            return (this.IOTC.IsHaveVehicles(1) > 0);
        }

        public bool IsHaveVehiclesPart32_1()
        {
            return (this.IOTC.IsHaveVehicles(1) == this.Vs.IsHaveVehicles(SPO.DataClass.CarItemCls.water));
        }

        public bool IsHaveVehiclesPart2_2()
        {
            return (this.IOTC.IsHaveVehicles(2) > 0);
        }

        public bool IsHaveVehiclesPart32_2()
        {
            return (this.IOTC.IsHaveVehicles(2) == this.Vs.IsHaveVehicles(SPO.DataClass.CarItemCls.air));
        }

        public bool IsHaveVehiclesPart2_3()
        {
            return (this.IOTC.IsHaveVehicles(3) > 0);
        }

        public bool IsHaveVehiclesPart32_3()
        {
            return (this.IOTC.IsHaveVehicles(3) == this.Vs.IsHaveVehicles(SPO.DataClass.CarItemCls.special_technics));
        }

        public bool IsHaveVehiclesPart2_4()
        {
            return (this.IOTC.IsHaveVehicles(4) > 0);
        }

        public bool IsHaveVehiclesPart32_4()
        {
            return (this.IOTC.IsHaveVehicles(4) == this.Vs.IsHaveVehicles(SPO.DataClass.CarItemCls.other_vehicles));
        }

        public bool IsHaveVehiclesPart2_5()
        {
            return (this.IOTC.IsHaveVehicles(-1) > 0);
        }

        public bool IsHaveVehiclesPart32_5()
        {
            return (this.IOTC.IsHaveVehicles(-1) == this.Vs.IsHaveVehicles(SPO.DataClass.CarItemCls.other));
        }

        /// <summary>
        /// other_real_estate_BaseAcquisition takes 0 for houses, 1 for apartments, 2 for garages
        /// and -1 for other; the Part2 methods only test whether any entry exists.
        /// </summary>
        public bool IsHaveORE_Residential_house_villa_Part2()
        {
            return (this.IOTC.other_real_estate_BaseAcquisition(0).Count > 0);
        }

        public bool IsHaveORE_apartment_Part2()
        {
            return (this.IOTC.other_real_estate_BaseAcquisition(1).Count > 0);
        }

        public bool IsHaveORE_garage_Part2()
        {
            return (this.IOTC.other_real_estate_BaseAcquisition(2).Count > 0);
        }

        public bool IsHaveORE_other_Part2()
        {
            return (this.IOTC.other_real_estate_BaseAcquisition(-1).Count > 0);
        }

        /// <summary>
        /// Part31 methods check that every expense-section acquisition of a kind also appears among
        /// the real estate section's acquisitions of the matching REIItemCls (see
        /// CheckListItemInOtherList).
        /// </summary>
        public bool IsHaveORE_Residential_house_villa_Part31()
        {
            return this.CheckListItemInOtherList(this.IOTC.other_real_estate_BaseAcquisition(0), this.RE.GetListBaseAcquisition(SPO.DataClass.REIItemCls.house_residential_flat_garage_other));
        }

        public bool IsHaveORE_apartment_Part31()
        {
            return this.CheckListItemInOtherList(this.IOTC.other_real_estate_BaseAcquisition(1), this.RE.GetListBaseAcquisition(SPO.DataClass.REIItemCls.apartment));
        }

        public bool IsHaveORE_garage_Part31()
        {
            return this.CheckListItemInOtherList(this.IOTC.other_real_estate_BaseAcquisition(2), this.RE.GetListBaseAcquisition(SPO.DataClass.REIItemCls.garage_place));
        }

        public bool IsHaveORE_other_Part31()
        {
            return this.CheckListItemInOtherList(this.IOTC.other_real_estate_BaseAcquisition(-1), this.RE.GetListBaseAcquisition(SPO.DataClass.REIItemCls.other));
        }

        /// <summary>
        /// The relative's registration place as text; IsHavePlaceOfReg and CheckPlaces compare
        /// strings built this way.
        /// </summary>
        private string GetPlaceOfReg()
        {
            return this.oST.GetPlaceOfReg().ToString();
        }

        public bool IsHavePlaceOfReg()
        {
            return !string.IsNullOrEmpty(this.GetPlaceOfReg());
        }

        /// <summary>
        /// Compares the relative's registration place with the places listed in a section. No
        /// registration with some places gives true, registration with none gives false, and
        /// neither gives false. With both, the result is true only if some place's text equals the
        /// registration text, ignoring case.
        /// </summary>
        private bool CheckPlaces(List<SPO.DataClass.AddressSystemData> Places)
        {
            bool flag = this.IsHavePlaceOfReg();
            if (!flag && (Places.Count > 0))
            {
                return true;
            }
            if (flag && (Places.Count == 0))
            {
                return false;
            }
            if (flag && (Places.Count > 0))
            {
                string str = this.GetPlaceOfReg().ToLower();
                using (List<SPO.DataClass.AddressSystemData>.Enumerator enumerator = Places.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Current.ToString().ToLower() == str)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            return false;
        }

        public bool IsHavePlaceOfReg31()
        {
            return this.CheckPlaces(this.RE.PlaceOfRegs());
        }

        public bool IsHavePlaceOfReg61()
        {
            return this.CheckPlaces(this.P61.PlaceOfRegs());
        }

        /// <summary>
        /// Land purchases recorded in the expense section; only whether any exist matters here.
        /// </summary>
        public bool IsHaveLands2()
        {
            List<SPO.DataClass.BaseAcquisition> list = this.IOTC.Lands_BaseAcquisition();
            return (list.Count > 0);
        }

        public bool IsHaveLands31()
        {
            return this.CheckListItemInOtherList(this.IOTC.Lands_BaseAcquisition(), this.RE.GetListBaseAcquisition(SPO.DataClass.REIItemCls.land_allotment));
        }

        /// <summary>
        /// True only if List1 is non-empty and each of its items has an entry in List2 with the
        /// same GetStr text, ignoring case. Scanning stops at the first unmatched item. For List1
        /// [A, B] and List2 [a], A matches and B does not, giving false; an empty List1 also gives
        /// false.
        /// </summary>
        private bool CheckListItemInOtherList(List<SPO.DataClass.BaseAcquisition> List1, List<SPO.DataClass.BaseAcquisition> List2)
        {
            bool flag = false;
            foreach (SPO.DataClass.BaseAcquisition acquisition in List1)
            {
                // Reset for each List1 item, so after the loop flag holds the result for the last
                // item checked.
                flag = false;
                foreach (SPO.DataClass.BaseAcquisition acquisition2 in List2)
                {
                    if (acquisition.GetStr().ToLower() == acquisition2.GetStr().ToLower())
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// These info-window methods pass straight through to the parent page, which owns the
        /// window.
        /// </summary>
        public void ShowInfoWin(string ATitle, string AText)
        {
            this.ParentPage.ShowInfoWin(ATitle, AText);
        }

        public void ShowInfoWin(Block e)
        {
            this.ParentPage.ShowInfoWin(e);
        }

        public void AppendToInfoWin(Block e)
        {
            this.ParentPage.AppendToInfoWin(e);
        }

        public void SetInfoWinCaption(string ACaption)
        {
            this.ParentPage.SetInfoWinCaption(ACaption);
        }

        private void Presidential_Decree_Click(object sender, RoutedEventArgs e)
        {
            this.ParentPage.ShowUkaz();
        }

        /// <summary>
        /// The grand total of the two securities sections is stored only on the IS52 page's Itogo;
        /// the IS51 page is not updated.
        /// </summary>
        public void CalcPart5Sum()
        {
            double calc = 0.0;
            calc += this.objIS51.GetSumAll();
            calc += this.objIS52.GetSumAll();
            this.objIS52.Itogo = calc;
        }

        /// <summary>
        /// An earlier window for the same part id is closed first, then a new modeless window is
        /// opened for that part. An id that matches no case still closes the earlier window but
        /// opens nothing.
        /// </summary>
        public void ShowMethodWin(int PartId)
        {
            this.CheckIsNotNullAndCloseWindow(PartId);
            switch (((MethodList) PartId))
            {
                case MethodList.TitleList:
                    this.ShowMethodInfo(new TitleListMethodWindow());
                    break;

                case MethodList.Part1:
                    this.ShowMethodInfo(new Part1MethodWindow());
                    break;

                case MethodList.Part2:
                    this.ShowMethodInfo(new Part2MethodWindow());
                    break;

                case MethodList.Part31:
                    this.ShowMethodInfo(new Part31MethodWindow());
                    break;

                case MethodList.Part32:
                    this.ShowMethodInfo(new Part32MethodWindow());
                    break;

                case MethodList.Part4:
                    this.ShowMethodInfo(new Part4MethodWindow());
                    break;

                case MethodList.Part51:
                    this.ShowMethodInfo(new Part51MethodWindow());
                    break;

                case MethodList.Part52:
                    this.ShowMethodInfo(new Part52MethodWindow());
                    break;

                case MethodList.Part61:
                    this.ShowMethodInfo(new Part61MethodWindow());
                    break;

                case MethodList.Part62:
                    this.ShowMethodInfo(new Part62MethodWindow());
                    break;
            }
        }

        /// <summary>
        /// Walks the list from the end so that removing an item does not shift the ones still to be
        /// visited. The close handler is detached before Close, so OnCloseMethodWin is not called
        /// for a window already removed.
        /// </summary>
        private void CheckIsNotNullAndCloseWindow(int PartId)
        {
            for (int i = this.MethodWindows.Count - 1; i >= 0; i--)
            {
                Window item = this.MethodWindows[i];
                if ((item as IMethodWin).GetMethodId() == PartId)
                {
                    this.MethodWindows.Remove(item);
                    (item as IMethodWin).OnCloseWindow -= new EventHandler<CloseWindowArgs>(this.OnCloseMethodWin);
                    item.Close();
                }
            }
        }

        /// <summary>
        /// win must also be a Window, or the cast throws. It is tracked and hooked so that closing
        /// it by hand removes it from MethodWindows.
        /// </summary>
        private void ShowMethodInfo(IMethodWin win)
        {
            this.MethodWindows.Add((Window) win);
            win.OnCloseWindow += new EventHandler<CloseWindowArgs>(this.OnCloseMethodWin);
            win.Show();
            win.Focus();
        }

        private void OnCloseMethodWin(object sender, CloseWindowArgs e)
        {
            this.MethodWindows.Remove((Window) sender);
        }

        /// <summary>
        /// The handler is detached before each Close so that closing a window does not call
        /// OnCloseMethodWin, which would remove it from MethodWindows while this foreach is still
        /// enumerating that list.
        /// </summary>
        public void CloseMethodWindows()
        {
            foreach (Window window in this.MethodWindows)
            {
                (window as IMethodWin).OnCloseWindow -= new EventHandler<CloseWindowArgs>(this.OnCloseMethodWin);
                window.Close();
            }
        }

        /// <summary>
        /// The modified flag is held by the parent page, which handlerMouseUp consults before
        /// leaving.
        /// </summary>
        public void SetModifed(bool AValue)
        {
            this.ParentPage.IsModifed = AValue;
        }

        public bool GetModifed()
        {
            return this.ParentPage.IsModifed;
        }

        private void ListView_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
        }

        public void SetSettings(SettingsInfo ASI)
        {
            this.SI = ASI;
        }

        public void SetHelpFor(SPO.DataClass.HelpAvailableData HAD)
        {
            this.oST.SetHelpFor(HAD);
        }

        /// <summary>
        /// Always the eleven pages added in the constructor.
        /// </summary>
        public int CountPage()
        {
            return this.FormList.Count<Page>();
        }

        public printTitleData GetPrintTitleData()
        {
            return new printTitleData { TLD = this.onself.Data, TLDMember = this.oST.Data };
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes by the caller affect navigation.
        /// </summary>
        public List<Page> GetListPage()
        {
            return this.FormList;
        }

        public string SourceFile
        {
            get
            {
                return this.FSourceFile;
            }
            // Setting the path loads the model from the file and distributes it with SetModel. The
            // progress window then advances once per page, so PWin must already be set, as
            // SetSourceFile does. The modified flag is cleared last, so the freshly loaded
            // document counts as unchanged.
            set
            {
                this.FSourceFile = value;
                SPO.DataClass.Model m = PersonSelectData.LoadModel(this.FSourceFile);
                this.SetModel(m);
                foreach (Page page in this.FormList)
                {
                    ILoad iload = (ILoad) page;
                    this.PWin.DoStep();
                }
                this.SetModifed(false);
            }
        }

        /// <summary>
        /// The progress window is stored before the SourceFile assignment, because that assignment
        /// starts the load, which steps the progress window.
        /// </summary>
        public void SetSourceFile(string AFileName, Progrss ProgrssWin)
        {
            this.PWin = ProgrssWin;
            this.SourceFile = AFileName;
        }
    }
}
