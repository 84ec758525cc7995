/*
 * Read-only table row for one bank account. It shows the bank, the type and currency, the opening
 * date, the balance and the received-funds text computed by the data item, along with the item's
 * record-level error state. With nothing editable, InitializeCheckErrors has nothing to set up and
 * stays empty.
 */
using SPO.Core;
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using SPO.ValidationCustom;
using System;

namespace SPO.UI
{
    /// <summary>
    /// Класс обработки представления данных для строки сведений о счете в банке
    /// </summary>
    public class ItemBankAccountDataViewModel : ViewModelBaseChildVisualizer<BankAccountItemData>
    {
        public ItemBankAccountDataViewModel(BankAccountItemData bankAccountData, object parameter) :
              base(bankAccountData, parameter)
        {
            if (bankAccountData == null) { throw new ArgumentNullException("ItemBankAccountDataViewModel.BankAccountData not to be null"); };
        }

        public string HeaderGetBank => Item.GetBank();
        public string HeaderGetTypeAndCurrency => Item.GetTypeAndCurrency();
        public string DateString => Item.DateString;
        /// <summary>
        /// The balance is passed through Const.FormatNumber, whereas the received-funds text is
        /// shown exactly as the item returns it.
        /// </summary>
        public string GetAccountBalance => Const.FormatNumber(Item.GetAccountBalance());
        public string GetAmountFundsReceived => Item.GetAmountFundsReceived();

        // сообщения о состоянии данных
        public bool IsShowErrorUnfilledBankAccountItemData => Item.errorType == ErrorType.emptyDataType;
        public bool IsShowErrorDateValidBankAccountItemData => Item.errorType == ErrorType.modelDataType;
        public string ErrorMessageHeaderBankAccountItemData => Item.errorMessage;

        #region InitializeCheckErrors
        /// <summary>
        /// Инициализировать механизм проверки ошибок
        /// </summary>
        public override void InitializeCheckErrors()
        {

        }
        #endregion
    }
}
