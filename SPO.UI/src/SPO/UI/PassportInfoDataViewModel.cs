/*
 * Lets a user edit one PassportData: the current passport (series, number, issue date, issuing
 * authority, or a foreign-format passport instead), an optional previously issued passport with
 * its own holder names, and a birth certificate that can take the passport's place. Every editable
 * property reads or writes a member of Item or one of its nested objects, raises a change
 * notification, calls the inherited Validate and marks the model modified. The paired IsShowError…
 * and ErrorMessage… properties only read the per-field error type and message kept on those same
 * data objects. The constructor links each nested object back to this view model and maps data
 * members to property names, and the IsCertificateOfBirth flag switches the description text, help
 * key and combined other-format flag between the passport and the certificate.
 */
namespace SPO.UI
{
    using SPO.ControlLibraryGreen;
    using SPO.DataClass;
    using System;

    /// <summary>
    /// Item, from the generic base, is the PassportData being edited. NotifyPropertyChanged,
    /// Validate, SetIsModifedTrue and IsModifed also come from the base and are used by every
    /// setter below.
    /// </summary>
    public class PassportInfoDataViewModel : ViewModelBaseGeneric<PassportData>
    {
        /// <summary>
        /// Source of the holder's names copied into the previous-passport name fields by
        /// CopyFioOnPersonalInfo. The constructor does not check it for null, so it must be
        /// non-null before HasPreviewPassport is set to true.
        /// </summary>
        private PersonData personalInfoData;
        /// <summary>
        /// Fixed at construction and exposed read-only through IsOnSelf. Nothing in this class
        /// changes it or raises a notification for it.
        /// </summary>
        private bool isOnSelf;
        /// <summary>
        /// Fixed at construction and exposed read-only through IsChild, like isOnSelf.
        /// </summary>
        private bool isChild;
        /// <summary>
        /// Created once in the constructor and returned by ClearCommand, so a binding always
        /// receives the same instance.
        /// </summary>
        private RelayCommand clearCommand;

        /// <summary>
        /// The base receives passportInfoData as Item before anything here runs.
        /// InitializeCheckErrors then reads Item and its nested objects. The two flags are stored
        /// last, and InitializeCheckErrors does not read them.
        /// </summary>
        public PassportInfoDataViewModel(string header, bool isOnSelf, bool isChild, PassportData passportInfoData, PersonData personalInfoData)
            : base(passportInfoData, null)
        {
            // A null passportInfoData stops construction with ArgumentNullException.
            if (passportInfoData == null)
            {
                throw new ArgumentNullException("PassportInfoDataViewModel.PassportInfoData not to be null");
            }

            this.Title = header;
            this.personalInfoData = personalInfoData;
            // Throws NullReferenceException if Item's PreviousPassport, SN, AnotherFormat or
            // CertificateOfBirth, or their nested SN and format objects, are null. All nine of
            // these objects are dereferenced.
            this.InitializeCheckErrors();
            this.clearCommand = new RelayCommand(this.OnClearCommand);
            this.isOnSelf = isOnSelf;
            this.isChild = isChild;
        }

