/*
 * Edits one entry of the shares and participation list (IS51ItemData). It wraps the item, exposes
 * its fields to bindings and hosts three child editors: one for the organization, one for the
 * authorized capital and one for the participation reason. Each property setter writes straight
 * into Item and raises change notification; the tracked fields also call Validate and mark the
 * editor modified. Nominal cost, share count, share percentage and capital form a calculation
 * chain. Calc_ownership derives a percentage from cost × count ÷ capital, and setting that
 * percentage runs Calc_TB_Sum, which turns it back into a money sum in ShareSum. Choosing an
 * organization form sets PropertyTypeIndex, which decides which direction is used.
 */
namespace SPO.UI {
	#region usings
	using SPO.ControlLibraryGreen;
	using SPO.DataClass;
	using SPO.UI;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	#endregion
	public class IS51ItemDataViewModel: ViewModelBaseChildEditor<IS51ItemData> {
		#region fields
		/// <summary>
		/// Child editor for the organization; its selection event drives PropertyTypeIndex through
		/// SelectPropertyType.
		/// </summary>
		OrganizationDataViewModel organizationDataViewModel;
		/// <summary>
		/// Child editor for the authorized capital; its total is the divisor in Calc_ownership and
		/// the multiplier in Calc_TB_Sum.
		/// </summary>
		CurrencyDataViewModel currencyDataViewModelAuthorizedCapital;
		ReasonViewModel reasonViewModelMembershipReason;
		/// <summary>
		/// Lookup lists read from Globals.DataSetSprs in the constructor; SourceReasons can later
		/// be replaced through its setter.
		/// </summary>
		IEnumerable<Item2Prop> sourcePropertyType;
		IEnumerable<Item2Prop> sourceReasons;
		#endregion

		#region constructor
		public IS51ItemDataViewModel(IS51ItemData iS51ItemData, object parameter)
			: base(iS51ItemData, parameter) {
			// The item is required because every property below dereferences Item; the check runs
			// after the base constructor has already received it.
			if (iS51ItemData == null) throw new ArgumentNullException(nameof(IS51ItemDataViewModel) +
				"." + nameof(IS51ItemData) +
				" not to be null");

			// The children are built from sub-objects of the item, so their edits land on the same
			// data this editor shows.
			organizationDataViewModel = new OrganizationDataViewModel(Item.Organization);
			organizationDataViewModel.ExcludeElementOrgLegalForm();
            organizationDataViewModel.IsCheckedValidate=true;
			organizationDataViewModel.OnSelectOrganizationData += OnSelectOrganizationDataHandler;
			currencyDataViewModelAuthorizedCapital = new CurrencyDataViewModel(Item.AuthorizedCapital);
			// Two subscriptions on the capital editor: OnChanged only revalidates, while any
			// property change recomputes the share, so a new capital total updates SharePercentage
			// and ShareSum.
			currencyDataViewModelAuthorizedCapital.OnChanged += CurrencyDataViewModelAuthorizedCapitalOnChanged;
			currencyDataViewModelAuthorizedCapital.HeaderSum = "Уставный капитал";
			currencyDataViewModelAuthorizedCapital.PropertyChanged += OnChangedPropertyAuthorizedCapital;
			sourcePropertyType = Globals.DataSetSprs.Owner_ship;

			sourceReasons = Globals.DataSetSprs.BaseOfAcquisition;

			reasonViewModelMembershipReason = new ReasonViewModel(Item.MembershipReason, IOEItemCls.Part5_1);
			// Only document types whose Live flag is set are offered.
			reasonViewModelMembershipReason.SourceDocumentType = Globals.DataSetSprs.TOD5.Where(i => i.Live);
				
            reasonViewModelMembershipReason.IsShowRegNum = false;
            reasonViewModelMembershipReason.IsShowSelectedBasePurchase = false;
            reasonViewModelMembershipReason.IsShowBasePurchase = true;
			reasonViewModelMembershipReason.OnChanged += reasonViewModelMembershipReasonOnChanged;
			// Run last, after all three children exist, so their error checks are set up too.
			InitializeCheckErrors();
		}

		void CurrencyDataViewModelAuthorizedCapitalOnChanged(object sender, EventArgs e) {
			Validate();
		}

		void reasonViewModelMembershipReasonOnChanged(object sender, EventArgs e) {
			Validate();
		}
		#endregion

