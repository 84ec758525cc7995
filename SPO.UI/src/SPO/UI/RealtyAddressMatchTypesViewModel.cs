/*
 * Manages a set of choices saying whether a real-estate object's address matches one of the
 * person's own addresses (permanent registration, temporary registration or actual residence), one
 * of a relative's, or none. The choice is stored only in Item.MatchAddressSwitch. Every IsChecked
 * getter compares against it, and every IsChecked setter goes through SelectedAddressMatchTypes.
 * That method updates the switch, re-announces all seven checked flags and raises OnChanged. Which
 * choices are enabled is asked of Globals.ModelInstance for the current IsRequaredAparetment flag.
 * The header texts depend on the document part read from the item at construction and on IsRent.
 */
using System;
using System.Linq;
using System.Windows;
using SPO.Core;
using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// Класс ViewModel совпадения адреса объектов недвижимости.
    /// </summary>
    public class RealtyAddressMatchTypesViewModel : ViewModelBase
    {
        /// <summary>
        /// Тип части формы.
        /// </summary>
        private DocPartNumber part;

        #region Конструктор

        /// <summary>
        /// Конструтор класса ViewModel совпадения адреса объектов недвижимости.
        /// </summary>
        /// <param name="realtyAddressMatchTypes">Совпадения адреса объектов недвижимости</param>
        public RealtyAddressMatchTypesViewModel(IRealtyAddress realtyAddressMatchTypes)
        {
            // Item must not be null, because its document part is read at once. The part is
            // stored, so the headers keep using the part read here.
            Item = realtyAddressMatchTypes;
            IsRequaredAparetment = false;
            part = Item.docPartNumber;
            // IsRent's setter runs here, so construction already raises notifications for IsRent
            // and HeaderNone.
            IsRent = false;
        }

        #endregion

        #region Событие

        /// <summary>
        /// Событие - была произведена модификация данных.
        /// </summary>
        public event EventHandler OnChanged;

        #endregion

        #region Свойства

        /// <summary>
        /// Получить совпадения адреса объектов недвижимости.
        /// </summary>
        public IRealtyAddress Item { get; private set; }

        private bool isRent;
        public bool IsRent
        {
            get { return isRent; }
            set
            {
                // There is no equality guard: every assignment re-announces IsRent and HeaderNone,
                // whose text depends on IsRent for part First.
                isRent = value;
                NotifyPropertyChanged("IsRent");
                NotifyPropertyChanged("HeaderNone");
            }
        }

        private bool isRequaredAparetment;
        public bool IsRequaredAparetment
        {
            get { return isRequaredAparetment; }
            set
            {
                // The guard only skips the store; the six enabled-flag notifications below go out
                // on every assignment, so each call from SetTypeIndex refreshes them.
                if (isRequaredAparetment != value)
                {
                    isRequaredAparetment = value;
                }

                NotifyPropertyChanged("IsEnabledMatchesSelfPermanentReg");
                NotifyPropertyChanged("IsEnabledMatchesSelfTemporaryReg");
                NotifyPropertyChanged("IsEnabledMatchesSelfActualReg");
                NotifyPropertyChanged("IsEnabledMatchesFamilyMemberPermanentReg");
                NotifyPropertyChanged("IsEnabledMatchesFamilyMemberTemporaryReg");
                NotifyPropertyChanged("IsEnabledMatchesFamilyMemberActualReg");
            }
        }

        /// <summary>
        /// Выбранное значение совпадения адреса объектов недвижимости.
        /// </summary>
        /// <param name="type">Тип совпадения адреса объектов недвижимости</param>
        /// <param name="value">Индикатор установки выбора совпадения адреса объектов недвижимости</param>
        private void SelectedAddressMatchTypes(RealtyAddressMatchTypes type, bool value)
        {
            // A specific type is applied only when value is true; false leaves the switch as it
            // is. For example, setting IsCheckedMatchesSelfActualReg to false while it is selected
            // keeps that type. The None case falls to the default branch, which ignores value, so
            // even IsCheckedNone = false resets the switch to None.
            switch (type)
            {
                case RealtyAddressMatchTypes.MatchesSelfPermanentReg:
                    if (value)
                    {
                        Item.MatchAddressSwitch = RealtyAddressMatchTypes.MatchesSelfPermanentReg;
                    }
                    break;
                case RealtyAddressMatchTypes.MatchesSelfTemporaryReg:
                    if (value)
                    {
                        Item.MatchAddressSwitch = RealtyAddressMatchTypes.MatchesSelfTemporaryReg;
                    }
                    break;
                case RealtyAddressMatchTypes.MatchesSelfActualReg:
                    if (value)
                    {
                        Item.MatchAddressSwitch = RealtyAddressMatchTypes.MatchesSelfActualReg;
                    }
                    break;
                case RealtyAddressMatchTypes.MatchesFamilyMemberPermanentReg:
                    if (value)
                    {
                        Item.MatchAddressSwitch = RealtyAddressMatchTypes.MatchesFamilyMemberPermanentReg;
                    }
                    break;
                case RealtyAddressMatchTypes.MatchesFamilyMemberTemporaryReg:
                    if (value)
                    {
                        Item.MatchAddressSwitch = RealtyAddressMatchTypes.MatchesFamilyMemberTemporaryReg;
                    }
                    break;
                case RealtyAddressMatchTypes.MatchesFamilyMemberActualReg:
                    if (value)
                    {
                        Item.MatchAddressSwitch = RealtyAddressMatchTypes.MatchesFamilyMemberActualReg;
                    }
                    break;
                default:
                    Item.MatchAddressSwitch = RealtyAddressMatchTypes.None;
                    break;
            }

            // One switch backs all seven flags, so a change turns one flag on and another off, and
            // every one is re-announced.
            NotifyPropertyChanged("IsCheckedNone");
            NotifyPropertyChanged("IsCheckedMatchesSelfPermanentReg");
            NotifyPropertyChanged("IsCheckedMatchesSelfTemporaryReg");
            NotifyPropertyChanged("IsCheckedMatchesSelfActualReg");
            NotifyPropertyChanged("IsCheckedMatchesFamilyMemberPermanentReg");
            NotifyPropertyChanged("IsCheckedMatchesFamilyMemberTemporaryReg");
            NotifyPropertyChanged("IsCheckedMatchesFamilyMemberActualReg");

            // Raised on every call, even when the switch did not change, so a subscriber such as
            // the area view model rebuilds its address editor each time.
            if (OnChanged != null)
            {
                OnChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Индикатор совпадения адреса объектов недвижимости.
        /// </summary>
        public bool IsCheckedNone
        {
            get { return RealtyAddressMatchTypes.None == Item.MatchAddressSwitch; }
            set { SelectedAddressMatchTypes(RealtyAddressMatchTypes.None, value); }
        }

        /// <summary>
        /// Заголовок совпадения адреса отсутствует.
        /// </summary>
        public string HeaderNone
        {
            get
            {
                // Reading this header also sets HelpVisibility: visible for parts First and
                // Second, hidden otherwise. HelpVisibility raises no notification of its own, so
                // its value is current only after this getter has run.
                if (part == DocPartNumber.First)
                {
                    HelpVisibility = Visibility.Visible;
                    // For part First the text tells sold property from rented property by IsRent.
                    if(!IsRent)
                        return "Адрес проданного имущества";
                    return "Адрес сданного в аренду имущества";
                }
                if (part == DocPartNumber.Second)
                {
                    HelpVisibility = Visibility.Visible;
                    return "Адрес приобретенного имущества";
                }
                else
                {
                    HelpVisibility = Visibility.Hidden;
                    return "Совпадение адреса";
                }
            }
        }

        /// <summary>
        /// Written by the HeaderNone getter rather than by callers of this class.
        /// </summary>
        public Visibility HelpVisibility { get; set; }

        /// <summary>
        /// Заголовок совпадения адреса отсутствует (информация).
        /// </summary>
        public string HeaderNoneInfo
        {
            get
            {
                // Returns a part-specific key for parts First and Second and an empty string for
                // every other part.
                if (part == DocPartNumber.First)
                {
                    return "Р1_адрес_объекта";
                }
                if (part == DocPartNumber.Second)
                {
                    return "Р2_адрес_объекта";
                }
                return "";
            }
        }

        /// <summary>
        /// Заголовок совпадения адреса отсутствует.
        /// </summary>
        public string HeaderIsCheckedNone
        {
            get
            {
                return "Совпадения адресов нет";
            }
        }

        /// <summary>
        /// Индикатор совпадения адреса из данных о себе с адресом постоянной регистрации.
        /// </summary>
        public bool IsCheckedMatchesSelfPermanentReg
        {
            get { return RealtyAddressMatchTypes.MatchesSelfPermanentReg == Item.MatchAddressSwitch; }
            set { SelectedAddressMatchTypes(RealtyAddressMatchTypes.MatchesSelfPermanentReg, value); }
        }

        public bool IsEnabledMatchesSelfPermanentReg
        {
            get
            {
                // Asks the model for the switch values allowed under the current apartment
                // requirement and checks whether this type is among them. The list is fetched
                // again on every read, and the other five enabled flags work the same way for
                // their own types.
                return
                    Globals.ModelInstance.GetAvailableRealtyAddressSwitch(IsRequaredAparetment)
                           .Any(p => p == RealtyAddressMatchTypes.MatchesSelfPermanentReg);
            }
        }

        /// <summary>
        /// Заголовок совпадения адреса из данных о себе с адресом постоянной регистрации.
        /// </summary>
        public string HeaderIsCheckedMatchesPermanentReg
        {
            get
            {
                return "Постоянная\nрегистрация";
            }
        }

        /// <summary>
        /// Индикатор совпадения адреса из данных о себе с адресом временной регистрации.
        /// </summary>
        public bool IsCheckedMatchesSelfTemporaryReg
        {
            get { return RealtyAddressMatchTypes.MatchesSelfTemporaryReg == Item.MatchAddressSwitch; }
            set { SelectedAddressMatchTypes(RealtyAddressMatchTypes.MatchesSelfTemporaryReg, value); }
        }

        public bool IsEnabledMatchesSelfTemporaryReg
        {
            get
            {
                return
                    Globals.ModelInstance.GetAvailableRealtyAddressSwitch(IsRequaredAparetment)
                           .Any(p => p == RealtyAddressMatchTypes.MatchesSelfTemporaryReg);
            }
        }

        /// <summary>
        /// Заголовок совпадения адреса из данных о себе с адресом временной регистрации.
        /// </summary>
        public string HeaderIsCheckedMatchesTemporaryReg
        {
            get
            {
                return "Временная\nрегистрация";
            }
        }

        /// <summary>
        /// Индикатор совпадения адреса из данных о себе с фактическим проживанием.
        /// </summary>
        public bool IsCheckedMatchesSelfActualReg
        {
            get { return RealtyAddressMatchTypes.MatchesSelfActualReg == Item.MatchAddressSwitch; }
            set { SelectedAddressMatchTypes(RealtyAddressMatchTypes.MatchesSelfActualReg, value); }
        }

        public bool IsEnabledMatchesSelfActualReg
        {
            get
            {
                return
                    Globals.ModelInstance.GetAvailableRealtyAddressSwitch(IsRequaredAparetment)
                           .Any(p => p == RealtyAddressMatchTypes.MatchesSelfActualReg);
            }
        }

        /// <summary>
        /// Заголовок совпадения адреса из данных о себе с фактическим проживанием.
        /// </summary>
        public string HeaderIsCheckedMatchesActualReg
        {
            get
            {
                return "Фактическое\nпроживание";
            }
        }

        /// <summary>
        /// Заголовок совпадения адреса из данных о себе.
        /// </summary>
        public string HeaderMatchesSelf
        {
            get
            {
                return "Совпадения адреса из данных о себе";
            }
        }

        /// <summary>
        /// Индикатор совпадения адреса из данных о родственнике с адресом постоянной регистрации.
        /// </summary>
        public bool IsCheckedMatchesFamilyMemberPermanentReg
        {
            get { return RealtyAddressMatchTypes.MatchesFamilyMemberPermanentReg == Item.MatchAddressSwitch; }
            set { SelectedAddressMatchTypes(RealtyAddressMatchTypes.MatchesFamilyMemberPermanentReg, value); }
        }

        public bool IsEnabledMatchesFamilyMemberPermanentReg
        {
            get
            {
                return
                    Globals.ModelInstance.GetAvailableRealtyAddressSwitch(IsRequaredAparetment)
                           .Any(p => p == RealtyAddressMatchTypes.MatchesFamilyMemberPermanentReg);
            }
        }

        /// <summary>
        /// Индикатор совпадения адреса из данных о родственнике с адресом временной регистрации.
        /// </summary>
        public bool IsCheckedMatchesFamilyMemberTemporaryReg
        {
            get { return RealtyAddressMatchTypes.MatchesFamilyMemberTemporaryReg == Item.MatchAddressSwitch; }
            set { SelectedAddressMatchTypes(RealtyAddressMatchTypes.MatchesFamilyMemberTemporaryReg, value); }
        }
        
        public bool IsEnabledMatchesFamilyMemberTemporaryReg
        {
            get
            {
                return
                    Globals.ModelInstance.GetAvailableRealtyAddressSwitch(IsRequaredAparetment)
                           .Any(p => p == RealtyAddressMatchTypes.MatchesFamilyMemberTemporaryReg);
            }
        }

        /// <summary>
        /// Индикатор совпадения адреса из данных о родственнике с фактическим проживанием.
        /// </summary>
        public bool IsCheckedMatchesFamilyMemberActualReg
        {
            get { return RealtyAddressMatchTypes.MatchesFamilyMemberActualReg == Item.MatchAddressSwitch; }
            set { SelectedAddressMatchTypes(RealtyAddressMatchTypes.MatchesFamilyMemberActualReg, value); }
        }
        
        public bool IsEnabledMatchesFamilyMemberActualReg
        {
            get
            {
                return
                    Globals.ModelInstance.GetAvailableRealtyAddressSwitch(IsRequaredAparetment)
                           .Any(p => p == RealtyAddressMatchTypes.MatchesFamilyMemberActualReg);
            }
        }
        
        /// <summary>
        /// Заголовок совпадения адреса из данных о родственнике.
        /// </summary>
        public string HeaderMatchesFamilyMember
        {
            get
            {
                return "Совпадения адреса из данных о родственнике";
            }
        }

        public bool IsVisibleMatchesFamilyMember
        {
            // The relative's matches are hidden only when the current form is OKVED and shown for
            // every other form.
            get { return (Globals.ModelInstance.Form != FormCode.OKVED); }
        }

        #endregion

    }
}
