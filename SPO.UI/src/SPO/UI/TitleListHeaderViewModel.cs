using System;
using SPO.Core;
using SPO.DataClass;
using System.ComponentModel.DataAnnotations;
using SPO.Validation;

namespace SPO.UI {
    /// <summary>
    /// Инофрмация о справках
    /// </summary>
    public class TitleListHeaderViewModel : CommonHeaderViewModel {

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        protected TitleListHeaderViewModel() {
            // This runs before Data is assigned; once Data is assigned, the Data setter overwrites
            // this field from data.Type.
            this.type = true; //По умолчанию отображаем ведомость
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public TitleListHeaderViewModel(ReferenceInfoData data)
            : this() {
            if (data == null) {
                // With no data passed in, a new record defaults to the summary-list form
                // (FormList).
                data = new ReferenceInfoData() {
                    Type = ReferenceType.FormList,
                };
            }
            this.Data = data;
        }

        ReferenceInfoData data = null;

        /// <summary>
        /// Данные для формирования
        /// </summary>
        public ReferenceInfoData Data {
            get {
                return this.data;
            }
            set {
                this.data = value;
                if (this.data != null) {
                    // This sets the type field directly, so data.Type is kept as it is and merely
                    // assigning Data does not flag a change.
                    this.type = this.data.Type == ReferenceType.FormList;
                    this.NotifyPropertyChanged("Type");
                }
                this.NotifyPropertyChanged("Data");
            }
        }

        #region Свойства-обертки

        bool type = false;

        public bool Type {
            get {
                // The getter reads from data rather than from the type field, so it needs data to
                // be non-null.
                return this.data.Type == ReferenceType.FormList;
            }
            set {
                this.type = value;
                // true stands for FormList and false for FormInfo; no other ReferenceType value
                // can be produced here.
                this.data.Type = this.type ? ReferenceType.FormList : ReferenceType.FormInfo;
                this.NotifyPropertyChanged("Type");
                this.SetIsModifedTrue();
            }
        }

        #endregion
    }
}
