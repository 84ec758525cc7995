/*
 * Builds the sheet for a spouse's declaration. It adds a family title list page for the spouse and
 * a file-selection header on the self title list to the inherited sections. The spouse page's back
 * and forward callbacks, OnOpenFLK and report-date events are wired in the constructor, and the
 * page is validated once. Navigation reaches the spouse page by setting
 * IsSelectedTitleListOnSponse, whose setter runs OnOpenTitleListOnSponseCommand. Validation, the
 * modified flag and the part list include the page with the inherited parts.
 */
using System;
using System.Collections.Generic;
using SPO.ControlLibraryGreen;
using System.Windows;
using System.Windows.Input;

namespace SPO.UI
{
    public class OnSponseViewModel : ViewModelBaseSheetPart
    {
        /// <summary>
        /// Spouse title list page; the child sheet builds the same type with true as the third
        /// argument, here false.
        /// </summary>
        private TitleListFamilyViewModel titleListViewModelOnSponse;
        private CommonHeaderSelectOnSelfViewModel commonHeaderSelectOnSelfViewModel;
        private bool isSelectedTitleListOnSponse;
        private RelayCommand openTitleListOnSponseCommand;

        public OnSponseViewModel(string title)
            : base(title)
        {
            openTitleListOnSponseCommand = new RelayCommand(OnOpenTitleListOnSponseCommand);

            titleListViewModelOnSponse = new TitleListFamilyViewModel(HeaderTitleListOnFamily, false, false, OnGoBackWithTitleListOnSponse, OnGoForwardWithTitleListOnSponse);
            titleListViewModelOnSponse.OnOpenFLK += ShowIntermediateResult;
            titleListViewModelOnSponse.OnChangedReportDate += TitleListViewModelOnSponseOnChangedReportDate;
            titleListViewModelOnSponse.Validate();

            commonHeaderSelectOnSelfViewModel = new CommonHeaderSelectOnSelfViewModel();
            commonHeaderSelectOnSelfViewModel.OnSelectedFile += OnSelectFileOnSelf;
            ChangeHeaderTitleListOnSelf();
            IsSelectedTitleList = true;
        }

        /// <summary>
        /// Extends the base title-list validation to the spouse page, skipping it while the field
        /// is still unassigned.
        /// </summary>
        protected override void CallValidateTitleList()
        {
            base.CallValidateTitleList();

            if (titleListViewModelOnSponse != null)
            {
                titleListViewModelOnSponse.Validate();
            }
        }

        /// <summary>
        /// A report date change on the spouse page revalidates every part.
        /// </summary>
        private void TitleListViewModelOnSponseOnChangedReportDate(object sender, EventArgs e)
        {
            CallValidateAllPart();
        }

