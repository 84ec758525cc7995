namespace RALVOTRO.UI
{
    using System;
    using RALVOTRO.ControlLibraryGreen;
    using RALVOTRO.DataClass;

    /// <summary>
    /// ViewModel для объекта из "УдостоверенияОНесудебнойРегистрации"
    /// </summary>
    public class CertificateOfRegistrationItemViewModel : ViewModelBaseChildVisualizer<CertificateOfRegistrationItem>
    {
        #region Конструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="certificateOfRegistrationItem">Данные для конструктора</param>
        public CertificateOfRegistrationItemViewModel(CertificateOfRegistrationItem certificateOfRegistrationItem)
            : base(certificateOfRegistrationItem)
        {
            // The base constructor has already received the item by the time this check runs.
            if (certificateOfRegistrationItem == null)
                throw new ArgumentNullException("CertificateOfRegistrationItem in CertificateOfRegistrationItemViewModel not to be null");
        }

        #endregion

        #region Событие об изменении

        /// <summary>
        /// Событие, что выполнено изменение в данных
        /// В частности используется для пересборки файлов
        /// </summary>
        public event EventHandler OnChanged;

        /// <summary>
        /// Вызывает событие OnChanged, если на него есть подписчики
        /// </summary>
        private void CallOnChanged()
        {
            if (this.OnChanged != null)
                this.OnChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Данные

        private string headerText = string.Empty; 

        /// <summary>
        /// Переопределенный метод для присоединения название элементов
        /// и проверки
        /// </summary>
        public override void InitializeCheckErrors()
        {
            this.Item.NotifiedView = this;

            //Присоединим имя данных, с именами как на view
            this.Item.DataVSViewProps.Clear();
            this.Item.DataVSViewProps.Add("RegNum@RegNum");
            // The data property DateRegNum is mapped to the view property Date, because the names
            // differ here.
            this.Item.DataVSViewProps.Add("DateRegNum@Date");
        }
        #endregion

        #region Свойства
        public string HeaderText
        {
            get
            {
                return headerText ?? string.Empty;
            }
            set
            {
                if (headerText != value)
                {
                    headerText = value;
                    this.NotifyPropertyChanged("HeaderText");
                }
            }
        }
        #region Дата удостоверения за несудебную регистрацию

        /// <summary>
        /// Свойство "Дата" выдачи удостоверения
        /// </summary>
        public DateTime? Date
        {
            get
            {
                return Item.DateRegNum;
            }
            set
            {
                if (Item.DateRegNum != value)
                {
                    Item.DateRegNum = value;
                    this.NotifyPropertyChanged("Date");

                    //Валидация
                    this.Validate();
                    this.CallOnChanged();
                    // The format-error flag is computed from the error type, so it is raised by
                    // hand after Validate updates that error type.
                    this.NotifyPropertyChanged("IsShowErrorDateValidDate");
                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Отображать данные об ошибке пустомого поля?
        /// </summary>
        public bool IsShowErrorUnfilledDate
        {
            get
            {
                return Item.DateRegNum_errorType == ErrorType.FieldRequired;
            }
        }

        /// <summary>
        /// Отображать данные об ошибке (в формате данных)
        /// </summary>
        public bool IsShowErrorDateValidDate
        {
            get
            {
                return Item.DateRegNum_errorType == ErrorType.ValidationDate;
            }
        }

        /// <summary>
        /// Сообщение об ошибке для даты
        /// </summary>
        public string ErrorMessageDate
        {
            get
            {
                return Item.DateRegNum_errorMessage;
            }
        }

        /// <summary>
        /// Заголовок для даты
        /// </summary>
        public string HeaderDateRegNum
        {
            get
            {
                return "Дата";
            }
        }
        #endregion

        #region Серия номер удостоверения за несудебную регистрацию

        /// <summary>
        /// Свойство для "Серии" документа удостоветерний за несудебную регистрацию
        /// </summary>
        public string SerRegNum
        {
            get
            {
                return Item.SerRegNum ?? string.Empty;
            }
            set
            {
                if (Item.SerRegNum != value)
                {
                    Item.SerRegNum = value;
                    this.NotifyPropertyChanged("SerRegNum");
                    // Series has no validation and raises no OnChanged, unlike the number and the
                    // date.
                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок для серии RegNum
        /// </summary>
        public string HeaderSerRegNum
        {
            get
            {
                return "Серия";
            }
        }

        /// <summary>
        /// Свойство для "Номера" документа удостоветерний за несудебную регистрацию
        /// </summary>
        public string RegNum
        {
            get
            {
                return Item.RegNum ?? string.Empty;
            }
            set
            {
                if (Item.RegNum != value)
                {
                    Item.RegNum = value;
                    this.NotifyPropertyChanged("RegNum");

                    //Валидация
                    this.Validate();
                    this.CallOnChanged();
                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Отображать данные об ошибке пустомого поля?
        /// </summary>
        public bool IsShowErrorUnfilledRegNum
        {
            get
            {
                return Item.RegNum_errorType == ErrorType.FieldRequired;
            }
        }

        /// <summary>
        /// Отображать данные об ошибке (в формате данных)
        /// </summary>
        public bool IsShowErrorDateValidRegNum
        {
            get
            {
                return Item.RegNum_errorType == ErrorType.ValidationDate;
            }
        }

        /// <summary>
        /// Сообщение об ошибке для номера
        /// </summary>
        public string ErrorMessageRegNum
        {
            get
            {
                return Item.RegNum_errorMessage;
            }
        }

        /// <summary>
        /// Заголовок для Номера в RegNum
        /// </summary>
        public string HeaderRegNum
        {
            get
            {
                return "Номер";
            }
        }

        #endregion

        #region Доля

        /// <summary>
        /// Свойство для "Доли" документа удостоветерний за несудебную регистрацию
        /// </summary>
        public string ShareRegNum
        {
            get
            {
                return Item.ShareRegNum ?? string.Empty;
            }
            set
            {
                if (Item.ShareRegNum != value)
                {
                    Item.ShareRegNum = value;
                    this.NotifyPropertyChanged("ShareRegNum");
                    // This goes through the overridable IsModifed, while the other setters write
                    // base.IsModifed directly.
                    this.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок для серии RegNum
        /// </summary>
        public string HeaderShareRegNum
        {
            get
            {
                return "Доля";
            }
        }
        #endregion

        #endregion
    }
}
