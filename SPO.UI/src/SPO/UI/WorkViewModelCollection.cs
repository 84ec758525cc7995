/*
 * Keeps a collection of data items in step with a collection of row view models and runs add, edit
 * and delete for them. Editing happens in an editor shown in the main window's child window. Row
 * and editor view models are created by reflection from constructors taking an item and a
 * parameter object, and new items come from the item type's parameterless constructor. OnAdd and a
 * row's OnEdit set the current item and open the editor. The editor's OnSave or OnCancel ends in
 * FinalizeCurrentContext, which clears the shared current-edit fields, detaches handlers, hides
 * the window and raises OnRefresh.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using SPO.DataClass;
using System.Collections.ObjectModel;
using System.Reflection;

namespace SPO.UI
{
   public class WorkViewModelCollection<TItemDataType, TEditViewModelType, TItemViewModelType> : BaseView where TItemDataType : BaseData where TEditViewModelType : ViewModelBaseChildEditor<TItemDataType> where TItemViewModelType : ViewModelBaseChildVisualizer<TItemDataType>
    { 
        public event EventHandler OnRefresh;
        public event EventHandler<BaseDataEventArgs<TItemDataType>> OnSaveClick;
        public event EventHandler<BaseDataEventArgs<TItemDataType>> OnCopyClick;
        /// <summary>
        /// Looked up once in the constructor. GetConstructor returns null when no public
        /// constructor with exactly these parameter types exists. Each view-model type therefore
        /// needs a public (TItemDataType, Object) constructor and TItemDataType a public
        /// parameterless one, or the later Invoke fails.
        /// </summary>
        private ConstructorInfo TEditViewModelTypeConstructorInfo = null;
        private ConstructorInfo TItemViewModelTypeConstructorInfo = null;
        private ConstructorInfo TItemDataTypeConstructorInfo = null;
        private BaseDataObservableCollection<TItemDataType> dataCollection = null;
        private ObservableCollection<TItemViewModelType> rowsViewModelCollection = null;
        /// <summary>
        /// Passed unchanged as the second constructor argument to every editor and every row view
        /// model, respectively.
        /// </summary>
        private Object editorViewModelParams = null;
        private Object visualizerViewModelParams = null;

        public BaseDataObservableCollection<TItemDataType> DataCollection
        {
            get { return dataCollection; } 
            // Assigning a different collection rebuilds all rows, while assigning the same
            // reference does nothing.
            set
            {
                if (dataCollection != value)
                {
                    dataCollection = value;
                    InitializeDataCollection();
                }
            }
        }

        public ObservableCollection<TItemViewModelType> RowsViewModelCollection
        {
           get { return rowsViewModelCollection; }
        }


        public WorkViewModelCollection(BaseDataObservableCollection<TItemDataType> _dataCollection, Object _editorViewModelParams, Object _visualizerViewModelParams)
            : base()
        {
            if (_dataCollection == null)
            {
                throw new ArgumentNullException("WorkViewModelCollection.dataCollection not to be null");
            }
            editorViewModelParams = _editorViewModelParams;
            visualizerViewModelParams = _visualizerViewModelParams;
            // The constructor lookups and parameter fields must be set before DataCollection is
            // assigned. That assignment runs InitializeDataCollection, which invokes the row
            // constructor with visualizerViewModelParams.
            TEditViewModelTypeConstructorInfo = (typeof(TEditViewModelType)).GetConstructor(new Type[] { typeof(TItemDataType), typeof(Object) });
            TItemViewModelTypeConstructorInfo = (typeof(TItemViewModelType)).GetConstructor(new Type[] {typeof(TItemDataType), typeof(Object)});
            TItemDataTypeConstructorInfo = (typeof(TItemDataType)).GetConstructor(Type.EmptyTypes);
            DataCollection = _dataCollection;
        }

        private void CallOnRefreshViewModelCollection()
        {
            if (this.OnRefresh != null)
            {
                OnRefresh(this, EventArgs.Empty); 
            }
        }


        /// <summary>
        /// Creates a new row collection instead of clearing the old one. It builds one row per item
        /// in the order of dataCollection and wires each row's edit, delete and copy events to this
        /// object.
        /// </summary>
        private void InitializeDataCollection()
        {
            rowsViewModelCollection = new ObservableCollection<TItemViewModelType>();
            foreach (TItemDataType itemData in dataCollection)
            {
                TItemViewModelType itemViewModel = (TItemViewModelType)TItemViewModelTypeConstructorInfo.Invoke(new Object[] { itemData, visualizerViewModelParams });
                itemViewModel.OnEdit += new EventHandler<BaseDataEventArgs<TItemDataType>>(OnEdit); 
                itemViewModel.OnDelete += new EventHandler<BaseDataEventArgs<TItemDataType>>(OnDelete);
                itemViewModel.OnCopyItem += new EventHandler<BaseDataEventArgs<TItemDataType>>(OnCopyItem);
                rowsViewModelCollection.Add(itemViewModel);
            }
        }

        /// <summary>
        /// State of the edit in progress. A null currentItemViewModel while an editor is open means
        /// the item is new from OnAdd. OnSave and OnCancel use this to choose between creating a
        /// row and restoring an existing item.
        /// </summary>
        private TEditViewModelType currentEditItemViewModel = null;
        private TItemViewModelType currentItemViewModel = null;
        private TItemDataType currentData = null;

        /// <summary>
        /// Validate runs before OnSave and OnCancel are attached. The OnClosedChildWindow
        /// subscription added here is removed only in FinalizeCurrentContext.
        /// </summary>
        private void CreateEditor()
        {
            currentEditItemViewModel = (TEditViewModelType)TEditViewModelTypeConstructorInfo.Invoke(new Object[] {currentData, editorViewModelParams});
            currentEditItemViewModel.Validate();
            currentEditItemViewModel.OnSave += new EventHandler<BaseDataEventArgs<TItemDataType>>(OnSave);
            currentEditItemViewModel.OnCancel += new EventHandler<BaseDataEventArgs<TItemDataType>>(OnCancel);
            Globals.MainViewModel.ContentChildWindow = currentEditItemViewModel;
            Globals.MainViewModel.OnClosedChildWindow += new EventHandler<EventArgs>(OnCloseChildWindow);
            Globals.MainViewModel.IsExpandedChildWindow = true;
        }

        /// <summary>
        /// В новое окно подается новый конструктор родителя
        /// </summary>
        public void OnAdd()
        {
            // The new item is added to DataCollection before editing, but no row is created for
            // it. The row appears only when OnSave runs, and OnCancel removes the item again.
            currentData = (TItemDataType)TItemDataTypeConstructorInfo.Invoke(null);
            DataCollection.Add(currentData);
            CreateEditor();
            currentItemViewModel = null;
        }

        /// <summary>
        /// В новое окно редактирования подается сущесвтующий вызываемый конструктор
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEdit(object sender, BaseDataEventArgs<TItemDataType> e)
        {
            currentItemViewModel = (TItemViewModelType)sender;
            currentData = e.Item;
            // SaveState is called before the editor opens, so OnCancel can reinsert the object
            // returned by GetRestoredState.
            currentData.SaveState();
            CreateEditor();
        }

        /// <summary>
        /// Удаление, если нажали кнопку DEL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDelete(object sender, BaseDataEventArgs<TItemDataType> e)
        {
            currentItemViewModel = (TItemViewModelType)sender;

            // Removing with a new delegate works because delegates are equal when they target the
            // same method on the same object.
            currentItemViewModel.OnEdit -= new EventHandler<BaseDataEventArgs<TItemDataType>>(OnEdit);
            currentItemViewModel.OnDelete -= new EventHandler<BaseDataEventArgs<TItemDataType>>(OnDelete);
            currentItemViewModel.OnCopyItem -= new EventHandler<BaseDataEventArgs<TItemDataType>>(OnCopyItem);

            // Both the row and the data item are removed, then OnRefresh is raised and IsModifed
            // is set, without opening an editor.
            rowsViewModelCollection.Remove(currentItemViewModel);

            dataCollection.Remove(e.Item);

            CallOnRefreshViewModelCollection();

            this.IsModifed = true;
        }


        /// <summary>
        /// Если нажали "ОТМЕНА"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCancel(object sender, BaseDataEventArgs<TItemDataType> e)
        {       
            // The index is read before removal, so an edited item goes back to the same place.
            // Example: with [A, B, C], editing B and cancelling gives index 1, removes B and
            // inserts the restored B at 1, giving [A, B', C], and the row's Item points to it. For
            // a new item the row is null, so the item added by OnAdd is only removed.
            int index = dataCollection.IndexOf(e.Item);
            dataCollection.Remove(e.Item);

            if (currentItemViewModel != null)
            {
                currentData = (TItemDataType)e.Item.GetRestoredState();
                dataCollection.Insert(index, currentData);
                currentItemViewModel.Item = currentData;
                TEditViewModelTypeConstructorInfo.Invoke(new Object[] { currentData, editorViewModelParams });
                currentItemViewModel.Refresh();
            }
            FinalizeCurrentContext();
        }

        /// <summary>
        /// Если нажали "ОК"(Сохранить)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSave(object sender, BaseDataEventArgs<TItemDataType> e)
        {
            // A null row means a new item, so a row view model is created, wired and appended.
            // OnSaveClick is raised only in this case and not when an existing item is saved.
            if (currentItemViewModel == null)
            {
                currentItemViewModel = (TItemViewModelType)TItemViewModelTypeConstructorInfo.Invoke(new Object[] { e.Item, visualizerViewModelParams });
                currentItemViewModel.OnDelete += new EventHandler<BaseDataEventArgs<TItemDataType>>(OnDelete);
                currentItemViewModel.OnEdit += new EventHandler<BaseDataEventArgs<TItemDataType>>(OnEdit);
                currentItemViewModel.OnCopyItem += new EventHandler<BaseDataEventArgs<TItemDataType>>(OnCopyItem);
                rowsViewModelCollection.Add(currentItemViewModel);
                CallOnSaveEvent(e);
            }
            currentItemViewModel.Refresh();
            // The collection's IsModifed is set only when the editor reports changes; nothing in
            // this class sets it back to false.
            if ((currentEditItemViewModel != null) && currentEditItemViewModel.IsModifed)
            {
                IsModifed = true;
            }
            FinalizeCurrentContext();
        }


        /// <summary>
        /// При копировании элемента
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCopyItem(object sender, BaseDataEventArgs<TItemDataType> e)
        {
            // Copy requests from rows are forwarded to OnCopyClick with the same event arguments.
            if (this.OnCopyClick != null)
            {
                OnCopyClick(this, e);
            }
        }


        /// <summary>
        /// При сохранении данных
        /// </summary>
        /// <param name="dataarg"></param>
        private void CallOnSaveEvent(BaseDataEventArgs<TItemDataType> dataarg)
        {
            if (this.OnSaveClick != null)
            {
                OnSaveClick(this, dataarg);
            }
        }

        /// <summary>
        /// После редактирования нового контекста
        /// </summary>
        private void FinalizeCurrentContext()
        {
            // Clearing the current row and item lets the next OnAdd or OnEdit start from empty
            // state. The handlers detached below are the ones attached in CreateEditor.
            currentData = null;
            currentItemViewModel = null;
            if (currentEditItemViewModel != null)
            {
                currentEditItemViewModel.OnSave -= new EventHandler<BaseDataEventArgs<TItemDataType>>(OnSave);
                currentEditItemViewModel.OnCancel -= new EventHandler<BaseDataEventArgs<TItemDataType>>(OnCancel); 
            }
            currentEditItemViewModel = null;

            Globals.MainViewModel.IsExpandedChildWindow = false;
            Globals.MainViewModel.OnClosedChildWindow -= new EventHandler<EventArgs>(OnCloseChildWindow);
            Globals.MainViewModel.ContentChildWindow = null;

            CallOnRefreshViewModelCollection();
        }

        /// <summary>
        /// При закрытии дочернего окна
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCloseChildWindow(object sender, EventArgs e)
        {
            // The editor's answer decides the outcome: true runs its save command, false runs its
            // cancel command, and null does nothing here.
            Boolean? v = null;
            v = currentEditItemViewModel.OnChangedContentQuestionNullable();
            if ((v == true) && (v != null))
            {
                currentEditItemViewModel.OnSaveCommand();
            }
            if ((v == false) && (v != null))
            {
                currentEditItemViewModel.OnCancelCommand();
            }
        }

        #region IsModifed
        private bool isModifed = false;

        public bool IsModifed
        {
            get { return isModifed; }
            set
            {
                // Assignments change only the field and raise no change notification.
                if (isModifed != value)
                {
                    isModifed = value;
                }
            }
        }
        #endregion
      }
    }
