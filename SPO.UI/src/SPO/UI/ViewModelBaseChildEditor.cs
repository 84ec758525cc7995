/*
 * Base for popup editors working on one BaseData item. SaveCommand and CancelCommand raise the
 * OnSave and OnCancel delegates, passing the current Item wrapped in BaseDataEventArgs.
 * OnChangedContentQuestionNullable asks the user to confirm leaving when IsModifed is set. The
 * commands only raise the delegates; the actual saving and closing are left to whoever assigns
 * them.
 */
using System;
using SPO.DataClass;
using System.Windows.Input;

namespace SPO.UI
{
    /// <summary>
    /// Базовая модель для popup окон, где TItemDataType тип объекта основанного на базовых классах.
    /// Наследует ViewModelBaseGeneric.
    /// </summary>
    /// <typeparam name="TItemDataType"></typeparam>
    public abstract class ViewModelBaseChildEditor<TItemDataType> : ViewModelBaseGeneric<TItemDataType>
        where TItemDataType : BaseData
    {
        public ViewModelBaseChildEditor(TItemDataType _item, Object _customParams) : base(_item, _customParams)
        {
            saveCommand = new ControlLibraryGreen.RelayCommand(OnSaveCommand);
            cancelCommand = new ControlLibraryGreen.RelayCommand(OnCancelCommand);
        }

        /// <summary>
        /// Returns true without any dialog when nothing is modified. Otherwise it returns what the
        /// Save/Close message box returns, which may be null, so callers must handle all three
        /// values.
        /// </summary>
        public virtual System.Nullable<bool> OnChangedContentQuestionNullable()
        {
            System.Nullable<bool> result = null;

            if (IsModifed)
            {
                    result = Message.ShowNullable("Ваши данные не сохранены.\nВы действительно хотите покинуть эту страницу?", "Подтвердите переход", MessageButtonTypes.SaveClose);
            }
            else
            {
                return true;
            }

            return result;
        }

        /// <summary>
        /// Public delegate fields rather than events, so any holder can assign, replace or invoke
        /// them; while a field is null, its command does nothing.
        /// </summary>
        public EventHandler<BaseDataEventArgs<TItemDataType>> OnSave;
        public EventHandler<BaseDataEventArgs<TItemDataType>> OnCancel;


        ControlLibraryGreen.RelayCommand saveCommand;
        public ICommand SaveCommand { get { return this.saveCommand; } }
        public void OnSaveCommand()
        {
            if (OnSave != null)
            {
                OnSave(this, new BaseDataEventArgs<TItemDataType>(Item));
            }
        }
        //заголовок кнопки сохранения.
        public String HeaderSave
        {
            get
            {
                return "Сохранить";
            }
        }


        ControlLibraryGreen.RelayCommand cancelCommand;
        public ICommand CancelCommand { get { return this.cancelCommand; } }
        public void OnCancelCommand()
        {
            if (OnCancel != null)
            {
                OnCancel(this, new BaseDataEventArgs<TItemDataType>(Item));
            }
        }
 
        //заголовок кнопки закрытия.
        public String HeaderCancel
        {
            get
            {
                return "Отменить и закрыть";
            }
        }
    }

    public class BaseDataEventArgs<TItemDataType> : EventArgs where TItemDataType : BaseData
    {
        TItemDataType item = null;
        /// <summary>
        /// Stores the reference that was passed in, so handlers receive the editor's own item
        /// object.
        /// </summary>
        public BaseDataEventArgs(TItemDataType _item)
        {
            item = _item;
        }
        public TItemDataType Item { get { return item; } }
    }
}
