/*
 * Wraps a WorkPlaceData item and puts one of two child view models into the base Content slot:
 * JobViewModel for public service, or JobNotPublicViewModel for other work. A third child,
 * JobIsClaimViewModel, goes into ClaimJobContent for a claimed position. Each child is built on
 * first need, kept in its field for reuse, and its PropertyChanged feeds back into this view
 * model's Validate. IsWorking also writes into the global income data and revalidates it.
 * IsModifed combines this item's flag with those of the children that exist.
 */
using System;
using SPO.Core;
using SPO.DataClass;
using SPO.Validation;
using System.ComponentModel;

namespace SPO.UI {
    /// <summary>
    /// ВМ для информации о месте работы
    /// </summary>
    public class PlaceWorkDataViewModel : ViewModelBaseGeneric<WorkPlaceData> {

        #region Поля

        readonly bool isOnSelf;
        readonly bool isOnChild;
        /// <summary>
        /// Re-entrancy guard for WorkPropertyChanged. It is cleared while Validate runs, so that
        /// child notifications raised during validation do not start another Validate.
        /// </summary>
        bool isNotify = true;

        /// <summary>
        /// Подача заявления
        /// </summary>
        JobIsClaimViewModel claimJobViewModel;

        /// <summary>
        /// Муниципальная, государственная служба или гос. должность
        /// </summary>
        JobViewModel publicServiceViewModel;

        /// <summary>
        /// Занятость
        /// </summary>
        JobNotPublicViewModel jobViewModel;

        #endregion

        #region Конструкторы

        /// <summary>
        /// На основе базового класса
        /// </summary>
        public PlaceWorkDataViewModel(string header, bool isOnSelf, bool isOnChild, WorkPlaceData placeWorkData)
            : base(placeWorkData) {
            // The base constructor has already received the value by the time this check runs.
            if (placeWorkData == null) {
                throw new ArgumentNullException("PlaceWorkDataViewModel.PlaceWorkData not to be null");
            }
            this.Title = header;
            this.isOnSelf = isOnSelf;
            this.isOnChild = isOnChild;
            // All three child fields are still null here, so only this item's own mapping is
            // registered. Initialize then creates children through the setters.
            this.InitializeCheckErrors();
            this.Initialize();
        }

        private void Initialize() {
            // Stored values are pushed back through the setters so that their side effects run:
            // child creation, the global IsWorkRequired sync and validation.
            this.IsWorking = this.Item.IsWorking;
            this.IsClaim = this.Item.IsClaim;
            // For the person themselves the flag is forced to true whatever was stored. Example:
            // isOnSelf true, stored IsWorking true and IsPublicService false. The IsWorking setter
            // first puts a JobNotPublicViewModel into Content. This line then builds a
            // JobViewModel and replaces Content with it.
            this.IsPublicService = this.isOnSelf || this.Item.IsPublicService;
        }

        /// <summary>
        /// Инициализирует проверку ошибок
        /// </summary>
        public override void InitializeCheckErrors() {
            // Existing children re-register their own checks before this item resets its list.
            if (this.claimJobViewModel != null)
                this.claimJobViewModel.InitializeCheckErrors();
            if (this.publicServiceViewModel != null)
                this.publicServiceViewModel.InitializeCheckErrors();
            if (this.jobViewModel != null)
                this.jobViewModel.InitializeCheckErrors();
            this.Item.NotifiedView = this;
            this.Item.DataVSViewProps.Clear();
            // The list is cleared first, so Occupation is the only entry this item registers.
            this.Item.DataVSViewProps.Add("Occupation@Occupation");
        }

        #endregion

        #region Просто для отработки XAML

        /// <summary>
        /// Exposes the read-only constructor flag for bindings.
        /// </summary>
        public bool IsOnSelf {
            get {
                return this.isOnSelf;
            }
        }

        #endregion

        #region Выбор - состоит на службе или работает

