/*
 * Edits one person record for binding: name, surname, patronymic, sex, family-member relation and
 * whether the person lives with a former spouse's children, with every setter marking the model
 * modified. Surname and patronymic suggestions come from reference tables in Globals.DataSetSprs
 * filtered by gender. Typing starts a 1.5-second one-shot timer, and its elapsed handler filters
 * on a background task and then updates the dropdown list. Sex and relation are kept in step: the
 * relation setter derives sex through SetSex, and the sex setter adjusts the relation index
 * through SetFamilyMember. The remove and add buttons only raise events for an owner to handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using System.Timers;
using System.Threading.Tasks;
namespace SPO.UI
{
    public class PersonInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Таймер для фильтрации выпадающего списка фамилий.
        /// </summary>
        private Timer secondNameTimer;
        /// <summary>
        /// Таймер для фильтрации выпадающего списка отчеств.
        /// </summary>
        private Timer thirdNameTimer;
        /// <summary>
        /// Second relation list, taken from WhoseData1. It is linked to FamilyMemberCollection by
        /// Key, so the text stored in whose_data uses this list's wording while the display uses
        /// WhoseData.
        /// </summary>
        List<Item2Prop> familyMemberDatPadeg;

        /// <summary>
        /// Names last entered under each sex, so switching sex back and forth restores what was
        /// typed for each one. All start empty.
        /// </summary>
        string MemoryFirstNameMale = string.Empty;
        string MemoryFirstNameFemale = string.Empty;
        string MemorySecondNameMale = string.Empty;
        string MemorySecondNameFemale = string.Empty;
        string MemoryThirdNameMale = string.Empty;
        string MemoryThirdNameFemale = string.Empty;

        /// <summary>
        /// Private, so every instance comes through the public constructor with data. It sets
        /// default flags and buttons and wires both one-shot timers (AutoReset false), which fire
        /// once per Start.
        /// </summary>
        private PersonInfoViewModel()
        {
            familyMemberDatPadeg = Globals.DataSetSprs.WhoseData1.ToList();
             IsEnabledSearchFunctionSecondName = true;
             IsEnabledSearchFunctionThirdName = true;
             IsFamilyMemberVisible = true;
             isEnabled = true;
             isButtonsVisible = true;
             isAddButtonVisible = true;
             removeMe = new RelayCommand(this.BtnRemove_Click);
             addNewPerson = new RelayCommand(this.BtnAddNewPerson_Click);
             this.textFindSecondNamesCommand = new RelayCommand(this.OnTextFindSecondNamesCommand);
             // 1500 ms, so the surname filter runs only after a 1.5-second pause in typing.
             this.secondNameTimer = new Timer(1500);
             this.secondNameTimer.Elapsed += new ElapsedEventHandler(secondNameTimerElapsed);
             this.secondNameTimer.AutoReset = false;

             this.textFindThirdNamesCommand = new RelayCommand(this.OnTextFindThirdNamesCommand);
             this.thirdNameTimer = new Timer(1500);
             this.thirdNameTimer.Elapsed += new ElapsedEventHandler(thirdNameTimerElapsed);
             this.thirdNameTimer.AutoReset = false;
        }

        /// <summary>
        /// Null data is rejected because nearly every property reads personData. The initial sex
        /// then selects the surname and patronymic lists.
        /// </summary>
        public PersonInfoViewModel(PersonInfoData _persondata) : this()
        {
            if (_persondata == null) throw new ArgumentNullException("PersonInfoViewModel.PersonData can not be null");
            this.personData = _persondata;
            this.SecondNamesCollection = this.GetSelectedSecondNameCollection();
            this.ThirdNameCollection = this.GetSelectedThirdNameCollection();
            IsEnabledSearchFunctionSecondName = true;
            IsEnabledSearchFunctionThirdName = true;
        }

        /// <summary>
        /// Called after Sex has already changed. The !Sex branch saves the current names under the
        /// previous sex, the lists are reloaded for the new sex, and the names remembered for the
        /// new sex are written back. Example: names typed while male, then Sex set to false, are
        /// saved to the Male fields, and the Female fields (empty on the first switch) replace
        /// them; switching back restores the male names. The search flags are off during the
        /// write-back and on again afterwards, and then OnChangeSex is raised.
        /// </summary>
        private void SetNameCollection()// - выставляет на выбор только пол-соответствующие имена
        {
            if (!Sex) // галочка мужской
            {
                MemorySecondNameMale = SecondName;
                MemoryThirdNameMale = ThirdName;
                MemoryFirstNameMale = FirstName;
            }
            else // отметка женский
            {
                MemorySecondNameFemale = SecondName;
                MemoryThirdNameFemale = ThirdName;
                MemoryFirstNameFemale = FirstName;
            }

            this.SecondNamesCollection = this.GetSelectedSecondNameCollection();
            this.ThirdNameCollection = this.GetSelectedThirdNameCollection();
            IsEnabledSearchFunctionSecondName = false;
            IsEnabledSearchFunctionThirdName = false;
            //эта ерунда нужна - для обновления имён. программа не умеет сама обновлять СОчетание признака и comboboxover
            if (Sex) // галочка мужской
            {
                SecondName = MemorySecondNameMale;
                ThirdName = MemoryThirdNameMale;
                FirstName = MemoryFirstNameMale;
            }
            else // отметка женский
            {
                SecondName = MemorySecondNameFemale;
                ThirdName = MemoryThirdNameFemale;
                FirstName = MemoryFirstNameFemale;
            }
           
            IsEnabledSearchFunctionSecondName = true;
            IsEnabledSearchFunctionThirdName = true;
            if (this.OnChangeSex != null) { this.OnChangeSex(this, new System.EventArgs()); }
            

        }
        /// <summary>
        /// Sex true selects entries tagged "male" and false selects "female". The result is a
        /// deferred query, so it is evaluated again on each enumeration.
        /// </summary>
        private System.Collections.Generic.IEnumerable<Item3PropString> GetSelectedSecondNameCollection()
        {
            if (Sex) //male - because Sex - is true
            {
                return Globals.DataSetSprs.FIO_names3.Where(p => p.Gender == "male");
            }
            return Globals.DataSetSprs.FIO_names3.Where(p => p.Gender == "female");
        }
        private System.Collections.Generic.IEnumerable<Item3PropString> GetSelectedThirdNameCollection()
        {
            if (Sex) //male - because Sex - is true
            {
                return Globals.DataSetSprs.FIO_patronymic3.Where(p => p.Gender == "male");
            }
            return Globals.DataSetSprs.FIO_patronymic3.Where(p => p.Gender == "female");
        }

        /// <summary>
        /// Период родства
        /// </summary>
        public string FamilyMember
        {
            get
            {
                // Looks up the stored whose_data case-insensitively in the WhoseData1 list. If
                // found, it returns the FamilyMemberCollection value with the same Key; otherwise
                // it returns the stored text as is, or an empty string when that is null.
                var slctFamMem = this.familyMemberDatPadeg.Where(i => (!string.IsNullOrWhiteSpace(personData.whose_data) && i.Value.ToLower() == personData.whose_data.ToLower()));
                return slctFamMem.Count() > 0 ? (this.FamilyMemberCollection.Where(i => i.Key == slctFamMem.First().Key).First().Value) : personData.whose_data ?? string.Empty;
            }
            set
            {
                
                // The reverse mapping: a display value found case-insensitively in
                // FamilyMemberCollection is stored as the WhoseData1 value with the same Key,
                // while blank or unknown text is stored verbatim.
                var slctdPadeg =  this.FamilyMemberCollection.Where(i => (!string.IsNullOrWhiteSpace(value) && i.Value.ToLower() == value.ToLower()));
                if (slctdPadeg.Count() > 0)
                {
                    this.personData.whose_data = this.familyMemberDatPadeg.Where(i => i.Key == slctdPadeg.First().Key).First().Value;
                }
                else
                {
                    this.personData.whose_data = value;
                }
                this.NotifyPropertyChanged("FirstName");
                this.IsModifed = true;
                // Derives sex from the new relation index. Changing Sex here in turn reloads the
                // name lists and runs SetFamilyMember.
                SetSex();
                NotifyPropertyChanged("IsLivingWithExSponseEnable");
                
                // When the new relation allows the flag, the remembered value is restored. When it
                // does not, a set flag is cleared but remembered, so it comes back if that
                // relation is chosen again.
                if (IsLivingWithExSponseEnable)
                { IsLivesWithExSponseChildren = isLivesWithExSponseChildrenTemp; }
                else
                {
                    if (IsLivesWithExSponseChildren)
                    {
                        // Clearing the flag through its setter also writes false to the temp
                        // field, so the temp must be set back to true afterwards.
                        IsLivesWithExSponseChildren = false; isLivesWithExSponseChildrenTemp = true;
                    }
                }
            }
        }        
        int familyMemberIndex= -1;
        public int FamilyMemberIndex
        {
            get
            {
                // Recomputed from FamilyMember on every read as the Key of the matching
                // FamilyMemberCollection entry. If no entry matches, the last stored index is
                // returned, which is -1 until one is set.
                var found = FamilyMemberCollection.Where(i => i.Value.ToLower() == FamilyMember.ToLower());
                if (found.Count() > 0)
                {
                    familyMemberIndex = found.First().Key;
                }
                return familyMemberIndex;
            }
            set
            {
                // Only stores and notifies; FamilyMember is not changed, so whenever FamilyMember
                // matches an entry, the next read replaces the stored value with that entry's Key.
                if (familyMemberIndex != value)
                {
                    this.familyMemberIndex = value;
                    this.NotifyPropertyChanged("FamilyMemberIndex");
                    this.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Имя
        /// </summary>
        public string FirstName
        {
            get
            {
                return personData.name ?? string.Empty;
            }
            set
            {
                // FirstSymbolUpper adjusts the first letter before storing; the surname and
                // patronymic setters do the same.
                personData.name = TextBoxWatermark.FirstSymbolUpper(value);
                NotifyPropertyChanged("FirstName");
                this.IsModifed = true;
            }
        }
        #region Фамилия
        public RelayCommand textFindSecondNamesCommand;
        public RelayCommand TextFindSecondNamesCommand { get { return textFindSecondNamesCommand; } }
        private void OnTextFindSecondNamesCommand()
        {
            // Stop followed by Start restarts the 1.5-second countdown, so the filter runs once
            // after the last keystroke.
            secondNameTimer.Stop();
            secondNameTimer.Start();
        }

        private void secondNameTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Filters the current gender's surname list by the typed text on a thread-pool task.
            // The continuation stores the result, notifies and opens the dropdown only when
            // something matched; this handler never closes the dropdown.
            Task.Factory.StartNew(() =>
                FuncDirs.FindFiltredText(this.GetSelectedSecondNameCollection(), SecondName)
                ).ContinueWith(t =>
                    {
                        this.secondNamesCollection = t.Result;
                        NotifyPropertyChanged("SecondNamesCollection");
                        // Count() enumerates the filtered result; an empty result leaves the
                        // dropdown state unchanged.
                        if (this.secondNamesCollection != null && this.secondNamesCollection.Count() > 0) { IsShowDropDownSecondName = true; }
                    }
                    );
        }
        bool isShowDropDownSecondName;
        public bool IsShowDropDownSecondName
        {
            get
            {
                return isShowDropDownSecondName;
            }
            set
            {
                if (isShowDropDownSecondName != value)
                {
                    isShowDropDownSecondName = value;
                    this.NotifyPropertyChanged("IsShowDropDownSecondName");
                }
            }
        }
        public string SecondName
        {
            get
            {
                return personData.surname ?? string.Empty;
            }
            set
            {
                personData.surname = TextBoxWatermark.FirstSymbolUpper(value);
                NotifyPropertyChanged("SecondName");
                this.IsModifed = true;
            }
        }
        #endregion
        #region Отчество
        public string ThirdName
        {
            get
            {
                return personData.patronymic ?? string.Empty;
            }
            set
            {
                personData.patronymic = TextBoxWatermark.FirstSymbolUpper(value); ;
                NotifyPropertyChanged("ThirdName");
                this.IsModifed = true;
            }
        }
        public RelayCommand textFindThirdNamesCommand;
        public RelayCommand TextFindThirdNamesCommand { get { return textFindThirdNamesCommand; } }
        bool isShowDropDownThirdName;
        public bool IsShowDropDownThirdName
        {
            get
            {
                return isShowDropDownThirdName;
            }
            set
            {
                if (isShowDropDownThirdName != value)
                {
                    isShowDropDownThirdName = value;
                    this.NotifyPropertyChanged("IsShowDropDownThirdName");
                }
            }
        }
        #endregion


        IEnumerable<Item3PropString> secondNamesCollection;
        IEnumerable<Item3PropString> thirdNameCollection;
        /// <summary>
        /// Same background filtering as the surname handler, applied to the patronymic list and
        /// ThirdName.
        /// </summary>
        private void thirdNameTimerElapsed(object sender, ElapsedEventArgs e)
        {
            Task.Factory.StartNew(() =>
                FuncDirs.FindFiltredText(this.GetSelectedThirdNameCollection(), ThirdName)
                ).ContinueWith(t =>
                    {
                        this.thirdNameCollection = t.Result;
                        NotifyPropertyChanged("ThirdNameCollection");
                        if (this.thirdNameCollection != null && this.thirdNameCollection.Count() > 0) { IsShowDropDownThirdName = true; }
                    }
                    );
        }
        /// <summary>
        /// Unlike the surname command, no Stop precedes Start here.
        /// </summary>
        private void OnTextFindThirdNamesCommand()
        {
            thirdNameTimer.Start();
        }

        /// <summary>
        /// Пол
        /// </summary>
        public bool Sex
        {
            get
            {
                return personData.ismale;
            }
            set
            {
                // A change is applied only when the value differs: it is stored, the model is
                // marked modified, the lists and remembered names are swapped, and then the
                // relation index is aligned with the new sex.
                if (personData.ismale != value)
                {
                    personData.ismale = value;
                    this.NotifyPropertyChanged("Sex");
                    this.IsModifed = true;

                    SetNameCollection();
                    SetFamilyMember();
                }
            }
        }
        /// <summary>
        /// бывает что галочки пола выставлены, чекбокс ребёнок.., и комбобокс период родства. а потом вверх увидимся  и передумаем выбирать период родства.
        /// вот в этом случае ставим верные галочки мужской женский.
        /// даже если поле заблокировано, то мы его всё равно мягко исправляем
        /// </summary>
        private void SetFamilyMember()
        {
            // Relation indices 0 and 1 are bound to sex: 0 goes with Sex false and 1 with Sex
            // true, so index 0 with Sex true becomes 1 and index 1 with Sex false becomes 0.
            // Because the getter recomputes the index from FamilyMember, the new value lasts only
            // while FamilyMember matches no entry.
            if (this.FamilyMemberIndex == 0 && Sex == true)
            {
                FamilyMemberIndex = 1;
            }

            if (this.FamilyMemberIndex == 1 && Sex == false)
            {
                this.FamilyMemberIndex = 0;
            }
        }
        private void SetSex()
        {
            // The reverse of SetFamilyMember: index 0 sets Sex false and index 1 sets Sex true,
            // and other indices leave sex unchanged. The Sex setter does nothing when the value is
            // already equal, so this does not loop.
            if (this.FamilyMemberIndex == 0)
            {
                this.Sex = false;
            }
            if (this.FamilyMemberIndex == 1)
            {
                this.Sex = true;
            }
        }

        public string Description
        {
            get
            {
                return "Фамилия, имя, отчество указываются в родительном падеже согласно паспорту.\nПри отсутствии отчества соответствующее поле не заполняется.";
            }
        }
        /// <summary>
        /// Display list of relations. Its Key values are the FamilyMemberIndex values and the link
        /// to the WhoseData1 list.
        /// </summary>
        public IEnumerable<Item2Prop> FamilyMemberCollection
        {
            get
            {
                return Globals.DataSetSprs.WhoseData;
            }
        }
        PersonInfoData personData;

        public string HeaderSex { get { return "Пол"; } }
            /// <summary>
            /// Период родства
            /// </summary>
        public string HeaderFamilyMember { get { return "Член семьи"; } }
        public string HeaderFirstName { get { return "Имя"; } }
        public string HeaderSecondName { get { return "Фамилия"; } }
        public string HeaderThirdName { get { return "Отчество"; } }
        public string HeaderDateOfBirth { get { return "Дата рождения"; } }
        public string SexTextVariant1 { get { return "Мужской"; } }
        public string SexTextVariant2 { get { return "Женский"; } }

        /// <summary>
        /// Raised at the end of SetNameCollection after the names have been restored. It is a
        /// public delegate field, so any holder can also replace or invoke it.
        /// </summary>
        public EventHandler<EventArgs> OnChangeSex;

        public IEnumerable<Item3PropString> SecondNamesCollection
        {
            get
            {
                return this.secondNamesCollection;
            }
            set
            {
                secondNamesCollection = value;
                NotifyPropertyChanged("SecondNamesCollection");
            }
        }
        /// <summary>
        /// Отчество
        /// </summary>
        public IEnumerable<Item3PropString> ThirdNameCollection
        {
            get
            {
                return this.thirdNameCollection;
            }
            set
            {
                thirdNameCollection = value;
                NotifyPropertyChanged("ThirdNameCollection");
            }
        }
        bool isEnabledSearchFunctionSecondName;
        bool isEnabledSearchFunctionThirdName;
        bool isFamilyMemberVisible;
        bool isLivesWithExSponseChildrenTemp;
        public bool IsEnabledSearchFunctionSecondName { 
            get { return this.isEnabledSearchFunctionSecondName; }
            set
            {
                isEnabledSearchFunctionSecondName = value;
                NotifyPropertyChanged("IsEnabledSearchFunctionSecondName");
            }
        }
        public bool IsEnabledSearchFunctionThirdName
        { 
            get { return this.isEnabledSearchFunctionThirdName; }
            set
            {
                isEnabledSearchFunctionThirdName = value;
                NotifyPropertyChanged("IsEnabledSearchFunctionThirdName");
            }
        }
        public bool IsFamilyMemberVisible
        {
            get
            {
                return this.isFamilyMemberVisible;
            }
            set
            {
                isFamilyMemberVisible = value;
                NotifyPropertyChanged("IsFamilyMemberVisible");
            }
        }
        /// <summary>
        /// Отображать ли галочку проживает с бывшей женой - супругом
        /// </summary>
        public bool IsLivingWithExSponseEnable
        {
            get
            {
                // True only when the current relation equals the third entry (index 2) of
                // FamilyMemberCollection, so that list must hold at least three entries.
                return this.FamilyMember == this.FamilyMemberCollection.ToList()[2].Value;
            }
        }
        public bool IsLivesWithExSponseChildren
        {
            get
            {
                return personData.IsLivesWithExSponseChildren;
            }
            set
            {
                
                if (personData.IsLivesWithExSponseChildren != value)
                {
                    personData.IsLivesWithExSponseChildren = value;
                    // The temp copy follows every real change, which lets the FamilyMember setter
                    // restore the last choice.
                    this.isLivesWithExSponseChildrenTemp = value;
                    NotifyPropertyChanged("IsLivesWithExSponseChildren");
                    this.IsModifed = true;
                }
            }
        }
        public string HeaderIsLivesWithExSponseChildren { get { return "Проживает с бывшей(ым) супругой/супругом"; } }

        bool isEnabled;
        public bool IsEnabled { get {return this.isEnabled ; } 
        set
            {
            this.isEnabled = value;
            NotifyPropertyChanged("IsEnabled");
            }}
        public string HeaderButtonRemove
        {
            get
            {
                return "Удалить";
            }
        }
        public string HeaderButtonAdd
        {
            get
            {
                return "Добавить ещё";
            }
        }
        public delegate void Remove(object sender);
        public event Remove OnAskForRemove;
        RelayCommand removeMe;
        public RelayCommand RemoveMe
        {
            get
            {
                return removeMe;
            }
        }
        public void BtnRemove_Click()
        {
            if (this.OnAskForRemove != null)
            {
                this.OnAskForRemove(this);
            }
        }

        public event Action OnAskForAddNewPerson;
        RelayCommand addNewPerson;
        public RelayCommand AddNewPerson
        {
            get
            {
                return addNewPerson;
            }
        }
        public void BtnAddNewPerson_Click()
        {
            if (this.OnAskForAddNewPerson != null)
            {
                this.OnAskForAddNewPerson();
            }
        }
        bool isButtonsVisible;
        public bool IsButtonsVisible
        {
            get
            {
                return isButtonsVisible;
            }
            set
            {
                this.isButtonsVisible = value;
                // Hiding all buttons also hides the add button, but showing them again leaves the
                // add button as it is.
                if (value == false)
                {
                    this.IsAddButtonVisible = false;
                }
                NotifyPropertyChanged("IsButtonsVisible");
            }
        }

        bool isAddButtonVisible;
        public bool IsAddButtonVisible
        {
            get
            {
                return isAddButtonVisible;
            }
            set
            {
                this.isAddButtonVisible = value;
                NotifyPropertyChanged("IsAddButtonVisible");
            }
        }

        public void RefreshCallBase()
        {
            // Passes this instance to the base class's RefreshCallBase overload.
            this.RefreshCallBase(this);
        }
    }
}
