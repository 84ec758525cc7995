/*
 * Runs a multi-section form. One title sheet and nine section view models are built here, and one
 * of them at a time is shown through Content, with the main window title copied from it. Moving
 * between sections goes through a menu command or a section's Back/Forward callback. Both routes
 * end in an IsSelected setter, which runs the matching open command. That command asks isError
 * whether the shown section may be left; isError validates the whole model, may open the
 * intermediate-result dialog and may ask the user. When the user refuses, SetLastContent puts the
 * menu selection back on the section still shown. The modification flag and validation calls are
 * fanned out to every part, and virtual hooks let a derived sheet add a family-member title sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using SPO.ControlLibraryGreen;
using SPO.Core;
using SPO.DataClass;
using SPO.Validation;

namespace SPO.UI
{
    /// <summary>
    /// Derived sheets pass the title to the base constructor. They may override the Back/Forward
    /// handlers, CallValidateTitleList, CheckIsErrorFamily, DeselectFamilyTitle and SetActiveView
    /// to plug their own sheets into the same navigation.
    /// </summary>
    public abstract class ViewModelBaseSheetPart : ViewModelBaseSheet
    {
        /// <summary>
        /// Width of the expanded navigation menu. OnOpenMenuTreeCommand switches GridWidthTreeMenu
        /// between this value and 20, and a width of 20 counts as collapsed.
        /// </summary>
        private const double GridWidthMenu = 220;
        /// <summary>
        /// Title sheet owned by this sheet. CreateTitleListViewModel can replace it, so read it
        /// through the field or property each time instead of keeping a copy; a replaced instance
        /// has its events detached first.
        /// </summary>
        private TitleListViewModel titleListViewModelOnSelf;
        /// <summary>
        /// The section view models are created once in the constructor, and no member shown here
        /// replaces them. Navigation, IsModifed, validation and the protected getters all read
        /// these fields, and isError and the open commands compare Content against them with ==.
        /// </summary>
        private Part1_IncomeInfoViewModel part1_IncomeInfoViewModel;
        private Part2_ExpensesInfoViewModel part2_ExpensesInfoViewModel;
        private Part3_1_RealEstateInfoViewModel part3_1_RealEstateInfoViewModel;
        private Part3_2_VehiclesInfoViewModel part3_2_VehiclesInfoViewModel;
        private Part4_IBAOCInfoViewModel part4_IBAOCInfoViewModel;
        private Part5_1_SecuritiesInfoViewModel part5_1_SecuritiesInfoViewModel;
        private Part5_2_SecuritiesInfoViewModel part5_2_SecuritiesInfoViewModel;
        private Part6_1_IATPOInfoViewModel part6_1_IATPOInfoViewModel;
        private Part6_2_IATPOInfoViewModel part6_2_IATPOInfoViewModel;
        /// <summary>
        /// Receives the section view models from part 1 through part 6_1 once they exist and have
        /// been validated.
        /// </summary>
        private CopyDataSection copySection;

        /// <summary>
        /// Backs IsVisibleMenuTree. OnOpenMenuTreeCommand keeps it in step with the menu width:
        /// true at 220, false at 20.
        /// </summary>
        private bool isVisibleMenuTree;

        /// <summary>
        /// Each command is built in the constructor with only an execute handler and is exposed
        /// through a read-only ICommand property for the view to bind.
        /// </summary>
        private RelayCommand openTitleListOnSelfCommand;
        private RelayCommand openMenuTreeCommand;
        private RelayCommand openUkazPresidentCommand;
        private RelayCommand openIncomeInfoCommand;
        private RelayCommand openExpensesInfoCommand;
        private RelayCommand openRealEstateInfoCommand;
        private RelayCommand openVehiclesInfoCommand;
        private RelayCommand openIBAOCInfoCommand;
        private RelayCommand openSecuritiesInfo5_1Command;
        private RelayCommand openSecuritiesInfo5_2Command;
        private RelayCommand openIATPOInfo6_1Command;
        private RelayCommand openIATPOInfo6_2Command;

        /// <summary>
        /// The order of steps matters. Commands and menu state come first, then the title sheet,
        /// which at once becomes Content, then the sections with their callbacks, then one full
        /// validation pass, and CopyDataSection last.
        /// </summary>
        protected ViewModelBaseSheetPart(string title)
            : base(title)
        {
            openMenuTreeCommand = new RelayCommand(OnOpenMenuTreeCommand);
            // The menu starts expanded at 220, so setting IsVisibleMenuTree to true on the next
            // line matches the width that OnOpenMenuTreeCommand will toggle from.
            GridWidthTreeMenu = GridWidthMenu;
            IsVisibleMenuTree = true;

            openTitleListOnSelfCommand = new RelayCommand(OnOpenTitleListOnSelfCommand);
            openUkazPresidentCommand = new RelayCommand(OnOpenUkazPresidentCommand);
            openIncomeInfoCommand = new RelayCommand(OnOpenIncomeInfoCommand);
            openExpensesInfoCommand = new RelayCommand(OnOpenExpensesInfoCommand);
            openRealEstateInfoCommand = new RelayCommand(OnOpenRealEstateInfoCommand);
            openVehiclesInfoCommand = new RelayCommand(OnOpenVehiclesInfoCommand);
            openIBAOCInfoCommand = new RelayCommand(OnOpenIBAOCInfoCommand);
            openSecuritiesInfo5_1Command = new RelayCommand(OnOpenSecuritiesInfo5_1Command);
            openSecuritiesInfo5_2Command = new RelayCommand(OnOpenSecuritiesInfo5_2Command);
            openIATPOInfo6_1Command = new RelayCommand(OnOpenIATPOInfo6_1Command);
            openIATPOInfo6_2Command = new RelayCommand(OnOpenIATPOInfo6_2Command);

            // Builds the title sheet, wires its events and shows it directly, which bypasses the
            // isError check. This dereferences Globals.MainViewModel to copy the title, so that
            // object must already exist when a sheet is constructed.
            CreateTitleListViewModel();
            // Each section receives its header text and the handlers its Back and Forward buttons
            // call. Each OnOpenFLK subscription makes that section's event open the whole-model
            // validation dialog through ShowIntermediateResult.
            part1_IncomeInfoViewModel = new Part1_IncomeInfoViewModel(HeaderPart1_IncomeInfo, OnGoBackWithPart1Section, OnGoForwardWithPart1Section);
            part1_IncomeInfoViewModel.OnOpenFLK += ShowIntermediateResult;
            part2_ExpensesInfoViewModel = new Part2_ExpensesInfoViewModel(HeaderPart2_ExpensesInfo, OnGoBackWithPart2Section, OnGoForwardWithPart2Section);
            part2_ExpensesInfoViewModel.OnOpenFLK += ShowIntermediateResult;
            part3_1_RealEstateInfoViewModel = new Part3_1_RealEstateInfoViewModel(HeaderPart3_1_ExpensesInfo, OnGoBackWithPart3_1_Section, OnGoForwardWithPart3_1_Section);
            part3_1_RealEstateInfoViewModel.OnOpenFLK += ShowIntermediateResult;
            part3_2_VehiclesInfoViewModel = new Part3_2_VehiclesInfoViewModel(HeaderPart3_2_VehiclesInfo, OnGoBackWithPart3_2_Section, OnGoForwardWithPart3_2_Section);
            part3_2_VehiclesInfoViewModel.OnOpenFLK += ShowIntermediateResult;
            part4_IBAOCInfoViewModel = new Part4_IBAOCInfoViewModel(HeaderPart4_IBAOCInfo, OnGoBackWithPart4_Section, OnGoForwardWithPart4_Section);
            part4_IBAOCInfoViewModel.OnOpenFLK += ShowIntermediateResult;
            part5_1_SecuritiesInfoViewModel = new Part5_1_SecuritiesInfoViewModel(HeaderPart5_1_SecuritiesInfo, OnGoBackWithPart5_1_Section, OnGoForwardWithPart5_1_Section);
            part5_1_SecuritiesInfoViewModel.OnOpenFLK += ShowIntermediateResult;
            part5_2_SecuritiesInfoViewModel = new Part5_2_SecuritiesInfoViewModel(HeaderPart5_2_SecuritiesInfo, OnGoBackWithPart5_2_Section, OnGoForwardWithPart5_2_Section);
            part5_2_SecuritiesInfoViewModel.OnOpenFLK += ShowIntermediateResult;
            part6_1_IATPOInfoViewModel = new Part6_1_IATPOInfoViewModel(HeaderPart6_1_IATPOInfo, OnGoBackWithPart6_1_Section, OnGoForwardWithPart6_1_Section);
            part6_1_IATPOInfoViewModel.OnOpenFLK += ShowIntermediateResult;
            // Part 6_2 gets only a Back handler. The forward chain ends when part 6_1's Forward
            // handler selects it.
            part6_2_IATPOInfoViewModel = new Part6_2_IATPOInfoViewModel(HeaderPart6_2_IATPOInfo, OnGoBackWithPart6_2_Section);
            part6_2_IATPOInfoViewModel.OnOpenFLK += ShowIntermediateResult;
            
            // Runs Validate on the title sheet and all nine sections once all of them exist,
            // before the sheet is returned to its caller.
            CallValidateAllPart();
            
            // Built last, from the already validated sections of part 1 through part 6_1.
            copySection = new CopyDataSection(
                part1_IncomeInfoViewModel, 
                part2_ExpensesInfoViewModel, 
                part3_1_RealEstateInfoViewModel, 
                part3_2_VehiclesInfoViewModel, 
                part4_IBAOCInfoViewModel,  
                part5_1_SecuritiesInfoViewModel,
                part5_2_SecuritiesInfoViewModel,
                part6_1_IATPOInfoViewModel
                );
        }

        /// <summary>
        /// Replaces the title sheet. The old instance's events are detached so it can no longer
        /// trigger the validation dialog or revalidation here. A new one is then created, wired,
        /// marked expanded and selected, and shown as Content.
        /// </summary>
        protected void CreateTitleListViewModel()
        {
            // On the first call, from the constructor, the field is still null and this cleanup is
            // skipped.
            if (titleListViewModelOnSelf != null)
            {
                titleListViewModelOnSelf.OnOpenFLK -= ShowIntermediateResult;
                titleListViewModelOnSelf.OnChangedReportDate -= TitleListViewModelOnSelfOnChangedReportDate;
                // Any TitleListViewModel that Content shows is dropped, not only the old instance,
                // so the discarded sheet does not stay on screen after its reference is cleared.
                if (Content is TitleListViewModel)
                    Content = null;
                titleListViewModelOnSelf = null;
            }
            titleListViewModelOnSelf = new TitleListViewModel(HeaderTitleList, true, false, null, OnGoForwardWithTitleListOnSelf);
            titleListViewModelOnSelf.OnOpenFLK += ShowIntermediateResult;
            titleListViewModelOnSelf.OnChangedReportDate += TitleListViewModelOnSelfOnChangedReportDate;
            // The title sheet is first in the Back/Forward chain, so its Back button is turned
            // off.
            titleListViewModelOnSelf.IsShowGoBack = false;
            // These fields are set directly so neither setter runs. The IsSelectedTitleList setter
            // would go through OnOpenTitleListOnSelfCommand and isError. Only the selection is
            // announced to the view; the expanded flag changes without notification.
            isExpandedTitleList = true;
            isSelectedTitleList = true;
            NotifyPropertyChanged(() => IsSelectedTitleList);
            // Shows the new sheet without any error check and copies its title to the main window.
            SetViewModelTitleList();
        }

        /// <summary>
        /// Virtual so a derived sheet can also validate its own title sheets. The default validates
        /// only the self title sheet, and only if it exists.
        /// </summary>
        protected virtual void CallValidateTitleList()
        {
            if (titleListViewModelOnSelf != null)
                titleListViewModelOnSelf.Validate();
        }

        /// <summary>
        /// Validates the title sheets first, then the sections in form order, 1 through 6_2. Any
        /// section still null is skipped rather than dereferenced.
        /// </summary>
        protected void CallValidateAllPart()
        {
            CallValidateTitleList();
            if (part1_IncomeInfoViewModel != null)
                part1_IncomeInfoViewModel.Validate();
            if (part2_ExpensesInfoViewModel != null)
                part2_ExpensesInfoViewModel.Validate();
            if (part3_1_RealEstateInfoViewModel != null)
                part3_1_RealEstateInfoViewModel.Validate();
            if (part3_2_VehiclesInfoViewModel != null)
                part3_2_VehiclesInfoViewModel.Validate();
            if (part4_IBAOCInfoViewModel != null)
                part4_IBAOCInfoViewModel.Validate();
            if (part5_1_SecuritiesInfoViewModel != null)
                part5_1_SecuritiesInfoViewModel.Validate();
            if (part5_2_SecuritiesInfoViewModel != null)
                part5_2_SecuritiesInfoViewModel.Validate();
            if (part6_1_IATPOInfoViewModel != null)
                part6_1_IATPOInfoViewModel.Validate();
            if (part6_2_IATPOInfoViewModel != null)
                part6_2_IATPOInfoViewModel.Validate();
        }

        /// <summary>
        /// Handler for the title sheet's report-date change. Every section is revalidated, not just
        /// the title sheet, so each section's validation runs again after the date changes.
        /// </summary>
        void TitleListViewModelOnSelfOnChangedReportDate(object sender, EventArgs e)
        {
            CallValidateAllPart();
        }

        /// <summary>
        /// Overrides the base flag so that the whole sheet counts as modified when any of its parts
        /// is.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                // Returns true as soon as the base sheet, the title sheet or any section reports a
                // change; the order of checks only decides where the search stops. Null parts are
                // skipped, and false is returned only when nothing reports a change.
                if (base.IsModifed)
                {
                    return true;
                }
                if (titleListViewModelOnSelf != null)
                {
                    if (titleListViewModelOnSelf.IsModifed)
                        return true;
                }
                if (part1_IncomeInfoViewModel != null)
                {
                    if (part1_IncomeInfoViewModel.IsModifed)
                        return true;
                }
                if (part2_ExpensesInfoViewModel != null)
                {
                    if (part2_ExpensesInfoViewModel.IsModifed)
                        return true;
                }
                if (part3_1_RealEstateInfoViewModel != null)
                {
                    if (part3_1_RealEstateInfoViewModel.IsModifed)
                        return true;
                }
                if (part3_2_VehiclesInfoViewModel != null)
                {
                    if (part3_2_VehiclesInfoViewModel.IsModifed)
                        return true;
                }
                if (part4_IBAOCInfoViewModel != null)
                {
                    if (part4_IBAOCInfoViewModel.IsModifed)
                        return true;
                }
                if (part5_1_SecuritiesInfoViewModel != null)
                {
                    if (part5_1_SecuritiesInfoViewModel.IsModifed)
                        return true;
                }
                if (part5_2_SecuritiesInfoViewModel != null)
                {
                    if (part5_2_SecuritiesInfoViewModel.IsModifed)
                        return true;
                }
                if (part6_1_IATPOInfoViewModel != null)
                {
                    if (part6_1_IATPOInfoViewModel.IsModifed)
                        return true;
                }
                if (part6_2_IATPOInfoViewModel != null)
                {
                    if (part6_2_IATPOInfoViewModel.IsModifed)
                        return true;
                }

                return false;
            }
            set
            {
                // One assignment goes to the base and to every existing child. After a save, for
                // example, setting false clears the flag on all ten parts at once, and the getter
                // then reads false from each.
                base.IsModifed = value;
                if (titleListViewModelOnSelf != null)
                {
                    titleListViewModelOnSelf.IsModifed = value;
                }
                if (part1_IncomeInfoViewModel != null)
                {
                    part1_IncomeInfoViewModel.IsModifed = value;
                }
                if (part2_ExpensesInfoViewModel != null)
                {
                    part2_ExpensesInfoViewModel.IsModifed = value;
                }
                if (part3_1_RealEstateInfoViewModel != null)
                {
                    part3_1_RealEstateInfoViewModel.IsModifed = value;
                }
                if (part3_2_VehiclesInfoViewModel != null)
                {
                    part3_2_VehiclesInfoViewModel.IsModifed = value;
                }
                if (part4_IBAOCInfoViewModel != null)
                {
                    part4_IBAOCInfoViewModel.IsModifed = value;
                }
                if (part5_1_SecuritiesInfoViewModel != null)
                {
                    part5_1_SecuritiesInfoViewModel.IsModifed = value;
                }
                if (part5_2_SecuritiesInfoViewModel != null)
                {
                    part5_2_SecuritiesInfoViewModel.IsModifed = value;
                }
                if (part6_1_IATPOInfoViewModel != null)
                {
                    part6_1_IATPOInfoViewModel.IsModifed = value;
                }
                if (part6_2_IATPOInfoViewModel != null)
                {
                    part6_2_IATPOInfoViewModel.IsModifed = value;
                }
            }
        }
        #region Нажатие кнопок "Назад" и "Продолжить" в разделах формы
        /// <summary>
        /// The Back/Forward chain runs: title sheet, 1, 2, 3_1, 3_2, 4, 5_1, 5_2, 6_1, 6_2. Each
        /// handler selects its neighbour through the IsSelected setter, so leaving a section still
        /// goes through isError. The bool argument is not read. The expand flag is set after the
        /// selection, so the group opens even if the user declines to leave.
        /// </summary>
        protected virtual void OnGoBackWithPart6_2_Section(bool obj)
        {
            IsSelectedPart6_1_IATPOInfo = true;
            IsExpandedPart6 = true;
        }
        /// <summary>
        /// Forward from 6_1 selects 6_2, the last section, inside the same group 6.
        /// </summary>
        protected virtual void OnGoForwardWithPart6_1_Section(bool obj)
        {
            IsSelectedPart6_2_IATPOInfo = true;
            IsExpandedPart6 = true;
        }

        protected virtual void OnGoBackWithPart6_1_Section(bool obj)
        {
            IsSelectedPart5_2_SecuritiesInfo = true;
            IsExpandedPart5 = true;
        }
        /// <summary>
        /// Crossing from group 5 into group 6 opens group 6, which holds the target section.
        /// </summary>
        protected virtual void OnGoForwardWithPart5_2_Section(bool obj)
        {
            IsSelectedPart6_1_IATPOInfo = true;
            IsExpandedPart6 = true;
        }

        protected virtual void OnGoBackWithPart5_2_Section(bool obj)
        {
            IsSelectedPart5_1_SecuritiesInfo = true;
            IsExpandedPart5 = true;
        }
        protected virtual void OnGoForwardWithPart5_1_Section(bool obj)
        {
            IsSelectedPart5_2_SecuritiesInfo = true;
            IsExpandedPart5 = true;
        }

        /// <summary>
        /// This class has no expand flag for part 4, so moving to or from it changes only the
        /// selection.
        /// </summary>
        protected virtual void OnGoBackWithPart5_1_Section(bool obj)
        {
            IsSelectedPart4_IBAOCInfo = true;
        }
        protected virtual void OnGoForwardWithPart4_Section(bool obj)
        {
            IsSelectedPart5_1_SecuritiesInfo = true;
            IsExpandedPart5 = true;
        }

        protected virtual void OnGoBackWithPart4_Section(bool obj)
        {
            IsSelectedPart3_2_VehiclesInfo = true;
            IsExpandedPart3 = true;
        }
        /// <summary>
        /// Part 4 has no group flag here, so only its selection is set.
        /// </summary>
        protected virtual void OnGoForwardWithPart3_2_Section(bool obj)
        {
            IsSelectedPart4_IBAOCInfo = true;
        }

        protected virtual void OnGoBackWithPart3_2_Section(bool obj)
        {
            IsSelectedPart3_1_ExpensesInfo = true;
            IsExpandedPart3 = true;
        }
        protected virtual void OnGoForwardWithPart3_1_Section(bool obj)
        {
            IsSelectedPart3_2_VehiclesInfo = true;
            IsExpandedPart3 = true;
        }

        /// <summary>
        /// Back from 3_1 selects part 2 and also sets the group 3 flag, so group 3 stays expanded.
        /// </summary>
        protected virtual void OnGoBackWithPart3_1_Section(bool obj)
        {
            IsSelectedPart2_ExpensesInfo = true;
            IsExpandedPart3 = true;
        }
        protected virtual void OnGoForwardWithPart2Section(bool obj)
        {
            IsSelectedPart3_1_ExpensesInfo = true;
            IsExpandedPart3 = true;
        }

        /// <summary>
        /// Parts 1 and 2 have no group flag, so moving between them changes only the selection.
        /// </summary>
        protected virtual void OnGoBackWithPart2Section(bool obj)
        {
            IsSelectedPart1_IncomeInfo = true;
        }
        protected virtual void OnGoForwardWithPart1Section(bool obj)
        {
            IsSelectedPart2_ExpensesInfo = true;
        }

        /// <summary>
        /// Back from part 1 returns to the title sheet through its setter, which runs
        /// OnOpenTitleListOnSelfCommand.
        /// </summary>
        protected virtual void OnGoBackWithPart1Section(bool obj)
        {
            IsSelectedTitleList = true;
        }

        /// <summary>
        /// The flag argument is not read. Forward from the title sheet always selects part 1, and
        /// isError still decides whether the title sheet may be left.
        /// </summary>
        protected virtual void OnGoForwardWithTitleListOnSelf(bool isEmptyRequildField)
        {
            IsSelectedPart1_IncomeInfo = true;
        }
        #endregion

        #region Команды и операции по меню
        /// <summary>Видимость "Меню навигации по форме" (меню навигации по форме)</summary>
        public bool IsVisibleMenuTree
        {
            get
            {
                return isVisibleMenuTree;
            }
            // Raises a notification on every assignment, including when the value is unchanged.
            set
            {
                isVisibleMenuTree = value;
                NotifyPropertyChanged(() => IsVisibleMenuTree);
            }
        }

        #region Данные справок
        /// <summary>Титульный лист справки</summary>
        protected TitleListViewModel TitleListViewModelOnSelf
        {
            get
            {
                // These protected getters give derived sheets the same instances the navigation
                // code compares against Content.
                return titleListViewModelOnSelf;
            }
        }
        /// <summary>Справка и Сведения « О доходах»</summary>
        protected Part1_IncomeInfoViewModel Part1_IncomeInfoViewModel
        {
            get
            {
                return part1_IncomeInfoViewModel;
            }
        }
        /// <summary>Справка и Сведения « О расходах»</summary>
        protected Part2_ExpensesInfoViewModel Part2_ExpensesInfoViewModel
        {
            get
            {
                return part2_ExpensesInfoViewModel;
            }
        }
        /// <summary>Справка и Сведения «Сведения о расходах: о приобретении недвижимости»</summary>
        protected Part3_1_RealEstateInfoViewModel Part3_1_RealEstateInfoViewModel
        {
            get
            {
                return part3_1_RealEstateInfoViewModel;
            }
        }
        /// <summary>Сведения « О расходах: о приобретении транспортных средств»</summary>
        protected Part3_2_VehiclesInfoViewModel Part3_2_VehiclesInfoViewModel
        {
            get
            {
                return part3_2_VehiclesInfoViewModel;
            }
        }
        /// <summary>Сведения « О расходах: о приобретении нематериальных активов...»</summary>
        protected Part4_IBAOCInfoViewModel Part4_IBAOCInfoViewModel
        {
            get
            {
                return part4_IBAOCInfoViewModel;
            }
        }
        /// <summary>Сведения « О расходах: о приобретении ценных бумаг (долей участия в коммерческих организациях)»</summary>
        protected Part5_1_SecuritiesInfoViewModel Part5_1_SecuritiesInfoViewModel
        {
            get
            {
                return part5_1_SecuritiesInfoViewModel;
            }
        }
        /// <summary>Сведения « О расходах: об отчуждении ценных бумаг (долей участия в коммерческих организациях)»</summary>
        protected Part5_2_SecuritiesInfoViewModel Part5_2_SecuritiesInfoViewModel
        {
            get
            {
                return part5_2_SecuritiesInfoViewModel;
            }
        }
        /// <summary>Сведения « О расходах: о совершении сделки по приобретению цифровых финансовых активов» </summary>
        protected Part6_1_IATPOInfoViewModel Part6_1_IATPOInfoViewModel
        {
            get
            {
                return part6_1_IATPOInfoViewModel;
            }
        }
        /// <summary>Сведения « О расходах: о совершении сделки по приобретению цифровых финансовых активов» </summary>
        protected Part6_2_IATPOInfoViewModel Part6_2_IATPOInfoViewModel
        {
            get
            {
                return part6_2_IATPOInfoViewModel;
            }
        }
        #endregion

        /// <summary>Нажатие "Титульный лист"</summary>
        public ICommand OpenTitleListOnSelfCommand
        {
            get
            {
                return openTitleListOnSelfCommand;
            }
        }
        /// <summary>Нажатие "Титульный лист"</summary>
        private void OnOpenTitleListOnSelfCommand()
        {

            // This is the pattern every open command follows. If the target is already Content,
            // mark it selected through the field, not the setter, and show it again. Otherwise ask
            // isError whether the shown section may be left, then either switch to the target or
            // restore the old selection.
            if (Content == TitleListViewModelOnSelf)
            {
                isSelectedTitleList = true;
                SetViewModelTitleList();
            }
            else
            {
                // isError returns true when the shown section has no errors in view or the user
                // answered Yes. False means stay.
                if (isError())
                {
                    // Clear all highlights, expand the title group and show the sheet, then select
                    // it through the setter. That setter calls this method again, which now finds
                    // the sheet in Content and takes the first branch, ending the recursion.
                    DeselectAllItems();
                    IsExpandedTitleList = true;
                    SetViewModelTitleList();
                    IsSelectedTitleList = true;
                }
                else
                {
                    // The user declined. SetLastContent moves the highlight back to the section
                    // still shown, undoing the selection the menu just made.
                    SetLastContent();
                }
            }

        }


        /// <summary>Свернуть/раскрыть Меню навигации по форме (меню навигации по форме)</summary>
        public ICommand OpenMenuTreeCommand
        {
            get
            {
                return openMenuTreeCommand;
            }
        }
        /// <summary>Выполнение Свернуть/раскрыть Меню навигации по форме</summary>
        private void OnOpenMenuTreeCommand()
        {
            // Toggle rule: a width of 20 becomes GridWidthMenu and any other width becomes 20.
            // Starting at 220 gives 20; pressing again gives 220.
            GridWidthTreeMenu = GridWidthTreeMenu == 20 ? GridWidthMenu : 20;
            // Visibility follows the new width, so 220 gives true and 20 gives false.
            IsVisibleMenuTree = !(GridWidthTreeMenu == 20);
        }

        /// <summary>Нажатие "Cмотреть"</summary>
        public ICommand OpenUkazPresidentCommand
        {
            get
            {
                return openUkazPresidentCommand;
            }
        }

        /// <summary>Выполнение Нажатие "Cмотреть"</summary>
        private void OnOpenUkazPresidentCommand()
        {
            // Delegates to ShowUkaz from the base sheet. No navigation, selection or validation is
            // involved.
            ShowUkaz();
        }

        /// <summary>Нажатие "Сведения « О доходах»"</summary>
        public ICommand OpenIncomeInfoCommand
        {
            get
            {
                return openIncomeInfoCommand;
            }
        }

        /// <summary>Нажатие "Сведения « О доходах»"</summary>
        protected void OnOpenIncomeInfoCommand()
        {
            // Protected, unlike the other open commands, so derived sheets can open part 1 through
            // the same isError step. The == test means the same part 1 instance this class
            // created.
            if (Content == Part1_IncomeInfoViewModel)
            {
                // The field is written instead of the property, because the setter would call this
                // method again without end.
                isSelectedPart1_IncomeInfo = true;
                SetViewModelPart1Section();
            }
            else
            {
                if (isError())
                {
                    DeselectAllItems();
                    // Part 1 has no group to expand, so the target is shown and selected straight
                    // away.
                    SetViewModelPart1Section();
                    IsSelectedPart1_IncomeInfo = true;
                }
                else
                {
                    SetLastContent();
                }
            }

        }
        /// <summary>Сведения « О расходах»</summary>
        public ICommand OpenExpensesInfoCommand
        {
            get
            {
                return openExpensesInfoCommand;
            }
        }

        /// <summary>Выполнение Нажатие "Сведения « О расходах»"</summary>
        private void OnOpenExpensesInfoCommand()
        {

            if (Content == Part2_ExpensesInfoViewModel)
            {
                isSelectedPart2_ExpensesInfo = true;
                SetViewModelPart2Section();
            }
            else
            {
                // Worked case: part 2 is shown with errors and the user picks part 4. The part 4
                // setter runs OnOpenIBAOCInfoCommand, isError finds part 2's isErrorInView true
                // and asks. On No it returns false, and SetLastContent clears part 4 and selects
                // part 2 again, whose open command sees part 2 in Content and only redisplays it.
                if (isError())
                {
                    DeselectAllItems();
                    SetViewModelPart2Section();
                    IsSelectedPart2_ExpensesInfo = true;
                }
                else
                {
                    // Reached only when the user answers No, or closes the question without Yes,
                    // while the shown section has errors.
                    SetLastContent();
                }
            }

        }
        /// <summary>Сведения о расходах: о приобретении недвижимости</summary>
        public ICommand OpenRealEstateInfoCommand
        {
            get
            {
                return openRealEstateInfoCommand;
            }
        }
        /// <summary>Сведения о расходах: о приобретении недвижимости</summary>
        private void OnOpenRealEstateInfoCommand()
        {

            if (Content == Part3_1_RealEstateInfoViewModel)
            {
                isSelectedPart3_1_ExpensesInfo = true;
                SetViewModelPart3_1_Section();
            }
            else
            {
                if (isError())
                {
                    DeselectAllItems();
                    // Expanding group 3 through its property also re-announces both group-3
                    // commands before 3_1 is shown and selected.
                    IsExpandedPart3 = true;
                    SetViewModelPart3_1_Section();
                    IsSelectedPart3_1_ExpensesInfo = true;
                }
                else
                {
                    SetLastContent();
                }
            }

        }


        /// <summary>Сведения о расходах: о приобретении транспортных средств</summary>
        public ICommand OpenVehiclesInfoCommand
        {
            get
            {
                return openVehiclesInfoCommand;
            }
        }
        /// <summary>Сведения о расходах: о приобретении транспортных средств</summary>
        private void OnOpenVehiclesInfoCommand()
        {

            if (Content == Part3_2_VehiclesInfoViewModel)
            {
                isSelectedPart3_2_VehiclesInfo = true;
                SetViewModelPart3_2_Section();
            }
            else
            {
                if (isError())
                {
                    DeselectAllItems();
                    // Same group as 3_1, so group 3 is expanded before part 3_2 is shown and
                    // selected.
                    IsExpandedPart3 = true;
                    SetViewModelPart3_2_Section();
                    IsSelectedPart3_2_VehiclesInfo = true;
                }
                else
                {
                    SetLastContent();
                }
            }

        }


        /// <summary>Сведения о расходах: о приобретении нематериальных активов</summary>
        public ICommand OpenIBAOCInfoCommand
        {
            get
            {
                return openIBAOCInfoCommand;
            }
        }
        /// <summary>Сведения о расходах: о приобретении нематериальных активов</summary>
        private void OnOpenIBAOCInfoCommand()
        {

            if (Content == Part4_IBAOCInfoViewModel)
            {
                isSelectedPart4_IBAOCInfo = true;
                SetViewModelPart4_Section();
            }
            else
            {
                if (isError())
                {
                    DeselectAllItems();
                    // Part 4 has no group flag, so nothing is expanded before it is shown.
                    SetViewModelPart4_Section();
                    IsSelectedPart4_IBAOCInfo = true;
                }
                else
                {
                    SetLastContent();
                }
            }
        }

        /// <summary>Сведения о расходах: о приобретении ценных бумаг (долей участия в коммерческих организациях)</summary>
        public ICommand OpenSecuritiesInfo5_1Command
        {
            get
            {
                return openSecuritiesInfo5_1Command;
            }
        }
        /// <summary>Сведения о расходах: о приобретении ценных бумаг (долей участия в коммерческих организациях)</summary>
        private void OnOpenSecuritiesInfo5_1Command()
        {

            if (Content == Part5_1_SecuritiesInfoViewModel)
            {
                isSelectedPart5_1_SecuritiesInfo = true;
                SetViewModelPart5_1_Section();
            }
            else
            {
                if (isError())
                {
                    DeselectAllItems();
                    // Group 5 holds 5_1 and 5_2 and is expanded before either is shown through the
                    // menu.
                    IsExpandedPart5 = true;
                    SetViewModelPart5_1_Section();
                    IsSelectedPart5_1_SecuritiesInfo = true;
                }
                else
                {
                    SetLastContent();
                }
            }
        }

        /// <summary>Сведения о расходах: об отчуждении ценных бумаг (долей участия в коммерческих организациях)</summary>
        public ICommand OpenSecuritiesInfo5_2Command
        {
            get
            {
                return openSecuritiesInfo5_2Command;
            }
        }

        /// <summary>Сведения о расходах: об отчуждении ценных бумаг (долей участия в коммерческих организациях)</summary>
        private void OnOpenSecuritiesInfo5_2Command()
        {

            if (Content == Part5_2_SecuritiesInfoViewModel)
            {
                isSelectedPart5_2_SecuritiesInfo = true;
                SetViewModelPart5_2_Section();
            }
            else
            {
                if (isError())
                {
                    DeselectAllItems();
                    IsExpandedPart5 = true;
                    SetViewModelPart5_2_Section();
                    IsSelectedPart5_2_SecuritiesInfo = true;
                }
                else
                {
                    SetLastContent();
                }
            }
        }


        /// <summary>Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов</summary>
        public ICommand OpenIATPOInfo6_1Command
        {
            get
            {
                return openIATPOInfo6_1Command;
            }
        }
        /// <summary>Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов</summary>
        private void OnOpenIATPOInfo6_1Command()
        {

            if (Content == Part6_1_IATPOInfoViewModel)
            {
                isSelectedPart6_1_IATPOInfo = true;
                SetViewModelPart6_1_Section();
            }
            else
            {
                if (isError())
                {
                    // Group 6 holds 6_1 and 6_2 and is opened before showing, as on the
                    // Back/Forward path.
                    DeselectAllItems();
                    IsExpandedPart6 = true;
                    SetViewModelPart6_1_Section();
                    IsSelectedPart6_1_IATPOInfo = true;
                }
                else
                {
                    SetLastContent();
                }
            }
        }

        /// <summary>Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов</summary>
        public ICommand OpenIATPOInfo6_2Command
        {
            get
            {
                return openIATPOInfo6_2Command;
            }
        }
        /// <summary>Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов</summary>
        private void OnOpenIATPOInfo6_2Command()
        {

            if (Content == Part6_2_IATPOInfoViewModel)
            {
                isSelectedPart6_2_IATPOInfo = true;
                SetViewModelPart6_2_Section();
            }
            else
            {
                if (isError())
                {
                    DeselectAllItems();
                    IsExpandedPart6 = true;
                    SetViewModelPart6_2_Section();
                    IsSelectedPart6_2_IATPOInfo = true;
                }
                else
                {
                    SetLastContent();
                }
            }
        }
        #endregion

        #region Раскрытие и выделение разделов в интерфейсе
        #region Обязательные для заполнения данные
        /// <summary>
        /// Shows the title sheet without any check; callers do the isError step first when one is
        /// needed.
        /// </summary>
        private void SetViewModelTitleList()
        {
            // Unlike the section methods, this refreshes the sheet's address bindings on every
            // display, including a repeated click on the sheet already shown.
            titleListViewModelOnSelf.ReInitializeBindingViewAddress();
            Content = titleListViewModelOnSelf;
            // The main window title follows whichever sheet is Content, and every SetViewModel
            // method here copies it in the same step.
            Globals.MainViewModel.Title = titleListViewModelOnSelf.Title;
        }
        /// <summary>
        /// Shows part 1 without validation or selection changes; OnOpenIncomeInfoCommand does those
        /// steps.
        /// </summary>
        private void SetViewModelPart1Section()
        {
            Content = part1_IncomeInfoViewModel;
            Globals.MainViewModel.Title = part1_IncomeInfoViewModel.Title;
        }
        #endregion

        #region Необязательные для заполнения данные
        /// <summary>
        /// Protected, unlike the other SetViewModel methods, so derived sheets may show part 2
        /// directly. It skips isError and leaves the selection flags as they are.
        /// </summary>
        protected void SetViewModelPart2Section()
        {
            Content = part2_ExpensesInfoViewModel;
            Globals.MainViewModel.Title = part2_ExpensesInfoViewModel.Title;
        }
        #endregion

        #region Раскрытие/развертывание и выделение разделов
        /// <summary>Раздел В(Обязательные для заполнения данные)</summary>
        private bool isExpandedTitleList;
        /// <summary>Раздел В(Информация об общих сведениях)</summary>
        private bool isSelectedTitleList;


        /// <summary>Раскрытие/развертывание и выделение раздела В(Информация об общих сведениях)</summary>
        public bool IsExpandedTitleList
        {
            get
            {
                return isExpandedTitleList;
            }
            set
            {
                // This is the only expand property that ignores an unchanged value; the others
                // notify on every assignment.
                if (isExpandedTitleList != value)
                {
                    isExpandedTitleList = value;
                    NotifyPropertyChanged(() => IsExpandedTitleList);
                }
            }
        }

        /// <summary>Выделение раздела В(Информация об общих сведениях)</summary>
        public bool IsSelectedTitleList
        {
            get
            {
                return isSelectedTitleList;
            }
            set
            {
                // Any assignment, true or false, runs OnOpenTitleListOnSelfCommand. Code that only
                // wants to change the highlight must write isSelectedTitleList and notify by hand,
                // as DeselectAllItems and CreateTitleListViewModel do.
                isSelectedTitleList = value;
                NotifyPropertyChanged(() => IsSelectedTitleList);
                OnOpenTitleListOnSelfCommand();
            }
        }

        /// <summary>Выделение раздела Сведения « О доходах»</summary>
        private bool isSelectedPart1_IncomeInfo;
        /// <summary>Выделение раздела Сведения « О доходах»</summary>
        public bool IsSelectedPart1_IncomeInfo
        {
            get
            {
                return isSelectedPart1_IncomeInfo;
            }
            set
            {
                // Same contract as IsSelectedTitleList: the assignment navigates through
                // OnOpenIncomeInfoCommand. The Back/Forward handlers and SetLastContent rely on
                // this.
                isSelectedPart1_IncomeInfo = value;
                NotifyPropertyChanged(() => IsSelectedPart1_IncomeInfo);
                OnOpenIncomeInfoCommand();
            }
        }

        /// <summary>Выделение раздела Сведения « О расходах»</summary>
        private bool isSelectedPart2_ExpensesInfo;

        /// <summary>Выделение раздела Сведения « О расходах»</summary>
        public bool IsSelectedPart2_ExpensesInfo
        {
            get
            {
                return isSelectedPart2_ExpensesInfo;
            }
            set
            {
                // Assigning runs OnOpenExpensesInfoCommand whatever the value, so a false written
                // by the view also reaches the open command.
                isSelectedPart2_ExpensesInfo = value;
                NotifyPropertyChanged(() => IsSelectedPart2_ExpensesInfo);
                OnOpenExpensesInfoCommand();
            }
        }

        /// <summary>Раздел E(Сведения о расходах: о приобретении недвижимости)</summary>
        private bool isExpandedPart3;
        /// <summary>Развернуть" или "Свернуть" раздел E(Сведения о расходах: о приобретении недвижимости)</summary>
        public bool IsExpandedPart3
        {
            get
            {
                return isExpandedPart3;
            }
            set
            {
                // Notifies on every write, with no equality check.
                isExpandedPart3 = value;
                NotifyPropertyChanged(() => IsExpandedPart3);
                // Also re-announces the two group-3 commands, so bindings read them again whenever
                // the group is opened or closed.
                NotifyPropertyChanged(() => OpenRealEstateInfoCommand);
                NotifyPropertyChanged(() => OpenVehiclesInfoCommand);
            }

        }

        /// <summary>Выделение раздела E(Сведения о расходах: о приобретении недвижимости)</summary>
        private bool isSelectedPart3_1_ExpensesInfo;

        /// <summary>Выделение раздела Е(Сведения о расходах: о приобретении недвижимости)</summary>
        public bool IsSelectedPart3_1_ExpensesInfo
        {
            get
            {
                return isSelectedPart3_1_ExpensesInfo;
            }
            set
            {
                // The assignment runs OnOpenRealEstateInfoCommand, which checks isError unless 3_1
                // is already Content.
                isSelectedPart3_1_ExpensesInfo = value;
                NotifyPropertyChanged(() => IsSelectedPart3_1_ExpensesInfo);
                OnOpenRealEstateInfoCommand();
            }
        }
        /// <summary>Переход к разделу E(Сведения о расходах: о приобретении недвижимости)</summary>
        private void SetViewModelPart3_1_Section()
        {
            // Shows 3_1 without validation; the open command performs the isError step before
            // calling this.
            Content = part3_1_RealEstateInfoViewModel;
            Globals.MainViewModel.Title = part3_1_RealEstateInfoViewModel.Title;
        }

        /// <summary>Выделение раздела Е(Сведения о расходах: о приобретении транспортных средств)</summary>
        private bool isSelectedPart3_2_VehiclesInfo;

        /// <summary>Выделение раздела Е(Сведения о расходах: о приобретении транспортных средств)</summary>
        public bool IsSelectedPart3_2_VehiclesInfo
        {
            get
            {
                return isSelectedPart3_2_VehiclesInfo;
            }
            set
            {
                // The assignment runs OnOpenVehiclesInfoCommand; the Back handler of part 4 and
                // the Forward handler of 3_1 navigate this way.
                isSelectedPart3_2_VehiclesInfo = value;
                NotifyPropertyChanged(() => IsSelectedPart3_2_VehiclesInfo);
                OnOpenVehiclesInfoCommand();
            }
        }
        /// <summary>Переход к разделу Е(Сведения о расходах: о приобретении транспортных средств)</summary>
        private void SetViewModelPart3_2_Section()
        {
            // Shows 3_2 and copies its title; no selection or expand flag changes here.
            Content = part3_2_VehiclesInfoViewModel;
            Globals.MainViewModel.Title = part3_2_VehiclesInfoViewModel.Title;

        }

        /// <summary>Выделение раздела F(Сведения о расходах: о приобретении нематериальных активов,..)</summary>
        private bool isSelectedPart4_IBAOCInfo;
        /// <summary>Выделение раздела F(Сведения о расходах: о приобретении нематериальных активов,..)</summary>
        public bool IsSelectedPart4_IBAOCInfo
        {
            get
            {
                return isSelectedPart4_IBAOCInfo;
            }
            set
            {
                // The assignment runs OnOpenIBAOCInfoCommand; the handlers on both sides of part 4
                // reach it through here.
                isSelectedPart4_IBAOCInfo = value;
                NotifyPropertyChanged(() => IsSelectedPart4_IBAOCInfo);
                OnOpenIBAOCInfoCommand();
            }
        }

        /// <summary>Переход к разделу F(Сведения о расходах: о приобретении нематериальных активов,..)</summary>
        private void SetViewModelPart4_Section()
        {
            // Shows part 4 and copies its title, without checks.
            Content = part4_IBAOCInfoViewModel;
            Globals.MainViewModel.Title = part4_IBAOCInfoViewModel.Title;
        }

        /// <summary>Раскрыть раздел Б(Сведения о расходах: о приобретении ценных бумаг(долей участия в коммерчект))</summary>
        private bool isExpandedPart5;
        /// <summary>
        /// Expand state of group 5, which holds parts 5_1 and 5_2. Unlike group 3, no command
        /// notifications go with it.
        /// </summary>
        public bool IsExpandedPart5
        {
            get
            {
                return isExpandedPart5;
            }
            set
            {
                isExpandedPart5 = value;
                NotifyPropertyChanged(() => IsExpandedPart5);
            }
        } /// <summary>Выделение раздела Б(Сведения о расходах: о приобретении ценных бумаг(долей участия в коммерчект))</summary>
        private bool isSelectedPart5_1_SecuritiesInfo;
        /// <summary>Выделение раздела Б(Сведения о расходах: о приобретении ценных бумаг(долей участия в коммерчект))</summary>

        public bool IsSelectedPart5_1_SecuritiesInfo
        {
            get
            {
                return isSelectedPart5_1_SecuritiesInfo;
            }
            set
            {
                // The assignment runs OnOpenSecuritiesInfo5_1Command, so selecting through this
                // property is never a plain flag change.
                isSelectedPart5_1_SecuritiesInfo = value;
                NotifyPropertyChanged(() => IsSelectedPart5_1_SecuritiesInfo);
                OnOpenSecuritiesInfo5_1Command();
            }
        }

        /// <summary>Переход к разделу Б(Сведения о расходах: о приобретении ценных бумаг(долей участия в коммерчект))</summary>
        private void SetViewModelPart5_1_Section()
        {
            // Shows 5_1 without validation; callers handle isError and the selection.
            Content = part5_1_SecuritiesInfoViewModel;
            Globals.MainViewModel.Title = part5_1_SecuritiesInfoViewModel.Title;
        }

        /// <summary>Выделение раздела Б(Сведения о расходах: об отчуждении ценных бумаг(долей участия в коммерчест)</summary>
        private bool isSelectedPart5_2_SecuritiesInfo;

        /// <summary>Выделение раздела Б(Сведения о расходах: об отчуждении ценных бумаг(долей участия в коммерчест)</summary>
        public bool IsSelectedPart5_2_SecuritiesInfo
        {
            get
            {
                return isSelectedPart5_2_SecuritiesInfo;
            }
            set
            {
                // The assignment runs OnOpenSecuritiesInfo5_2Command, whether it comes from the
                // tree, a Back/Forward handler or SetLastContent.
                isSelectedPart5_2_SecuritiesInfo = value;
                NotifyPropertyChanged(() => IsSelectedPart5_2_SecuritiesInfo);
                OnOpenSecuritiesInfo5_2Command();
            }
        }

        /// <summary>Переход к разделу Б(Сведения о расходах: об отчуждении ценных бумаг(долей участия в коммерчест)</summary>
        private void SetViewModelPart5_2_Section()
        {
            Content = part5_2_SecuritiesInfoViewModel;
            Globals.MainViewModel.Title = part5_2_SecuritiesInfoViewModel.Title;
        }

        /// <summary>Раздел Г(Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов)</summary>
        private bool isExpandedPart6;
        /// <summary>Развернуть или свернуть раздел (Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов)</summary>
        public bool IsExpandedPart6
        {
            get
            {
                return isExpandedPart6;
            }
            set
            {
                // Notifies on every write. Only the Back/Forward handlers and the group-6 open
                // commands set it true, and nothing here sets it false.
                isExpandedPart6 = value;
                NotifyPropertyChanged(() => IsExpandedPart6);
            }
        }

        /// <summary>Выделение раздела Г(Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов)</summary>
        private bool isSelectedPart6_1_IATPOInfo;
        /// <summary>Выделение раздела Г(Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов)</summary>
        public bool IsSelectedPart6_1_IATPOInfo
        {
            get
            {
                return isSelectedPart6_1_IATPOInfo;
            }
            set
            {
                // The assignment runs OnOpenIATPOInfo6_1Command, which checks the shown section
                // before switching.
                isSelectedPart6_1_IATPOInfo = value;
                NotifyPropertyChanged(() => IsSelectedPart6_1_IATPOInfo);
                OnOpenIATPOInfo6_1Command();
            }
        }

        /// <summary>Переход к разделу Г(Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов)</summary>
        private void SetViewModelPart6_1_Section()
        {
            Content = part6_1_IATPOInfoViewModel;
            Globals.MainViewModel.Title = part6_1_IATPOInfoViewModel.Title;
        }
        /// <summary>Выделение раздела Г(Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов)</summary>
        private bool isSelectedPart6_2_IATPOInfo;
        /// <summary>Выделение раздела Г(Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов)</summary>
        public bool IsSelectedPart6_2_IATPOInfo
        {
            get
            {
                return isSelectedPart6_2_IATPOInfo;
            }
            set
            {
                // The assignment runs OnOpenIATPOInfo6_2Command. Forward from 6_1 is the only
                // handler that leads here, and Back from 6_2 leaves through 6_1.
                isSelectedPart6_2_IATPOInfo = value;
                NotifyPropertyChanged(() => IsSelectedPart6_2_IATPOInfo);
                OnOpenIATPOInfo6_2Command();
            }
        }

        /// <summary>Переход к разделу Г(Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов)</summary>
        private void SetViewModelPart6_2_Section()
        {
            // Shows 6_2, the last section, and copies its title.
            Content = part6_2_IATPOInfoViewModel;
            Globals.MainViewModel.Title = part6_2_IATPOInfoViewModel.Title;
        }
        #endregion
        #endregion

        #region Заголовки разделов формы
        /// <summary>Раздел Справка о доходах</summary>
        public string HeaderTitleList
        {
            get
            {
                // The header texts come from PartNames. The section headers are also passed to the
                // section constructors, so each section receives the same text this property
                // returns.
                return PartNames.TitleSheetName;
            }
        }
        /// <summary>Раздел Справка о доходах подсопящего</summary>
        public string HeaderTitleListOnSelf
        {
            get
            {
                return PartNames.SelfSheetName;
            }
        }
        /// <summary>Раздел Справка о доходах на каждого члена семьи</summary>
        public string HeaderTitleListOnFamily
        {
            get
            {
                return PartNames.FamilyMemberSheetName;
            }
        }
        /// <summary>2 Сведения « О доходах» (В данном разделе вам необходимо указать информацию о доходах, полученных вами за отчетный период.)</summary>
        public string HeaderPart1_IncomeInfo
        {
            get
            {
                return PartNames.Part1SheetName;
            }
        }
        /// <summary>Сведения о расходах (В данном разделе вам необходимо указать информацию о расходах. в том числе о расходах в иностранной валюте, которые вы, ⁠ваш подопечный произвели за отчетный период.)</summary>
        public string HeaderPart2_ExpensesInfo
        {
            get
            {
                return PartNames.Part2SheetName;
            }
        }
        /// <summary>Раздел E(Сведения о расходах: о приобретении недвижимости)</summary>
        public string HeaderPart3
        {
            get
            {
                // Header for group 3, which has no view model of its own; its two sections have
                // separate headers.
                return PartNames.Part3SheetName;
            }
        }
        /// <summary>Сведения о расходах: о приобретении недвижимости</summary>
        public string HeaderPart3_1_ExpensesInfo
        {
            get
            {
                return PartNames.Part3_1SheetName;
            }
        }
        /// <summary>Сведения о расходах: о приобретении транспортных средств</summary>
        public string HeaderPart3_2_VehiclesInfo
        {
            get
            {
                return PartNames.Part3_2SheetName;
            }
        }
        /// <summary>Сведения о расходах: о приобретении нематериальных активов</summary>
        public string HeaderPart4_IBAOCInfo
        {
            get
            {
                return PartNames.Part4SheetName;
            }
        }

        /// <summary>Раздел Б(Сведения о расходах: о приобретении ценных бумаг(долей участия в коммерческих организациях) </summary>
        public string HeaderPart5
        {
            get
            {
                // Header for group 5 as a whole; parts 5_1 and 5_2 each have their own header
                // property.
                return PartNames.Part5SheetName;
            }
        }
        /// <summary>Сведения о расходах: о приобретении ценных бумаг (долей участия в коммерческих организациях)</summary>
        public string HeaderPart5_1_SecuritiesInfo
        {
            get
            {
                return PartNames.Part5_1SheetName;
            }
        }
        /// <summary>Сведения о расходах: об отчуждении ценных бумаг</summary>
        public string HeaderPart5_2_SecuritiesInfo
        {
            get
            {
                return PartNames.Part5_2SheetName;
            }
        }
        /// <summary>Раздел Г(Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов)</summary>
        public string HeaderPart6
        {
            get
            {
                // Header for group 6 as a whole, next to the headers of 6_1 and 6_2.
                return PartNames.Part6SheetName;
            }
        }
        /// <summary>Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов</summary>
        public string HeaderPart6_1_IATPOInfo
        {
            get
            {
                return PartNames.Part6_1SheetName;
            }
        }
        /// <summary>Сведения о расходах: о совершении сделки по приобретению цифровых финансовых активов</summary>
        public string HeaderPart6_2_IATPOInfo
        {
            get
            {
                return PartNames.Part6_2SheetName;
            }
        }
        /// <summary>Заголовок окна Указ Президента РФ №460 от 23.06.2014</summary>
        public string HeaderUkazPresident
        {
            get
            {
                // Fixed text, not taken from PartNames, used as the header of the decree entry.
                return "Указ Президента РФ №460 от 23.06.2014";
            }
        }
        /// <summary>"Смотреть"</summary>
        public string HeaderOpenUkazPresidentCommand
        {
            get
            {
                // Fixed caption for the button bound to OpenUkazPresidentCommand.
                return "Смотреть";
            }
        }
        #endregion

        /// <summary>
        /// Maps the type of Content to its own switch in Globals.ShowIntermediateResult. A null
        /// Content or an unlisted type yields false. Example: with a Part3_2_VehiclesInfoViewModel
        /// shown and Section32 false, the result is false, so isError opens no dialog for that
        /// section.
        /// </summary>
        public bool CheckIsShowIntermediateThisSection()
        {
            bool flag = false;
            // TitleListFamilyViewModel is listed although this class never creates one, so a
            // derived sheet's family title sheet gets its own switch.
            if ((Content is TitleListViewModel && Globals.ShowIntermediateResult.SectionSelfTitle)
                || (Content is TitleListFamilyViewModel && Globals.ShowIntermediateResult.SectionFamilyMemberTitle)
                || (Content is Part1_IncomeInfoViewModel && Globals.ShowIntermediateResult.Section1)
                || (Content is Part2_ExpensesInfoViewModel && Globals.ShowIntermediateResult.Section2)
                || (Content is Part3_1_RealEstateInfoViewModel && Globals.ShowIntermediateResult.Section31)
                || (Content is Part3_2_VehiclesInfoViewModel && Globals.ShowIntermediateResult.Section32)
                || (Content is Part4_IBAOCInfoViewModel && Globals.ShowIntermediateResult.Section4)
                || (Content is Part5_1_SecuritiesInfoViewModel && Globals.ShowIntermediateResult.Section51)
                || (Content is Part5_2_SecuritiesInfoViewModel && Globals.ShowIntermediateResult.Section52)
                || (Content is Part6_1_IATPOInfoViewModel && Globals.ShowIntermediateResult.Section61)
                || (Content is Part6_2_IATPOInfoViewModel && Globals.ShowIntermediateResult.Section62)
                )
                flag = true;
            return flag;
        }

        /// <summary>
        /// Hook for derived sheets with a family title sheet. isError asks the user only when this
        /// returns true while a TitleListFamilyViewModel is shown; the default reports no error.
        /// </summary>
        protected virtual bool CheckIsErrorFamily()
        {
            return false;
        }

        /// <summary>
        /// Returns whether navigation away from Content may go ahead: true when the shown section
        /// has no errors in view or the user answers Yes, and false only when the question is
        /// answered otherwise.
        /// </summary>
        public bool isError()
        {
            //проверка должна выполняться всегда, даже если запрет промежуточного результата
            IDictionary<ErrorType, List<string>> errors =
                ModelValidator.Instance.ValidateToPrint(Globals.ModelInstance);
            // Total message count over all error types. For example, 3 messages of one type and 1
            // of another give 4. Only this count decides whether the dialog may open.
            var count = errors.Sum(i => i.Value.Count);
            // The dialog opens only when the global switch, a non-null Content, this section's
            // switch and at least one message all hold. It comes before any question and does not
            // change the return value.
            if (Globals.ShowIntermediateResult.Global && Content != null && CheckIsShowIntermediateThisSection() &&
                count > 0)
            {
                ShowIntermediateResult();
            }
            // The family title sheet is tested first and judged only by CheckIsErrorFamily.
            // Otherwise the self title sheet is judged by its own isErrorInView.
            if (Content is TitleListFamilyViewModel)
            {
                if (CheckIsErrorFamily())
                {
                    return askClient();
                }
            }
            else
            {
                // Uses the property, not Content, so this is the instance this class created; the
                // test on Content only decides whether it applies.
                if (Content is TitleListViewModel && TitleListViewModelOnSelf.isErrorInView())
                {
                    return askClient();
                }
            }
            // Each check pairs a Content type with that section's isErrorInView. The first match
            // returns the user's answer, and errors in sections not shown are never asked about
            // here.
            if (Content is Part1_IncomeInfoViewModel && Part1_IncomeInfoViewModel.isErrorInView())
            {
                return askClient();
            }
            if (Content is Part2_ExpensesInfoViewModel && Part2_ExpensesInfoViewModel.isErrorInView())
            {
                return askClient();
            }
            if (Content is Part3_1_RealEstateInfoViewModel && Part3_1_RealEstateInfoViewModel.isErrorInView())
            {
                return askClient();
            }
            if (Content is Part3_2_VehiclesInfoViewModel && Part3_2_VehiclesInfoViewModel.isErrorInView())
            {
                return askClient();
            }
            if (Content is Part4_IBAOCInfoViewModel && Part4_IBAOCInfoViewModel.isErrorInView())
            {
                return askClient();
            }
            if (Content is Part5_1_SecuritiesInfoViewModel && Part5_1_SecuritiesInfoViewModel.isErrorInView())
            {
                return askClient();
            }
            if (Content is Part5_2_SecuritiesInfoViewModel && Part5_2_SecuritiesInfoViewModel.isErrorInView())
            {
                return askClient();
            }
            if (Content is Part6_1_IATPOInfoViewModel && Part6_1_IATPOInfoViewModel.isErrorInView())
            {
                return askClient();
            }
            if (Content is Part6_2_IATPOInfoViewModel && Part6_2_IATPOInfoViewModel.isErrorInView())
            {
                return askClient();
            }
            // No match, or no error in the shown section, so leaving is allowed. A null Content
            // ends here too.
            return true;
        }

        /// <summary>
        /// Opens the validation-result window for the whole model. It handles the OnOpenFLK events
        /// of the title sheet and all nine sections, and isError calls it as well.
        /// </summary>
        public void ShowIntermediateResult()
        {
            // The directory version is copied onto the model before ValidateToPrint runs, so
            // validation sees the current value.
            Globals.ModelInstance.DirectoryVersion = Globals.DirectoryVersion;
            List<ViewModelBase> viewModels = new List<ViewModelBase>();
            viewModels.Add(this);
            // Passes the errors, a new Guid, a list holding only this sheet, the model and the
            // shown section. Validation runs again here rather than reusing isError's result.
            var validateResult = new ValidateResult(ModelValidator.Instance.ValidateToPrint(Globals.ModelInstance),
                Guid.NewGuid(), viewModels, Globals.ModelInstance, Content);
            // The window is opened through ShowDialog, and this method returns after that call
            // returns.
            validateResult.ShowDialog();
        }

        /// <summary>
        /// Clears all ten selection flags through their fields, so no open command runs, and
        /// notifies each so the tree drops its highlight. The expand flags are left unchanged.
        /// </summary>
        public void DeselectAllItems()
        {
            isSelectedTitleList = false;
            NotifyPropertyChanged(() => IsSelectedTitleList);
            isSelectedPart1_IncomeInfo = false;
            NotifyPropertyChanged(() => IsSelectedPart1_IncomeInfo);
            isSelectedPart6_2_IATPOInfo = false;
            NotifyPropertyChanged(() => IsSelectedPart6_2_IATPOInfo);
            isSelectedPart6_1_IATPOInfo = false;
            NotifyPropertyChanged(() => IsSelectedPart6_1_IATPOInfo);
            isSelectedPart5_2_SecuritiesInfo = false;
            NotifyPropertyChanged(() => IsSelectedPart5_2_SecuritiesInfo);
            isSelectedPart5_1_SecuritiesInfo = false;
            NotifyPropertyChanged(() => IsSelectedPart5_1_SecuritiesInfo);
            isSelectedPart4_IBAOCInfo = false;
            NotifyPropertyChanged(() => IsSelectedPart4_IBAOCInfo);
            isSelectedPart3_2_VehiclesInfo = false;
            NotifyPropertyChanged(() => IsSelectedPart3_2_VehiclesInfo);
            isSelectedPart3_1_ExpensesInfo = false;
            NotifyPropertyChanged(() => IsSelectedPart3_1_ExpensesInfo);
            isSelectedPart2_ExpensesInfo = false;
            NotifyPropertyChanged(() => IsSelectedPart2_ExpensesInfo);
            // A family title sheet keeps its selection in a derived class, which clears it through
            // DeselectFamilyTitle.
            if (Content is TitleListFamilyViewModel)
            {
                DeselectFamilyTitle();
            }
        }

        /// <summary>
        /// Empty hook. A derived sheet with a family title sheet clears that sheet's selection
        /// here.
        /// </summary>
        protected virtual void DeselectFamilyTitle()
        {
        }

        /// <summary>
        /// Empty hook. SetLastContent calls it while a family title sheet is shown, for the derived
        /// sheet to restore that sheet's selection.
        /// </summary>
        protected virtual void SetActiveView()
        {
        }

        /// <summary>
        /// Makes the menu selection match the section still in Content. Each IsSelected assignment
        /// below calls the open command. When Content is one of this class's instances, that
        /// command finds its section already shown and only redisplays it, so isError is not asked
        /// again.
        /// </summary>
        public void SetLastContent()
        {
            DeselectAllItems();
            // The family title sheet is tested first, so it goes to SetActiveView and reaches none
            // of the later branches.
            if (Content is TitleListFamilyViewModel)
            {
                SetActiveView();
            }
            else if (Content is TitleListViewModel)
            {
                // Goes through the setter, which calls OnOpenTitleListOnSelfCommand and also
                // refreshes the sheet's address bindings when it is redisplayed.
                IsSelectedTitleList = true;
            }
            else if (Content is Part1_IncomeInfoViewModel)
            {
                IsSelectedPart1_IncomeInfo = true;
            }
            else if (Content is Part2_ExpensesInfoViewModel)
            {
                IsSelectedPart2_ExpensesInfo = true;
            }
            else if (Content is Part3_1_RealEstateInfoViewModel)
            {
                IsSelectedPart3_1_ExpensesInfo = true;
            }
            else if (Content is Part3_2_VehiclesInfoViewModel)
            {
                IsSelectedPart3_2_VehiclesInfo = true;
            }
            else if (Content is Part4_IBAOCInfoViewModel)
            {
                IsSelectedPart4_IBAOCInfo = true;
            }
            else if (Content is Part5_1_SecuritiesInfoViewModel)
            {
                IsSelectedPart5_1_SecuritiesInfo = true;
            }
            else if (Content is Part5_2_SecuritiesInfoViewModel)
            {
                IsSelectedPart5_2_SecuritiesInfo = true;
            }
            else if (Content is Part6_1_IATPOInfoViewModel)
            {
                IsSelectedPart6_1_IATPOInfo = true;
            }
            else if (Content is Part6_2_IATPOInfoViewModel)
            {
                IsSelectedPart6_2_IATPOInfo = true;
            }
            
        }

        /// <summary>
        /// Asks, with Yes/No buttons, whether to move to another section although fields here are
        /// still empty. Only a result equal to true counts as consent; any other result keeps the
        /// user on the current section.
        /// </summary>
        public bool askClient()
        {
            return (Message.Show("В данном разделе остались незаполненные поля. Перейти в другой раздел?", "Вопрос",
                MessageButtonTypes.YesNo) == true);
            
        }
    }
}
