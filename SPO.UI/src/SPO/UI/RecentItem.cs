/*
 * A view-model row for a recently used file. Plain properties hold the path, person, dates, form
 * code and type, and computed properties turn them into display text. The constructor wraps three
 * private actions in RelayCommand objects that are exposed as ICommand. Running a command raises
 * the matching public handler field with a RecentItemEventArg whose Data is this item, so the
 * handler receives the item itself.
 */
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using System;
using System.Windows.Input;

namespace SPO.UI
{
    public class RecentItem
    {
        /// <summary>
        /// With no handler attached, running the matching command does nothing, because each action
        /// checks for null first.
        /// </summary>
        public EventHandler<RecentItemEventArg> OnEditChanged;
        public EventHandler<RecentItemEventArg> OnDeleteClick;
        public EventHandler<RecentItemEventArg> OnOpenPlaceFileClick;

        public RecentItem()
        {
            // The commands are built here, so the ICommand getters never return null once an item
            // exists.
            editFileCommand = new RelayCommand(OnEditAction);
            deleteFileCommand = new RelayCommand(OnDeleteAction);
            openPlaceFileCommand = new RelayCommand(OnOpenPlaceFileCommand);
        }

        #region Поля
        RelayCommand editFileCommand;
        RelayCommand deleteFileCommand;
        #endregion

        #region Свойства

        /// <summary>
        /// Путь к файлу
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// Фамилия
        /// </summary>
        public string fio_surname
        {
            get;
            set;
        }

        /// <summary>
        /// Имя
        /// </summary>
        public string fio_name
        {
            get;
            set;
        }

        /// <summary>
        /// Joins surname and name with a single space; a null part becomes empty text, leaving just
        /// the space.
        /// </summary>
        public string fio
        { get { return string.Format("{0} {1}", fio_surname, fio_name); } }

        /// <summary>
        /// Дата расчета
        /// </summary>
        public DateTime? stateon
        {
            get;
            set;
        }

        /// <summary>
        /// Код формы
        /// </summary>
        public string form_code
        {
            get;
            set;
        }

        /// <summary>
        /// Дата последнего сохранения
        /// </summary>
        public DateTime last_updated
        {
            get;
            set;
        }

        /// <summary>
        /// год отчетности
        /// </summary>
        public string report_date
        {
            get;
            set;
        }

        /// <summary>
        /// год отчетности
        /// </summary>
        public string report_year
        {
            // Yields the year followed by the word for year when report_date parses as a DateTime,
            // and empty text when it doesn't, including when it is null.
            get { DateTime d; return DateTime.TryParse(report_date, out d) ? string.Format("{0} год", d.Year) : string.Empty; }
        }

        /// <summary>
        /// Enum.TryParse takes an enum member name or a numeric string; only First and Clarify get
        /// a label, and anything else or an unparsable value gives empty text.
        /// </summary>
        private string GetNameTypeSpr(string p)
        {
            ReferenceType rt;
            if (Enum.TryParse<ReferenceType>(p, out rt))
            {
                switch (rt)
                {
                    case ReferenceType.First:
                        return "Первичная";
                    case ReferenceType.Clarify:
                        return "Уточненная";
                    default:
                        return string.Empty;
                }
            }
            return string.Empty;
        }

        public string type_spr
        { get; set; }

        public string type_sprconvert
        { get { return GetNameTypeSpr(type_spr); } }
        #endregion


        /// <summary>
        /// Data is set to this item, so the subscriber gets the row without looking it up.
        /// </summary>
        void OnEditAction()
        {
            if (OnEditChanged != null)
            {
                OnEditChanged(this, new RecentItemEventArg() { Data = this });
            }
        }
        public ICommand EditFileCommand { get { return editFileCommand; } }


        public ICommand DeleteFileCommand { get { return deleteFileCommand; } }
        void OnDeleteAction()
        {
            if (OnDeleteClick != null)
            {
                OnDeleteClick(this, new RecentItemEventArg() { Data = this });
            }
        }

        RelayCommand openPlaceFileCommand;

        public ICommand OpenPlaceFileCommand { get { return openPlaceFileCommand; } }
        /// <summary>
        /// Public, unlike the edit and delete actions, so code can raise the open-location handler
        /// without going through the command.
        /// </summary>
        public void OnOpenPlaceFileCommand()
        {
            if (OnOpenPlaceFileClick != null)
            {
                OnOpenPlaceFileClick(this, new RecentItemEventArg() { Data = this });
            }
        }
    }
    
}
