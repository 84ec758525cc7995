/*
 * Read-only row view of one IS51ItemData in the section list: each property passes on a value the
 * item formats itself (organization and form, address, capital, share, basis) or reports the
 * item's error state.
 */
namespace SPO.UI {
	#region usings
	using SPO.DataClass;
	using SPO.UI.Converters;
	using System;
	using System.Windows;
	#endregion usings
	public class ItemIS51ItemDataViewModel : ViewModelBaseChildVisualizer<IS51ItemData> {
		#region constructor
		public ItemIS51ItemDataViewModel(IS51ItemData iS51ItemData, object parameter)
			: base(iS51ItemData, parameter) {
			if (iS51ItemData == null) throw new ArgumentNullException("ItemIS51ItemDataViewModel." + "IS51ItemData not to be null");
		}
		#endregion constructor
		public string GetOrgAndForm {
			get { return Item.GetOrgAndForm(); }
		}
		public string OrganizationAdress {
			// Calls ToString on Organization.Address, so both must be non-null when the row is
			// bound.
			get { return Item.Organization.Address.ToString(); }
		}
		public string GetAuthorizedCapital {
			get { return Const.FormatNumber(Item.GetAuthorizedCapital()); }
		}
		public string GetShareOfThe {
			get { return Item.GetShareOfThe(); }
		}
		public string GetBasisParticipation {
			get { return Item.GetBasisParticipation(); }
		}
		/// <summary>
		/// Driven by the item's own flag for a share above 100%; ErrorToolTipMessage holds the
		/// matching text.
		/// </summary>
		public bool IsShowErrorSharePercentage {
			get { return Item.IsSharePercentageMore100; }
		}
		public string ErrorToolTipMessage {
			get { return "Доля не может превышать 100%. Проверьте, корректность введенных параметров"; }
		}
		#region interface implementation
		public bool IsShowErrorUnfilledIS51ItemData {
			get { return Item.errorType == ErrorType.УнеобходимоЗаполнить; }
		}
		public bool IsShowErrorDateValidIS51ItemData {
			get { return Item.errorType == ErrorType.ДатаНеДействительна; }
		}
		public string ErrorMessageHeaderIS51ItemData {
			get { return Item.errorMessage; }
		}
		/// <summary>
		/// Left empty, because the row only displays the item's existing error state.
		/// </summary>
		public override void InitializeCheckErrors() {
		}
		#endregion
	}
}
