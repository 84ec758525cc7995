/*
 * Event arguments carrying one BankAccountItemData record, set after construction through its
 * property.
 */
using SPO.DataClass;
using System;

namespace SPO.UI
{
    public class CopyEventBankAccountDataArg : EventArgs
    {
        public BankAccountItemData BankAccountData { get; set; }
    }
}
