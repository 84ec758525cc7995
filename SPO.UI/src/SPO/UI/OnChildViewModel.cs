/*
 * Builds the sheet for a child's declaration. To the sections inherited from
 * ViewModelBaseSheetPart it adds a family title list page for the child and a file-selection
 * header on the self title list. The constructor wires the child page's back and forward
 * callbacks, its OnOpenFLK and report-date events, and validates it once. Navigation reaches the
 * child page by setting IsSelectedTitleListOnChild, whose setter runs the open logic. Validation,
 * the modified flag and the part list all include the child page next to the inherited parts.
 */
using System;
using System.Collections.Generic;
using SPO.ControlLibraryGreen;
using System.Windows;
using System.Windows.Input;

namespace SPO.UI
{
    public class OnChildViewModel : ViewModelBaseSheetPart
    {
        /// <summary>
        /// Child title list page; the spouse sheet builds the same type with false instead of true
        /// as the third argument.
        /// </summary>
        private TitleListFamilyViewModel titleListViewModelOnChild;
        private CommonHeaderSelectOnSelfViewModel commonHeaderSelectOnSelfViewModel;
        private bool isSelectedTitleListOnChild;
        private RelayCommand openTitleListOnChildCommand;

        public OnChildViewModel(string title)
            : base(title)
        {
            openTitleListOnChildCommand = new RelayCommand(OnOpenTitleListOnChildCommand);

            titleListViewModelOnChild = new TitleListFamilyViewModel(HeaderTitleListOnFamily, false, true, OnGoBackWithTitleListOnChild, OnGoForwardWithTitleListOnChild);
            titleListViewModelOnChild.OnOpenFLK += ShowIntermediateResult;
            titleListViewModelOnChild.OnChangedReportDate += TitleListViewModelOnChildOnChangedReportDate;
            titleListViewModelOnChild.Validate();

            commonHeaderSelectOnSelfViewModel = new CommonHeaderSelectOnSelfViewModel();
            commonHeaderSelectOnSelfViewModel.OnSelectedFile += OnSelectFileOnSelf;
            ChangeHeaderTitleListOnSelf();
            IsSelectedTitleList = true;
        }

        /// <summary>
        /// Adds the child page to the base title-list validation; the null check covers any call
        /// made before the constructor assigns the field.
        /// </summary>
        protected override void CallValidateTitleList()
        {
            base.CallValidateTitleList();

            if (titleListViewModelOnChild != null)
            {
                titleListViewModelOnChild.Validate();
            }
        }

        /// <summary>
        /// Revalidates all parts, not only the child page, when its report date changes.
        /// </summary>
        private void TitleListViewModelOnChildOnChangedReportDate(object sender, EventArgs e)
        {
            CallValidateAllPart();
        }

        /// <summary>
        /// True if the inherited state or the child page is modified; the setter writes the same
        /// value to both.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                return base.IsModifed || (titleListViewModelOnChild != null && titleListViewModelOnChild.IsModifed);
            }
            set
            {
                base.IsModifed = value;

                if (titleListViewModelOnChild != null)
                {
                    titleListViewModelOnChild.IsModifed = value;
                }
            }
        }

        private void ChangeHeaderTitleListOnSelf()
        {
            TitleListViewModelOnSelf.Title = HeaderTitleListOnSelf;
            TitleListViewModelOnSelf.HeaderContent = commonHeaderSelectOnSelfViewModel;
        }

        /// <summary>
        /// The header and the validation come after CreateTitleListViewModel, so they act on
        /// whatever title list that call leaves in place.
        /// </summary>
        private void OnSelectFileOnSelf(object sender, SelectedFileEventArg e)
        {
            Globals.MainViewModel.LoadOnSelfDataFromSelectFile(e.PathFile);

            CreateTitleListViewModel();

            ChangeHeaderTitleListOnSelf();
            CallValidateTitleList();

        }

        private void OnGoForwardWithTitleListOnChild(bool value)
        {
            IsSelectedPart1_IncomeInfo = true;
        }

        private void OnGoBackWithTitleListOnChild(bool value)
        {
            IsExpandedTitleList = true;
            IsSelectedTitleList = true;
        }

        /// <summary>
        /// Back from Part 1 and forward from the self title list both land on the child page, which
        /// sits between them in navigation.
        /// </summary>
        protected override void OnGoBackWithPart1Section(bool obj)
        {
            IsExpandedTitleList = true;
            IsSelectedTitleListOnChild = true;
        }

        protected override void OnGoForwardWithTitleListOnSelf(bool isEmptyRequildField)
        {
            IsExpandedTitleList = true;
            IsSelectedTitleListOnChild = true;
        }

        /// <summary>
        /// Sets the field and content before the property, so the setter's call into the open logic
        /// finds the child page already shown and only refreshes it.
        /// </summary>
        protected override void SetActiveView()
        {
            isSelectedTitleListOnChild = true;
            SetViewModelTitleListOnChild();

            IsSelectedTitleListOnChild = true;
        }

        public bool IsSelectedTitleListOnChild
        {
            get { return isSelectedTitleListOnChild; }
            // Every assignment runs the open logic, false included; if the child page is already
            // the content, that logic sets the field back to true.
            set
            {
                isSelectedTitleListOnChild = value;
                NotifyPropertyChanged("IsSelectedTitleListOnChild");
                OnOpenTitleListOnChildCommand();
            }
        }

        private void SetViewModelTitleListOnChild()
        {
            Content = titleListViewModelOnChild;
            Globals.MainViewModel.Title = titleListViewModelOnChild.Title;
        }

        public ICommand OpenTitleListOnChildCommand
        {
            get { return openTitleListOnChildCommand; }
        }

        /// <summary>
        /// With the child page already shown, it only refreshes the selection and the title. When
        /// isError() returns true, it clears other selections, shows the child page and sets the
        /// property. That setter calls back here and returns at the first check, because Content
        /// now matches. Otherwise SetLastContent restores earlier content.
        /// </summary>
        private void OnOpenTitleListOnChildCommand()
        {
            if (Content == titleListViewModelOnChild)
            {
                isSelectedTitleListOnChild = true;
                SetViewModelTitleListOnChild();

                return;
            }

            if (isError())
            {
                DeselectAllItems();
                IsExpandedTitleList = true;
                SetViewModelTitleListOnChild();
                IsSelectedTitleListOnChild = true;
                return;
            }
            SetLastContent();
        }


        public override List<ViewModelBase> GetListAllPart()
        {
            return new List<ViewModelBase>
            {
                TitleListViewModelOnSelf,
                titleListViewModelOnChild,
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
        /// Clears the flag without the setter, so the open logic is not run.
        /// </summary>
        protected override void DeselectFamilyTitle()
        {
            isSelectedTitleListOnChild = false;
            NotifyPropertyChanged("IsSelectedTitleListOnChild");
        }
        protected override bool CheckIsErrorFamily()
        {
            return titleListViewModelOnChild.isErrorInView();
        }

    }

}
