/*
 * Edits one income row whose Items list of currency-month entries is mirrored, position for
 * position, by MonthlyIncomeCollection of child view models. Adding appends to both lists, and
 * closing a child removes the same index from both, so their order must stay aligned. Each child
 * raises OnRequiredRecalc to trigger validation and a Sum refresh, and OnClose to remove itself.
 * The modified state combines this editor's own flag with every child's flag.
 */
using RALVOTRO.ControlLibraryGreen;
using RALVOTRO.DataClass;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace RALVOTRO.UI
{
    public class OIRStaticDataViewModel : ViewModelBaseChildEditor<IncomeRowData>
    {
        IEnumerable<Item2Prop> sourceCurrencyItems = null;
        ObservableCollection<CurrencyMonthDataItemViewModel> monthlyIncomeCollection;

        public OIRStaticDataViewModel(IncomeRowData oIRStaticData, object parameter)
            : base(oIRStaticData, parameter)
        {
            if (oIRStaticData == null)
            {
                throw new ArgumentNullException("OIRStaticDataViewModel.OIRStaticData not to be null");
            }
            // The parameter is cast directly, so a non-string parameter throws
            // InvalidCastException here.
            this.Title = (string)parameter;

            // The collection must exist before FillIncomeCollection runs, because that method adds
            // to it.
            this.monthlyIncomeCollection = new ObservableCollection<CurrencyMonthDataItemViewModel>();
            this.FillIncomeCollection();
            addCommand = new RelayCommand(OnAddCommand);
        }
        private void FillIncomeCollection()
        {
            if (this.Item.Items.Count > 0)
            {
                foreach (CurrencyMonthDataItem item in this.Item.Items)
                {
                    CurrencyMonthDataItemViewModel vm_CurrDataItem = new CurrencyMonthDataItemViewModel(item);
                    vm_CurrDataItem.OnRequiredRecalc += RecalcSum;
                    vm_CurrDataItem.OnClose += RemoveCurrModel;
                    MonthlyIncomeCollection.Add(vm_CurrDataItem);
                }
                this.NotifyPropertyChanged("MonthlyIncomeCollection");
                this.NotifyPropertyChanged("Sum");
            }
            // An empty row gets one blank entry, so the editor never opens with no lines.
            if (this.Item.Items.Count == 0)
            {
                OnAddCommand();
            }
            // This reset comes after the blank entry is added, so loading a row, or adding that
            // automatic entry, does not count as a user edit.
            this.IsModifed = false;
        }

        private void RecalcSum(CurrencyMonthDataItemViewModel sender)
        {
            // Validation runs before the Sum notification, so bindings read the freshly checked
            // sum and error state.
            this.Validate();
            this.NotifyPropertyChanged("Sum");
        }

        #region Интерфейс и данные
        public override void InitializeCheckErrors()
        {
            Item.NotifiedView = this;
            // Clearing first means repeated calls leave exactly the two entries below instead of
            // duplicates.
            Item.DataVSViewProps.Clear();
            Item.DataVSViewProps.Add("Sum@Sum");
            Item.DataVSViewProps.Add("Items@Items");
        }
        /// <summary>
        /// A null sum is shown as an empty string.
        /// </summary>
        public string Sum { get { return this.Item.Sum ?? String.Empty; } }
        public bool IsShowErrorUnfilledSum { get { return this.Item.Sum_errorType == ErrorType.ErrorEmplyOrZero; } }
        public string ErrorMessageSum { get { return this.Item.Sum_errorMessage; } }
        public string HeaderSum { get { return "Итоговая величина дохода в рублях"; } }

        
        public ObservableCollection<CurrencyMonthDataItemViewModel> MonthlyIncomeCollection { get { return this.monthlyIncomeCollection; } private set { this.monthlyIncomeCollection = value; } }

        RelayCommand addCommand;
        public RelayCommand AddCommand { get { return addCommand; } }
        private void OnAddCommand()
        {
            this.SetIsModifedTrue();
            CurrencyMonthDataItem item = new CurrencyMonthDataItem();
            // The data item is appended to the model list before its view model is added, so both
            // lists grow at the same index.
            this.Item.Items.Add(item);
            CurrencyMonthDataItemViewModel vm_CurrDataItem = new CurrencyMonthDataItemViewModel(item);
            vm_CurrDataItem.OnClose += RemoveCurrModel;
            vm_CurrDataItem.OnRequiredRecalc+=RecalcSum;
            MonthlyIncomeCollection.Add(vm_CurrDataItem);
            this.NotifyPropertyChanged("MonthlyIncomeCollection");

        }

        private void RemoveCurrModel(object sender, EventArgs e)
        {
            CurrencyMonthDataItemViewModel removingRow = sender as CurrencyMonthDataItemViewModel;
            // Handlers are detached so the removed child no longer calls back into this editor.
            removingRow.OnRequiredRecalc-=RecalcSum;
            removingRow.OnClose -= RemoveCurrModel;
            // The index found in the view collection is also used for Item.Items; for example,
            // closing the second of three rows removes index 1 from both lists.
            int id = MonthlyIncomeCollection.IndexOf(removingRow);
            MonthlyIncomeCollection.RemoveAt(id);
            this.Item.Items.RemoveAt(id);
            this.SetIsModifedTrue();
            this.NotifyPropertyChanged("MonthlyIncomeCollection");
            this.NotifyPropertyChanged("Sum");
        }

        public override bool IsModifed
        {
            get
            {
                if (base.IsModifed)
                {
                    return true;
                }
                // The editor counts as modified when its own flag is set or when any child reports
                // a change.
                return MonthlyIncomeCollection.Any(o => o.IsModifed);
            }
            set
            {
                base.IsModifed = value;
                // Setting the flag also overwrites every child's flag, so assigning false clears
                // all pending changes.
                MonthlyIncomeCollection.ForEach(o => o.IsModifed = value);
            }
        }

        public string HeaderAddCommand { get { return "Добавить доход"; } }


        #region binding
        public EventHandler<EventArgs> OnAdd;
        #endregion
        #endregion
    }
}
