using System;
using System.Linq;
using SPO.Model;
using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// This is the title page of a family member. Each of the permanent, temporary and actual
    /// addresses either matches one of the declarant's own addresses or is entered by hand.
    /// </summary>
    public class TitleListFamilyViewModel : TitleListViewModel
    {
        private RealtyAddressMatchTypesViewModel RealtyAddressMatchTypesViewModel;

        /// <summary>
        /// Конструктор модели титульного листа - члена семьи
        /// </summary>
        public TitleListFamilyViewModel(string title, bool isOnSelf, bool isChild, Action<bool> goback, Action<bool> goforward)
            : base(title, isOnSelf, isChild, goback, goforward)
        {
        }

        #region Постоянная регистрация
        /// <summary>
        /// Выбор вида совпадения пункта постоянного адреса
        /// </summary>
        private void SelectPermanentMatchPermanentAddressOnSelf(ActualAddressMatchTypes type, bool value)
        {
            // This runs for every bound option, including when a radio button is cleared. A
            // cleared match option (value false) leaves the switch as it is. The next checked
            // option's setter then makes the real change.
            switch (type)
            {
                case ActualAddressMatchTypes.MatchesPermanentReg:
                    if (value)
                        Item.MatchAddressInfoSwitch = ActualAddressMatchTypes.MatchesPermanentReg;
                    break;

                case ActualAddressMatchTypes.MatchesTemporaryReg:
                    if (value)
                        Item.MatchAddressInfoSwitch = ActualAddressMatchTypes.MatchesTemporaryReg;
                    break;

                case ActualAddressMatchTypes.MatchesActualReg:
                    if (value)
                        Item.MatchAddressInfoSwitch = ActualAddressMatchTypes.MatchesActualReg;
                    break;

                // Only the None option reaches this branch. It sets None whether value is true or
                // false, so clearing "None" still leaves the switch at None.
                default:
                    Item.MatchAddressInfoSwitch = ActualAddressMatchTypes.None;
                    break;
            }

            // This step and the ones after it run even when the switch did not change. A cleared
            // option still revalidates and marks the form as modified.
            InitializeActualAddress();
            // The actual address is rebuilt here too, because it can be set to match the permanent
            // address that was just switched. Both addresses are rebuilt before Validate so that
            // validation sees the new state.
            InitializePermanentAddress();
            Validate();
            SetIsModifedTrue();

            // All four options are raised together because they are mutually exclusive views of
            // one switch value. Any change can flip several of them.
            NotifyPropertyChanged("IsCheckedPermanentNone");
            NotifyPropertyChanged("IsCheckedPermanentMatchPermanentAddressOnSelf");


            NotifyPropertyChanged("IsCheckedPermanentMatchTemporaryAddressOnSelf");

            NotifyPropertyChanged("IsCheckedPermanentMatchActualAddressOnSelf");

            NotifyPropertyChanged("IsEnabledPermanentContentAddress");

            // The actual-address error header is refreshed too. Changing the permanent address can
            // change whether the actual address counts as filled.
            NotifyPropertyChanged("IsShowErrorUnfilledHeaderPeramanentAddress");
            NotifyPropertyChanged("IsShowErrorUnfilledHeaderActualAddress");
        }

        /// <summary>
        /// Отметить, что совпадений адреса постоянной регистрации нет.
        /// </summary>
        public bool IsCheckedPermanentNone
        {
            get
            {
                return Item.MatchAddressInfoSwitch == ActualAddressMatchTypes.None;
            }
            set
            {
                SelectPermanentMatchPermanentAddressOnSelf(ActualAddressMatchTypes.None, value);
            }
        }

        /// <summary>
        /// Регистрация по постоянному месту жительства совпадает с адресом регистрации из данных о себе
        /// </summary>
        public bool IsCheckedPermanentMatchPermanentAddressOnSelf
        {
            get
            {
                return Item.MatchAddressInfoSwitch == ActualAddressMatchTypes.MatchesPermanentReg;
            }
            set
            {
                SelectPermanentMatchPermanentAddressOnSelf(ActualAddressMatchTypes.MatchesPermanentReg, value);
            }
        }

        /// <summary>
        /// Регистрация по постоянному месту жительства совпадает с адресом временной регистрации из данных о себе
        /// </summary>
        public bool IsCheckedPermanentMatchTemporaryAddressOnSelf
        {
            get
            {
                return Item.MatchAddressInfoSwitch == ActualAddressMatchTypes.MatchesTemporaryReg;
            }
            set
            {
                SelectPermanentMatchPermanentAddressOnSelf(ActualAddressMatchTypes.MatchesTemporaryReg, value);
            }
        }

        /// <summary>
        /// Регистрация по постоянному месту жительства совпадает с адресом фактического проживания из данных о себе
        /// </summary>
        public bool IsCheckedPermanentMatchActualAddressOnSelf
        {
            get
            {
                return Item.MatchAddressInfoSwitch == ActualAddressMatchTypes.MatchesActualReg;
            }
            set
            {
                SelectPermanentMatchPermanentAddressOnSelf(ActualAddressMatchTypes.MatchesActualReg, value);
            }
        }

        /// <summary>
        /// Признак активности карточки адреса постоянной регистрации - заполнение происходит в случае, если адрес отличается от остальных адресов
        /// </summary>
        public bool IsEnabledPermanentContentAddress
        {
            get
            {
                // The card can be edited only when no match is chosen. Any match takes the address
                // from the declarant's own data instead.
                return Item.MatchAddressInfoSwitch == ActualAddressMatchTypes.None;
            }
        }
        #endregion

        #region Временная регистрация
        /// <summary>
        /// Выбор вида совпадения пункта временного адреса
        /// </summary>
        private void SelectTemporaryMatchPermanentAddressOnSelf(ActualAddressMatchTypes type, bool value)
        {
            // This has the same switch rules as the permanent-address selection. The difference is
            // that the option flags are raised before the addresses are rebuilt and validated.
            switch (type)
            {

                case ActualAddressMatchTypes.MatchesPermanentReg:
                    if (value)
                        Item.MatchTemporaryAddressSwitch = ActualAddressMatchTypes.MatchesPermanentReg;
                    break;

                case ActualAddressMatchTypes.MatchesTemporaryReg:
                    if (value)
                        Item.MatchTemporaryAddressSwitch = ActualAddressMatchTypes.MatchesTemporaryReg;
                    break;

                case ActualAddressMatchTypes.MatchesActualReg:
                    if (value)
                        Item.MatchTemporaryAddressSwitch = ActualAddressMatchTypes.MatchesActualReg;
                    break;

                default:
                    Item.MatchTemporaryAddressSwitch = ActualAddressMatchTypes.None;
                    break;
            }

            NotifyPropertyChanged("IsCheckedTemporaryNone");
            NotifyPropertyChanged("IsCheckedTemporaryMatchPermanentAddressOnSelf");


            NotifyPropertyChanged("IsCheckedTemporaryMatchTemporaryAddressOnSelf");

            NotifyPropertyChanged("IsCheckedTemporaryMatchActualAddressOnSelf");

            NotifyPropertyChanged("IsEnabledTemporaryContentAddress");

            // The actual address is rebuilt as well, because it may be set to match the temporary
            // address.
            InitializeActualAddress();
            InitializeTemporaryAddress();
            Validate();
            SetIsModifedTrue();
            NotifyPropertyChanged("IsShowErrorUnfilledHeaderTemporaryAddress");
            NotifyPropertyChanged("IsShowErrorUnfilledHeaderActualAddress");
        }

        /// <summary>
        /// Отметить, что совпадений адреса временной регистрации нет.
        /// </summary>
        public bool IsCheckedTemporaryNone
        {
            get
            {
                return Item.MatchTemporaryAddressSwitch == ActualAddressMatchTypes.None;
            }
            set
            {
                SelectTemporaryMatchPermanentAddressOnSelf(ActualAddressMatchTypes.None, value);
            }
        }

        /// <summary>
        /// Регистрация по временному месту жительства совпадает с адресом регистрации из данных о себе
        /// </summary>
        public bool IsCheckedTemporaryMatchPermanentAddressOnSelf
        {
            get
            {
                return Item.MatchTemporaryAddressSwitch == ActualAddressMatchTypes.MatchesPermanentReg;
            }
            set
            {
                SelectTemporaryMatchPermanentAddressOnSelf(ActualAddressMatchTypes.MatchesPermanentReg, value);
            }
        }

        /// <summary>
        /// Регистрация по временному месту жительства совпадает с адресом временной регистрации из данных о себе
        /// </summary>
        public bool IsCheckedTemporaryMatchTemporaryAddressOnSelf
        {
            get
            {
                return Item.MatchTemporaryAddressSwitch == ActualAddressMatchTypes.MatchesTemporaryReg;
            }
            set
            {
                SelectTemporaryMatchPermanentAddressOnSelf(ActualAddressMatchTypes.MatchesTemporaryReg, value);
            }
        }

        /// <summary>
        /// Регистрация по временному месту жительства совпадает с адресом фактического проживания из данных о себе
        /// </summary>
        public bool IsCheckedTemporaryMatchActualAddressOnSelf
        {
            get
            {
                return Item.MatchTemporaryAddressSwitch == ActualAddressMatchTypes.MatchesActualReg;
            }
            set
            {
                SelectTemporaryMatchPermanentAddressOnSelf(ActualAddressMatchTypes.MatchesActualReg, value);
            }
        }

        public bool IsEnabledTemporaryContentAddress
        {
            get
            {
                // The temporary-address card is editable only when no match is chosen.
                return Item.MatchTemporaryAddressSwitch == ActualAddressMatchTypes.None;
            }
        }
        #endregion

        #region Фактическое проживание
        /// <summary>
        /// Выбор типа совпадения пункта фактического проживания
        /// </summary>
        private void SelectActualMatchPermanentAddressOnSelf(ActualAddressMatchTypes type, bool value)
        {
            // This has the same switch rules as the permanent-address selection. It writes
            // MatchActualAddressSwitch and rebuilds only the actual address.
            switch (type)
            {

                case ActualAddressMatchTypes.MatchesPermanentReg:
                    if (value)
                        Item.MatchActualAddressSwitch = ActualAddressMatchTypes.MatchesPermanentReg;
                    break;

                case ActualAddressMatchTypes.MatchesTemporaryReg:
                    if (value)
                        Item.MatchActualAddressSwitch = ActualAddressMatchTypes.MatchesTemporaryReg;
                    break;

                case ActualAddressMatchTypes.MatchesActualReg:
                    if (value)
                        Item.MatchActualAddressSwitch = ActualAddressMatchTypes.MatchesActualReg;
                    break;

                default:
                    Item.MatchActualAddressSwitch = ActualAddressMatchTypes.None;
                    break;
            }

            // The option flags are raised first. The address is then rebuilt and validated, and
            // only after that is the error header refreshed.
            NotifyActualAddressImpl();
            InitializeActualAddress();
            Validate();
            SetIsModifedTrue();
            NotifyPropertyChanged("IsShowErrorUnfilledHeaderActualAddress");
        }

        /// <summary>
        /// Уведомить об изменении полей фактического проживания
        /// </summary>
        private void NotifyActualAddressImpl()
        {
            NotifyPropertyChanged("IsCheckedActualNone");
            NotifyPropertyChanged("IsCheckedActualMatchPermanentAddressOnSelf");


            NotifyPropertyChanged("IsCheckedActualMatchTemporaryAddressOnSelf");

            NotifyPropertyChanged("IsCheckedActualMatchActualAddressOnSelf");
            
            NotifyPropertyChanged("IsEnabledActualContentAddress");
        }

        /// <summary>
        /// Отметить, что данные о фактическом проживании не доступны в текущей обстановке заполнения.
        /// </summary>
        public bool IsCheckedActualNone
        {
            get
            {
                // InaccessibleFilling also shows as "no match". Setting this property writes None,
                // so a stored InaccessibleFilling is replaced once the user touches the option.
                return Item.MatchActualAddressSwitch == ActualAddressMatchTypes.None || Item.MatchActualAddressSwitch == ActualAddressMatchTypes.InaccessibleFilling;
            }
            set
            {
                SelectActualMatchPermanentAddressOnSelf(ActualAddressMatchTypes.None, value);
            }
        }

        /// <summary>
        /// Фактическое проживание совпадает с адресом регистрации из данных о себе
        /// </summary>
        public bool IsCheckedActualMatchPermanentAddressOnSelf
        {
            get
            {
                return Item.MatchActualAddressSwitch == ActualAddressMatchTypes.MatchesPermanentReg;
            }
            set
            {
                SelectActualMatchPermanentAddressOnSelf(ActualAddressMatchTypes.MatchesPermanentReg, value);
            }
        }

        /// <summary>
        /// Фактическое проживание совпадает с адресом временной регистрации из данных о себе
        /// </summary>
        public bool IsCheckedActualMatchTemporaryAddressOnSelf
        {
            get
            {
                return Item.MatchActualAddressSwitch == ActualAddressMatchTypes.MatchesTemporaryReg;
            }
            set
            {
                SelectActualMatchPermanentAddressOnSelf(ActualAddressMatchTypes.MatchesTemporaryReg, value);
            }
        }

        /// <summary>
        /// Фактическое проживание совпадает с адресом фактического проживания из данных о себе
        /// </summary>
        public bool IsCheckedActualMatchActualAddressOnSelf
        {
            get
            {
                return Item.MatchActualAddressSwitch == ActualAddressMatchTypes.MatchesActualReg;
            }
            set
            {
                SelectActualMatchPermanentAddressOnSelf(ActualAddressMatchTypes.MatchesActualReg, value);
            }
        }

        public bool IsEnabledActualContentAddress
        {
            get
            {
                // The actual-address card is editable in every state except the three "matches"
                // values. A new switch value that is not listed here disables the card.
                return (Item.MatchActualAddressSwitch == ActualAddressMatchTypes.None
                        || Item.MatchActualAddressSwitch == ActualAddressMatchTypes.InaccessibleFilling
                        || Item.MatchActualAddressSwitch == ActualAddressMatchTypes.FilledOut
                        || Item.MatchActualAddressSwitch == ActualAddressMatchTypes.NotFilledOut);
            }
        }
        #endregion

        /// <summary>
        /// Подготовить отображение полей фактического проживания
        /// </summary>
        protected override void NotifyPropertyActualAddress()
        {
            NotifyActualAddressImpl();
        }

        #region Сопутствующие признаки
        /// <summary>
        /// Заголовок совпадения адреса
        /// </summary>
        public string HeaderNone
        {
            get
            {
                return "Совпадение адреса";
            }
        }

        /// <summary>
        /// Заголовок отметки об отсутствии совпадений
        /// </summary>
        public string HeaderIsCheckedNone
        {
            get
            {
                return "Совпадения адресов нет";
            }
        }

        /// <summary>
        /// Заголовок отметки о совпадении с постоянной регистрацией
        /// </summary>
        public string HeaderIsCheckedMatchesPermanentReg
        {
            get
            {
                // The line break makes the option label display on two lines.
                return "Постоянная\nрегистрация";
            }
        }

        /// <summary>
        /// Заголовок отметки о совпадении с временной регистрацией
        /// </summary>
        public string HeaderIsCheckedMatchesTemporaryReg
        {
            get
            {
                return "Временная\nрегистрация";
            }
        }

        /// <summary>
        /// Заголовок отметки о совпадении с фактическим проживанием
        /// </summary>
        public string HeaderIsCheckedMatchesActualReg
        {
            get
            {
                return "Фактическое\nпроживание";
            }
        }

        /// <summary>
        /// Заголовок совпадения из данных о себе
        /// </summary>
        public string HeaderMatchesSelf
        {
            get
            {
                return "Совпадения адреса из данных о себе";
            }
        }

        /// <summary>
        /// Доступность поля выбора совпадения пункта постоянного адреса с постоянным адресом из карточки "О себе"
        /// </summary>
        public bool IsEnabledMatchPermanentAddressOnSelf
        {
            get
            {
                // The model is queried on every read, and nothing in this class raises a change
                // for these properties. The enabled state therefore updates only when the binding
                // reads it again.
                return Globals.ModelInstance.GetAvailableActualAddressSwitch().Any(p => p == ActualAddressMatchTypes.MatchesPermanentReg);
            }
        }

        /// <summary>
        /// Доступность поля выбора совпадения пункта временного адреса с временным адресом из карточки "О себе"
        /// </summary>
        public bool IsEnabledMatchTemporaryAddressOnSelf
        {
            get
            {
                return Globals.ModelInstance.GetAvailableActualAddressSwitch().Any(p => p == ActualAddressMatchTypes.MatchesTemporaryReg);
            }
        }

        /// <summary>
        /// Доступность поля выбора совпадения пункта фактического адреса с фактическим адресом из карточки "О себе"
        /// </summary>
        public bool IsEnabledMatchActualAddressOnSelf
        {
            get
            {
                return Globals.ModelInstance.GetAvailableActualAddressSwitch().Any(p => p == ActualAddressMatchTypes.MatchesActualReg);
            }
        }
        #endregion
    }
}
