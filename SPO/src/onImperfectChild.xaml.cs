/*
 * Hosts a multi-section declaration form about a relative. It creates eleven section pages, places
 * them in a navigation menu and a frame, and wires events between the pages so that dates and
 * flags entered in one section update or check another. SetSourceFile loads a saved Model and
 * hands each part of it to its section through SetModel. GetModel does the reverse and collects
 * every section's data into one Model, which is then used for logical checks, printing and XML
 * export. Moving between sections goes through IsGoodFill on the page being left. A set of IsHave…
 * methods compares the expenses section with the property, vehicle and registration data of other
 * sections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;

using SPO.DataClass;
using SPO.Logic;
using SPO.Main;
using SPO.Controls;
using SPO.QREncoder;
using TreeView = System.Windows.Controls.TreeView;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для onImperfectChild.xaml
    /// </summary>
    public partial class onImperfectChild : System.Windows.Controls.Page, IInfoWin, ISave, IParentPage
    {
        /// <summary>
        /// Page currently shown in the frame. Its fill is checked before leaving it, and it is the
        /// item the menu is reselected to when navigation is refused.
        /// </summary>
        private System.Windows.Controls.Page LastPage;
        private NavMenu MainMenu;
        private CopyDataSection copyDataSection;
        /// <summary>
        /// Path of the loaded file or of the last successful save. SaveToFile passes it on unless
        /// SaveAs is requested.
        /// </summary>
        private string FSourceFile;
        /// <summary>
        /// Progress window stepped by the SourceFile setter. It must be assigned before that setter
        /// runs, otherwise the setter fails with a null reference.
        /// </summary>
        private Progrss PWin;
        private ListFile ParentPage;
        /// <summary>
        /// Self data and the relative's data use the same page class, configured differently in the
        /// constructor.
        /// </summary>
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

        /// <summary>
        /// Setting this loads the file into a Model, distributes it to the sections, and advances
        /// the progress window once per page in FormList. The modified flag is cleared last, so a
        /// freshly loaded document starts out unmodified.
        /// </summary>
        public string SourceFile
        {
            get { return FSourceFile; }
            set
            {
                FSourceFile = value;
                SPO.DataClass.Model TempData = PersonSelectData.LoadModel(this.FSourceFile);

                this.SetModel(TempData);
                foreach (System.Windows.Controls.Page _p in FormList)
                {
                    // The cast throws InvalidCastException if a section page does not implement
                    // ILoad.
                    ILoad p = (ILoad)_p;
                    PWin.DoStep();
                }

                this.SetModifed(false);
            }
        }

        /// <summary>
        /// Assigns the progress window first, because the SourceFile setter uses it immediately.
        /// </summary>
        public void SetSourceFile(string AFileName, Progrss ProgrssWin)
        {
            PWin = ProgrssWin;
            SourceFile = AFileName;
        }

        /// <summary>
        /// Section pages in navigation order. Their positions 0 to 10 match the index numbers given
        /// to the section constructors, and GoBack and GoNext step through this list by those
        /// indexes.
        /// </summary>
        private List<Page> FormList = new List<Page>();
        /// <summary>
        /// Method-help windows that are currently open. A window is removed when it raises its
        /// close event or when ShowMethodWin replaces it.
        /// </summary>
        private List<Window> MethodWindows = new List<Window>();

        private GlobalData gData;
        /// <summary>
        /// Starts with default settings and can be replaced through SetSettings. It is passed to
        /// every save.
        /// </summary>
        private SettingsInfo SI = new SettingsInfo();

        /// <summary>
        /// Registers this page in the global data, builds the sections and menu, wires the
        /// cross-section events, and shows the first page.
        /// </summary>
        public onImperfectChild(ListFile AParentPage)
        {
            InitializeComponent();

            this.gData = ((App) Application.Current).Global;
            gData.Page = this;
            ParentPage = AParentPage;
            ParentPage.ParentWin.SetHelpTitle(Const.HelpTitleOnImperfectChild);
            
            // The self page has the select button and no back button. The relative's page is the
            // reverse and is marked as the child page.
            onself = new onSelfTitleList(gData, new TitleListSettings { Index = 0, IsMember = true, SelectBt = true, BackBt = false, IsChild = false, IsSelf = true});
            oST = new onSelfTitleList(gData, new TitleListSettings { Index = 1, IsMember = false, SelectBt = false, BackBt = true, IsChild = true, IsSelf = false });
            // Data chosen on the self page is pushed into the relative's page.
            onself.OnSelectedData += oST.OnSelectDataSelf;
            oST.addrSys.IsAdditionalEnabled = false;
            oST.addrSys.IsOtherFormatEnabled = true;

            oSI = new onSelfIncome(gData, 2);
            IOTC = new InformationOnTheCosts(gData, 3);
            RE = new RealEstate(gData, 4);
            Vs = new Vehicles(gData, 5, this.gData.DataSetSprs);
            ibaoci = new IBAOCI(gData, 6);
            objIS51 = new InformationSecurities_5(gData, 7);
            objIS52 = new IS52(gData, 8);

            P61 = new IATPO61(gData, 9);
            P62 = new IATPO62(gData, 10);
            
            onself.ListCaption = "Данные о себе";
            oST.ListCaption = "Данные о родственнике";

            oST.PersonalInfoTitle = "Личные данные лица, в отношении которого представляются сведения";
            oST.SetPersonalInfoTitleMethodInfo("Фамилия, имя, отчество указываются в родительном падеже. При отсутствии отчества соответствующее поле не заполняется.");
            oST.EnableOldPassport = false;

            this.MainMenu = new NavMenu();
            Const.AddToGrid(this.MainGrid, MainMenu.MainListView, 0, 1);
            // This item has no page; handlerMouseUp treats an item with a null page as a request
            // to go back.
            this.MainMenu.Add(new NavMenuItem { title = "Личный кабинет", IsBackMenu = true});
            // Group items point at the same page as their first child, so clicking a group opens
            // its first subsection.
            this.MainMenu.Add(new NavMenuItem {title = "Титульный лист", page = onself, IsNeedNum = false, childs = new List<NavMenuItem>() {
                new NavMenuItem { title = "Данные о себе", page = onself, IsNeedNum = false},
                new NavMenuItem { title = "Данные о родственнике", page = oST, IsNeedNum = false}
            }});
            this.MainMenu.Add(new NavMenuItem { title = "Сведения о доходах", page = this.oSI, IsNeedNum = true });
            this.MainMenu.Add(new NavMenuItem { title = "Сведения о расходах", page = this.IOTC, IsNeedNum = true});
            this.MainMenu.Add(new NavMenuItem {title = "Сведения об имуществе", page = RE, IsNeedNum = true, childs = new List<NavMenuItem>() {
                new NavMenuItem { title = "Недвижимое имущество", page = RE, IsNeedNum = true},
                new NavMenuItem { title = "Транспортные средства", page = Vs, IsNeedNum = true}
            }});
            this.MainMenu.Add(new NavMenuItem { title = "Сведения о счетах в банках и иных кредитных организациях", page = ibaoci, IsNeedNum = true});
            this.MainMenu.Add(new NavMenuItem {
                title = "Сведения о ценных бумагах", page = objIS51, IsNeedNum = true, childs = new List<NavMenuItem>() {
                    new NavMenuItem { title = "Акции и иное участие в коммерческих организациях и фондах", page = objIS51, IsNeedNum = true},
                    new NavMenuItem { title = "Иные ценные бумаги", page = objIS52, IsNeedNum = true}
                }});
            this.MainMenu.Add(new NavMenuItem { title = "Сведения об обязательствах имущественного характера", page = P61, IsNeedNum = true, childs = new List<NavMenuItem>() {
                new NavMenuItem { title = "Объекты недвижимого имущества, находящиеся в пользовании", page = P61, IsNeedNum = true},
                new NavMenuItem { title = "Срочные обязательства финансового характера", page = P62, IsNeedNum = true}
            }});
            
            this.MainMenu.OnMouseUp += this.handlerMouseUp;
            this.MainMenu.MainListView.PreviewMouseWheel += ListView_PreviewMouseWheel;

#region События для синхронизации страницы
            
            // Обработка собыитя: SeekOffice
            this.onself.placeWork.OnChangedSeekOffice += OnselfOnSeekOfficeChanged;
            // Заполнение даты поимка работы
            this.oST.OnSelectedPlaceWorkIsHaveWork += this.oSI.OnSelectedPlaceWorkIsHaveWork;

            #endregion
            // Обработка события onSelectedDateChanged
            this.oST.helpAvailabe.stateon.onSelectedDateChanged += StateOnOnSelectedDateChanged;
            // When the reporting period's start date changes, the relative's birth-date check is
            // rebuilt against it (see PeriodFromOnSelectedDateChanged).
            this.oST.helpAvailabe.period_from.onChangedDate += PeriodFromOnSelectedDateChanged;

            this.copyDataSection = new CopyDataSection(oSI, IOTC, RE, Vs, objIS51, objIS52);

            this.oST.IsChild = true;
            // Если выбран родственник, то скрыть выбор гражданина
            this.oST.passportInfo.IsChildInfo = true;
            this.onself.personaInfo.datebirth.SetCheckDateToAgeLess18YearToFixDayHint();
            // The initial age check uses whatever period start date the picker holds at
            // construction time.
            this.oST.personaInfo.datebirth.SetCheckDateToAgeMore18YearToFixDayHint(this.oST.helpAvailabe.period_from.SelectedDate);

            // This order must stay in step with the Index values passed to the constructors above,
            // because GoBack and GoNext treat the caller's index as a position in this list.
            FormList.Add(onself);
            FormList.Add(oST);
            FormList.Add(oSI);
            FormList.Add(IOTC);
            FormList.Add(RE);
            FormList.Add(Vs);
            FormList.Add(ibaoci);
            FormList.Add(objIS51);
            FormList.Add(objIS52);
            FormList.Add(P61);
            FormList.Add(P62);

            // Whatever MainMenu.First returns becomes LastPage, so the first navigation checks
            // that page's fill.
            this.LastPage = this.MainMenu.First();
            this.FrameTemplate.Navigate(this.LastPage); 
            this.MainMenu.SelByItem(this.LastPage);
        }

        #region События для синхронизации страницы

        /// <summary>
        /// A null date leaves the current birth-date check in place.
        /// </summary>
        private void PeriodFromOnSelectedDateChanged(object sender, OnChangeDate e)
        {
            if(e.date != null)
            {
                this.oST.personaInfo.datebirth.SetCheckDateToAgeMore18YearToFixDayHint(e.date);
                var temp = oST.personaInfo.datebirth.SelectedDate;
                // Setting a different date and then restoring the old one forces the picker to
                // re-run its validation against the new age limit; assigning the same value alone
                // would not raise a change. An empty birth date has nothing to re-check.
                if (temp != null)
                {
                    this.oST.personaInfo.datebirth.SelectedDate = DateTime.Now;
                    this.oST.personaInfo.datebirth.SelectedDate = temp;
                }
            }
        }

        /// <summary>
        /// Ticking the box sets the relative's "as of" date to the first day of the previous month;
        /// unticking it restores the default.
        /// </summary>
        private void OnselfOnSeekOfficeChanged(object sender, SeekOfficeEventArgs e)
        {
            // Если указан "Претендую на должность", то заполняем данными из контролов родственника два поля
            if (e.IsSeekOffice)
            {
                // Период "с"
                DateTime d = DateTime.Now.AddMonths(-1);
                // Example: during March, d falls in February and the string parses to 1 February.
                // In January, AddMonths rolls back to December of the previous year, and d.Year
                // carries that year. The string is built in day.month.year order and is parsed
                // with the current culture.
                d = DateTime.Parse("01." + d.Month.ToString() + "." + d.Year.ToString());
                this.oST.helpAvailabe.SetStateOn(d);
            }
            else
            {
                oST.helpAvailabe.SetDefaultStateOn();
            }
        }

        /// <summary>
        /// Only while the seek-office box is ticked, the "as of" date must be the first day of the
        /// previous month, or the error icon is shown. Example: during March, 1 February passes,
        /// while 2 February or 1 January shows the error. With the box clear or no date selected,
        /// the icon is left as it was.
        /// </summary>
        private void StateOnOnSelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var datePicker = this.oST.helpAvailabe.stateon;
            
            if (datePicker.SelectedDate != null)
            {
                // IsChecked is nullable; an indeterminate box skips the check.
                if (this.onself.placeWork.CB_SeekOffice.IsChecked != null)
                {
                    if (this.onself.placeWork.CB_SeekOffice.IsChecked.Value)
                    {
                        var d = datePicker.SelectedDate.Value;
                        var prevMonth = DateTime.Now.AddMonths(-1);

                        if (d.Day != 1 || d.Month != prevMonth.Month || d.Year != prevMonth.Year)
                        {
                            datePicker.ShowHideImgErrDate(true);
                            datePicker.I_errDate.ToolTip = Properties.Resources.ToolTipErrorMessageStateOnDate;
                        }
                        else
                        {
                            datePicker.ShowHideImgErrDate(false);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// A menu item with no page means going back: if the document is modified, the user must
        /// confirm losing data before the window returns to its start. Otherwise the current page
        /// must pass IsGoodFill before the frame moves. In every case the menu ends with LastPage
        /// selected, so a refused move leaves the current page highlighted.
        /// </summary>
        public void handlerMouseUp(object sender, NavMenuItemMouseUp e)
        {
            bool b = true;
            NavMenuItem item = e.Item;

            if (item.page == null)
            {
                // Назад
                if (this.ParentPage.IsModifed)
                {
                    MessageBoxResult dr = MessageBox.Show("Если продолжить данные будут утеряны, продолжить?", "Справка была изменена", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    b = dr == MessageBoxResult.Yes;
                }
                if (b)
                {
                    ParentPage.ParentWin.ToBegin();
                }
                else
                {
                    MainMenu.SelByItem(LastPage);
                }
            }
            else
            {
                // Clears the selection that the click made, so the call below can select only the
                // page actually shown.
                MainMenu.UnSelAll();
                
                b = IsGoodFill(LastPage);
                if (b)
                {   
                    this.FrameTemplate.Navigate(item.page);
                    LastPage = item.page;
                }

                this.MainMenu.SelByItem(LastPage);
            }
        }

        /// <summary>
        /// Pages implementing IChecks pass when they are filled, or when the user agrees to leave
        /// despite empty fields. A page that does not implement IChecks returns false, which blocks
        /// leaving it.
        /// </summary>
        private bool IsGoodFill(System.Windows.Controls.Page APage)
        {
            bool b = false;

            var p = APage as IChecks;
            if(p != null)
            {
                b = p.IsGoodFill();
                if(!b)
                {
                    MessageBoxResult dr = MessageBox.Show("В данном разделе остались незаполненные поля. Перейти в другой раздел?", "Вопрос", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    b = dr == MessageBoxResult.Yes;
                }
            }

            return b;
        }

        /// <summary>
        /// AIndex is the caller's position in FormList. Bounds are checked before IsGoodFill, so
        /// the fill prompt appears only when there is a previous page to move to. Example: AIndex 0
        /// gives -1 and nothing happens.
        /// </summary>
        public void GoBack(int AIndex)
        {
            int next = AIndex - 1;
            if (next >= 0 && FormList.Count > next && IsGoodFill(LastPage))
            {
                MainMenu.UnSelAll();
                var page = FormList[next];
                FrameTemplate.Navigate(page);
                MainMenu.SelByItem(page);
                LastPage = page;
            }
        }

        /// <summary>
        /// Mirrors GoBack without a lower bound. Example: AIndex 10 gives 11, which is not below
        /// Count 11, so the last page stays put.
        /// </summary>
        public void GoNext(int AIndex)
        {
            int next = AIndex + 1;
            if (FormList.Count > next && IsGoodFill(LastPage))
            {
                MainMenu.UnSelAll();
                var page = FormList[next];
                FrameTemplate.Navigate(page);
                MainMenu.SelByItem(page);
                LastPage = page; 
            }
        }

        /// <summary>
        /// For Save As, no source file is passed. When the save returns a result, its file name
        /// becomes the source for later saves; a null result leaves the old path.
        /// </summary>
        public RecentFileInfo SaveToFile(string APath, bool SaveAs)
        {
            RecentFileInfo RFI =
                Const.SaveToFile(new saveToFile()
                {
                    Path = APath,
                    SourceFile = SaveAs ? null : this.FSourceFile,
                    SourcePage = oST,
                    Code = FormCode.OnChild,
                    Page = this,
                    SI = SI
                });

            if (RFI != null)
            {
                FSourceFile = RFI.FileName;
            }

            return RFI;
        }

        /// <summary>
        /// Returns the relative's page, not this form.
        /// </summary>
        public object PageInfo()
        {
            return oST;
        }

        /// <summary>
        /// Runs the logical checks into a fresh dictionary and shows the print dialog modally,
        /// owned by the parent window. Any exception is shown as a message box. The result is
        /// always true.
        /// </summary>
        public bool PrintHelp()
        {
            bool r = true;

            try
            {
                var causes = new Dictionary<RuleBlock, List<string>>();
                this.Checks(causes);

                Print.Print2 print = new Print.Print2(causes, System.Guid.NewGuid(), FormCode.OnChild, FormList, null, GetModel())
                {
                    Owner = this.ParentPage.ParentWin
                };
                print.ShowDialog();
            }
            catch (Exception msg)
            {
                MessageBox.Show("PrintHelp(): " + msg.Message);
            }

            return r;
        }

        /// <summary>
        /// Writes the serialized current model as text. Exceptions from File.WriteAllText are not
        /// caught here.
        /// </summary>
        public bool GetXml(string AFileName, int ACode)
        {
            DataClass.Model m = this.GetModel();
            File.WriteAllText(AFileName, m.Save());
            return true;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so the caller must pass a dictionary that
        /// holds none of the returned blocks; PrintHelp passes a new one.
        /// </summary>
        private void Checks(IDictionary<RuleBlock, List<string>> ALC)
        {
            DataClass.Model m = this.GetModel();
            LogicalControl lc = new LogicalControl(ControlType.OnChild);
            var blocks = lc.Check(m);
            foreach (var pair in blocks)
            {
                ALC.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Builds a fresh snapshot from the current state of every section. The hash is calculated
        /// only after all sections are assigned, so it covers the complete model.
        /// </summary>
        private SPO.DataClass.Model GetModel()
        {
            DataClass.Model m = new DataClass.Model()
            {
                Form = FormCode.OnChild,
                Version = Const.VersionMain,
                SelfTitleData = onself.TLData,
                FamilyMemberData = oST.FamilyTLData,
                IncomeData = oSI.Data,
                ExpencesData = IOTC.Data,
                RealEstate = RE.Data,
                VehiclesData = Vs.Data,
                BankAccountsData = ibaoci.Data,
                SecuritiesData = objIS51.Data,
                OtherSecuritiesData = objIS52.Data,
                ObligationsRealEstatesData = P61.Data,
                ObligationsFinance = P62.Data
            };
            m.CalcHashModel();

            return m;
        }

        /// <summary>
        /// A file without a version gets a default VersionNumber before it is stored in the global
        /// data and in Const, so later readers never see a null version.
        /// </summary>
        private void SetModel(DataClass.Model m)
        {
            if (m.Version == null)
            {
                m.Version = new VersionNumber();
            }
            gData.LoadVersion = m.Version;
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
        /// The Part2 vehicle methods report whether the expenses section lists vehicles of one
        /// category. The Part32 methods require that count to equal the vehicles section's count
        /// for the matching class. Example: 2 passenger cars in expenses and 2 in vehicles gives
        /// true, while 2 and 3 gives false.
        /// </summary>
        public bool IsHaveVehiclesPart2_0()
        {
            return this.IOTC.IsHaveVehicles(0) > 0;
        }
        public bool IsHaveVehiclesPart32_0()
        {
            return this.IOTC.IsHaveVehicles(0) == this.Vs.IsHaveVehicles(CarItemCls.Легковые);
        }

        public bool IsHaveVehiclesPart2_1()
        {
            return this.IOTC.IsHaveVehicles(1) > 0;
        }
        public bool IsHaveVehiclesPart32_1()
        {
            return this.IOTC.IsHaveVehicles(1) == this.Vs.IsHaveVehicles(CarItemCls.Грузовые);
        }

        public bool IsHaveVehiclesPart2_2()
        {
            return this.IOTC.IsHaveVehicles(2) > 0;
        }
        public bool IsHaveVehiclesPart32_2()
        {
            return this.IOTC.IsHaveVehicles(2) == this.Vs.IsHaveVehicles(CarItemCls.Мототранспортные_средства);
        }

        public bool IsHaveVehiclesPart2_3()
        {
            return this.IOTC.IsHaveVehicles(3) > 0;
        }
        public bool IsHaveVehiclesPart32_3()
        {
            return this.IOTC.IsHaveVehicles(3) == this.Vs.IsHaveVehicles(CarItemCls.Самоходные_машины_и_другие_виды_техники);
        }

        public bool IsHaveVehiclesPart2_4()
        {
            return this.IOTC.IsHaveVehicles(4) > 0;
        }
        public bool IsHaveVehiclesPart32_4()
        {
            return this.IOTC.IsHaveVehicles(4) == this.Vs.IsHaveVehicles(CarItemCls.Прицепы);
        }

        /// <summary>
        /// Category -1 on the expenses side is compared against the water vehicles class.
        /// </summary>
        public bool IsHaveVehiclesPart2_5()
        {
            return this.IOTC.IsHaveVehicles(-1) > 0;
        }
        public bool IsHaveVehiclesPart32_5()
        {
            return this.IOTC.IsHaveVehicles(-1) == this.Vs.IsHaveVehicles(CarItemCls.Водные);
        }

        //////////////// Имущества //////////////////////
        public bool IsHaveORE_Residential_house_villa_Part2()
        {
            return this.IOTC.other_real_estate_BaseAcquisition(0).Count > 0;
        }
        public bool IsHaveORE_apartment_Part2()
        {
            return this.IOTC.other_real_estate_BaseAcquisition(1).Count > 0;
        }
        public bool IsHaveORE_garage_Part2()
        {
            return this.IOTC.other_real_estate_BaseAcquisition(2).Count > 0;
        }
        public bool IsHaveORE_other_Part2()
        {
            return this.IOTC.other_real_estate_BaseAcquisition(-1).Count > 0;
        }

        /// <summary>
        /// True only when every acquisition basis listed under expenses for this category also
        /// appears in the real-estate section. An empty expenses list gives false.
        /// </summary>
        public bool IsHaveORE_Residential_house_villa_Part31()
        {
            return this.CheckListItemInOtherList(this.IOTC.other_real_estate_BaseAcquisition(0), this.RE.GetListBaseAcquisition(REIItemCls.Жилые_дома));
        }
        public bool IsHaveORE_apartment_Part31()
        {
            return this.CheckListItemInOtherList(this.IOTC.other_real_estate_BaseAcquisition(1), this.RE.GetListBaseAcquisition(REIItemCls.Квартиры));
        }
        public bool IsHaveORE_garage_Part31()
        {
            return this.CheckListItemInOtherList(this.IOTC.other_real_estate_BaseAcquisition(2), this.RE.GetListBaseAcquisition(REIItemCls.Гаражи));
        }
        public bool IsHaveORE_other_Part31()
        {
            return this.CheckListItemInOtherList(this.IOTC.other_real_estate_BaseAcquisition(-1), this.RE.GetListBaseAcquisition(REIItemCls.Иное_недвижимое_имущество));
        }

        #region Регистрации Place

        /// <summary>
        /// The relative's registration address, compared as text.
        /// </summary>
        private string GetPlaceOfReg()
        {
            return this.oST.GetPlaceOfReg().ToString();
        }

        public bool IsHavePlaceOfReg()
        {
            string PlaceOfReg = this.GetPlaceOfReg();
            return !string.IsNullOrEmpty(PlaceOfReg);
        }

        /// <summary>
        /// Truth table: no registration but listed places gives true, registration with no places
        /// gives false, and both present gives true only if some place's text equals the
        /// registration ignoring case. Neither present gives false.
        /// </summary>
        private bool CheckPlaces(List<AddressSystemData> Places)
        {
            bool isHavePlaceOfReg = this.IsHavePlaceOfReg();
            if (! isHavePlaceOfReg && Places.Count > 0)
            {
                return true;
            }
            else if (isHavePlaceOfReg && Places.Count == 0)
            {
                return false;
            }
            else if (isHavePlaceOfReg && Places.Count > 0)
            {
                var str = GetPlaceOfReg().ToLower();
                foreach (var addressSystemData in Places)
                {
                    if(((addressSystemData)).ToString().ToLower() == str)
                    {
                        return true;
                    }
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

        #endregion
        #region Регистрации Lands
        /// <summary>
        /// True when the expenses section lists any land acquisitions.
        /// </summary>
        public bool IsHaveLands2()
        {
            var a = this.IOTC.Lands_BaseAcquisition();
            return a.Count > 0;
        }

        public bool IsHaveLands31()
        {
            return this.CheckListItemInOtherList(this.IOTC.Lands_BaseAcquisition(), this.RE.GetListBaseAcquisition(REIItemCls.Земельные_участки));
        }

        #endregion
        
        /// <summary>
        /// Возвращает True если элементы списка List1 есть во втором списке List2
        /// </summary>
        private bool CheckListItemInOtherList(List<BaseAcquisition> List1, List<BaseAcquisition> List2)
        {
            // Each item of List1 is compared case-insensitively by GetStr against List2, and the
            // loop stops at the first item with no match. An empty List1 returns false. Duplicate
            // items in List1 can all match one entry in List2.
            bool findItem = false;

            foreach (var base_acquisition_1 in List1)
            {
                findItem = false;
                foreach (var base_acquisition_2 in List2)
                {
                    if (base_acquisition_1.GetStr().ToLower() == base_acquisition_2.GetStr().ToLower())
                    {
                        findItem = true;
                        break;
                    }
                }

                if(! findItem) break;
            }

            return findItem;
        }


        /// <summary>
        /// The info-window methods all delegate to the parent page, which owns that window.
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
        /// The combined total of both securities sections is stored on the second section.
        /// </summary>
        public void CalcPart5Sum()
        {
            double d = 0;
            d += objIS51.GetSumAll();
            d += objIS52.GetSumAll();
            objIS52.Itogo = d;
        }

        /// <summary>
        /// Any open window for the same part is closed first, so each part has at most one method
        /// window. An id with no matching case closes that window and opens nothing.
        /// </summary>
        public void ShowMethodWin(int PartId)
        {
            this.CheckIsNotNullAndCloseWindow(PartId);

            switch ((MethodList)PartId)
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

        private void CheckIsNotNullAndCloseWindow(int PartId)
        {
            // Iterates backwards because items are removed inside the loop.
            for (int i = MethodWindows.Count - 1; i >= 0; i--)
            {
                var window = MethodWindows[i];
                if (((window as IMethodWin).GetMethodId()) == PartId)
                {
                    MethodWindows.Remove(window);
                    ((window as IMethodWin).OnCloseWindow) -= OnCloseMethodWin;
                    window.Close();
                }
            }
        }

        private void ShowMethodInfo(IMethodWin win)
        {
            // The window is tracked and subscribed before it is shown, so its close event always
            // finds it in the list.
            this.MethodWindows.Add((Window)win);
            win.OnCloseWindow += this.OnCloseMethodWin;
            win.Show();
            win.Focus();
        }

        private void OnCloseMethodWin(object sender, CloseWindowArgs e)
        {
            this.MethodWindows.Remove((Window)sender);
        }

        /// <summary>
        /// Each handler is removed before Close, so closing does not modify MethodWindows while
        /// foreach is enumerating it, which would throw InvalidOperationException.
        /// </summary>
        public void CloseMethodWindows()
        {
            foreach (Window window in MethodWindows)
            {
                ((window as IMethodWin).OnCloseWindow) -= OnCloseMethodWin;
                window.Close();
            }
        }

        /// <summary>
        /// The modified flag lives on the parent page, so this form and its parent share it.
        /// </summary>
        public void SetModifed(bool AValue)
        {
            this.ParentPage.IsModifed = AValue;
        }

        public bool GetModifed()
        {
            return this.ParentPage.IsModifed;
        }

        private void ListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }


        public void SetSettings(SettingsInfo ASI)
        {
            this.SI = ASI;
        }

        public void SetHelpFor(HelpAvailableData HAD)
        {
            oST.SetHelpFor(HAD);
        }

        public int CountPage()
        {
            return this.FormList.Count();
        }

        public printTitleData GetPrintTitleData()
        {
            // Uses each title page's Data property, while GetModel uses TLData and FamilyTLData.
            return new printTitleData() {  TLD = onself.Data, TLDMember = oST.Data };
        }

        /// <summary>
        /// Returns the list itself, so any change a caller makes to it also changes the navigation
        /// order and the page count.
        /// </summary>
        public List<Page> GetListPage()
        {
            return this.FormList;
        }
    }
}