        /// <summary>
        /// Sets this view model as NotifiedView on all nine data objects edited here. It also fills
        /// their DataVSViewProps lists. Each entry is "member@property": the left side names a
        /// member of that data object, and the right side names the property of this class that
        /// shows it.
        /// </summary>
        public override void InitializeCheckErrors()
        {
            this.Item.NotifiedView = this;
            this.Item.PreviousPassport.NotifiedView = this;
            this.Item.SN.NotifiedView = this;

            // Only Item's own list is cleared here. Item.SN's list receives its two entries
            // without a clear of its own, while each nested list further down is cleared just
            // before its entries are added.
            this.Item.DataVSViewProps.Clear();
            // For example, "Number@PassportNumber" pairs Item.SN.Number with the PassportNumber
            // property, whose getter and setter read and write that same member.
            this.Item.SN.DataVSViewProps.Add("Number@PassportNumber");
            this.Item.SN.DataVSViewProps.Add("Serie@PassportSerie");
            this.Item.DataVSViewProps.Add("Date@PassportDate");
            this.Item.DataVSViewProps.Add("IssuingAuthority@PassportIssuingAuthority");

            this.Item.AnotherFormat.NotifiedView = this;
            this.Item.AnotherFormat.DataVSViewProps.Clear();
            this.Item.AnotherFormat.DataVSViewProps.Add("Passport@OtherFormatPassport");

            // The previous passport's members map to the Preview… properties. For example,
            // "FirstName@PreviewPassportFirstName" pairs Item.PreviousPassport.FirstName with
            // PreviewPassportFirstName.
            this.Item.PreviousPassport.DataVSViewProps.Clear();
            this.Item.PreviousPassport.DataVSViewProps.Add("Date@PreviewPassportDate");
            this.Item.PreviousPassport.DataVSViewProps.Add("FirstName@PreviewPassportFirstName");
            this.Item.PreviousPassport.DataVSViewProps.Add("SecondName@PreviewPassportSecondName");
            this.Item.PreviousPassport.DataVSViewProps.Add("ThirdName@PreviewPassportThirdName");
            this.Item.PreviousPassport.DataVSViewProps.Add("IssuingAuthority@PreviewPassportIssuingAuthority");

            this.Item.PreviousPassport.SN.NotifiedView = this;
            this.Item.PreviousPassport.SN.DataVSViewProps.Clear();
            this.Item.PreviousPassport.SN.DataVSViewProps.Add("Serie@PreviewPassportSerie");
            this.Item.PreviousPassport.SN.DataVSViewProps.Add("Number@PreviewPassportNumber");

            this.Item.PreviousPassport.AnotherFormat.NotifiedView = this;
            this.Item.PreviousPassport.AnotherFormat.DataVSViewProps.Clear();
            this.Item.PreviousPassport.AnotherFormat.DataVSViewProps.Add("Passport@PreviewOtherFormatPassport");

            // The certificate's alternative format lives in OtherFormat, not AnotherFormat as on
            // the passports. Its text member is CertificateOfBirth, mapped to
            // OtherFormatCertificateOfBirth.
            this.Item.CertificateOfBirth.NotifiedView = this;
            this.Item.CertificateOfBirth.DataVSViewProps.Clear();
            this.Item.CertificateOfBirth.DataVSViewProps.Add("Date@CertificateOfBirthDate");
            this.Item.CertificateOfBirth.DataVSViewProps.Add("IssuingAuthority@CertificateOfBirthIssuingAuthority");
            this.Item.CertificateOfBirth.SN.NotifiedView = this;
            this.Item.CertificateOfBirth.SN.DataVSViewProps.Clear();
            this.Item.CertificateOfBirth.SN.DataVSViewProps.Add("Serie@CertificateOfBirthSerie");
            this.Item.CertificateOfBirth.SN.DataVSViewProps.Add("Number@CertificateOfBirthNumber");
            this.Item.CertificateOfBirth.OtherFormat.NotifiedView = this;
            this.Item.CertificateOfBirth.OtherFormat.DataVSViewProps.Clear();
            this.Item.CertificateOfBirth.OtherFormat.DataVSViewProps.Add("CertificateOfBirth@OtherFormatCertificateOfBirth");
        }

        /// <summary>
        /// Read-only, backed by isChild. No other member of this class reads it.
        /// </summary>
        public bool IsChild
        {
            get
            {
                return this.isChild;
            }
        }

        /// <summary>
        /// Read-only, backed by isOnSelf. No other member of this class reads it.
        /// </summary>
        public bool IsOnSelf
        {
            get
            {
                return this.isOnSelf;
            }
        }