        /// <summary>
        /// Reads as modified when either the inherited state or the spouse page is; writes go to
        /// both.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                return base.IsModifed || (titleListViewModelOnSponse != null && titleListViewModelOnSponse.IsModifed);
            }
            set
            {
                base.IsModifed = value;

                if (titleListViewModelOnSponse != null)
                {
                    titleListViewModelOnSponse.IsModifed = value;
                }
            }
        }

        private void ChangeHeaderTitleListOnSelf()
        {
            TitleListViewModelOnSelf.Title = HeaderTitleListOnSelf;
            TitleListViewModelOnSelf.HeaderContent = commonHeaderSelectOnSelfViewModel;
        }

        /// <summary>
        /// The order is load, rebuild, reattach the header, revalidate, so the header and the
        /// validation act on whatever title list CreateTitleListViewModel leaves.
        /// </summary>
        private void OnSelectFileOnSelf(object sender, SelectedFileEventArg e)
        {
            Globals.MainViewModel.LoadOnSelfDataFromSelectFile(e.PathFile);

            CreateTitleListViewModel();

            ChangeHeaderTitleListOnSelf();
            CallValidateTitleList();

        }

        /// <summary>
        /// The navigation chain runs self title list, spouse page, Part 1; these four handlers each
        /// move one step along it.
        /// </summary>
        private void OnGoForwardWithTitleListOnSponse(bool value)
        {
            IsSelectedPart1_IncomeInfo = true;
        }

        private void OnGoBackWithTitleListOnSponse(bool value)
        {
            IsExpandedTitleList = true;
            IsSelectedTitleList = true;
        }

        protected override void OnGoBackWithPart1Section(bool obj)
        {
            IsExpandedTitleList = true;
            IsSelectedTitleListOnSponse = true;
        }

        protected override void OnGoForwardWithTitleListOnSelf(bool isEmptyRequildField)
        {
            IsExpandedTitleList = true;
            IsSelectedTitleListOnSponse = true;
        }

        /// <summary>
        /// The field and content are set first; the property assignment then calls the open logic,
        /// which sees the spouse page as content and only refreshes it.
        /// </summary>
        protected override void SetActiveView()
        {
            isSelectedTitleListOnSponse = true;
            SetViewModelTitleListOnSponse();

            IsSelectedTitleListOnSponse = true;
        }

        public bool IsSelectedTitleListOnSponse
        {
            get { return isSelectedTitleListOnSponse; }
            // Any assignment, even false, runs the open logic, which resets the field to true
            // whenever the spouse page is already the content.
            set
            {
                isSelectedTitleListOnSponse = value;
                NotifyPropertyChanged("IsSelectedTitleListOnSponse");
                OnOpenTitleListOnSponseCommand();
            }
        }

        private void SetViewModelTitleListOnSponse()
        {
            Content = titleListViewModelOnSponse;
            Globals.MainViewModel.Title = titleListViewModelOnSponse.Title;
        }

        public ICommand OpenTitleListOnSponseCommand
        {
            get { return openTitleListOnSponseCommand; }
        }

        /// <summary>
        /// Shows the page if it is already the content. When the current section may be left (isError
        /// is true), the spouse page opens; otherwise the last content is restored.
        /// </summary>
        private void OnOpenTitleListOnSponseCommand()
        {
            if (Content == titleListViewModelOnSponse)
            {
                isSelectedTitleListOnSponse = true;
                SetViewModelTitleListOnSponse();

                return;
            }

            // On this branch the field is set before IsExpandedTitleList and the content change.
            // The closing setter call re-enters this method and returns at the first check,
            // because Content is now the spouse page.
            if (isError())
            {
                DeselectAllItems();
                isSelectedTitleListOnSponse = true;
                IsExpandedTitleList = true;
                SetViewModelTitleListOnSponse();
                IsSelectedTitleListOnSponse = true;
                return;
            }
            SetLastContent();
        }


        /// <summary>
        /// Spouse page placed between the self title list and Part 1, in navigation order.
        /// </summary>
        public override List<ViewModelBase> GetListAllPart()
        {
            return new List<ViewModelBase>
            {
                TitleListViewModelOnSelf,
                titleListViewModelOnSponse,
                Part1_IncomeInfoViewModel,
                Part2_ExpensesInfoViewModel,
                Part3_1_RealEstateInfoViewModel,
                Part3_2_VehiclesInfoViewModel,
                Part4_IBAOCInfoViewModel,
                Part5_1_SecuritiesInfoViewModel,
                Part5_2_SecuritiesInfoViewModel,
                Part6_1_IATPOInfoViewModel,
                Part6_2_IATPOInfoViewModel
            };
        }

        /// <summary>
        /// Clears the selection flag and notifies, bypassing the setter so the open logic does not
        /// run.
        /// </summary>
        protected override void DeselectFamilyTitle()
        {
            isSelectedTitleListOnSponse = false;
            NotifyPropertyChanged("IsSelectedTitleListOnSponse");
        }

        /// <summary>
        /// The family error state comes from the spouse page alone.
        /// </summary>
        protected override bool CheckIsErrorFamily()
        {
            return titleListViewModelOnSponse.isErrorInView();
        }
    }
}
