/*
 * Backs an edit form for one InformationVehicleData item: type, view, brand, model, year and place
 * of registration, each read and written through Item with change notifications by property name.
 * The three selection lists are taken from Globals.DataSetSprs once, in the constructor. Each of
 * the six text fields validates on change and then raises OnChanged, so a parent can react to any
 * edit; the index properties and TypeEnabled do neither. Changing TypeIndex may clear View when
 * the item reports the view field disabled, and that goes through the View setter, so it also
 * validates and raises OnChanged.
 */
using System;
using System.Collections.Generic;
using SPO.Core;
using SPO.DataClass;

namespace SPO.UI {
    public class InformationVehicleDataViewModel : ViewModelBaseGeneric<InformationVehicleData> {
        /// <summary>
        /// Raised by CallOnChanged after Validate, once per real change to any of the six text
        /// fields. The sender is this view model and the arguments are empty.
        /// </summary>
        public event EventHandler OnChanged;

        /// <summary>
        /// Captured once in the constructor, like the brand and year lists below. Their getters
        /// return the same references without refreshing them.
        /// </summary>
        private IEnumerable<Item2Prop> sourceType;
        private IEnumerable<Item2Prop> sourceBrand;
        private IEnumerable<Item2Prop> sourceYear;

        public InformationVehicleDataViewModel(InformationVehicleData informationVehicleData)
            : base(informationVehicleData) {

            // Checked after the base constructor has run. The TypeEnabled assignment below reads
            // the item through its setter.
            if (informationVehicleData == null) {
                throw new ArgumentNullException("InformationVehicleDataViewModel.InformationVehicleData not to be null");
            }

            sourceType = Globals.DataSetSprs.TypeVehicle;
            sourceBrand = Globals.DataSetSprs.CarBrands;
            sourceYear = Globals.DataSetSprs.Years;
            // Goes through the setter, so an item whose TypeEnabled was false is switched on and
            // the view model starts out marked modified. An item already true is left unmarked.
            TypeEnabled = true;
        }

        /// <summary>
        /// Points the item's change reporting at this view model and registers six pairs, with the
        /// data property left of @ and the view-model property right of it. ModelCar maps to Model
        /// because the view model exposes that field under another name. The list is cleared first
        /// so repeated calls don't duplicate entries.
        /// </summary>
        public override void InitializeCheckErrors() {
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();
            Item.DataVSViewProps.Add("Type@Type");
            Item.DataVSViewProps.Add("View@View");
            Item.DataVSViewProps.Add("Brand@Brand");
            Item.DataVSViewProps.Add("ModelCar@Model");
            Item.DataVSViewProps.Add("Year@Year");
            Item.DataVSViewProps.Add("Registration@Registration");
        }

        /// <summary>
        /// With no subscribers the call does nothing.
        /// </summary>
        private void CallOnChanged() {
            if (OnChanged != null) {
                OnChanged(this, EventArgs.Empty);
            }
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

                // Same-value assignments return early, so OnChanged fires only on real changes. A
                // null stored value still differs from an assigned empty string.
                if (Item.Type != value) {
                    Item.Type = value;
                    NotifyPropertyChanged("Type");
                    // Validate runs before CallOnChanged, so handlers see the error state already
                    // updated for the new value.
                    Validate();
                    CallOnChanged();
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

        #region TypeIndex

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
                    // IsViewEnabled comes from the item rather than being computed here, but it is
                    // announced on every type change so the view field's enabled state is read
                    // again.
                    NotifyPropertyChanged("IsViewEnabled");

                    // If the item now reports the view field disabled, View is cleared through its
                    // setter, which notifies, validates and raises OnChanged. A View already
                    // holding an empty string is left as it is.
                    if (!IsViewEnabled) {
                        View = string.Empty;
                    }

                    IsModifed = true;
                }
            }
        }
        #endregion