		/// <summary>
		/// Sets up error checking for the children and registers this editor as the view the item
		/// notifies. The null checks skip any child that has not been created yet.
		/// </summary>
		public override void InitializeCheckErrors() {
			if (organizationDataViewModel != null) organizationDataViewModel.InitializeCheckErrors();
			if (currencyDataViewModelAuthorizedCapital != null) 
				currencyDataViewModelAuthorizedCapital.InitializeCheckErrors();
			if (reasonViewModelMembershipReason != null) 
				reasonViewModelMembershipReason.InitializeCheckErrors();
			Item.NotifiedView = this;
			// Cleared before adding, so repeated calls leave exactly these four entries; each
			// pairs a data property name with a view property name around '@', here the same on
			// both sides.
			Item.DataVSViewProps.Clear();
			Item.DataVSViewProps.Add("PropertyType@PropertyType");
			Item.DataVSViewProps.Add("NominalCost@NominalCost");
			Item.DataVSViewProps.Add("Count@Count");
			Item.DataVSViewProps.Add("SharePercentage@SharePercentage");
		}

		void OnChangedPropertyAuthorizedCapital(object sender, PropertyChangedEventArgs e) {
			Calc_ownership();
		}
		void OnSelectOrganizationDataHandler(object sender, OrganizationDataViewModelEventArg e) {
			SelectPropertyType(e.OrganizationFormIndex);
		}

		/// <summary>
		/// Maps the form index reported by the organization editor to a property type. Forms 1, 2,
		/// 7 and 8 give index 0, which enables cost and count and makes Calc_ownership compute the
		/// percentage from them. Any other form gives index 1, where those fields are disabled and
		/// the percentage is entered directly.
		/// </summary>
		void SelectPropertyType(int p) {
			switch (p) {
			case 1:
			case 2:
			case 7:
			case 8:
				PropertyTypeIndex = 0;
				break;
			default:
				PropertyTypeIndex = 1;
				break;
			}
		}
		#region ContentOrganizationData
		public object ContentOrganizationData {
			get { return organizationDataViewModel; }
		}
		public string HeaderContentOrganizationData {
			get { return @"Наименование и организационно-правовая форма организации"; }
		}
		public bool IsExpandedContentOrganizationData {
			get { return true; }
		}
		#endregion ContentOrganizationData

		#region ContentAuthorizedCapital
		public object ContentAuthorizedCapital {
			get { return currencyDataViewModelAuthorizedCapital; }
		}
		public string HeaderContentAuthorizedCapital {
			get { return "Уставный капитал"; }
		}
		public bool IsExpandedContentAuthorizedCapital {
			get { return true; }
		}
		#endregion ContentAuthorizedCapital

		#region HeaderFormProperty
		public string HeaderPropertyTypeExpander {
			get { return @"Доля участия"; }
		}
		public bool IsExpandedPropertyTypeExpander {
			get { return true; }
		}
		#endregion HeaderFormProperty
		#region PropertyType
		/// <summary>
		/// Наименование имущества
		/// </summary>
		public string PropertyType {
			get { return Item.PropertyType ?? string.Empty; }
			set {
				if (Item.PropertyType != value) {
					Item.PropertyType = value;
					NotifyPropertyChanged("PropertyType");
					Validate();
					base.IsModifed = true;
				}
			}
		}

		public bool IsShowErrorUnfilledPropertyType {
			get { return Item.PropertyType_errorType == ErrorType.УнеобходимоЗаполнить; }
		}
		public string ErrorMessagePropertyType {
			get { return Item.PropertyType_errorMessage; }
		}
		public string HeaderPropertyType {
			get { return "Форма собственности"; }
		}
		/// <summary>
		/// Exposed as object for binding, and null is stored as -1. A non-null value is unboxed as
		/// int, so it has to arrive as a boxed int.
		/// </summary>
		public object PropertyTypeIndex {
			get {
				return Item.PropertyTypeIndex;
			}
			set {
				int vi = -1;
				if (value != null)
					vi = (int)value;
				if (Item.PropertyTypeIndex != vi) {
					Item.PropertyTypeIndex = vi;
					// The enabled state of nominal cost and count depends on this index, so their
					// notifications are raised here as well.
					NotifyPropertyChanged("PropertyTypeIndex");
					NotifyPropertyChanged("IsEnableNominalCost");
					NotifyPropertyChanged("IsEnableCount");
					base.IsModifed = true;
				}
			}
		}
		public IEnumerable<Item2Prop> SourcePropertyType {
			get {
				return sourcePropertyType;
			}
		}
		#endregion PropertyType

