/*
 * Runs a declaration form made of ten section pages, shown one at a time in FrameTemplate and
 * switched from a navigation menu or through GoBack and GoNext. Before leaving a section,
 * IsGoodFill asks the user whether to go on when that section reports unfilled fields. Loading
 * goes through SourceFile, which reads a Model and hands each part to its section in SetModel.
 * GetModel gathers the parts back into one Model for logical checks, printing and XML export. The
 * modified flag lives on the parent ListFile page. Public queries compare the costs section with
 * the vehicles, real-estate and obligations sections and with the title list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SPO.Main;
using SPO.Logic;
using System.Windows.Threading;
using System.IO;
using SPO.Print;
using SPO.DataClass;
using SPO.Validation;
using SPO.Controls;
using System.Windows.Xps.Packaging;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для onself.xaml
    /// </summary>
    public partial class onSelf : Page, IInfoWin, ISave, IParentPage
    {
        /// <summary>
        /// Section currently shown in FrameTemplate. IsGoodFill tests this page before any move,
        /// and the menu reselects it when a move is refused.
        /// </summary>
        Page LastPage;
        /// <summary>
        /// The ten sections in fixed order. A section's position here equals the number passed to
        /// its constructor (0 for the title list, then 1 to 9), and GoBack, GoNext and CountPage
        /// index or count this list.
        /// </summary>
        List<Page> FormList = new List<Page>();
        /// <summary>
        /// Open method help windows. ShowMethodInfo adds to this list and OnCloseMethodWin removes
        /// from it, so ShowMethodWin can find a window already open for the same part.
        /// </summary>
        List<Window> MethodWindows = new List<Window>();

        private NavMenu               MainMenu;
        private onSelfTitleList       oST;
        private onSelfIncome          oSI;
        private InformationOnTheCosts IOTC;
        private RealEstate            RE;
        private Vehicles              Vs;
        private IBAOCI                ibaoci;
        private InformationSecurities_5 objIS51;
        private IS52 objIS52;
        private IATPO61 P61;
        private IATPO62 P62;
        /// <summary>
        /// Settings handed to Const.SaveToFile; a fresh SettingsInfo until SetSettings replaces it.
        /// </summary>
        private SettingsInfo SI = new SettingsInfo();

        private CopyDataSection copyDataSection;
        private string FSourceFile;

        public string SourceFile
        {
            get { return FSourceFile; }
            // Setting the path reloads the whole form. The file is read into a Model, SetModel
            // fills every section, the progress window advances once per section (ten steps), and
            // the modified flag is cleared last so a freshly loaded file starts unmodified. PWin
            // is dereferenced here, so set the path through SetSourceFile, which assigns PWin
            // first.
            set
            {
                FSourceFile = value;
                SPO.DataClass.Model m = PersonSelectData.LoadModel(FSourceFile);
                SetModel(m);
                foreach (Page page in FormList)
                {
                    ILoad IL = (ILoad)page;
                    PWin.DoStep();
                }
                SetModifed(false);
            }
        }

        SPO.Controls.Progrss PWin;

        /// <summary>
        /// The progress window must be stored before SourceFile is assigned, because the setter
        /// steps it for every section; the order of these two assignments matters.
        /// </summary>
        public void SetSourceFile(string AFileName, SPO.Controls.Progrss ProgrssWin)
        {
            PWin = ProgrssWin;
            SourceFile = AFileName;
        }

        GlobalData gData;

        ListFile ParentPage;
        /// <summary>
        /// Builds every section, registers itself as gData.Page and fills the menu. The item with
        /// no page is the back item handled in handlerMouseUp. Parent items with childs point at
        /// the same page as their first child, so either one opens that section.
        /// </summary>
        public onSelf(ListFile AParentPage)
        {
            this.InitializeComponent();
            gData = ((App)Application.Current).Global;
            gData.Page = this;

            ParentPage = AParentPage;
            ParentPage.ParentWin.SetHelpTitle(Const.HelpTitleOnSelf);
            oST = new onSelfTitleList(gData, new TitleListSettings() {Index = 0, IsMember = false, SelectBt=false, BackBt=false, IsChild=false , IsSelf=true});
            oST.placeWork.IsOnMember = false;
            oST.addrSys.IsCountryEnabled = false;
            // The numbers 1 to 9 match each section's position in FormList below, as index 0 does
            // for the title list.
            oSI = new onSelfIncome(gData,1);
            IOTC = new InformationOnTheCosts(gData, 2);
            RE = new RealEstate(gData, 3);
            Vs = new Vehicles(gData, 4, gData.DataSetSprs);
            ibaoci = new IBAOCI(gData,5);
            objIS51 = new InformationSecurities_5(gData,6);
            objIS52 = new IS52(gData,7);
            P61 = new IATPO61(gData, 8);
            P62 = new IATPO62(gData, 9);

            //Menu
            MainMenu = new NavMenu();
            // размещение MainListView в таблице
            Const.AddToGrid(MainGrid, MainMenu.MainListView, 0, 1);

            //Добавление в меню
            MainMenu.Add(new NavMenuItem() { title = "Личный кабинет", IsBackMenu = true });
            MainMenu.Add(new NavMenuItem() { title = "Титульный лист", page = oST});
            MainMenu.Add(new NavMenuItem() { title = "Сведения о доходах", page = oSI, IsNeedNum = true});
            MainMenu.Add(new NavMenuItem() { title = "Сведения о расходах", page = IOTC, IsNeedNum = true});
            MainMenu.Add(new NavMenuItem() { title = "Сведения об имуществе", page = RE, IsNeedNum = true,childs=new List<NavMenuItem>() {
                        new NavMenuItem() { title = "Недвижимое имущество", page = RE, IsNeedNum = true},
                        new NavMenuItem() { title = "Транспортные средства", page = Vs, IsNeedNum = true}
                    }  
            });
            MainMenu.Add(new NavMenuItem() { title = "Сведения о счетах в банках и иных кредитных организациях", page = ibaoci, IsNeedNum = true});
            MainMenu.Add(new NavMenuItem() { title = "Сведения о ценных бумагах", page = objIS51, IsNeedNum = true,childs=new List<NavMenuItem>() {
                        new NavMenuItem() { title = "Акции и иное участие в коммерческих организациях и фондах", page = objIS51, IsNeedNum = true},
                        new NavMenuItem() { title = "Иные ценные бумаги", page = objIS52, IsNeedNum = true}
                    }        
            });
            MainMenu.Add(new NavMenuItem() { title = "Сведения об обязательствах имущественного характера", page = P61, IsNeedNum = true,childs=new List<NavMenuItem>() {
                        new NavMenuItem() { title = "Объекты недвижимого имущества, находящиеся в пользовании", page = P61, IsNeedNum = true},
                        new NavMenuItem() { title = "Срочные обязательства финансового характера", page = P62, IsNeedNum = true}
                    }  
            });

            MainMenu.OnMouseUp += new EventHandler<NavMenuItemMouseUp>(handlerMouseUp);
            //Menu

            MainMenu.MainListView.PreviewMouseWheel += new MouseWheelEventHandler(ListView_PreviewMouseWheel);

            // A change of the work-place choice on the title list is forwarded to the income
            // section's handler, which keeps the two sections linked.
            oST.OnSelectedPlaceWorkIsHaveWork+=new EventHandler<IsHaveWorkEventArgs>(oSI.OnSelectedPlaceWorkIsHaveWork);
            oST.IsChild = false;
            oST.personaInfo.datebirth.SetCheckDateToAgeLess18YearToFixDayHint();

            // Every change of the state-on date is validated by StateOnOnSelectedDateChanged.
            oST.helpAvailabe.stateon.onSelectedDateChanged += StateOnOnSelectedDateChanged;

            // Only the income, costs, real-estate, vehicles and both securities sections are
            // passed to CopyDataSection.
            copyDataSection = new CopyDataSection(oSI, IOTC, RE, Vs, objIS51, objIS52);

            // This order sets the step order for GoBack and GoNext and the order of progress steps
            // while loading.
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


            // Starts on whatever MainMenu.First() returns. That page also becomes LastPage, so it
            // is the first page validated.
            LastPage = MainMenu.First();
            //Отображение первого пункта
            FrameTemplate.Navigate(LastPage);
        }

        /// <summary>
        /// When the seek-office box of the work-place block is ticked, the state-on date must be
        /// the first day of the previous month. Any other date shows the error image with its
        /// tooltip, and a valid date hides it. If no date is chosen or the box is unticked or
        /// indeterminate (null), nothing changes, so an earlier error mark stays.
        /// </summary>
        void StateOnOnSelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            SPO.Controls.datePicker dp = oST.helpAvailabe.stateon;
            if (dp.SelectedDate != null)
            {
                if (oST.placeWork.CB_SeekOffice.IsChecked != null)
                {
                    if (oST.placeWork.CB_SeekOffice.IsChecked.Value)
                    {
                        DateTime ADateOn = dp.SelectedDate.Value;
                        // AddMonths(-1) rolls the year back when today is in January, so the only
                        // date accepted then is 1 December of the previous year. In any other
                        // month M it is day 1 of month M−1 of the current year.
                        DateTime dtPrev = DateTime.Now.AddMonths(-1);
                        if ((ADateOn.Day != 1) ||
                            (ADateOn.Month != dtPrev.Month) ||
                            (ADateOn.Year != dtPrev.Year))
                        {
                            dp.ShowHideImgErrDate(true);
                            dp.I_errDate.ToolTip = Properties.Resources.ToolTipErrorMessageStateOnDate;
                            return;
                        }
                        dp.ShowHideImgErrDate(false);
                    }
                }   
            }
        }


        /// <summary>
        /// Builds a new Model from the sections' current data, stamped with the program version and
        /// the form code, and computes its hash before returning. Checks, PrintHelp and GetXml each
        /// call it afresh, so each sees the data as of that call.
        /// </summary>
        SPO.DataClass.Model GetModel()
        {
            SPO.DataClass.Model m = new SPO.DataClass.Model()
            {
                Version = Const.VersionMain,
                Form = FormCode.fReferOnFL,
                SelfTitleData = oST.TLData,
                IncomeData = oSI.Data,
                ExpencesData = IOTC.Data,
                RealEstate = RE.Data,
                VehiclesData = Vs.Data,
                BankAccountsData = ibaoci.Data,
                SecuritiesData = objIS51.Data,
                OtherSecuritiesData = objIS52.Data,
                ObligationsRealEstatesData = P61.Data,
                ObligationsFinance = P62.Data,
            };
            m.CalcHashModel();
            return m;
        }

        /// <summary>
        /// Inverse of GetModel: pushes each part of a loaded Model into its section. A file without
        /// a version gets a default VersionNumber, so LoadVersion and Const.VersionFile are set to
        /// a non-null value afterward.
        /// </summary>
        void SetModel(SPO.DataClass.Model m)
        {
            if (m.Version == null)
            {
                m.Version = new DataClass.VersionNumber();
            }
            gData.LoadVersion = m.Version;
            // Stored globally before the sections load: their rows test it for an older file.
            Const.VersionFile = m.Version;
            oST.TLData           = m.SelfTitleData;
            oSI.Data             = m.IncomeData;
            IOTC.Data            = m.ExpencesData;
            RE.Data              = m.RealEstate;
            Vs.Data              = m.VehiclesData;
            ibaoci.Data         = m.BankAccountsData;
            objIS51.Data         = m.SecuritiesData;
            objIS52.Data         = m.OtherSecuritiesData;
            P61.Data             = m.ObligationsRealEstatesData;
            P62.Data             = m.ObligationsFinance;
        }

        /// <summary>
        /// Handles menu clicks. The item without a page is the back item: if the parent reports
        /// unsaved changes, the user must confirm, and on refusal the menu selection returns to
        /// LastPage. For any other item the current section goes through IsGoodFill, and only on
        /// success does the frame change and LastPage move. The menu is then reselected on
        /// LastPage, which is still the old page when the move was refused.
        /// </summary>
        public void handlerMouseUp(object sender, NavMenuItemMouseUp e)
        {
            bool bNavigate = true;
            NavMenuItem el = e.Item;

            if (el.page == null)
            {
                if (ParentPage.IsModifed)
                {
                    MessageBoxResult res = MessageBox.Show("Если продолжить данные будут утеряны, продолжить?", "Справка была изменена", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    bNavigate = res == MessageBoxResult.Yes;
                }

                if (bNavigate)
                {
                    ParentPage.ParentWin.ToBegin();
                }
                else
                {
                    //Установить выбранным на прошлую страницу.
                    MainMenu.SelByItem(LastPage);
                }
            }
            else
            {
                // Clearing the selection first lets SelByItem mark only the page that is actually
                // shown.
                MainMenu.UnSelAll();

                bNavigate = IsGoodFill(LastPage);
                if (bNavigate)
                {
                    FrameTemplate.Navigate(el.page);
                    LastPage = el.page;
                }
                MainMenu.SelByItem(LastPage);
            }
        }


        /// <summary>
        /// Returns true when the page reports itself filled, or when it does not and the user
        /// agrees to leave anyway. A page that does not implement IChecks yields false with no
        /// prompt, which blocks every move away from it.
        /// </summary>
        bool IsGoodFill(Page APage)
        {
            bool res = false;
            IChecks PCheck = APage as IChecks;
            if (PCheck != null)
            {
                res = PCheck.IsGoodFill();
                if (!res)
                {
                    MessageBoxResult mRes = MessageBox.Show("В данном разделе остались незаполненные поля. Перейти в другой раздел?", "Вопрос", MessageBoxButton.YesNo, MessageBoxImage.Question); 
                    res = mRes == MessageBoxResult.Yes;
                }
            }
            return res;
        }

        /// <summary>
        /// AIndex is the calling section's position in FormList. Example: from index 3 the frame
        /// moves to FormList[2]; from index 0, PrevPage is -1 and nothing happens. The move also
        /// needs IsGoodFill on LastPage.
        /// </summary>
        public void GoBack(int AIndex)
        {
            int PrevPage = AIndex - 1;
            if ((PrevPage >= 0) && (FormList.Count > PrevPage))//мы не на нулевой странице
            {
                if (IsGoodFill(LastPage))
                {
                    MainMenu.UnSelAll();
                    Page Ppage = FormList[PrevPage];
                    FrameTemplate.Navigate(Ppage);
                    MainMenu.SelByItem(Ppage);
                    LastPage = Ppage;
                }
            }
        }

        /// <summary>
        /// Mirror of GoBack. With ten sections, a call from index 9 gives NextPage 10, which fails
        /// the Count check, so the last section has no next page.
        /// </summary>
        public void GoNext(int AIndex)
        {
            int NextPage = AIndex + 1;
            if ((FormList.Count > NextPage))
            {
                if (IsGoodFill(LastPage))
                {
                    MainMenu.UnSelAll();
                    Page Ppage = FormList[NextPage];
                    FrameTemplate.Navigate(Ppage);
                    MainMenu.SelByItem(Ppage);
                    LastPage = Ppage;
                }
            }
        }

        //ISave
        //Сохранение ввденных данных в файл
        public RecentFileInfo SaveToFile(string APath, bool SaveAs)
        {
            // With SaveAs set, no current file name is passed. A non-null result's FileName
            // becomes FSourceFile, so later saves without SaveAs use it; a null result keeps the
            // old name.
            RecentFileInfo fileInfo = Const.SaveToFile(new saveToFile()
            { 
                Path = APath, SourceFile = SaveAs ? null : FSourceFile, SourcePage = oST, Code = FormCode.fReferOnFL, Page = this, SI = SI
            });
            if (fileInfo != null)
            {
                FSourceFile = fileInfo.FileName;
            }
            return fileInfo; 
        }
        //ISave

        #region IInfoWin
        public object PageInfo()
        {
            // The title list page serves as the info object for this form.
            return oST;
        }
        #endregion


        //IPrint
        //Метод вызывается со страницы, кторая "перекрывает" печать справки
        public bool PrintHelp()
        {
            bool bResult = true;
            bool bHaveErrors = true;
            // Filled by Checks with rule blocks and their messages. It starts empty, so each print
            // shows only this run's results.
            IDictionary<RuleBlock, List<string>> LC =
                new Dictionary<RuleBlock, List<string>>();
            //Проверяем справу
            Checks(LC);
            if (bHaveErrors)//можно сохранить, но есть замечания
            {
                // The dialog is modal and owned by the parent window, and receives the check
                // results, the section pages and a freshly built model. Any exception while
                // building or showing it is reported in a message box instead of propagating.
                try
                {
                    new Print2(LC, Guid.NewGuid(), FormCode.fReferOnFL, FormList, null, GetModel())
                    {
                        Owner = ParentPage.ParentWin
                    }.ShowDialog();
                }
                catch (Exception EX)
                {
                    MessageBox.Show("PrintHelp(): " + EX.Message);
                }
            }
            if (!bHaveErrors)//все хорошо
            {
                string tmp_dir = Const.GetTempDir();
                if (!Directory.Exists(tmp_dir))
                {
                    Directory.CreateDirectory(tmp_dir);
                }
                string fileName = tmp_dir + "\\" + Guid.NewGuid().ToString() + ".xml";
                if (GetXml(fileName, (int)FormCode.fReferOnFL))//Тип справки, по которой будем печатать xsl
                {
                    PrintOnSelf pfs = new PrintOnSelf(new PrintInfo()
                                {
                                    filename = fileName,
                                    code = FormCode.fReferOnFL,
                                    lc = LC,
                                    parentpage = ParentPage
                                });

                    string sFilePathName = pfs.GetXPS();
                    pfs.Close();
                    if (!string.IsNullOrEmpty(sFilePathName))
                    {
                        try
                        {
                            PrintView pv = new PrintView(sFilePathName);
                            pv.ShowDialog();
                            pv.Close();
                        }
                        catch
                        {
                            bResult = false;
                        }
                    }
                    
                    File.Delete(fileName);
                }
            }
            return bResult;
        }

        /// <summary>
        /// Serialises a fresh model with Model.Save and writes it to AFileName, replacing any
        /// existing file. Errors from File.WriteAllText propagate to the caller.
        /// </summary>
        public bool GetXml(string AFileName, int ACode)
        {
            SPO.DataClass.Model m = GetModel();
            File.WriteAllText(AFileName, m.Save());
            return true;
        }

        /// <summary>
        /// Runs the OnSelf logical control on a fresh model and copies each rule block into ALC.
        /// ALC must not already hold any of those keys, because Add on the Dictionary that
        /// PrintHelp passes throws on a duplicate key.
        /// </summary>
        private void Checks(IDictionary<RuleBlock, List<string>> ALC)
        {
            LogicalControl LC = new LogicalControl(ControlType.OnSelf);
            IDictionary<RuleBlock, List<string>> LC_0 = LC.Check(GetModel());
            foreach (var item in LC_0)
            {
                ALC.Add(item.Key, item.Value);
            }
        }
        //IPrint

        #region Весь код для соответствия размера собственника и транспортных средств
        public bool IsHaveVehiclesPart2_0() // "Легковые автомобили" в собственности из блока "Сведения об имуществе"
        {
            // The number passed to IOTC.IsHaveVehicles picks a category, and -1 is used for the
            // remaining kinds. The result is a count, so this is true when it is at least 1.
            return IOTC.IsHaveVehicles(0) > 0;
        }

        public bool IsHaveVehiclesPart32_0() // "Легковые автомобили" в собственности из блока "Транспортные средства"
        {
            // True when the costs section and the vehicles section report the same count for this
            // category. For example, 2 and 2 pass, 2 and 1 fail, and 0 and 0 also pass. The other
            // Part32 methods repeat this rule with their own category pair.
            return IOTC.IsHaveVehicles(0) == Vs.IsHaveVehicles(CarItemCls.ciLegkovie);
        }

        public bool IsHaveVehiclesPart2_1() // "Мототранспортные средства" в собственности из блока "Сведения об имуществе"
        {
            return IOTC.IsHaveVehicles(1) > 0;
        }

        public bool IsHaveVehiclesPart32_1() // "Мототранспортные средства" в собственности из блока "Транспортные средства"
        {
            return IOTC.IsHaveVehicles(1) == Vs.IsHaveVehicles(CarItemCls.ciMototransport);
        }

        public bool IsHaveVehiclesPart2_2() // "Грузовые автомобили" в собственности из блока "Сведения об имуществе"
        {
            return IOTC.IsHaveVehicles(2) > 0;
        }

        public bool IsHaveVehiclesPart32_2() // "Грузовые автомобили" в собственности из блока "Транспортные средства"
        {
            return IOTC.IsHaveVehicles(2) == Vs.IsHaveVehicles(CarItemCls.ciGruzoviki);
        }

        public bool IsHaveVehiclesPart2_3() // "Автобусы" в собственности из блока "Сведения об имуществе"
        {
            return IOTC.IsHaveVehicles(3) > 0;
        }

        public bool IsHaveVehiclesPart32_3() // "Автобусы" в собственности из блока "Транспортные средства"
        {
            return IOTC.IsHaveVehicles(3) == Vs.IsHaveVehicles(CarItemCls.ciAvtobusi);
        }

        public bool IsHaveVehiclesPart2_4() // "Специальная техника" в собственности из блока "Сведения об имуществе"
        {
            return IOTC.IsHaveVehicles(4) > 0;
        }

        public bool IsHaveVehiclesPart32_4() // "Специальная техника" в собственности из блока "Транспортные средства"
        {
            return IOTC.IsHaveVehicles(4) == Vs.IsHaveVehicles(CarItemCls.ciSpecTehnika);
        }

        public bool IsHaveVehiclesPart2_5() // "Иные транспортные средства" в собственности из блока "Сведения об имуществе"
        {
            return IOTC.IsHaveVehicles(-1) > 0;
        }

        public bool IsHaveVehiclesPart32_5() // "Иное имущество" в собственности из блока "Транспортные средства"
        {
            return IOTC.IsHaveVehicles(-1) == Vs.IsHaveVehicles(CarItemCls.ciIoe);
        }
        #endregion

        #region Весь код для соответствия размера собственника и недвижимого имущества

        public bool IsHaveORE_Residential_house_villa_Part2()//из блока "Сведения об имуществе"
        {
            // True when the costs section lists any base of acquisition for category 0. That is
            // the same number the Part31 house query pairs with RE_House_Cottages; the queries
            // below use 1, 2 and -1 in the same way.
            return IOTC.other_real_estate_BaseAcquisition(0).Count > 0;
        }

        public bool IsHaveORE_apartment_Part2()//из блока "Сведения об имуществе"
        {
            return IOTC.other_real_estate_BaseAcquisition(1).Count > 0;
        }

        public bool IsHaveORE_garage_Part2()//из блока "Сведения об имуществе"
        {
            return IOTC.other_real_estate_BaseAcquisition(2).Count > 0;
        }

        public bool IsHaveORE_other_Part2()//из блока "Сведения об имуществе"
        {
            return IOTC.other_real_estate_BaseAcquisition(-1).Count > 0;
        }

        public bool IsHaveORE_Residential_house_villa_Part31()//из блока "Недвижимое имущество"
        {
            // True only when every base-acquisition entry for this category in the costs section
            // has a text match in the real-estate section's list for the paired REIItemCls kind.
            // An empty costs list gives false; see CheckListItemInOtherList.
            return CheckListItemInOtherList(IOTC.other_real_estate_BaseAcquisition(0), RE.GetListBaseAcquisition(REIItemCls.RE_House_Cottages));
        }

        public bool IsHaveORE_apartment_Part31()//из блока "Недвижимое имущество"
        {
            return CheckListItemInOtherList(IOTC.other_real_estate_BaseAcquisition(1), RE.GetListBaseAcquisition(REIItemCls.RE_Apartments));
        }

        public bool IsHaveORE_garage_Part31()//из блока "Недвижимое имущество"
        {
            return CheckListItemInOtherList(IOTC.other_real_estate_BaseAcquisition(2), RE.GetListBaseAcquisition(REIItemCls.RE_Garages));
        }

        public bool IsHaveORE_other_Part31()//из блока "Недвижимое имущество"
        {
            return CheckListItemInOtherList(IOTC.other_real_estate_BaseAcquisition(-1), RE.GetListBaseAcquisition(REIItemCls.RE_Other));
        }

        #endregion

        #region Проверка, что в справке по ф.2 есть место фактического проживания

        private string GetPlaceOfReg()
        {
            // The title list's place of registration as text; IsHavePlaceOfReg treats an empty or
            // null string as no place.
            return oST.GetPlaceOfReg().ToString();
        }

        public bool IsHavePlaceOfReg()
        {
            return !string.IsNullOrEmpty(GetPlaceOfReg());
        }

        /// <summary>
        /// Compares the title list's place of registration with a section's places. No place on the
        /// title list but some in the section gives true. A place but an empty list gives false.
        /// When both are present, the result is true only if one entry equals the place ignoring
        /// case, so entries that differ only in letter case match. When neither is present, the
        /// result is false.
        /// </summary>
        private bool CheckPlaces(List<AddressSystemData> Places)
        {
            bool bReg = IsHavePlaceOfReg();
            //Нет в ф2, но есть в ф3
            if ((!bReg) && Places.Count > 0)
            {
                return true;
            }
            //Есть в ф2, но нет в ф3
            if (bReg && Places.Count == 0)
            {
                return false;
            }
            //Есть везде
            if (bReg && Places.Count > 0)
            {
                string sPlace = GetPlaceOfReg().ToLower();
                foreach (AddressSystemData place in Places)
                {
                    if (place.ToString().ToLower() == sPlace)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsHavePlaceOfReg31()//Есть в справке "На себя", Раздел "3. Недвижимое имущество"
        {
            return CheckPlaces(RE.PlaceOfRegs());
        }

        public bool IsHavePlaceOfReg61()//Есть в справке "На себя", Раздел "6.1 Объекты недвижимого имущества, находящиеся в пользовании"
        {
            return CheckPlaces(P61.PlaceOfRegs());
        }

        #endregion
        #region Проверка для участка
        public bool IsHaveLands2()//Есть в справке "На себя", Раздел "2. Сведения о расходах", "Иные основные источники дохода члена... "
        {
            List<BaseAcquisition> ls = IOTC.Lands_BaseAcquisition();
            return ls.Count > 0;
        }

        public bool IsHaveLands31()//Есть в справке "На себя", Раздел "3. Недвижимое имущество"
        {
            // Same rule as the real-estate queries, applied to land: each land entry in costs must
            // match an entry among RE_Lands.
            return CheckListItemInOtherList(IOTC.Lands_BaseAcquisition(), RE.GetListBaseAcquisition(REIItemCls.RE_Lands));
        }
        #endregion

        /// <summary>
        /// Returns true only when every item of List1 has an item in List2 with the same GetStr
        /// text, ignoring case; it stops at the first item without a match. An empty List1 gives
        /// false because bHave starts false. Example: List1 A, b against List2 a, B, c gives true,
        /// while List1 A, d gives false at d. Duplicates are not counted, so two equal items in
        /// List1 can both match one item in List2.
        /// </summary>
        private bool CheckListItemInOtherList(List<BaseAcquisition> List1, List<BaseAcquisition> List2)
        {
            bool bHave = false;
            foreach (BaseAcquisition item1 in List1)
            {
                bHave = false;
                foreach (BaseAcquisition item2 in List2)
                {
                    if (item1.GetStr().ToLower() == item2.GetStr().ToLower())
                    {
                        bHave = true;
                        break;
                    }
                }
                if (!bHave)
                {
                    break;
                }
            }
            return bHave;
        }
        #region IInfoWin
        /// <summary>
        /// The info-window methods only forward to the parent page, which owns the window.
        /// </summary>
        public void ShowInfoWin(string ATitle, string AText)
        {
            ParentPage.ShowInfoWin(ATitle, AText);
        }

        public void ShowInfoWin(Block e)
        {
            ParentPage.ShowInfoWin(e);
        }

        public void AppendToInfoWin(Block e)
        {
            ParentPage.AppendToInfoWin(e);
        }

        public void SetInfoWinCaption(string ACaption)
        {
            ParentPage.SetInfoWinCaption(ACaption);
        }
        #endregion

        /// <summary>
        /// Opening the decree is left to the parent page.
        /// </summary>
        private void Presidential_Decree_Click(object sender, RoutedEventArgs e)
        {
            ParentPage.ShowUkaz();
        }

        #region IMethodRecomendationWins
        /// <summary>
        /// Adds the totals of both securities sections and stores the sum as objIS52.Itogo, so the
        /// total shown there includes objIS51 as well.
        /// </summary>
        public void CalcPart5Sum()
        {
            double D = 0;
            D += objIS51.GetSumAll();
            D += objIS52.GetSumAll();
            objIS52.Itogo = D;
        }

        /// <summary>
        /// Any open window for the same part is closed first, so at most one window per part is
        /// open at a time. An id outside the listed MethodList values still closes matching windows
        /// but opens nothing.
        /// </summary>
        public void ShowMethodWin(int PartId)
        {
            CheckIsNotNullAndCloseWindow(PartId);
            switch (PartId)
            {
                case (int)MethodList.TitleList :
                    ShowMethodInfo(new TitleListMethodWindow());
                    break;
                case (int)MethodList.Part1 :
                    ShowMethodInfo(new Part1MethodWindow());
                    break;
                case (int)MethodList.Part2 :
                    ShowMethodInfo(new Part2MethodWindow());
                    break;
                case (int)MethodList.Part31:
                    ShowMethodInfo(new Part31MethodWindow());
                    break;
                case (int)MethodList.Part32:
                    ShowMethodInfo(new Part32MethodWindow());
                    break;
                case (int)MethodList.Part4:
                    ShowMethodInfo(new Part4MethodWindow());
                    break;
                case (int)MethodList.Part51:
                    ShowMethodInfo(new Part51MethodWindow());
                    break;
                case (int)MethodList.Part52:
                    ShowMethodInfo(new Part52MethodWindow());
                    break;
                case (int)MethodList.Part61:
                    ShowMethodInfo(new Part61MethodWindow());
                    break;
                case (int)MethodList.Part62:
                    ShowMethodInfo(new Part62MethodWindow());
                    break;

            }
        }


        /// <summary>
        /// Walks the list from the end because Remove shifts later entries; going forward would
        /// skip the entry after each removed window. The handler is unhooked before Close so
        /// OnCloseMethodWin does not run for a window already taken off the list. Each entry is an
        /// IMethodWin, since ShowMethodInfo is the only place that adds entries.
        /// </summary>
        private void CheckIsNotNullAndCloseWindow(int PartId)
        {
            for (int pos = MethodWindows.Count -1; pos >= 0; pos--)
            {
                Window win = MethodWindows[pos];
                if ((win as IMethodWin).GetMethodId() == PartId)
                {
                    MethodWindows.Remove(win);
                    (win as IMethodWin).OnCloseWindow -= OnCloseMethodWin;
                    win.Close();
                }
            }
        }

        /// <summary>
        /// The window is recorded before it is shown so CheckIsNotNullAndCloseWindow can find it,
        /// and its close event removes it again.
        /// </summary>
        private void ShowMethodInfo(IMethodWin win)
        {
            MethodWindows.Add((Window)win);
            win.OnCloseWindow += OnCloseMethodWin;
            win.Show();
            win.Focus();
        }

        /// <summary>
        /// Keeps MethodWindows limited to open windows when the user closes one; sender is the
        /// window that was added.
        /// </summary>
        private void OnCloseMethodWin(object sender, CloseWindowArgs e)
        {
            MethodWindows.Remove((Window)sender);
        }

        /// <summary>
        /// Unhooking each handler before Close keeps OnCloseMethodWin from removing entries while
        /// the foreach enumerates MethodWindows, which would make List enumeration throw.
        /// </summary>
        public void CloseMethodWindows()
        {
            foreach (Window item in MethodWindows)
            {
                (item as IMethodWin).OnCloseWindow -= OnCloseMethodWin;
                item.Close();
            }
        }
        #endregion



        #region ISave
        /// <summary>
        /// The flag is stored on the parent ListFile. It is the same flag handlerMouseUp reads
        /// before following the back item, and the one SourceFile clears after loading.
        /// </summary>
        public void SetModifed(bool AValue)
        {
            ParentPage.IsModifed = AValue;                 
        }

        public bool GetModifed()
        {
            return ParentPage.IsModifed;
        }
        #endregion

        private void ListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        /// <summary>
        /// Replaces the settings later passed to Const.SaveToFile.
        /// </summary>
        public void SetSettings(SettingsInfo ASI)
        {
            SI = ASI;
        }

        public void SetHelpFor(HelpAvailableData HAD)
        {
            //Ничего не делаем
        }

        /// <summary>
        /// The number of entries in FormList, ten as filled in the constructor.
        /// </summary>
        public int CountPage()
        {
            return FormList.Count();
        }

        /// <summary>
        /// Only the title list's data goes into the print title data.
        /// </summary>
        public printTitleData GetPrintTitleData()
        {
            printTitleData data = new printTitleData();
            data.TLD = oST.Data;

            return data;
        }

        /// <summary>
        /// Returns FormList itself, not a copy, so a caller's changes alter navigation and
        /// CountPage here.
        /// </summary>
        public List<Page> GetListPage()
        {
            return FormList;
        }
    }
}
