/*
 * Keeps an observable list of data objects that itself acts as a data object. Items that join the
 * list get the list as their parent. The list's error level and message are worked out from its
 * items each time they are read. Nothing is cached, so every read of errorType or errorMessage
 * walks all items again.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using SPO.Core;

namespace SPO.DataClass
{
    /// <summary>
    /// Базовый класс объектов-коллекций моделей данных
    /// </summary>
    [Serializable]
    public partial class BaseDataObservableCollection<TItemData> : ObservableCollection<TItemData>, IBaseData
        where TItemData : BaseData
    {
        public BaseDataObservableCollection()
        {
        }

        /// <summary>
        /// Возникает при изменении колекции объектов
        /// </summary>
        /// <param name="args">Аргументы</param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            // The base call raises CollectionChanged before parents are set, so handlers still see
            // new items with their old Parent. Only items with no Parent are claimed, and an item
            // already under another parent keeps it. Removed items are left with this list as
            // Parent.
            base.OnCollectionChanged(args);
            if (args.NewItems != null)
            {
                foreach (BaseData _basedateobject in args.NewItems)
                {
                    if (_basedateobject.Parent == null)
                    {
                        _basedateobject.Parent = this;
                        _basedateobject.thisMemberInfo = null;
                    }
                }
            }
        }

        /// <summary>
        /// Добавляет в коллекци items
        /// </summary>
        /// <param name="list"></param>
        public void AddRange(ObservableCollection<TItemData> list)
        {
            // Each item goes through Add, so one CollectionChanged fires per item and each item
            // gets its parent in turn. A null list throws when it is enumerated.
            foreach (TItemData item in list)
            {
                Add(item);
            }
        }

        #region IBaseData
        public string DisplayName
        {
            get
            {
                return SimpleDisplayNameGetter.GetDisplayName(thisMemberInfo);
            }
        }

        public ErrorType errorType
        {
            get
            {
                RefreshErrorType();
                return _errorType;
            }
        }

        private void RefreshErrorType()
        {
            // Because the result starts from None with no message, an empty list reports None and
            // a null message.
            _errorType = ErrorType.None;
            _errorMessage = null;
            ErrorType _errorTypeChild = ErrorType.None;
            // The worst error of the children is reported, with the message of the first child
            // that has it.
            foreach (TItemData child in this.Items)
            {
                _errorTypeChild = child.errorType;
                if (_errorTypeChild > _errorType)
                {
                    _errorType = _errorTypeChild;
                    _errorMessage = child.errorMessage;
                }
            }
        }

        public string errorMessage
        {
            get
            {
                RefreshErrorType();
                return _errorMessage;
            }
        }
        #endregion IBaseData

    }
}
