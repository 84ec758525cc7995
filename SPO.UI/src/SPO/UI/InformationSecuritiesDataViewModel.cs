using System;
using System.Collections.Generic;
using SPO.Core;
using SPO.DataClass;

namespace SPO.UI {
    /// <summary>
    /// View model for the share or security form. TypeIndex 0 shows the Percent field and TypeIndex
    /// 1 shows the View field.
    /// </summary>
    public class InformationSecuritiesDataViewModel : ViewModelBaseGeneric<InformationSecuritiesData> {

        private IEnumerable<Item2Prop> sourceType;
        private IEnumerable<Item2Prop> sourceView;

        public InformationSecuritiesDataViewModel(InformationSecuritiesData informationSecuritiesData)
            : base(informationSecuritiesData) {

            if (informationSecuritiesData == null) {
                throw new ArgumentNullException("InformationSecuritiesDataViewModel.InformationSecuritiesData not to be null");
            }

            // Both lists are fixed for the life of the instance and are never reassigned after
            // this point.
            sourceType = Globals.DataSetSprs.TypeSecurities;
            sourceView = Globals.DataSetSprs.Securities;
        }

        public override void InitializeCheckErrors() {
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();
            // Only Type is validated. Percent and View are never checked here.
            Item.DataVSViewProps.Add("Type@Type");
        }

        #region Type
        /// <summary>
        /// Тип
        /// </summary>
        public string Type {

            get {
                return Item.Type ?? string.Empty;
            }
            set {

                // Type holds the text and TypeIndex holds the selected position. Each one has its
                // own setter, and neither updates the other.
                if (Item.Type != value) {
                    Item.Type = value;
                    NotifyPropertyChanged("Type");
                    Validate();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Необходимо выделить, что поле является обязательным для заполнения
        /// </summary>
        public bool IsShowErrorUnfilledType {
            get {
                return Item.Type_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// Переменная для хранения описаний ошибок
        /// </summary>
        public string ErrorMessageType {
            get {
                return Item.Type_errorMessage;
            }
        }
        #endregion

        /// <summary>
        /// Индекс типа из источника типов 
        /// </summary>
        public int TypeIndex {
            get {
                return Item.TypeIndex;
            }
            set {

                if (Item.TypeIndex != value) {
                    Item.TypeIndex = value;
                    NotifyPropertyChanged("TypeIndex");
                    // IsShowPercent and IsShowView are computed from TypeIndex, so both are raised
                    // on every index change.
                    NotifyPropertyChanged("IsShowPercent");
                    NotifyPropertyChanged("IsShowView");
                    IsModifed = true;
                }
            }
        }
        /// <summary>
        /// Заголовок поля тип
        /// </summary>
        public string HeaderType {
            get {
                return "Тип";
            }
        }
        /// <summary>
        /// Источник типов в комбобоксе
        /// </summary>
        public IEnumerable<Item2Prop> SourceType {
            get {
                return sourceType;
            }
        }

        #region Percent
        /// <summary>
        /// Размер проданной доли в %
        /// </summary>
        public string Percent {

            get {
                return Item.Percent ?? string.Empty;
            }
            set {

                // Hiding Percent leaves its stored value in place.
                if (Item.Percent != value) {
                    Item.Percent = value;
                    NotifyPropertyChanged("Percent");
                    IsModifed = true;
                }
            }
        }
        /// <summary>
        /// Заголовок поля размер проданной доли в %
        /// </summary>
        public string HeaderPercent {
            get {
                return "Размер проданной доли, %";
            }
        }
        #endregion

        /// <summary>
        /// Индикация поля "Размер проданной доли, %, если TypeIndex = 0 то доля, иначе ценная бумага
        /// </summary>
        public bool IsShowPercent {
            get {

                // For an index other than 0 or 1, such as -1 when nothing is selected, both this
                // and IsShowView are false.
                return TypeIndex == 0;
            }
        }
        #region View
        /// <summary>
        /// вид ценной бумаги
        /// </summary>
        public string View {

            get {
                return Item.View ?? string.Empty;
            }
            set {

                if (Item.View != value) {
                    Item.View = value;
                    NotifyPropertyChanged("View");
                    IsModifed = true;
                }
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

                if (Item.ViewIndex != value) {
                    Item.ViewIndex = value;
                    NotifyPropertyChanged("ViewIndex");
                    IsModifed = true;
                }
            }
        }
        /// <summary>
        /// Заголовок вида ценной бумаги
        /// </summary>
        public string HeaderView {
            get {
                return "Вид ценной бумаги";
            }
        }

        /// <summary>
        /// Индикация поля "Вида ценной бумаги", если TypeIndex = 0 то доля, иначе ценная бумага
        /// </summary>
        public bool IsShowView {
            get {

                return TypeIndex == 1;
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
    }
}