        #region TypeEnabled
        /// <summary>
        /// Тип недоступен для редактирования
        /// </summary>
        public bool TypeEnabled {
            get {
                return Item.TypeEnabled;
            }
            set {

                // No Validate or OnChanged here; a change only raises the notification and sets
                // the modified flag.
                if (Item.TypeEnabled != value) {
                    Item.TypeEnabled = value;
                    NotifyPropertyChanged("TypeEnabled");
                    IsModifed = true;
                }
            }
        }
        #endregion
        public string HeaderType {
            get {
                return "Тип ТС";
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

        #region View
        /// <summary>
        /// Вид ТС
        /// </summary>
        public string View {

            get {
                return Item.View ?? string.Empty;
            }
            set {

                if (Item.View != value) {
                    Item.View = value;
                    NotifyPropertyChanged("View");
                    Validate();
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Индикация поля "Вид ТС"
        /// </summary>
        public bool IsViewEnabled {
            get {
                // Read-only pass-through. This class never sets it, so whatever the item holds
                // decides whether a TypeIndex change clears View.
                return Item.IsViewEnabled;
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
        public string HeaderView {
            get {
                return "Вид ТС";
            }
        }

        #region Brand

        /// <summary>
        /// Марка
        /// </summary>
        public string Brand {

            get {
                return Item.Brand ?? string.Empty;
            }
            set {

                if (Item.Brand != value) {
                    Item.Brand = value;
                    NotifyPropertyChanged("Brand");
                    Validate();
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Необходимо выделить, что поле является обязательным для заполнения
        /// </summary>
        public bool IsShowErrorUnfilledBrand {
            get {
                return Item.Brand_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// Переменная для хранения описаний ошибок
        /// </summary>
        public string ErrorMessageBrand {
            get {
                return Item.Brand_errorMessage;
            }
        }

        #endregion Brand

        /// <summary>
        /// Индекс марки из источника марок 
        /// </summary>
        public int BrandIndex {
            get {
                return Item.BrandIndex;
            }
            set {

                // Brand text and its index are stored separately, and this setter changes neither
                // Brand nor its error state.
                if (Item.BrandIndex != value) {
                    Item.BrandIndex = value;
                    NotifyPropertyChanged("BrandIndex");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок поля марка
        /// </summary>
        public string HeaderBrand {
            get {
                return "Марка";
            }
        }
        /// <summary>
        /// Источник марок в комбобоксе
        /// </summary>
        public IEnumerable<Item2Prop> SourceBrand {
            get {
                return sourceBrand;
            }
        }

        #region ModelCar
        /// <summary>
        /// Модель
        /// </summary>
        public string Model {

            get {
                return Item.ModelCar ?? string.Empty;
            }
            set {

                // The view-model property is Model but the stored field is ModelCar. That is why
                // the notification uses Model while the error properties read ModelCar_errorType
                // and ModelCar_errorMessage.
                if (Item.ModelCar != value) {
                    Item.ModelCar = value;
                    NotifyPropertyChanged("Model");
                    Validate();
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Необходимо выделить, что поле является обязательным для заполнения
        /// </summary>
        public bool IsShowErrorUnfilledModel {
            get {
                return Item.ModelCar_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// Переменная для хранения описаний ошибок
        /// </summary>
        public string ErrorMessageModel {
            get {
                return Item.ModelCar_errorMessage;
            }
        }
        #endregion ModelCar

        /// <summary>
        /// Индекс модели из источника моделей 
        /// </summary>
        public int ModelIndex {
            get {
                return Item.ModelIndex;
            }
            set {

                if (Item.ModelIndex != value) {
                    Item.ModelIndex = value;
                    NotifyPropertyChanged("ModelIndex");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок поля модель
        /// </summary>
        public string HeaderModel {
            get {
                return "Модель";
            }
        }


        #region year
        /// <summary>
        /// Год выпуска
        /// </summary>
        public string Year {

            get {
                return Item.Year ?? string.Empty;
            }
            set {

                if (Item.Year != value) {
                    Item.Year = value;
                    NotifyPropertyChanged("Year");
                    Validate();
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Необходимо выделить, что поле является обязательным для заполнения
        /// </summary>
        public bool IsShowErrorUnfilledYear {
            get {
                // Year has two flags that read the same Year_errorType, so at most one of Unfilled
                // and Incorrect is true at a time.
                return Item.Year_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// Необходимо выделить, что введены некорректные символы
        /// </summary>
        public bool IsShowErrorIncorrectYear {
            get {
                return Item.Year_errorType == ErrorType.Incorrect;
            }
        }

        /// <summary>
        /// Переменная для хранения описаний ошибок
        /// </summary>
        public string ErrorMessageYear {
            get {
                return Item.Year_errorMessage;
            }
        }

        /// <summary>
        /// Источник года выпуска в комбобоксе
        /// </summary>
        public IEnumerable<Item2Prop> SourceYear {
            get {
                return sourceYear;
            }
        }
        /// <summary>
        /// Индекс года выпуска из источника
        /// </summary>
        public int YearIndex {
            get {
                return Item.YearIndex;
            }
            set {

                // Index changes skip Validate and OnChanged, so listeners that track year edits
                // depend on the Year text setter.
                if (Item.YearIndex != value) {
                    Item.YearIndex = value;
                    NotifyPropertyChanged("YearIndex");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок поля Год выпуска
        /// </summary>
        public string HeaderYear {
            get {
                return "Год изготовления";
            }
        }
        #endregion

        #region place of registration

        /// <summary>
        /// Место регистрации ТС
        /// </summary>
        public string Registration {

            get {
                return Item.Registration ?? string.Empty;
            }
            set {

                if (Item.Registration != value) {
                    Item.Registration = value;
                    NotifyPropertyChanged("Registration");
                    Validate();
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Необходимо выделить, что поле является обязательным для заполнения
        /// </summary>
        public bool IsShowErrorUnfilledRegistration {
            get {
                return Item.Registration_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// Переменная для хранения описаний ошибок
        /// </summary>
        public string ErrorMessageRegistration {
            get {
                return Item.Registration_errorMessage;
            }
        }

        /// <summary>
        /// Заголовок поля Место регистрации ТС
        /// </summary>
        public string HeaderRegistration {
            get {
                return "Место регистрации";
            }
        }
        #endregion place of registration
    }
}