		#region NominalCost
		/// <summary>
		/// Сумма
		/// </summary>
		public string NominalCost {
			get { return Item.NominalCost ?? string.Empty; }
			set {
				if (Item.NominalCost != value) {
					Item.NominalCost = value;
					NotifyPropertyChanged("NominalCost");
					Validate();
					base.IsModifed = true;
					// Recomputes the share after each change of cost; the Count setter does the
					// same.
					Calc_ownership();
				}
			}
		}
		public bool IsShowErrorUnfilledNominalCost {
			get { return Item.NominalCost_errorType == ErrorType.УнеобходимоЗаполнить; }
		}
		public string ErrorMessageNominalCost {
			get { return Item.NominalCost_errorMessage; }
		}
		public string HeaderNominalCost {
			get { return "Номинальная стоимость (руб.)"; }
		}
		public bool IsEnableNominalCost {
			// Index 1 means the share is typed in as a percentage, so cost and count are disabled;
			// any other value, -1 included, leaves them enabled.
			get { return Item.PropertyTypeIndex != 1; }
		}
		#endregion NominalCost

		#region Count
		public string Count {
			get { return Item.Count ?? string.Empty; }
			set {
				if (Item.Count != value) {
					Item.Count = value;
					NotifyPropertyChanged("Count");
					Validate();
					base.IsModifed = true;
					Calc_ownership();
				}
			}
		}
		public bool IsShowErrorUnfilledCount {
			get { return Item.Count_errorType == ErrorType.УнеобходимоЗаполнить; }
		}
		public string ErrorMessageCount {
			get { return Item.Count_errorMessage; }
		}
		public string HeaderCount {
			get { return "Количество акций"; }
		}
		public bool IsEnableCount {
			get { return Item.PropertyTypeIndex != 1; }
		}
		#endregion Count

		#region SharePercentage
		/// <summary>
		/// Доля в уставном капитале
		/// </summary>
		public string SharePercentage {
			get { return Item.SharePercentage ?? string.Empty; }
			set {
				if (Item.SharePercentage != value) {
					Item.SharePercentage = value;
					NotifyPropertyChanged("SharePercentage");
					Validate();
					base.IsModifed = true;
					// Converts the new percentage into a money sum. This runs both when the user
					// types a percentage and when Calc_ownership sets it.
					Calc_TB_Sum();
				}
			}
		}
		public bool IsShowErrorUnfilledSharePercentage {
			get { return Item.SharePercentage_errorType == ErrorType.УнеобходимоЗаполнить; }
		}
		public string ErrorMessageSharePercentage {
			get { return Item.SharePercentage_errorMessage; }
		}
		public string HeaderSharePercentage {
			get { return "Доля участия %"; }
		}
		#endregion SharePercentage

		#region ShareSum
		/// <summary>
		/// Доля в уставном капитале
		/// </summary>
		public string ShareSum {
			get { return Item.ShareSum ?? string.Empty; }
			set {
				if (Item.ShareSum != value) {
					Item.ShareSum = value;
					// Validate runs before the notifications, so the error flags raised next
					// already reflect the new value.
					Validate();
					NotifyPropertyChanged("ShareSum");
					NotifyPropertyChanged("IsShowErrorUnfilledShareSum");
					NotifyPropertyChanged("ErrorMessageShareSum");
					base.IsModifed = true;
				}
			}
		}
		public bool IsShowErrorUnfilledShareSum {
			get { return Item.ShareSum_errorType == ErrorType.УнеобходимоЗаполнить; }
		}
		public string ErrorMessageShareSum {
			get { return Item.ShareSum_errorMessage; }
		}
		public string HeaderShareSum {
			get { return "Общая сумма"; }
		}
		#endregion ShareSum

		#region Reason
		public string Reason {
			get { return Item.Reason ?? string.Empty; }
			set {
				if (Item.Reason != value) {
					Item.Reason = value;
					NotifyPropertyChanged("Reason");
					SetIsModifedTrue();
				}
			}
		}
		public object ReasonIndex {
			get {
				return Item.ReasonIndex;
			}
			set {
				// A value that does not parse as int leaves vi at 0, since int.TryParse sets its
				// out argument to 0 on failure; only null gives -1. This setter neither validates
				// nor marks the editor modified.
				int vi = -1;
				if (value != null) int.TryParse(value.ToString(), out vi);
				if (Item.ReasonIndex != vi) {
					Item.ReasonIndex = vi;
					NotifyPropertyChanged("ReasonIndex");
				}
			}
		}
		public IEnumerable<Item2Prop> SourceReasons {
			get {
				return sourceReasons;
			}
			set {
				sourceReasons = value;
				NotifyPropertyChanged("SourceReasons");
			}
		}
		public string HeaderReason {
			get { return "Основание участия"; }
		}
		#endregion Reason

