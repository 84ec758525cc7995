/*
 * Read-only row for one IS52ItemData in the section list. It turns the item's view, issuer info,
 * AOTO, quantity and sum into display text and exposes the item-level error state;
 * InitializeCheckErrors does nothing here.
 */
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using System;

namespace SPO.UI
{
	public class ItemIS52ItemDataViewModel : ViewModelBaseChildVisualizer<IS52ItemData>
	{
		public ItemIS52ItemDataViewModel(IS52ItemData iS52ItemData, object parameter)
            : base(iS52ItemData, parameter)
		{
			if (iS52ItemData == null)
				throw new ArgumentNullException("ItemIS52ItemDataViewModel.IS52ItemData not to be null");
		}
		
		public string View
		{
			get
			{
				return Item.View ?? string.Empty;
			}
		}

		public string GetOrgInfo
		{
			get
			{
				return Item.GetOrgInfo();
			}
		}

		public string GetAOTO
		{
			get
			{
				// The numbers come from the item's own GetAOTO and GetSum and are formatted with
				// Const.FormatNumber without a precision argument.
				return Const.FormatNumber(Item.GetAOTO());
			}
		}
		
		public string Total
		{
			get
			{
                return Item.Total ?? string.Empty;
			}
		}

		public string GetSum
		{
			get
			{
				return Const.FormatNumber(Item.GetSum());
			}
		}

		public bool IsShowErrorUnfilledIS52ItemData
		{
			get
			{
				// The two error flags check the same errorType for different values, so at most
				// one of them is true.
				return Item.errorType == ErrorType.Unfilled;
			}
		}
		
		public bool IsShowErrorDateValidIS52ItemData
		{
			get
			{
				return Item.errorType == ErrorType.DateValid;
			}
		}

		public string ErrorMessageHeaderIS52ItemData
		{
			get
			{
				return Item.errorMessage;
			}
		}

		public override void InitializeCheckErrors()
		{ }
	}
}
