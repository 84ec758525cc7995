/*
 * Presents one IOEItemData record read-only as summary headers and error flags, taking the texts
 * from the record's own formatting methods and its stored validation state.
 */
using System;
using SPO.Core;
using SPO.DataClass;

namespace SPO.UI
{
    public class ItemIOEItemDataViewModel : ViewModelBaseChildVisualizer<IOEItemData>
    {
        public ItemIOEItemDataViewModel(IOEItemData iOEItemData, object parameter)
            : base(iOEItemData, parameter)
        {
            if (iOEItemData == null)
            {
                throw new ArgumentNullException("ItemIOEItemDataViewModel.IOEItemData not to be null");
            }
        }

        public string HeaderIOEItemData
        {
            get
            {
                return Item.ToString();
            }
        }
        public string HeaderAmountTransaction
        {
            get
            {
                // A null amount from the record is shown as an empty string.
                return Item.GetAmountTransaction() ?? string.Empty;
            }
        }
        public string HeaderSourceFunds
        {
            get
            {
                // The source-of-funds and reason summaries come straight from those objects'
                // ToString results.
                return Item.SourceFunds.ToString();
            }
        }
        public string HeaderPurchaseReason
        {
            get
            {
                return Item.PurchaseReason.ToString();
            }
        }



        public bool IsShowErrorUnfilledIOEItemData
        {
            get
            {
                return (Item.errorType == ErrorType.requiredField);
            }
        }
        /// <summary>
        /// Data validity errors and data type errors share one flag, separate from the
        /// missing-field flag above.
        /// </summary>
        public bool IsShowErrorDateValidIOEItemData
        {
            get
            {
                return (Item.errorType == ErrorType.dataValidError)
                || (Item.errorType == ErrorType.dataTypeError);
            }
        }
        public string ErrorMessageHeaderIOEItemData
        {
            get
            {
                return Item.errorMessage;
            }
        }

        /// <summary>
        /// Has nothing to register, since this view only reads the error state the record already
        /// holds.
        /// </summary>
        public override void InitializeCheckErrors()
        {
        }

    }
}