        public bool IsWorking {
            get {
                return this.Item.IsWorking;
            }
            set {
                this.Item.IsWorking = value;
                // Keeps the global income data's requirement flag equal to this choice.
                // ValidateByAttrs below relies on it.
                Globals.ModelInstance.IncomeData.IsWorkRequired = value;
                this.NotifyPropertyChanged("IsWorking");
                // IsNotWorking and IsPublicServiceNotOnSelf are computed from IsWorking, so they
                // are announced here.
                this.NotifyPropertyChanged("IsNotWorking");
                this.NotifyPropertyChanged("IsPublicServiceNotOnSelf");
                this.SetIsModifedTrue();

                // When value is false neither branch runs, and Content keeps whatever it held
                // before.
                if (value && this.IsPublicService) {
                    //устанавливаем ВМ для мест работы на гос и муниципальной службе
                    if (this.publicServiceViewModel == null) {
                        // Built once and then reused. Switching away and back brings back the same
                        // instance over Item.PublicService.
                        this.publicServiceViewModel = new JobViewModel(this.isOnSelf, this.Item.PublicService);
                        this.publicServiceViewModel.PropertyChanged += WorkPropertyChanged;
                    }
                    this.Content = this.publicServiceViewModel;
                }
                if (value && !IsPublicService) {
                    //устанавливаем ВМ для мест работы "НЕ муниципальной или государственной службы"
                    if (this.jobViewModel == null) {
                        this.jobViewModel = new JobNotPublicViewModel(this.isOnSelf, this.Item.Job);
                        this.jobViewModel.PropertyChanged += WorkPropertyChanged;
                    }
                    this.Content = this.jobViewModel;
                }

                //устанавливаем обязательность занятости
                ModelValidator.Instance.ValidateByAttrs(Globals.ModelInstance.IncomeData);

                // Revalidates this item after the global income data has been revalidated.
                this.Validate();
            }
        }

        /// <summary>
        /// В случае ошибки вызывает перепроверку даннных для инициализации кнопок в дочернми ВМ
        /// </summary>
        private void WorkPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Without the flag, Validate could raise child notifications that call back here
            // again.
            if (this.isNotify) {//защита от повтороного вызова, так как все это инициализирует контген вызов Validate
                this.isNotify = false;
                this.Validate();
                this.isNotify = true;
            }
        }

        /// <summary>
        /// Announced from the IsWorking setter, since it has no storage of its own.
        /// </summary>
        public bool IsNotWorking {
            get {
                return !this.IsWorking;
            }
        }

        public string HeaderIsWorking {
            get {
                return "Наличие";
            }
        }

        public string TextVariant1IsWorking {
            get {
                return "Имеется";
            }
        }

        public string TextVariant2IsWorking {
            get {
                return "Отсутствует";
            }
        }
        

        public bool IsPublicService {
            get {
                return this.Item.IsPublicService;
            }
            set {
                this.Item.IsPublicService = value;
                this.NotifyPropertyChanged("IsPublicService");
                this.SetIsModifedTrue();

                // This mirrors the branching in the IsWorking setter, with the roles swapped. Here
                // the new value chooses the child, and the stored IsWorking gates it. When not
                // working, Content is left unchanged.
                if (this.IsWorking) {
                    if (value) {
                        //устанавливаем ВМ для мест работы на гос и муниципальной службе
                        if (this.publicServiceViewModel == null) {
                            // Created here only if IsWorking did not create it already.
                            this.publicServiceViewModel = new JobViewModel(this.isOnSelf, this.Item.PublicService);
                            this.publicServiceViewModel.PropertyChanged += WorkPropertyChanged; //подписка на гос и муниципальный форм
                        }
                        this.Content = this.publicServiceViewModel;
                    }
                }
                if (this.IsWorking && !value) {
                    //устанавливаем ВМ для мест работы "НЕ муниципальной или государственной службы"
                    if (this.jobViewModel == null) {
                        this.jobViewModel = new JobNotPublicViewModel(this.isOnSelf, this.Item.Job);
                        this.jobViewModel.PropertyChanged += WorkPropertyChanged;
                    }
                    this.Content = this.jobViewModel;
                }
                this.Validate();
            }
        }

        public string HeaderIsPublicService {
            get {
                return "Состоит на государственной службе или занимает государственную должность";
            }
        }

        /// <summary>
        /// Признак - работает и не ЗДС
        /// </summary>
        public bool IsPublicServiceNotOnSelf {
            get {
                // True only for a working person who is neither the person themselves nor a child.
                // Example: IsWorking true, isOnSelf false, isOnChild false gives true; any of
                // those reversed gives false.
                return this.IsWorking && !this.isOnSelf && !this.isOnChild;
            }
        }

