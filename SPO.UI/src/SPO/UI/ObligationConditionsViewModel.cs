using System;
using SPO.DataClass;

namespace SPO.UI {
    /// <summary>
    /// Представляет объект ObligationConditionsData для пользовательского интерфейса
    /// </summary>
    public class ObligationConditionsViewModel : ViewModelBaseGeneric<ObligationConditions> {

        /// <summary>
        /// Создает экземпляр класса
        /// </summary>
        /// <param name="obligationConditions">условия обязательства</param>
        public ObligationConditionsViewModel(ObligationConditions obligationConditions)
            : base(obligationConditions) {

            if (obligationConditions == null) {
                throw new ArgumentNullException("ObligationConditionsViewModel.obligationConditions not to be null");
            }
        }

        /// <summary>
        /// Проверит ошибки
        /// </summary>
        public override void InitializeCheckErrors() {
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();
            Item.DataVSViewProps.Add("AnnualRate@AnnualRate");
            Item.DataVSViewProps.Add("Pawn@Pawn");
            Item.DataVSViewProps.Add("Guarantees@Guarantees");
        }

        #region AnnualRate

        /// <summary>
        /// годовая % ставка
        /// </summary>
        public string AnnualRate {
            get {
                return Item.AnnualRate ?? string.Empty;
            }
            set {
                if (Item.AnnualRate != value) {
                    Item.AnnualRate = value;
                    NotifyPropertyChanged("AnnualRate");
                    Validate();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Необходимо выделить, что поле является обязательным для заполнения
        /// </summary>
        public bool IsShowErrorUnfilledAnnualRate {
            get {
                return Item.AnnualRate_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// Переменная для хранения описаний ошибок
        /// </summary>
        public string ErrorMessageAnnualRate {
            get {
                return Item.AnnualRate_errorMessage;
            }
        }

        /// <summary>
        /// Заголовок годовая % ставка
        /// </summary>
        public string HeaderAnnualRate {
            get {
                return "Годовая % ставка";
            }
        }
        #endregion

        #region Pawn

        /// <summary>
        /// Залог
        /// </summary>
        public string Pawn {
            get {
                return Item.Pawn ?? string.Empty;
            }
            set {
                if (Item.Pawn != value) {
                    Item.Pawn = value;
                    NotifyPropertyChanged("Pawn");
                    Validate();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Необходимо выделить, что поле является обязательным для заполнения
        /// </summary>
        public bool IsShowErrorUnfilledPawn {
            get {
                return Item.Pawn_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// Переменная для хранения описаний ошибок
        /// </summary>
        public string ErrorMessagePawn {
            get {
                return Item.Pawn_errorMessage;
            }
        }

        /// <summary>
        /// Заголовок Залог
        /// </summary>
        public string HeaderPawn {
            get {
                return "Залог";
            }
        }
        #endregion

        #region Guarantees

        /// <summary>
        /// Гарантии и поручительства
        /// </summary>
        public string Guarantees {
            get {
                return Item.Guarantees ?? string.Empty;
            }
            set {
                if (Item.Guarantees != value) {
                    Item.Guarantees = value;
                    NotifyPropertyChanged("Guarantees");
                    Validate();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Необходимо выделить, что поле является обязательным для заполнения
        /// </summary>
        public bool IsShowErrorUnfilledGuarantees {
            get {
                return Item.Guarantees_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// Переменная для хранения описаний ошибок
        /// </summary>
        public string ErrorMessageGuarantees {
            get {
                return Item.Guarantees_errorMessage;
            }
        }

        /// <summary>
        /// Заголовок Гарантии и поручительства
        /// </summary>

        public string HeaderGuarantees {
            get {
                return "Гарантии и поручительства";
            }
        }
        #endregion

        #region Сoborrowers

        /// <summary>
        /// Созаёмщики, (если есть) указать ФИО (физ.лица) или
        /// наименование юр.лица, адрес эл.почты, номер телефона (юр.лица)
        /// </summary>

        public string Сoborrowers {
            // The property name begins with a Cyrillic letter, so bindings must use that exact
            // name and not its Latin look-alike.
            get {
                return Item.Сoborrowers ?? string.Empty;
            }
            set {
                if (Item.Сoborrowers != value) {
                    Item.Сoborrowers = value;
                    NotifyPropertyChanged("Сoborrowers");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок Созаёмщики
        /// </summary>
        public string HeaderСoborrowers {
            get {
                return "Созаёмщики";
            }
        }
        #endregion

        #region OtherConditions

        /// <summary>
        /// Иные условия обязательства
        /// </summary>

        public string OtherConditions {
            get {
                return Item.OtherConditions ?? string.Empty;
            }
            set {
                if (Item.OtherConditions != value) {
                    Item.OtherConditions = value;
                    NotifyPropertyChanged("OtherConditions");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок Иные условия обязательства
        /// </summary>
        public string HeaderOtherConditions {
            get {
                return "Иные условия обязательства";
            }
        }
        #endregion
    }
}
