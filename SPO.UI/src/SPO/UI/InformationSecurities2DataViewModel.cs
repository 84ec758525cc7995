/*
 * Backs an edit form for one InformationSecurities2Data item, reading and writing its fields
 * through Item and raising change notifications by property name. The transaction type drives two
 * things: which reference list SourceView offers (Securities for type 1, Securities3 otherwise)
 * and whether charter capital and share are editable. Changing Nominal, Amount or CharterCapital
 * recomputes Share through CalcShare, which writes through the Share setter so that its
 * notification and the modified flag follow. View is the only field registered for checking and
 * the only one whose setter calls Validate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPO.Core;
using SPO.DataClass;

namespace SPO.UI {
    public class InformationSecurities2DataViewModel : ViewModelBaseGeneric<InformationSecurities2Data> {

        /// <summary>
        /// Current list behind SourceView. The constructor and SelectViewSource only ever replace
        /// it, and only SelectViewSource announces the swap.
        /// </summary>
        private IEnumerable<Item2Prop> sourceView;

        public InformationSecurities2DataViewModel(InformationSecurities2Data informationSecurities2Data)
            : base(informationSecurities2Data) {

            // The check runs only after the base constructor has already received the argument, so
            // what it guards is the code below, which reads TransactionType.
            if (informationSecurities2Data == null) {
                throw new ArgumentNullException("InformationSecurities2DataViewModel.InformationSecurities2Data not to be null");
            }

            // The starting list matches what SelectViewSource picks for the item's TransactionType.
            if (informationSecurities2Data.TransactionType == 1) {
                sourceView = Globals.DataSetSprs.Securities;
            } else {
                sourceView = Globals.DataSetSprs.Securities3;
            }
        }

        /// <summary>
        /// Points the item's change reporting back at this view model and registers the single pair
        /// View@View, with the data property name left of @ and the view-model property name right
        /// of it. Earlier entries are cleared first, so repeated calls don't duplicate it.
        /// </summary>
        public override void InitializeCheckErrors() {
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();
            Item.DataVSViewProps.Add("View@View");
        }

        #region TransactionType
        /// <summary>
        /// Типы сделок
        /// <para>0-1</para> 
        /// </summary>
        public int TransactionType {

            get {
                return Item.TransactionType;
            }
            set {

                // Equal values return early, so selecting the same type again neither swaps the
                // list nor marks the form modified.
                if (Item.TransactionType != value) {
                    Item.TransactionType = value;
                    NotifyPropertyChanged("TransactionType");
                    // IsEnableCharterCapitalAndShare is derived from TransactionType, so bound
                    // enable states must be refreshed here too. Share is not recomputed here; it
                    // changes only when one of its three inputs is next edited.
                    NotifyPropertyChanged("IsEnableCharterCapitalAndShare");
                    SelectViewSource(value);
                    IsModifed = true;
                }
            }
        }


        /// <summary>
        /// Выбор источники вида ценной бумаги 
        /// </summary>
        /// <param name="value">Тип сделки</param>
        private void SelectViewSource(int value) {

            // Any value other than 1, including 0, selects Securities3, which matches the
            // constructor's choice.
            switch (value) {
                case 1:
                    sourceView = Globals.DataSetSprs.Securities;
                    break;
                default:
                    sourceView = Globals.DataSetSprs.Securities3;
                    break;
            }

            // Only this notification tells bound controls that the list was swapped; the
            // constructor's assignment raises none.
            NotifyPropertyChanged("SourceView");
        }
        #endregion

        #region View
        /// <summary>
        /// вид ценной бумаги
        /// </summary>
        public string View {

            get {
                // A null stored value reads as empty, but assigning an empty string to it still
                // counts as a change, because the setter compares against the raw item value.
                return Item.View ?? string.Empty;
            }
            set {

                if (Item.View != value) {
                    Item.View = value;
                    NotifyPropertyChanged("View");
                    // Validate runs after the new value is stored, so the error flags read by
                    // IsShowErrorUnfilledView and ErrorMessageView reflect it.
                    Validate();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Необходимо выделить, что поле является обязательным для заполнения
        /// </summary>
        public bool IsShowErrorUnfilledView {
            get {
                return Item.View_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// Переменная для хранения описаний ошибок
        /// </summary>
        public string ErrorMessageView {
            get {
                return Item.View_errorMessage;
            }
        }
        #endregion

        /// <summary>
        /// Индекс выбраного значения из источника 
        /// </summary>
        public int ViewIndex {
            get {
                return Item.ViewIndex;
            }
            set {

                // The index is stored without validation, and this setter does not touch View.
                if (Item.ViewIndex != value) {
                    Item.ViewIndex = value;
                    NotifyPropertyChanged("ViewIndex");
                    IsModifed = true;
                }
            }
        }
        /// <summary>
        /// заголовок вид
        /// </summary>
        public string HeaderView {
            get {
                return "Вид";
            }
        }

        /// <summary>
        /// источник данных
        /// </summary>
        public IEnumerable<Item2Prop> SourceView {
            get {
                return sourceView;
            }
        }
        #region CharterCapital
        /// <summary>
        /// Уставный капитал
        /// </summary>
        public string CharterCapital {
            get {
                return Item.CharterCapital ?? string.Empty;
            }
            set {
                if (Item.CharterCapital != value) {
                    Item.CharterCapital = value;
                    // Here the share is recomputed before CharterCapital is announced, while
                    // Nominal and Amount announce first. Either way Share raises its own
                    // notification through its setter.
                    CalcShare();
                    NotifyPropertyChanged("CharterCapital");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок Уставный капитал
        /// </summary>
        public string HeaderCharterCapital {
            get {
                return "Уставный капитал";
            }
        }

        #endregion CharterCapital

        #region Nominal
        /// <summary>
        /// Номинальная стоимость
        /// </summary>
        public string Nominal {
            get {
                return Item.Nominal ?? string.Empty;
            }
            set {
                if (Item.Nominal != value) {
                    Item.Nominal = value;
                    NotifyPropertyChanged("Nominal");
                    CalcShare();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок Номинальная стоимость
        /// </summary>
        public string HeaderNominal {
            get {
                return "Номинальная стоимость";
            }
        }
        #endregion Nominal
        #region Amount
        /// <summary>
        /// Количество
        /// </summary>
        public string Amount {
            get {
                return Item.Amount ?? string.Empty;
            }
            set {
                if (Item.Amount != value) {
                    Item.Amount = value;
                    NotifyPropertyChanged("Amount");
                    CalcShare();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок Количество
        /// </summary>
        public string HeaderAmount {
            get {
                return "Количество";
            }
        }
        #endregion
        #region Share
        /// <summary>
        /// Доля %
        /// </summary>
        public string Share {
            get {
                return Item.Share ?? string.Empty;
            }
            set {
                if (Item.Share != value) {
                    Item.Share = value;
                    NotifyPropertyChanged("Share");
                    IsModifed = true;
                }
            }
        }
        /// <summary>
        /// Заголовок Доля %
        /// </summary>
        public string HeaderShare {
            get {
                return "Доля %";
            }
        }
        #endregion

        /// <summary>
        /// Вычисление доли учата %
        /// </summary>
        public void CalcShare() {

            // When TransactionType is 1 the fields are disabled and Share is left untouched.
            if (!IsEnableCharterCapitalAndShare) {
                return;
            }
            double share = 0;

            // The try block swallows any exception from parsing, arithmetic, formatting or the
            // Share setter, so editing an input never fails because of the share calculation.
            try {
                double nominal = 0;
                double amount = 0;
                double charterCapital = 0;

                // All three strings must parse under double.TryParse with the current culture. If
                // any of them fails, Share keeps its previous text.
                if (double.TryParse(Nominal, out nominal)
                    && double.TryParse(Amount, out amount)
                    && double.TryParse(CharterCapital, out charterCapital)) {

                    // A zero capital leaves share at 0 instead of dividing, so Share is written
                    // from 0. Example: nominal 100, amount 50 and capital 10000 give 100 * 50 /
                    // 10000 * 100 = 50 percent.
                    if (charterCapital != 0) {
                        share = nominal * amount / charterCapital * 100;
                    }

                    // Const.FormatNumber is given 17. Trailing zeros and then a trailing comma are
                    // stripped, which assumes the comma is the decimal separator. The separator
                    // stops the first trim, so a whole result such as "10" keeps its zero.
                    Share = Const.FormatNumber(share, 17).TrimEnd("0".ToArray()).TrimEnd(",".ToArray());
                }
            } catch { }
        }

        /// <summary>
        /// Доступность полей "Уставный капитал и "Доля %"
        /// </summary>
        public bool IsEnableCharterCapitalAndShare {
            get {
                // True for every TransactionType except 1, including the default 0.
                return TransactionType != 1;
            }
        }


    }
}
