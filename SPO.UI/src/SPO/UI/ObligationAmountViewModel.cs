/*
 * Wraps an ObligationAmount as two nested currency editors, one over its Total and one over its
 * Size, each given its own sum header. A change reported by either child's OnChanged runs this
 * view model's Validate. Error registration is handed to the children, and the modified flag
 * combines this object with both children, so saving or resetting that state must go through the
 * overridden IsModifed.
 */
using System;
using System.Windows.Controls;
using SPO.DataClass;

namespace SPO.UI {
    /// <summary>
    /// Представляет объект ObligationAmountData для пользовательского интерфейса
    /// </summary>
    public class ObligationAmountViewModel : ViewModelBaseGeneric<ObligationAmount> {

        private CurrencyDataViewModel currencyDataViewModelTotal;
        private CurrencyDataViewModel currencyDataViewModelSize;

        public ObligationAmountViewModel(ObligationAmount obligationAmount) : base(obligationAmount) {

            if (obligationAmount == null) {
                throw new ArgumentNullException("ObligationAmountViewModel.ObligationAmount not to be null");
            }

            // Item is the object given to the base constructor, so Total and Size are read from
            // the argument checked just above.
            currencyDataViewModelTotal = new CurrencyDataViewModel(Item.Total);
            currencyDataViewModelTotal.OnChanged += CurrencyDataViewModelTotalOnChanged;
            currencyDataViewModelTotal.HeaderSum = "Сумма обязательства";

            currencyDataViewModelSize = new CurrencyDataViewModel(Item.Size);
            currencyDataViewModelSize.OnChanged += CurrencyDataViewModelSizeOnChanged;
            currencyDataViewModelSize.HeaderSum = "Размер обязательства на отчетную дату";

            // Called last, so both children already exist when their checks are registered.
            InitializeCheckErrors();
        }

        /// <summary>
        /// Обработка события изменения CurrencyDataViewModelSize
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrencyDataViewModelSizeOnChanged(object sender, EventArgs e) {
            Validate();
        }

        /// <summary>
        /// Обработка события изменения CurrencyDataViewModelTotal
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrencyDataViewModelTotalOnChanged(object sender, EventArgs e) {
            Validate();
        }
        
        public override void InitializeCheckErrors() {
            // The null checks let this run before the constructor has created the children, and in
            // that case it does nothing.
            if (currencyDataViewModelTotal != null) {
                currencyDataViewModelTotal.InitializeCheckErrors();
            }
            if (currencyDataViewModelSize != null) {
                currencyDataViewModelSize.InitializeCheckErrors();
            }
        }


        #region ContentTotal
        public object ContentTotal {
            get {
                return currencyDataViewModelTotal;
            }
        }
        #endregion

        #region ContentSize
        public object ContentSize {
            get {
                return currencyDataViewModelSize;
            }
        }
        #endregion

        /// <summary>
        /// Индикатор не сохраненных данных
        /// </summary>
        public override bool IsModifed {
            get {
                // True if this object or either child has unsaved edits.
                return base.IsModifed || currencyDataViewModelTotal.IsModifed || currencyDataViewModelSize.IsModifed;
            }
            set {
                // Setting the flag pushes the same value to both children, so clearing it here
                // clears all three.
                base.IsModifed = value;
                currencyDataViewModelTotal.IsModifed = value;
                currencyDataViewModelSize.IsModifed = value;
            }
        }
    }
}
