using System;
using System.Windows.Controls;
using SPO.DataClass;

namespace SPO.UI {
    /// <summary>
    /// Представляет объект ObligationCreditorData для пользовательского интерфейса
    /// </summary>
    public class ObligationCreditorViewModel : ViewModelBaseGeneric<ObligationCreditor> {

        /// <summary>
        /// Создает экземпляр класса
        /// </summary>
        /// <param name="obligationCreditor">кредитор (должник)</param>
        public ObligationCreditorViewModel(ObligationCreditor obligationCreditor)
            : base(obligationCreditor) {

            if (obligationCreditor == null) {
                throw new ArgumentNullException("ObligationCreditorViewModel.ObligationCreditor not to be null");
            }
        }

        /// <summary>
        /// Проверить на ошибки
        /// </summary>
        public override void InitializeCheckErrors() {
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();
            Item.DataVSViewProps.Add("Name@Name");
            Item.DataVSViewProps.Add("Company@Company");
        }

        /// <summary>
        /// Конвертировать текст в логическое представлениее
        /// </summary>
        /// <param name="name">текст для конвертирования</param>
        /// <returns></returns>
        private bool ConvertNameToBool(string name) {

            // The stored text compares equal to the debtor text, ignoring case, only for false.
            // Every other value, including null or empty, reads as true.
            if (!string.IsNullOrEmpty(name) && name.ToLower() == TextVariant2Name.ToLower()) {
                return false;
            }

            // An unset Name therefore shows as "Кредитор" without any text being stored.
            return true;
        }

        /// <summary>
        /// Конвертировать логическое представление в текст
        /// </summary>
        /// <param name="value">логическое значение</param>
        /// <returns></returns>
        private string ConvertBoolToName(bool value) {

            if (value == false) {
                return TextVariant2Name;
            }

            return TextVariant1Name;
        }

        #region Name

        /// <summary>
        /// Кредитор (должник)
        /// </summary>
        public bool Name {

            get {
                return ConvertNameToBool(Item.Name);
            }
            set {
                // Selecting a value while the item text is empty always stores the text, even
                // though the converted value may already be true.
                if (string.IsNullOrEmpty(Item.Name) || ConvertNameToBool(Item.Name) != value) {
                    Item.Name = ConvertBoolToName(value);
                    NotifyPropertyChanged("Name");
                    Validate();
                    IsModifed = true;
                }
            }
        }


        /// <summary>
        /// Необходимо выделить, что поле является обязательным для заполнения
        /// </summary>
        public bool IsShowErrorUnfilledName {
            get {
                return Item.Name_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// Переменная для хранения описаний ошибок
        /// </summary>
        public string ErrorMessageName {
            get {
                return Item.Name_errorMessage;
            }
        }

        /// <summary>
        /// Заголовок поля "Кредитор (должник)"
        /// </summary>
        public string HeaderName {
            get {
                return "Кредитор (должник)";
            }
        }

        /// <summary>
        /// Текст варианта 1
        /// </summary>
        public string TextVariant1Name {
            get {
                return "Кредитор";
            }
        }

        /// <summary>
        /// Текст варианта 2
        /// </summary>
        public string TextVariant2Name {
            get {
                return "Должник";
            }
        }

        #endregion Name

        #region Company

        /// <summary>
        /// ФИО или наименование юр. лица
        /// </summary>
        public string Company {

            get {
                return Item.Company ?? string.Empty;
            }
            set {

                if (Item.Company != value) {
                    Item.Company = value;
                    NotifyPropertyChanged("Company");
                    Validate();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Необходимо выделить, что поле является обязательным для заполнения
        /// </summary>
        public bool IsShowErrorUnfilledCompany {
            get {
                return Item.Company_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// Переменная для хранения описаний ошибок
        /// </summary>
        public string ErrorMessageCompany {
            get {
                return Item.Company_errorMessage;
            }
        }

        /// <summary>
        /// Заголовок ФИО или наименование юр. лица
        /// </summary>
        public string HeaderCompany {
            get {
                return "ФИО или наименование юр. лица";
            }
        }

        #endregion Company

    }
}
