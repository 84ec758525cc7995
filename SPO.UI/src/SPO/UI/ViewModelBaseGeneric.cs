/*
 * Serves as the base for view models that each wrap one BaseData object in Item. The constructor
 * stores the object and immediately calls the derived InitializeCheckErrors. Validate hands Item
 * to the shared ModelValidator when IsCheckedValidate is on. ViewModelBaseChildVisualizer adds
 * edit, delete and copy commands for a list entry; each command raises a delegate carrying Item
 * and leaves the actual action to whoever owns the list.
 */
using System;
using SPO.DataClass;
using SPO.UI;

namespace SPO.UI
{
    public abstract class ViewModelBaseGeneric<TItemDataType> : ViewModelBase
       where TItemDataType : BaseData
    {
        public abstract void InitializeCheckErrors();

        /// <summary>
        /// Проверка данных.
        /// Если true - производится проверка данных по ValidationAttribute.
        /// По умолчанию - true.
        /// </summary>
        public virtual bool IsCheckedValidate { get; set; }

        /// <summary>
        /// Свойтсво с ключем Item.
        /// </summary>
        public TItemDataType Item
        {
            get { return item; }
            set
            {
                item = value;
            }
        }
        private TItemDataType item = default(TItemDataType);

        public ViewModelBaseGeneric(TItemDataType _item, object _customParams)
        {
            // Item and IsCheckedValidate are set before InitializeCheckErrors because that virtual
            // call runs before the derived constructor body, so overrides can use Item but not
            // fields the derived constructor assigns later.
            item = _item;
            IsCheckedValidate = true; ;
            InitializeCheckErrors();
        }

        /// <summary>
        /// Валидация данных Item
        /// </summary>
        public void Validate()
        {
            // When IsCheckedValidate is false, Validate does nothing at all.
            if (IsCheckedValidate)
            {
                Validation.ModelValidator.Instance.ValidateByAttrs(Item);
            }
        }
    }


    public abstract class ViewModelBaseChildVisualizer<TItemDataType> : ViewModelBaseGeneric<TItemDataType>
        where TItemDataType : BaseData
    {
        #region "Commands"

        /// <summary>
        /// Связанное свойтсво с командой
        /// </summary>
        public System.Windows.Input.ICommand EditCommand
        {
            get { return editCommand; }
        }
        private ControlLibraryGreen.RelayCommand editCommand;
        public void OnEditCommand()
        {
            if (OnEdit != null)
                OnEdit(this, new BaseDataEventArgs<TItemDataType>(Item));
        }
        /// <summary>
        /// OnEdit, OnDelete and OnCopyItem are public delegate fields, not events, so outside code
        /// can invoke them or replace every handler with =; ReasonsCollectionViewModel attaches
        /// with += and detaches with -=.
        /// </summary>
        public System.EventHandler<BaseDataEventArgs<TItemDataType>> OnEdit;


        /// <summary>
        /// Связанное свойтсво с командой
        /// </summary>
        public System.Windows.Input.ICommand DeleteCommand
        {
            get { return deleteCommand; }
        }
        private ControlLibraryGreen.RelayCommand deleteCommand;
        public void OnDeleteCommand()
        {
            // With no subscriber the delete command does nothing; the handler decides whether Item
            // is really removed.
            if (OnDelete != null)
                OnDelete(this, new BaseDataEventArgs<TItemDataType>(Item));
        }
        public System.EventHandler<BaseDataEventArgs<TItemDataType>> OnDelete;



        /// <summary>
        /// Связанное свойтсво с командой
        /// </summary>
        public System.Windows.Input.ICommand CopyItemCommand
        {
            get { return copyItemCommand; }
        }
        private ControlLibraryGreen.RelayCommand copyItemCommand;
        public void OnCopyItemCommand()
        {
            if (OnCopyItem != null)
                OnCopyItem(this, new BaseDataEventArgs<TItemDataType>(Item));
        }
        public System.EventHandler<BaseDataEventArgs<TItemDataType>> OnCopyItem;
        #endregion // Commnads

        public ViewModelBaseChildVisualizer(TItemDataType _item, object _customParams)
            : base(_item, _customParams)
        {
            editCommand = new ControlLibraryGreen.RelayCommand(new Action(OnEditCommand));
            deleteCommand = new ControlLibraryGreen.RelayCommand(new Action(OnDeleteCommand));
            copyItemCommand = new ControlLibraryGreen.RelayCommand(new Action(OnCopyItemCommand));
        }

        /// <summary>
        /// Метод обновление данных для вложенных элементов.
        /// </summary>
        public void Refresh()
        {
            // Validates before handing this view model to RefreshCallBase.
            Validate();
            RefreshCallBase(this);
        }
    }
}