        /// <summary>
        /// The getter turns a null serie into string.Empty, so the binding never receives null. The
        /// setter stores the value, notifies, then validates, so any check Validate makes sees the
        /// new value, and finally marks the model modified. The other text properties below follow
        /// the same pattern.
        /// </summary>
        public string PassportSerie
        {
            get
            {
                return Item.SN.Serie ?? string.Empty;
            }

            set
            {
                Item.SN.Serie = value;
                this.NotifyPropertyChanged("PassportSerie");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        /// <summary>
        /// True only when the stored error type is Unfilled. Another type, such as NotValid, leaves
        /// this false, while ErrorMessagePassportSerie still returns whatever message is stored.
        /// </summary>
        public bool IsShowErrorUnfilledPassportSerie
        {
            get
            {
                return Item.SN.Serie_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessagePassportSerie
        {
            get
            {
                return Item.SN.Serie_errorMessage;
            }
        }

        /// <summary>
        /// Constant Russian placeholder text for the series box. It holds no state and never
        /// changes, so it raises no notifications; the same holds for NumberWatermark and the
        /// Header… and …TextVariant properties.
        /// </summary>
        public string SerieWatermark
        {
            get
            {
                return "серия";
            }
        }

        public string NumberWatermark
        {
            get
            {
                return "номер";
            }
        }

        /// <summary>
        /// Stored as given, with no trimming or case change. A null read back becomes string.Empty.
        /// </summary>
        public string PassportNumber
        {
            get
            {
                return Item.SN.Number ?? string.Empty;
            }

            set
            {
                Item.SN.Number = value;
                this.NotifyPropertyChanged("PassportNumber");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledPassportNumber
        {
            get
            {
                return Item.SN.Number_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessagePassportNumber
        {
            get
            {
                return Item.SN.Number_errorMessage;
            }
        }

        public string HeaderSerieAndNumber
        {
            get
            {
                return "Серия и номер";
            }
        }

        /// <summary>
        /// Returned without coalescing, so null reaches the view and means no date has been
        /// entered.
        /// </summary>
        public DateTime? PassportDate
        {
            get
            {
                return Item.Date;
            }

            set
            {
                Item.Date = value;
                this.NotifyPropertyChanged("PassportDate");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        /// <summary>
        /// Compares the same Date_errorType as IsShowErrorDateValidPassportDate but to a different
        /// value, so at most one of the two flags is true at a time.
        /// </summary>
        public bool IsShowErrorUnfilledPassportDate
        {
            get
            {
                return Item.Date_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// The date is the only field kind here with a second flag, for NotValid. Example: an error
        /// type of NotValid gives false from the Unfilled flag and true from this one.
        /// </summary>
        public bool IsShowErrorDateValidPassportDate
        {
            get
            {
                return Item.Date_errorType == ErrorType.NotValid;
            }
        }

        public string ErrorMessagePassportDate
        {
            get
            {
                return Item.Date_errorMessage;
            }
        }

        public string HeaderPassportDate
        {
            get
            {
                return "Дата выдачи";
            }
        }

        public string PassportIssuingAuthority
        {
            get
            {
                return Item.IssuingAuthority ?? string.Empty;
            }

            set
            {
                Item.IssuingAuthority = value;
                this.NotifyPropertyChanged("PassportIssuingAuthority");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledPassportIssuingAuthority
        {
            get
            {
                return Item.IssuingAuthority_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessagePassportIssuingAuthority
        {
            get
            {
                return Item.IssuingAuthority_errorMessage;
            }
        }

        public string HeaderPassportIssuingAuthority
        {
            get
            {
                return "Орган, выдавший документ";
            }
        }

        /// <summary>
        /// Depends only on IsCertificateOfBirth. The views learn of a change because the
        /// IsCertificateOfBirth setter, and also the IsUseOtherFormatPassport setter, raise
        /// "Descriptions".
        /// </summary>
        public string Descriptions
        {
            get
            {
                if (this.IsCertificateOfBirth)
                {
                    return "Необходимо заполнить согласно свидетельству о рождении";
                }

                return "Необходимо заполнить согласно паспорту";
            }
        }

        /// <summary>
        /// Returns a help key string, not a command object. It switches on the same flag as
        /// Descriptions and is refreshed by the same two setters.
        /// </summary>
        public string HelpCommand
        {
            get
            {
                if (this.IsCertificateOfBirth)
                {
                    return "ТЛ_свидельство_о_рождении";
                }

                return "ТЛ_паспортные_данные";
            }
        }

        /// <summary>
        /// Besides its own notification, the setter raises
        /// IsUseOtherFormatPassportOrCertificateOfBirth, which reads this value whenever
        /// IsCertificateOfBirth is false. Unlike the text setters, it marks the model modified
        /// before validating.
        /// </summary>
        public bool IsUseOtherFormatPassport
        {
            get
            {
                return Item.AnotherFormat.Use;
            }

            set
            {
                Item.AnotherFormat.Use = value;
                this.NotifyPropertyChanged("IsUseOtherFormatPassport");
                this.NotifyPropertyChanged("IsUseOtherFormatPassportOrCertificateOfBirth");
                this.NotifyPropertyChanged("Descriptions");
                this.NotifyPropertyChanged("HelpCommand");
                this.SetIsModifedTrue();
                this.Validate();
            }
        }

        /// <summary>
        /// Foreign-format passport text stored in Item.AnotherFormat.Passport. Its mapping entry is
        /// "Passport@OtherFormatPassport".
        /// </summary>
        public string OtherFormatPassport
        {
            get
            {
                return Item.AnotherFormat.Passport ?? string.Empty;
            }

            set
            {
                Item.AnotherFormat.Passport = value;
                this.NotifyPropertyChanged("OtherFormatPassport");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledOtherFormatPassport
        {
            get
            {
                return Item.AnotherFormat.Passport_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessageOtherFormatPassport
        {
            get
            {
                return Item.AnotherFormat.Passport_errorMessage;
            }
        }

        public string HeaderOtherFormatPassport
        {
            get
            {
                return "Паспорт иностранного государства";
            }
        }

        /// <summary>
        /// The setter sets IsModifed directly instead of calling SetIsModifedTrue. Turning the flag
        /// on fills blank previous-passport names from personalInfoData, and Validate runs after
        /// that copy. Turning it off leaves every previous-passport field as it is; OnClearCommand
        /// is what blanks them.
        /// </summary>
        public bool HasPreviewPassport
        {
            get
            {
                return Item.HasPrevious;
            }

            set
            {
                Item.HasPrevious = value;
                this.NotifyPropertyChanged("HasPreviewPassport");
                this.IsModifed = true;
                if (value)
                {
                    this.CopyFioOnPersonalInfo();
                }

                this.Validate();
            }
        }

        public string HeaderHasPreviewPassport
        {
            get
            {
                return "Сведения о ранее выданном паспорте";
            }
        }

        /// <summary>
        /// Each of the three names is handled independently. A preview name is filled only when it
        /// is null, empty or whitespace and the matching personal name is not. Example: an empty
        /// preview first name and a set personal first name leads to a copy, while a preview
        /// surname already typed stays as it is. Copies go through the property setters, so each
        /// one is capitalised, notified, validated and marked modified.
        /// </summary>
        private void CopyFioOnPersonalInfo()
        {
            if (string.IsNullOrWhiteSpace(PreviewPassportFirstName) && !string.IsNullOrWhiteSpace(personalInfoData.FirstName))
            {
                PreviewPassportFirstName = personalInfoData.FirstName;
            }

            if (string.IsNullOrWhiteSpace(PreviewPassportSecondName) && !string.IsNullOrWhiteSpace(personalInfoData.SecondName))
            {
                PreviewPassportSecondName = personalInfoData.SecondName;
            }

            if (string.IsNullOrWhiteSpace(PreviewPassportThirdName) && !string.IsNullOrWhiteSpace(personalInfoData.ThirdName))
            {
                PreviewPassportThirdName = personalInfoData.ThirdName;
            }
        }

        /// <summary>
        /// Bound to the action that resets the previous-passport section; it always returns the
        /// instance made in the constructor.
        /// </summary>
        public RelayCommand ClearCommand
        {
            get
            {
                return this.clearCommand;
            }
        }

        /// <summary>
        /// Blanks every previous-passport field through its own setter, so each one is validated
        /// and marked modified. It raises the same notifications once more and ends by switching
        /// HasPreviewPassport off. Because that last assignment is false, no names are copied back
        /// in.
        /// </summary>
        private void OnClearCommand()
        {
            this.PreviewPassportFirstName = string.Empty;
            this.PreviewPassportSecondName = string.Empty;
            this.PreviewPassportThirdName = string.Empty;

            this.PreviewPassportSerie = string.Empty;

            this.PreviewPassportNumber = string.Empty;

            this.PreviewPassportNumber = string.Empty;

            // The setter runs twice, ending with null. Both runs notify, validate and mark the
            // model modified.
            this.PreviewPassportDate = DateTime.Today;
            this.PreviewPassportDate = null;

            this.PreviewPassportIssuingAuthority = string.Empty;

            // Also switches the previous passport back from the foreign-format alternative before
            // its text is blanked.
            this.IsUseOtherFormatPreviewPassport = false;

            this.PreviewOtherFormatPassport = string.Empty;

            this.NotifyPropertyChanged("PreviewPassportFirstName");
            this.NotifyPropertyChanged("PreviewPassportSecondName");
            this.NotifyPropertyChanged("PreviewPassportThirdName");
            this.NotifyPropertyChanged("PreviewPassportSerie");
            this.NotifyPropertyChanged("PreviewPassportNumber");
            this.NotifyPropertyChanged("PreviewPassportDate");
            this.NotifyPropertyChanged("PreviewPassportIssuingAuthority");
            this.NotifyPropertyChanged("IsUseOtherFormatPreviewPassport");
            this.NotifyPropertyChanged("PreviewOtherFormatPassport");
            // Assigned after the fields are cleared, so the Validate call inside the
            // HasPreviewPassport setter sees empty previous-passport data.
            this.HasPreviewPassport = false;

            this.SetIsModifedTrue();
        }

        /// <summary>
        /// Unlike the series, number and authority setters, the three name setters store the result
        /// of TextBoxWatermark.FirstSymbolUpper(value), not the raw input.
        /// </summary>
        public string PreviewPassportFirstName
        {
            get
            {
                return Item.PreviousPassport.FirstName ?? string.Empty;
            }

            set
            {
                this.Item.PreviousPassport.FirstName = TextBoxWatermark.FirstSymbolUpper(value);
                this.NotifyPropertyChanged("PreviewPassportFirstName");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledPreviewPassportFirstName
        {
            get
            {
                return Item.PreviousPassport.FirstName_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessagePreviewPassportFirstName
        {
            get
            {
                return Item.PreviousPassport.FirstName_errorMessage;
            }
        }

        public string HeaderPreviewPassportFirstName
        {
            get
            {
                return "Имя";
            }
        }

        public string PreviewPassportSecondName
        {
            get
            {
                return Item.PreviousPassport.SecondName ?? string.Empty;
            }

            set
            {
                Item.PreviousPassport.SecondName = TextBoxWatermark.FirstSymbolUpper(value);
                this.NotifyPropertyChanged("PreviewPassportSecondName");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledPreviewPassportSecondName
        {
            get
            {
                return Item.PreviousPassport.SecondName_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessagePreviewPassportSecondName
        {
            get
            {
                return Item.PreviousPassport.SecondName_errorMessage;
            }
        }

        public string HeaderPreviewPassportSecondName
        {
            get
            {
                return "Фамилия";
            }
        }

        public string PreviewPassportThirdName
        {
            get
            {
                return Item.PreviousPassport.ThirdName ?? string.Empty;
            }

            set
            {
                Item.PreviousPassport.ThirdName = TextBoxWatermark.FirstSymbolUpper(value);
                this.NotifyPropertyChanged("PreviewPassportThirdName");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledPreviewPassportThirdName
        {
            get
            {
                return Item.PreviousPassport.ThirdName_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessagePreviewPassportThirdName
        {
            get
            {
                return Item.PreviousPassport.ThirdName_errorMessage;
            }
        }

        public string HeaderPreviewPassportThirdName
        {
            get
            {
                return "Отчество";
            }
        }

        /// <summary>
        /// The previous passport's series and number sit in Item.PreviousPassport.SN. They are
        /// stored as given and coalesced to string.Empty when read.
        /// </summary>
        public string PreviewPassportSerie
        {
            get
            {
                return Item.PreviousPassport.SN.Serie ?? string.Empty;
            }

            set
            {
                Item.PreviousPassport.SN.Serie = value;
                this.NotifyPropertyChanged("PreviewPassportSerie");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledPreviewPassportSerie
        {
            get
            {
                return Item.PreviousPassport.SN.Serie_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessagePreviewPassportSerie
        {
            get
            {
                return Item.PreviousPassport.SN.Serie_errorMessage;
            }
        }

        public string PreviewPassportNumber
        {
            get
            {
                return Item.PreviousPassport.SN.Number ?? string.Empty;
            }

            set
            {
                Item.PreviousPassport.SN.Number = value;
                this.NotifyPropertyChanged("PreviewPassportNumber");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledPreviewPassportNumber
        {
            get
            {
                return Item.PreviousPassport.SN.Number_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessagePreviewPassportNumber
        {
            get
            {
                return Item.PreviousPassport.SN.Number_errorMessage;
            }
        }

        /// <summary>
        /// Nullable like PassportDate, and with its own pair of Unfilled and NotValid flags below.
        /// </summary>
        public DateTime? PreviewPassportDate
        {
            get
            {
                return Item.PreviousPassport.Date;
            }

            set
            {
                Item.PreviousPassport.Date = value;
                this.NotifyPropertyChanged("PreviewPassportDate");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledPreviewPassportDate
        {
            get
            {
                return Item.PreviousPassport.Date_errorType == ErrorType.Unfilled;
            }
        }

        /// <summary>
        /// True only for NotValid on the previous passport's date, so it is never true together
        /// with IsShowErrorUnfilledPreviewPassportDate.
        /// </summary>
        public bool IsShowErrorDateValidPreviewPassportDate
        {
            get
            {
                return Item.PreviousPassport.Date_errorType == ErrorType.NotValid;
            }
        }

        public string ErrorMessagePreviewPassportDate
        {
            get
            {
                return Item.PreviousPassport.Date_errorMessage;
            }
        }

        public string PreviewPassportIssuingAuthority
        {
            get
            {
                return Item.PreviousPassport.IssuingAuthority ?? string.Empty;
            }

            set
            {
                Item.PreviousPassport.IssuingAuthority = value;
                this.NotifyPropertyChanged("PreviewPassportIssuingAuthority");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledPreviewPassportIssuingAuthority
        {
            get
            {
                return Item.PreviousPassport.IssuingAuthority_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessagePreviewPassportIssuingAuthority
        {
            get
            {
                return Item.PreviousPassport.IssuingAuthority_errorMessage;
            }
        }

        /// <summary>
        /// Independent of the combined IsUseOtherFormatPassportOrCertificateOfBirth, which reads
        /// only the current passport and the certificate, so this setter does not notify it.
        /// </summary>
        public bool IsUseOtherFormatPreviewPassport
        {
            get
            {
                return Item.PreviousPassport.AnotherFormat.Use;
            }

            set
            {
                Item.PreviousPassport.AnotherFormat.Use = value;
                this.NotifyPropertyChanged("IsUseOtherFormatPreviewPassport");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        /// <summary>
        /// Previous passport's foreign-format text, mapped as
        /// "Passport@PreviewOtherFormatPassport".
        /// </summary>
        public string PreviewOtherFormatPassport
        {
            get
            {
                return Item.PreviousPassport.AnotherFormat.Passport ?? string.Empty;
            }

            set
            {
                Item.PreviousPassport.AnotherFormat.Passport = value;
                this.NotifyPropertyChanged("PreviewOtherFormatPassport");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledPreviewOtherFormatPassport
        {
            get
            {
                return Item.PreviousPassport.AnotherFormat.Passport_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessagePreviewOtherFormatPassport
        {
            get
            {
                return Item.PreviousPassport.AnotherFormat.Passport_errorMessage;
            }
        }

        /// <summary>
        /// Chooses between the passport and the birth certificate. The setter raises notifications
        /// for the three properties that read this flag. Switching does not clear the data entered
        /// for the document not chosen.
        /// </summary>
        public bool IsCertificateOfBirth
        {
            get
            {
                return Item.IsCertificateOfBirth;
            }

            set
            {
                Item.IsCertificateOfBirth = value;
                this.NotifyPropertyChanged("IsCertificateOfBirth");
                this.NotifyPropertyChanged("IsUseOtherFormatPassportOrCertificateOfBirth");
                this.NotifyPropertyChanged("Descriptions");
                this.NotifyPropertyChanged("HelpCommand");
                this.SetIsModifedTrue();
                this.Validate();
            }
        }

        /// <summary>
        /// Label for the passport choice; IsCertificateOfBirthTextVariant2 labels the certificate
        /// choice.
        /// </summary>
        public string IsCertificateOfBirthTextVariant1
        {
            get
            {
                return "Паспорт";
            }
        }

        public string IsCertificateOfBirthTextVariant2
        {
            get
            {
                return "Свидетельство о рождении";
            }
        }

        /// <summary>
        /// The certificate's series and number sit in Item.CertificateOfBirth.SN, with the same
        /// null-to-empty getter and store-notify-validate-modify setter as the passport's.
        /// </summary>
        public string CertificateOfBirthSerie
        {
            get
            {
                return Item.CertificateOfBirth.SN.Serie ?? string.Empty;
            }

            set
            {
                Item.CertificateOfBirth.SN.Serie = value;
                this.NotifyPropertyChanged("CertificateOfBirthSerie");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledCertificateOfBirthSerie
        {
            get
            {
                return Item.CertificateOfBirth.SN.Serie_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessageCertificateOfBirthSerie
        {
            get
            {
                return Item.CertificateOfBirth.SN.Serie_errorMessage;
            }
        }

        public string CertificateOfBirthNumber
        {
            get
            {
                return Item.CertificateOfBirth.SN.Number ?? string.Empty;
            }

            set
            {
                Item.CertificateOfBirth.SN.Number = value;
                this.NotifyPropertyChanged("CertificateOfBirthNumber");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledCertificateOfBirthNumber
        {
            get
            {
                return Item.CertificateOfBirth.SN.Number_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessageCertificateOfBirthNumber
        {
            get
            {
                return Item.CertificateOfBirth.SN.Number_errorMessage;
            }
        }

        /// <summary>
        /// Nullable; the certificate date can be flagged Unfilled or NotValid, like the passport
        /// dates.
        /// </summary>
        public DateTime? CertificateOfBirthDate
        {
            get
            {
                return Item.CertificateOfBirth.Date;
            }

            set
            {
                Item.CertificateOfBirth.Date = value;
                this.NotifyPropertyChanged("CertificateOfBirthDate");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledCertificateOfBirthDate
        {
            get
            {
                return Item.CertificateOfBirth.Date_errorType == ErrorType.Unfilled;
            }
        }

        public bool IsShowErrorDateValidCertificateOfBirthDate
        {
            get
            {
                return Item.CertificateOfBirth.Date_errorType == ErrorType.NotValid;
            }
        }

        public string ErrorMessageCertificateOfBirthDate
        {
            get
            {
                return Item.CertificateOfBirth.Date_errorMessage;
            }
        }

        public string CertificateOfBirthIssuingAuthority
        {
            get
            {
                return Item.CertificateOfBirth.IssuingAuthority ?? string.Empty;
            }

            set
            {
                Item.CertificateOfBirth.IssuingAuthority = value;
                this.NotifyPropertyChanged("CertificateOfBirthIssuingAuthority");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledCertificateOfBirthIssuingAuthority
        {
            get
            {
                return Item.CertificateOfBirth.IssuingAuthority_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessageCertificateOfBirthIssuingAuthority
        {
            get
            {
                return Item.CertificateOfBirth.IssuingAuthority_errorMessage;
            }
        }

        /// <summary>
        /// Also notifies the combined flag, which reads this value whenever IsCertificateOfBirth is
        /// true. It marks the model modified before validating.
        /// </summary>
        public bool IsUseOtherFormatCertificateOfBirth
        {
            get
            {
                return Item.CertificateOfBirth.OtherFormat.Use;
            }

            set
            {
                Item.CertificateOfBirth.OtherFormat.Use = value;
                this.NotifyPropertyChanged("IsUseOtherFormatCertificateOfBirth");
                this.NotifyPropertyChanged("IsUseOtherFormatPassportOrCertificateOfBirth");
                this.SetIsModifedTrue();
                this.Validate();
            }
        }

        /// <summary>
        /// Reads and writes OtherFormat.CertificateOfBirth, the member named in the
        /// "CertificateOfBirth@OtherFormatCertificateOfBirth" entry.
        /// </summary>
        public string OtherFormatCertificateOfBirth
        {
            get
            {
                return Item.CertificateOfBirth.OtherFormat.CertificateOfBirth ?? string.Empty;
            }

            set
            {
                Item.CertificateOfBirth.OtherFormat.CertificateOfBirth = value;
                this.NotifyPropertyChanged("OtherFormatCertificateOfBirth");
                this.Validate();
                SetIsModifedTrue();
            }
        }

        public bool IsShowErrorUnfilledOtherFormatCertificateOfBirth
        {
            get
            {
                return Item.CertificateOfBirth.OtherFormat.CertificateOfBirth_errorType == ErrorType.Unfilled;
            }
        }

        public string ErrorMessageOtherFormatCertificateOfBirth
        {
            get
            {
                return Item.CertificateOfBirth.OtherFormat.CertificateOfBirth_errorMessage;
            }
        }

        public string HeaderOtherFormatCertificateOfBirth
        {
            get
            {
                return "Другой формат свидетельства о рождении";
            }
        }

        /// <summary>
        /// Picks the other-format flag of whichever document is chosen. Example:
        /// IsCertificateOfBirth true, certificate other-format false, passport other-format true
        /// gives false. The setters of all three inputs raise this name.
        /// </summary>
        public bool IsUseOtherFormatPassportOrCertificateOfBirth
        {
            get
            {
                return this.IsCertificateOfBirth ? this.IsUseOtherFormatCertificateOfBirth : this.IsUseOtherFormatPassport;
            }
        }

        /// <summary>
        /// Public auto-property with a lowercase name and no notification. Assigning it directly
        /// changes IsExpanded silently.
        /// </summary>
        public bool isExpanded { get; set; }

        /// <summary>
        /// Notifying wrapper over isExpanded. It is view state only: it is not stored in Item, not
        /// validated and does not mark the model modified.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }

            set
            {
                this.isExpanded = value;
                this.NotifyPropertyChanged("IsExpanded");
            }
        }
    }
}