        #endregion

        #region Подать заявление

        public bool IsClaim {
            get {
                return this.Item.IsClaim;
            }
            set {
                this.Item.IsClaim = value;
                this.NotifyPropertyChanged("IsClaim");
                this.NotifyPropertyChanged("IsClaimAndIsOnSelf");
                this.SetIsModifedTrue();

                // Clearing the flag does not reset ClaimJobContent. The child and its data stay in
                // place.
                if (value) {
                    //устанавливаем ВМ для места работы, желаемого для подачи заявки
                    if (this.claimJobViewModel == null) {
                        // The child is bound to Item.ClaimJob, so its edits land in the same data
                        // object.
                        this.claimJobViewModel = new JobIsClaimViewModel(this.isOnSelf, this.Item.ClaimJob);
                        this.claimJobViewModel.PropertyChanged += WorkPropertyChanged;
                    }
                    this.ClaimJobContent = this.claimJobViewModel;
                }

                this.Validate();
            }
        }

        /// <summary>
        /// Announced from the IsClaim setter, since it depends on that flag.
        /// </summary>
        public bool IsClaimAndIsOnSelf {
            get {
                return this.isOnSelf && this.IsClaim;
            }
        }

        public string HeaderIsClaim {
            get {
                return "Претендую на должность";
            }
        }

        private object claimJobContent = null;
        /// <summary>
        /// Содержимое для группы "Претендую на должность"
        /// </summary>
        public object ClaimJobContent {
            get {
                return this.claimJobContent;
            }
            set {
                this.claimJobContent = value;
                this.NotifyPropertyChanged("ClaimJobContent");
                // Assigning content counts as a modification, so the IsClaim setter marks the item
                // modified again when it sets this.
                this.SetIsModifedTrue();
            }
        }

        #endregion

        #region Поле - род занятий
        /// <summary>
        /// Род занятий
        /// </summary>
        public string Occupation {
            get {
                return this.Item.Occupation ?? string.Empty;
            }
            set {
                this.Item.Occupation = value;
                this.NotifyPropertyChanged("Occupation");
                this.Validate();
                this.SetIsModifedTrue();
            }
        }

        /// <summary>
        /// Видимость сообщения об ошибке "Не заполнено поле - род занятий"
        /// </summary>
        public bool IsShowErrorUnfilledOccupation {
            get {
                return this.Item.Occupation_errorType == ErrorType.EmptyValue;
            }
        }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public string ErrorMessageOccupation {
            get {
                return this.Item.Occupation_errorMessage;
            }
        }
        public string HeaderOccupation {
            get {
                return "Род занятий";
            }
        }

        /// <summary>
        /// Примечание к полю 'род занятий'
        /// </summary>
        public string Descriptions {
            get {
                return "Необходимо указать род занятий";
            }
        }
        #endregion

        /// <summary>
        /// Public backing value for IsExpanded. Writing it directly raises no notification.
        /// </summary>
        public bool isExpanded { get; set; }


        public bool IsExpanded {
            get { return isExpanded; }
            set {
                isExpanded = value;
                NotifyPropertyChanged("IsExpanded");
            }
        }

        #region Флаг модифицирования
        /// <summary>
        /// Флаг модифицирования
        /// </summary>
        public override bool IsModifed {
            // Children that were never created are skipped. Example: only jobViewModel exists and
            // reports true, so the result is true even if this item's own flag is false.
            get {
                return (
                    base.IsModifed
                    || (this.jobViewModel != null && this.jobViewModel.IsModifed)
                    || (this.publicServiceViewModel != null && this.publicServiceViewModel.IsModifed)
                    || (this.claimJobViewModel != null && this.claimJobViewModel.IsModifed)
                        );
            }
            // Only children that exist at this moment receive the value. A child created later
            // keeps its own state.
            set {
                base.IsModifed = value;
                if (this.jobViewModel != null)
                    this.jobViewModel.IsModifed = value;
                if (this.publicServiceViewModel != null)
                    this.publicServiceViewModel.IsModifed = value;
                if (this.claimJobViewModel != null)
                    this.claimJobViewModel.IsModifed = value;
            }
        }
        #endregion

    }
}
