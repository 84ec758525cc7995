using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// Вьюмодель данных о Полезных активах для режима просмотра
    /// </summary>
    public class ItemIATPOItemDataViewModel : ViewModelBaseChildVisualizer<IATPO61ItemData>
    {
        /// <summary> 
        /// Конструктор.
        /// </summary>
        /// <param name="iATPOItemData">Экземпляр класса Items.</param>
        /// <param name="parameter">Параметры.</param>
        public ItemIATPOItemDataViewModel(IATPO61ItemData iATPOItemData, object parameter) :
            base(iATPOItemData, parameter)
        {
            if (iATPOItemData == null)
            {
                throw new ArgumentNullException("ItemIATPOItemDataViewModel.IATPOItemData not to be null");
            }
        }

        #region Data
        /// <summary>
        /// Наименование вида актива
        /// </summary>
        public string GetTitle
        {
            get
            {
                return this.Item.GetTitle();
            }
        }

        /// <summary>
        /// Получить вид и сроки использования
        /// </summary>
        public string GetKindAndTerms
        {
            get
            {
                var kindAndTerms = this.Item.GetViewTerms();

                // GetViewTerms is expected to start with a word followed by a space, where the
                // word "True" means lease and "False" means free use. With no space, IndexOf
                // returns -1 and Remove throws.
                if (kindAndTerms.Remove(kindAndTerms.IndexOf(' ')) == "True")
                {
                    // Substring keeps the leading space, so "True 2010-2015" becomes "Аренда
                    // 2010-2015" with two spaces.
                    return "Аренда " + kindAndTerms.Substring(kindAndTerms.IndexOf(' '));
                }
                else
                {
                    if (kindAndTerms.Remove(kindAndTerms.IndexOf(' ')) == "False")
                    {
                        return "Безвозмездное пользование " + kindAndTerms.Substring(kindAndTerms.IndexOf(' '));
                    }
                }
                return kindAndTerms;
            }
        }

        /// <summary>
        /// Получить основание использования
        /// </summary>
        public string IsReason
        {
            get
            {
                return this.Item.GetBase();
            }
        }

        /// <summary>
        /// Свойство представления адреса
        /// </summary>
        public string Address
        {
            get
            {
                return this.Item.Address.ToString();
            }
        }

        /// <summary>
        /// Получить площадь
        /// </summary>
        public string GetArea
        {
            get
            {
                return this.Item.Area;
            }
        }
        #endregion

        #region ErrorMessages

        /// <summary>
        /// Отображать сообщения о незаполненности полей Раздел 6.1
        /// </summary>
        public bool IsShowErrorUnfilledIATPO61ItemData
        {
            get
            {
                return this.Item.errorType == ErrorType.НеЗаполнено;
            }
        }

        /// <summary>
        /// Отображать сообщения о некорректности полей Раздел 6.1
        /// </summary>
        public bool IsShowErrorDateValidIATPO61ItemData
        {
            get
            {
                return this.Item.errorType == ErrorType.Некорректно;
            }
        }

        /// <summary>
        /// Сообщение при для ошибки полей Раздел 6.1
        /// </summary>
        public string ErrorMessageHeaderIATPO61ItemData
        {
            get
            {
                return this.Item.errorMessage;
            }
        }

        /// <summary>
        /// This fixed text speaks of a share above 100% and does not depend on the item.
        /// </summary>
        public string ErrorToolTipMessage
        {
            get { return "Доля не может превышать 100%. Проверьте, корректность введенных параметров"; }
        }
        #endregion
        /// <summary>
        /// Инициализирует коллекцию ошибок данных.
        /// </summary>
        public override void InitializeCheckErrors()
        {
        }
    }
}
