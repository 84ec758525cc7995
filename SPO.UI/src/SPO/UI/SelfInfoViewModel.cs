/*
 * Binds a personal-data record to a form for surname, first name, patronymic and sex. The name
 * properties read and write fields of the wrapped PersonalInfoFailData, and each write notifies
 * the view and sets IsModifed. Changing Sex first stores the names typed for the old sex. It then
 * refilters both suggestion lists from Globals.DataSetSprs by the new sex, writes back the names
 * remembered for the new sex and raises OnChangeSex. Label and help texts are constant strings,
 * and Refresh re-announces the model-backed properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPO.DataClass;
using SPO.ControlLibraryGreen;

namespace SPO.UI
{
        public class SelfInfoViewModel : ViewModelBase
        {

            #region Наблюдаемые и конструкторы

            /// <summary>
            /// Names last entered for each sex. SetNameCollection saves into one set and restores
            /// from the other, so switching sex and back brings the earlier names back. They start
            /// as String.Empty, so the first switch to a sex writes empty values through the name
            /// setters.
            /// </summary>
            private string MemoryFirstNameMale = String.Empty;
            private string MemoryFirstNameFemale = String.Empty;
            private string MemorySecondNameMale = String.Empty;
            private string MemorySecondNameFemale = String.Empty;
            private string MemoryThirdNameMale = String.Empty;
            private string MemoryThirdNameFemale = String.Empty;

            /// <summary>
            /// Raised at the end of SetNameCollection, after the lists and names are updated. It is
            /// a public field, so it is checked for null before it is raised.
            /// </summary>
            public EventHandler<EventArgs> OnChangeSex;

            /// <summary>
            /// Reached only through the public constructor. It sets the field isEnabled directly,
            /// so no change notification is raised during construction.
            /// </summary>
            private SelfInfoViewModel(): base() 
            {
                IsEnabledSearchFunctionSecondName = true;
                IsEnabledSearchFunctionThirdName = true;
                isEnabled = true;
            }

            public SelfInfoViewModel(PersonalInfoFailData _selfInfo): this() 
            {
                // Checked first because every model-backed property dereferences selfInfo, and the
                // two collection queries read Sex from it.
                if (_selfInfo == null)
                {
                    throw new ArgumentNullException("PersonInfoViewModel.selfInfo can not be null");
                }
                selfInfo = _selfInfo;
                // The lists are filtered by the record's current sex. Sex is not assigned here, so
                // SetNameCollection does not run during construction.
                SecondNamesCollection = GetSelectedSecondNameCollection();
                ThirdNameCollection = GetSelectedThirdNameCollection();


                IsEnabledSearchFunctionSecondName = true;
                IsEnabledSearchFunctionThirdName = true;

            }

            /// <summary>
            /// Bound suggestion list. It is replaced as a whole on a sex change, and the setter
            /// notifies so the view rebinds.
            /// </summary>
            IEnumerable<Item3PropString> secondNamesCollection = null;
            public IEnumerable<Item3PropString> SecondNamesCollection
            {
                get { return secondNamesCollection; }
                set
                {
                    secondNamesCollection = value;
                    NotifyPropertyChanged("SecondNamesCollection");
                }
            }

            IEnumerable<Item3PropString> thirdNameCollection = null;
            public IEnumerable<Item3PropString> ThirdNameCollection
            {
                get { return thirdNameCollection; }
                set
                {
                    thirdNameCollection = value;
                    NotifyPropertyChanged("ThirdNameCollection");
                }
            }


            /// <summary>
            /// Called from the Sex setter after selfInfo.ismale already holds the new value. When
            /// the new Sex is false, the names currently shown were entered as male and are saved
            /// as male, and the reverse for true. The names saved for the new sex are then
            /// restored. Example: the form is male with a surname typed and is switched to female;
            /// the surname goes to MemorySecondNameMale, and SecondName becomes
            /// MemorySecondNameFemale.
            /// </summary>
            private  void SetNameCollection()
            {
                if (Sex == false)
                {
                    MemorySecondNameMale = SecondName;
                    MemoryThirdNameMale = ThirdName;
                    MemoryFirstNameMale = FirstName;
                }
                else
                {
                    MemorySecondNameFemale = SecondName;
                    MemoryThirdNameFemale = ThirdName;
                    MemoryFirstNameFemale = FirstName;
                }
                SecondNamesCollection = GetSelectedSecondNameCollection();
                ThirdNameCollection = GetSelectedThirdNameCollection();
                // The search flags are false while the names are written back and set true
                // afterwards, so controls bound to them see the restore while searching is off.
                IsEnabledSearchFunctionSecondName = false;
                IsEnabledSearchFunctionThirdName = false;

                #region Заполнение выпадающих комбобоксов

                // Each restoring setter runs FirstSymbolUpper, notifies and sets IsModifed, so
                // every sex switch marks the form modified.
                if (Sex == true)
                {
                    SecondName = MemorySecondNameMale;
                    ThirdName = MemoryThirdNameMale;
                    FirstName = MemoryFirstNameMale;
                }
                else
                {
                    SecondName = MemorySecondNameFemale;
                    ThirdName = MemoryThirdNameFemale;
                    FirstName = MemoryFirstNameFemale;
                }
                #endregion

                IsEnabledSearchFunctionSecondName = true;
                IsEnabledSearchFunctionThirdName = true;
                
                if (OnChangeSex != null)
                {
                    OnChangeSex(this, new EventArgs()); 
                }

            }

        #endregion

            #region Функции

            /// <summary>
            /// Returns a deferred LINQ query over FIO_names3, so the filter runs again each time
            /// the bound view enumerates it. A true Sex selects "male" entries, and false selects
            /// "female".
            /// </summary>
            private IEnumerable<Item3PropString> GetSelectedSecondNameCollection()
            {
                if (Sex == true) //Мужской
                {
                    return (from p in Globals.DataSetSprs.FIO_names3 where p.Gender == "male" select p); 
                }
                return (from p in Globals.DataSetSprs.FIO_names3 where p.Gender == "female" select p); 
            }

            /// <summary>
            /// Same pattern over FIO_patronymic3 for the patronymic suggestions.
            /// </summary>
            private IEnumerable<Item3PropString> GetSelectedThirdNameCollection()
            {
                if (Sex == true) //Мужской
                {
                    return (from p in Globals.DataSetSprs.FIO_patronymic3 where p.Gender == "male" select p); 
                }
                return (from p in Globals.DataSetSprs.FIO_patronymic3 where p.Gender == "female" select p); 
            }

        #endregion

        #region Данные из модели

            private PersonalInfoFailData selfInfo; 

            /// <summary>
            /// A null name in the model is shown as an empty string. Writes pass the value through
            /// TextBoxWatermark.FirstSymbolUpper before it is stored.
            /// </summary>
            public String FirstName 
            { 
                get 
                {
                    return selfInfo.name ?? String.Empty; 
                }
                set 
                {
                    selfInfo.name = TextBoxWatermark.FirstSymbolUpper(value); NotifyPropertyChanged("FirstName"); IsModifed = true; 
                } 
            }

            /// <summary>
            /// SecondName maps to the model's surname field, and ThirdName maps to patronymic.
            /// </summary>
            public String SecondName 
            { 
                get 
                {
                    return selfInfo.surname ?? String.Empty;
                } 
                set 
                {
                    selfInfo.surname = TextBoxWatermark.FirstSymbolUpper(value); NotifyPropertyChanged("SecondName"); IsModifed = true; 
                } 
            }

            public String ThirdName 
            { 
                get 
                {
                    return selfInfo.patronymic ?? String.Empty;
                } 
                set 
                {
                    selfInfo.patronymic = TextBoxWatermark.FirstSymbolUpper(value); NotifyPropertyChanged("ThirdName"); IsModifed = true; 
                } 
            }

            /// <summary>
            /// The early return on an unchanged value keeps a repeated assignment from re-running
            /// SetNameCollection. Re-running it would overwrite the remembered names and mark the
            /// form modified.
            /// </summary>
            public Boolean Sex 
            { 
                get 
                {
                    return selfInfo.ismale;
                } 
                set 
                {
                    if (selfInfo.ismale == value) return;
                    selfInfo.ismale = value; NotifyPropertyChanged("Sex"); IsModifed = true; SetNameCollection(); 
                } 
            }

            #endregion



        #region Свойства ViewModel

        public String Description
        {
            get { return "Фамилия, имя, отчество указываются в именительном падеже согласно паспорту.\n" + "При отсутствии отчества соответствующее поле не заполняется."; }
        }

        /// <summary>
        /// Builds a new list on every read.
        /// </summary>
        public IEnumerable<string> FamilyMemberCollection
        {
            get { return new List<string>() { "Супруги", "Супруга", "Несовершеннолетнего ребёнка" }; }
        }


        public String HeaderSex
        {
            get { return "Пол"; }
        }

        public String HeaderFirstName
        {
            get { return "Имя"; }
        }

        public String HeaderSecondName
        {
            get { return "Фамилия"; }
        }

        public String HeaderThirdName 
        {
            get { return "Отчество"; }
        }
        public String HeaderDateOfBirth
        {
            get { return "Дата рождения"; }
        }

        public String SexTextVariant1
        {
            get { return "Мужской"; }
        }

        public String SexTextVariant2
        {
            get { return "Женский"; }

        }

        #region Доступность

        /// <summary>
        /// Both search flags start false, are set true by the constructors and are cleared briefly
        /// during SetNameCollection.
        /// </summary>
        private bool isEnabledSearchFunctionSecondName = false;
        public Boolean IsEnabledSearchFunctionSecondName
        {
            get
            {
                return isEnabledSearchFunctionSecondName;
            }
            set
            {
                isEnabledSearchFunctionSecondName = value; NotifyPropertyChanged("IsEnabledSearchFunctionSecondName");
            }
        }
        private bool isEnabledSearchFunctionThirdName = false;
        public Boolean IsEnabledSearchFunctionThirdName
        {
            get
            {
                return isEnabledSearchFunctionThirdName;
            }
            set
            {
                isEnabledSearchFunctionThirdName = value; NotifyPropertyChanged("IsEnabledSearchFunctionThirdName");
            }
        }

        private bool isEnabled = false;
        public Boolean IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value; NotifyPropertyChanged("IsEnabled");
            }
        }
        #endregion

        #endregion

        #region Пересчет свойств

        /// <summary>
        /// Raises change notifications for the four model-backed properties only, for when selfInfo
        /// has changed without going through these setters. The suggestion lists are not refiltered
        /// here.
        /// </summary>
        public void Refresh()
        {
            NotifyPropertyChanged("FirstName");
            NotifyPropertyChanged("SecondName");
            NotifyPropertyChanged("ThirdName");
            NotifyPropertyChanged("Sex");
        }

        #endregion
    }
}