		public object ContentMembershipReason {
			get { return reasonViewModelMembershipReason; }
		}
		public string HeaderContentMembershipReason {
			get { return "Основание участия"; }
		}
		public bool IsExpandedContentMembershipReason {
			get { return true; }
		}

		#region methods
		/// <summary>
		/// Used only for property type index 0: share % = cost × count ÷ capital × 100. For
		/// example, cost 100, count 50 and capital 10 000 give 100 × 50 / 10 000 × 100 = 50. If
		/// either text fails to parse, nothing changes; if capital is 0, the share is set to 0. For
		/// other indexes the percentage is user input, so only the sum is recomputed.
		/// </summary>
		private void Calc_ownership() {
			if (Item.PropertyTypeIndex == 0) {
				decimal share_of_the = 0,
				rawSum = 0, rawCount = 0;
				try {
					if (decimal.TryParse(this.NominalCost, out rawSum) &&
					  decimal.TryParse(this.Count, out rawCount)) {
						var capital = Item.AuthorizedCapital.GetTotal();
						if (capital != 0m) {
							share_of_the = (rawSum * rawCount / capital) * 100m;
						}
                        // Stored before SharePercentage is assigned, because that setter runs
                        // Calc_TB_Sum, which for index 0 reads this field instead of parsing the
                        // text.
                        this.share_of_the = share_of_the;
						// Formats with 17 decimals, then strips trailing zeros and after them a
						// trailing comma from the text.
						SharePercentage = Const.FormatNumber(share_of_the, 17).
							TrimEnd("0".ToArray()).TrimEnd(",".ToArray());
					}
				} catch {
					this.share_of_the = 0.0m;
				}
			} else {
				Calc_TB_Sum();
			}
		}
		/// <summary>
		/// The last computed percentage, shared by Calc_ownership and Calc_TB_Sum.
		/// </summary>
		decimal share_of_the = 0.0m;
		/// <summary>
		/// Turns the percentage into a money sum, share ÷ 100 × capital, formatted with 2 decimals;
		/// continuing the example, 50 ÷ 100 × 10 000 = 5 000. For indexes other than 0 the
		/// percentage is first parsed from SharePercentage, and empty text keeps the previous
		/// value. A zero capital or any exception leaves the text empty, so ShareSum is cleared.
		/// </summary>
		private void Calc_TB_Sum() {
			string rawSum = string.Empty;
			decimal newIS51SumConverted = 0.0m;
			try {
				if (Item.PropertyTypeIndex != 0) {
					if (!string.IsNullOrWhiteSpace(this.SharePercentage))
						share_of_the = Convert.ToDecimal(this.SharePercentage);
				}
				decimal capital = Item.AuthorizedCapital.GetTotal();
				if (capital != 0m) {
					newIS51SumConverted = (share_of_the) / 100m * capital;
					rawSum = Const.FormatNumber(newIS51SumConverted,2);
				}
			} catch {
			}
			// Assigned through the property so that validation, notifications and the modified
			// flag follow; an unchanged value does nothing.
			this.ShareSum = rawSum;
		}
		#endregion methods

		#region interface
		/// <summary>
		/// Reports a change if this editor or any existing child editor changed. Setting the flag
		/// pushes the same value down to every child that exists.
		/// </summary>
		public override bool IsModifed {
			get {
				return base.IsModifed ||
								(organizationDataViewModel != null && organizationDataViewModel.IsModifed) ||
								(currencyDataViewModelAuthorizedCapital != null && currencyDataViewModelAuthorizedCapital.IsModifed) ||
								(reasonViewModelMembershipReason != null && reasonViewModelMembershipReason.IsModifed);
			}
			set {
				base.IsModifed = value;
				if (organizationDataViewModel != null) organizationDataViewModel.IsModifed = value;
				if (currencyDataViewModelAuthorizedCapital != null) currencyDataViewModelAuthorizedCapital.IsModifed = value;
				if (reasonViewModelMembershipReason != null) reasonViewModelMembershipReason.IsModifed = value;
			}
		}
		#endregion interface
	}
}
