/*
 * Base for one section of a multi-step form bound to a data item of type TData. The constructor
 * builds the item through the abstract CreateFactoryDataItem and wires the navigation, expand-all
 * and FLK commands. The back and forward commands pass IsRequiredFieldEmpty to caller-supplied
 * callbacks, which decide what happens next. Refresh validates the item by its attributes and then
 * refreshes through the base. isErrorInView checks the concrete view model type, walks the
 * matching data's sub-objects or rows, and reports whether any of them carries a FATAL error.
 */
using System;
using SPO.DataClass;
using System.Windows.Input;
using SPO.Validation;

namespace SPO.UI
{
    public abstract class ViewModelBasePart<TData> : ViewModelBase
        where TData : BaseData
    {
        /// <summary>
        /// Navigation callbacks, set in the constructor or through the GoBack/GoForward setters.
        /// They are invoked without a null check, so each must be set before its command runs.
        /// </summary>
        Action<bool> goBack = null;
        Action<bool> goForward = null;

        object headerContent = null;


        SPO.ControlLibraryGreen.RelayCommand expandAllCommand;

        SPO.ControlLibraryGreen.RelayCommand goForwardCommand;
        SPO.ControlLibraryGreen.RelayCommand goBackCommand;

        bool isShowGoBack;

        /// <summary>
        /// Called from the base constructor before the derived constructor body runs, so an
        /// override must not depend on state that body sets.
        /// </summary>
        public abstract TData CreateFactoryDataItem();

        public ViewModelBasePart(string title, Action<Boolean> goback, Action<Boolean> goforward)
            : base()
        {
            this.Title = title;
            goBack = goback;
            goForward = goforward;
            goForwardCommand = new SPO.ControlLibraryGreen.RelayCommand(OnGoForwardCommand);
            goBackCommand = new SPO.ControlLibraryGreen.RelayCommand(OnGoBackCommand);
            expandAllCommand = new SPO.ControlLibraryGreen.RelayCommand(OnExpandAllCommand);
            // Back navigation is shown by default; setting IsShowGoBack to false hides it.
            IsShowGoBack = true;
            this.Item = CreateFactoryDataItem();
            openFLKCommand = new SPO.ControlLibraryGreen.RelayCommand(onOpenFLK);
        }

        public TData Item { get; protected set; }

        /// <summary>
        /// Does nothing when Item is null; otherwise runs ModelValidator's attribute-based
        /// validation on the item.
        /// </summary>
        public void Validate()
        {
            if (Item != null)
            {
                ModelValidator.Instance.ValidateByAttrs(Item);
            }
        }

        public object HeaderContent
        {
            get { return headerContent; }
            set
            {
                headerContent = value;
                NotifyPropertyChanged("HeaderContent");
            }
        }

        public ICommand ExpandAllCommand
        {
            get
            {
                return expandAllCommand;
            }
        }

        private void OnExpandAllCommand()
        {
            ExpandAll();
        }

        /// <summary>
        /// Empty by default, so ExpandAllCommand does nothing unless a section overrides this
        /// method.
        /// </summary>
        protected virtual void ExpandAll()
        {

        }

        public ICommand GoForwardCommand
        {
            get
            {
                return this.goForwardCommand;
            }
        }

        private void OnGoForwardCommand()
        {
            // The flag tells the callback whether a required field is empty, and the callback
            // decides whether to move on.
            goForward(IsRequiredFieldEmpty);
        }



        public ICommand GoBackCommand
        {
            get
            {
                return this.goBackCommand;
            }
        }

        private void OnGoBackCommand()
        {
            goBack(IsRequiredFieldEmpty);
        }

        public Action<Boolean> GoBack
        {
            get { return goBack; }
            set { goBack = value; }
        }


        public Action<Boolean> GoForward
        {
            get { return goForward; }
            set { goForward = value; }
        }

        public Boolean IsShowGoBack
        {
            get { return this.isShowGoBack; }
            set
            {
                if (this.isShowGoBack != value)
                {
                    this.isShowGoBack = value;
                    this.NotifyPropertyChanged("IsShowGoBack");
                }
            }
        }

        public void Refresh()
        {
            // Validation runs before RefreshCallBase is called with this section.
            Validate();
            this.RefreshCallBase(this);
        }

        /// <summary>
        /// проверка на ошибки в данном разделе
        /// </summary>
        /// <returns></returns>
        public bool isErrorInView()
        {
            // Dispatches on the concrete view model type. Item is cast through object because a
            // generic TData cannot be cast directly to a concrete data class. Each branch returns
            // true at the first FATAL it finds; for example, a FATAL PassportInfo returns before
            // PersonalInfo and PlaceWork are checked.
            if (this is TitleListViewModel)
            {
                if (checkError(((TitleList_Data)(object)(Item)).ActualAddress)) return true;
                if (checkError(((TitleList_Data)(object)(Item)).AddressInfo)) return true;
                if (checkError(((TitleList_Data)(object)(Item)).TemporaryAddress)) return true;
                if (checkError(((TitleList_Data)(object)(Item)).HelpAvailable)) return true;
                if (checkError(((TitleList_Data)(object)(Item)).PassportInfo)) return true;
                if (checkError(((TitleList_Data)(object)(Item)).PersonalInfo)) return true;
                if (checkError(((TitleList_Data)(object)(Item)).PlaceWork)) return true;
            }

            if (this is Part1_IncomeInfoViewModel)
            {
                if (checkError(((Part1_Data)(object)(Item)).Art)) return true;
                if (checkError(((Part1_Data)(object)(Item)).Work)) return true;
                if (checkError(((Part1_Data)(object)(Item)).Science)) return true;
                if (checkError(((Part1_Data)(object)(Item)).Securities)) return true;
                if (checkError(((Part1_Data)(object)(Item)).BankAccount)) return true;
                // Every other income row is checked in turn, and the first FATAL row ends the
                // search.
                foreach (OtherIncomeRowData oneData in ((Part1_Data)(object)(Item)).OtherIncomeData)
                {
                    if (checkError(oneData)) return true;
                }
                // Only the Part1 branch returns false at its end; the other branches fall through
                // to the later type checks and the final false.
                return false;
            }
            if (this is Part2_ExpensesInfoViewModel)
            {
                foreach (IOEItemData oneData in ((Part2_Data)(object)(Item)).Lands)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (IOEItemData oneData in ((Part2_Data)(object)(Item)).OtherEstates)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (IOEItemData oneData in ((Part2_Data)(object)(Item)).Securities)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (IOEItemData oneData in ((Part2_Data)(object)(Item)).Vehicles)
                {
                    if (checkError(oneData)) return true;
                }
            }
            if (this is Part3_1_RealEstateInfoViewModel)
            {
                foreach (RealEstateItemData oneData in ((Part3_1Data)(object)(Item)).Apartments)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (RealEstateItemData oneData in ((Part3_1Data)(object)(Item)).Cottages)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (RealEstateItemData oneData in ((Part3_1Data)(object)(Item)).Garages)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (RealEstateItemData oneData in ((Part3_1Data)(object)(Item)).Lands)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (RealEstateItemData oneData in ((Part3_1Data)(object)(Item)).Other)
                {
                    if (checkError(oneData)) return true;
                }
            }
            if (this is Part3_2_VehiclesInfoViewModel)
            {
                foreach (CarItemData oneData in ((Part3_2Data)(object)(Item)).Agricultural)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (CarItemData oneData in ((Part3_2Data)(object)(Item)).AirTransport)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (CarItemData oneData in ((Part3_2Data)(object)(Item)).Bikes)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (CarItemData oneData in ((Part3_2Data)(object)(Item)).Cars)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (CarItemData oneData in ((Part3_2Data)(object)(Item)).Other)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (CarItemData oneData in ((Part3_2Data)(object)(Item)).Trucks)
                {
                    if (checkError(oneData)) return true;
                }
                foreach (CarItemData oneData in ((Part3_2Data)(object)(Item)).WaterTransport)
                {
                    if (checkError(oneData)) return true;
                }
            }
            if (this is Part4_IBAOCInfoViewModel)
            {
                foreach (BankAccountItemData oneData in ((Part4_Data)(object)(Item)).Accounts)
                {
                    if (checkError(oneData)) return true;
                }
            }
            if (this is Part5_1_SecuritiesInfoViewModel)
            {
                foreach (IS51ItemData oneData in ((Part5_1Data)(object)(Item)).Items)
                {
                    if (checkError(oneData)) return true;
                }
            }
            if (this is Part5_2_SecuritiesInfoViewModel)
            {
                foreach (IS52ItemData oneData in ((Part5_2Data)(object)(Item)).Items)
                {
                    if (checkError(oneData)) return true;
                }
            }
            if (this is Part6_1_IATPOInfoViewModel)
            {
                foreach (IATPO61ItemData oneData in ((Part6_1Data)(object)(Item)).Items)
                {
                    if (checkError(oneData)) return true;
                }
            }
            if (this is Part6_2_IATPOInfoViewModel)
            {
                foreach (IATPO62ItemData oneData in ((Part6_2Data)(object)(Item)).Items)
                {
                    if (checkError(oneData)) return true;
                }
            }

            // Also reached for any view model type not listed above, so such sections never report
            // an error.
            return false;
        }

        /// <summary>
        /// проверяет блокирующие ошибки
        /// </summary>
        /// <param name="partData"></param>
        /// <returns></returns>
        public bool checkError(BaseData partData)
        {
            // Only FATAL counts as blocking; any other errorType gives false. partData is
            // dereferenced without a check, so it must not be null.
            if (partData.errorType == ErrorType.FATAL)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Raised by OpenFLKCommand through onOpenFLK; with no subscribers, the command does
        /// nothing.
        /// </summary>
        public event Action OnOpenFLK;
        /// <summary>
        /// Тригер открытия ФЛК определенного раздела
        /// </summary>
        private void onOpenFLK()
        {
            if (this.OnOpenFLK != null)
            {
                this.OnOpenFLK();
            }
        }

        SPO.ControlLibraryGreen.RelayCommand openFLKCommand;
        public ICommand OpenFLKCommand
        {
            get
            {
                return this.openFLKCommand;
            }
        }
    }
}
