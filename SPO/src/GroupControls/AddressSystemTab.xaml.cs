/*
 * Builds a WPF user control that groups three address editors: permanent registration, temporary
 * registration and actual residence. Two checkboxes mark a registration as missing, and three
 * radio buttons say whether the actual residence matches one of the registrations or is entered
 * separately. A change in any editor first runs that section's validation, which shows or hides a
 * warning image and sets a per-tab flag. It then sets the matching IsChanged* property, which
 * reruns IsGoodFill and calls the public delegate. Init must supply GlobalData before the help
 * button is used, and the Data getters return null for any section that is not in use.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SPO.GroupControls
{
	public partial class AddressSystemTab : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Each of these flags is a bool dependency property that defaults to false; none is given
		/// a change callback, so setting one runs no code in this class.
		/// </summary>
		public static readonly DependencyProperty IsDopInfoRequildProperty = DependencyProperty.Register("IsDopInfoRequild", typeof(bool), typeof(AddressSystemTab), new PropertyMetadata(false));
		public static readonly DependencyProperty IsCountryEnabledProperty = DependencyProperty.Register("IsCountryEnabled", typeof(bool), typeof(AddressSystemTab), new PropertyMetadata(false));
		public static readonly DependencyProperty IsOtherFormatEnabledProperty = DependencyProperty.Register("IsOtherFormatEnabled", typeof(bool), typeof(AddressSystemTab), new PropertyMetadata(false));

		public static readonly DependencyProperty IsApartmentEnabledProperty = DependencyProperty.Register("IsApartmentEnabled", typeof(bool), typeof(AddressSystemTab), new PropertyMetadata(false));
		public static readonly DependencyProperty IsIndexEnabledProperty = DependencyProperty.Register("IsIndexEnabled", typeof(bool), typeof(AddressSystemTab), new PropertyMetadata(false));
		public static readonly DependencyProperty IsNumberAreaEnabledProperty = DependencyProperty.Register("IsNumberAreaEnabled", typeof(bool), typeof(AddressSystemTab), new PropertyMetadata(false));
		public static readonly DependencyProperty IsNumberObjectEnabledProperty = DependencyProperty.Register("IsNumberObjectEnabled", typeof(bool), typeof(AddressSystemTab), new PropertyMetadata(false));
		public static readonly DependencyProperty IsHouseEnabledProperty = DependencyProperty.Register("IsHouseEnabled", typeof(bool), typeof(AddressSystemTab), new PropertyMetadata(false));
		public static readonly DependencyProperty IsKorpusEnabledProperty = DependencyProperty.Register("IsKorpusEnabled", typeof(bool), typeof(AddressSystemTab), new PropertyMetadata(false));
		public static readonly DependencyProperty IsAdditionalEnabledProperty = DependencyProperty.Register("IsAdditionalEnabled", typeof(bool), typeof(AddressSystemTab), new PropertyMetadata(false));
		public static readonly DependencyProperty IsValidateApartmentProperty = DependencyProperty.Register("IsValidateApartment", typeof(bool), typeof(AddressSystemTab), new PropertyMetadata(false));
		public static readonly DependencyProperty IsValidateKorpusProperty = DependencyProperty.Register("IsValidateKorpus", typeof(bool), typeof(AddressSystemTab), new PropertyMetadata(false));


		/// <summary>
		/// These are public delegate fields, not events, so assigning one replaces any handler set
		/// before. The IsChanged* setters call them with this control as the sender.
		/// </summary>
		public EventHandler<RoutedEventArgs> OnChanged;
		public EventHandler<RoutedEventArgs> OnChangedTemporaryReg;
		public EventHandler<RoutedEventArgs> OnChangedActualResidence;

		/// <summary>
		/// Holds the current choice for the actual residence and is written only in
		/// SetStatusMatchesAddressToReg; the constructor sets it to None.
		/// </summary>
		private MatchesAddressActualResidence matchesActualAddress;

		private SPO.Main.GlobalData gData;
		private bool FIsChanged;
		private bool FIsChangedTemparary;
		private bool FIsChangedActual;
		/// <summary>
		/// Per-tab validity flags that start as true and are kept in step with the warning images
		/// by the Show/Hide attention methods.
		/// </summary>
		private bool isValidateTab1 = true;
		private bool isValidateTab2 = true;
		private bool isValidateTab3 = true;

		public AddressSystemTab()
		{
			InitializeComponent();

			// Each editor's change callback is routed through a handler that validates that
			// section before it raises this control's own notification.
			addrSysPermanentResidence.OnChanged = onChanged;
			addrSysTemporaryReg.OnChanged = onChangedTemporaryReg;
			addrSysActualResidence.OnChanged = onChangedActualResidence;
			// Going through the property runs the default case of SetStatusMatchesAddressToReg:
			// the actual-residence editor is disabled, its warning is shown and
			// IsChangedActualAddress is raised. The next line then clears all three radio buttons.
			MatchesActualAddressEx = MatchesAddressActualResidence.None;
		
			SetRadiobtnCheked((int)MatchesAddressActualResidence.None);
		}

		public void Init(SPO.Main.GlobalData AGlobalData)
		{
			gData = AGlobalData;
			addrSysPermanentResidence.Init(gData);
			addrSysTemporaryReg.Init(gData);
			addrSysActualResidence.Init(gData);
			// A checked box means there is no temporary registration, so after Init
			// IsTemporaryAddress reads false until the user unchecks it.
			ChBoxMissingTemporaryReg.IsChecked = true;
		}

		private void RadioBtCheckFalse()
		{
			MatchesPermanentReg.IsChecked = false;
			MatchesTemporaryReg.IsChecked = false;
			NotMatchesRegs.IsChecked = false;
		}
		#region Propertys

		/// <summary>
		/// The getter reads only the permanent editor, while the setter pushes the value to all
		/// three editors and derives margins from it. For example, 20 gives the checkboxes a margin
		/// of 30,15,30,15 and the radio panel a margin of 20,5,20,5.
		/// </summary>
		public double offsetLeft
		{
			get
			{
				return addrSysPermanentResidence.offsetLeft;
			}
			set
			{
				addrSysPermanentResidence.offsetLeft = value;
				addrSysTemporaryReg.offsetLeft = value;
				addrSysActualResidence.offsetLeft = value;
				ChBoxMissingResidence.Margin = new Thickness(value+10, 15, value+10, 15);
				ChBoxMissingTemporaryReg.Margin = new Thickness(value+10, 15, value+10, 15);
				StackPanelRadioBtn.Margin = new Thickness(value, 5, value, 5);
			}
		}

		/// <summary>
		/// Like the other layout properties, the getter trusts the permanent editor, and the setter
		/// keeps the three editors in step.
		/// </summary>
		public double FirstColumnWidth
		{
			get
			{
				return addrSysPermanentResidence.FirstColumnWidth;
			}
			set
			{
				addrSysPermanentResidence.FirstColumnWidth = value;
				addrSysTemporaryReg.FirstColumnWidth = value;
				addrSysActualResidence.FirstColumnWidth = value;
			}
		}

		public double SecondColumnWidth
		{
			get
			{
				return addrSysPermanentResidence.SecondColumnWidth;
			}
			set
			{
				addrSysPermanentResidence.SecondColumnWidth = value;
				addrSysTemporaryReg.SecondColumnWidth = value;
				addrSysActualResidence.SecondColumnWidth = value;
			}
		}

		/// <summary>
		/// The getter reads the expander's size. The setter also applies it to the header text, the
		/// three tab headers and the missing-permanent checkbox.
		/// </summary>
		public double HeaderFontSize
		{
			get
			{
				return expander.FontSize;
			}
			set
			{
				expander.FontSize = value;
				HeaderName.FontSize = value;
				tabHeaderActualResidence.FontSize = value;
				tabHeaderPermanentReg.FontSize = value;
				tabHeaderTemporaryReg.FontSize = value;
				ChBoxMissingResidence.FontSize = value;
			}
		}

		public FontWeight HeaderFontWeight
		{
			get
			{
				return expander.FontWeight;
			}
			set
			{
				expander.FontWeight = value;
				HeaderName.FontWeight = value;
			}
		}

		public Thickness HeaderMargin
		{
			get
			{
				return HeaderName.Margin;
			}
			set
			{
				HeaderName.Margin = value;
			}
		}

		public string HeaderText
		{
			get
			{
				return HeaderName.Text;
			}
			set
			{
				HeaderName.Text = value;
			}
		}

		public Thickness MainPadding
		{
			get
			{
				return expander.Padding;
			}
			set
			{
				expander.Padding = value;
			}
		}

		/// <summary>
		/// Turning the button off uses Hidden, not Collapsed, so it keeps its layout space. The
		/// getter is true only while the button is Visible.
		/// </summary>
		public bool EnableHelpButton
		{
			get
			{
				return BtQuestion.Visibility == System.Windows.Visibility.Visible;
			}
			set
			{
				if (value)
				{
					BtQuestion.Visibility = System.Windows.Visibility.Visible;
				}
				else
				{
					BtQuestion.Visibility = System.Windows.Visibility.Hidden;
				}
			}
		}
		#endregion

		/// <summary>
		/// Uses gData.ParentPage, so Init must have run before this button is clicked.
		/// </summary>
		private void PlaceOfIncorporation_Info_Click(object sender, RoutedEventArgs e)
		{
			gData.ParentPage.ShowInfoWin("", "•	Адрес места регистрации указывается по состоянию на дату представления справки, на основании записи в паспорте или ином документе, подтверждающем регистрацию по месту жительства (наименование субъекта Российской Федерации, района, города, иного населенного пункта, улицы, номер дома и квартиры, почтовый индекс). При наличии временной регистрации ее адрес указывается в скобках. При отсутствии постоянной регистрации указывается временная (по паспорту). В случае если служащий (работник), гражданин, член его семьи не проживает по адресу места регистрации, в скобках указывается адрес фактического проживания.\n•	В случае, если нужный элемент адреса отсутствует в справочнике адресов (например, в справочнике отсутствует нужная улица), данные сведения следует указать в поле «Дополнение или другой формат адреса».");
		}

		/// <summary>
		/// Validation runs before IsChanged is set, so the warning image is up to date when
		/// IsGoodFill runs and OnChanged fires.
		/// </summary>
		private void onChanged(object sender, RoutedEventArgs e)
		{
			ValidatePermanenteAddress();
			IsChanged = true;
		}

		private void onChangedTemporaryReg(object sender, RoutedEventArgs e)
		{
			ValidateTemporaryAddress();
			IsChangedTemporaryAddress = true;
		}

		private void onChangedActualResidence(object sender, RoutedEventArgs e)
		{
			ValidateActualAddress();
			IsChangedActualAddress = true;
		}

		/// <summary>
		/// Setting true reruns IsGoodFill and calls OnChanged every time, even if the flag was
		/// already true; the result of IsGoodFill is discarded here. Setting false only clears the
		/// flag and notifies no one.
		/// </summary>
		public bool IsChanged
		{
			get
			{
				return FIsChanged;
			}
			set
			{
				FIsChanged = value;
				if (FIsChanged)
				{
					IsGoodFill();
					if (OnChanged != null)
					{
						OnChanged(this, new RoutedEventArgs());
					}
				}
			}
		}

		public bool IsChangedTemporaryAddress
		{
			get
			{
				return FIsChangedTemparary;
			}
			set
			{
				FIsChangedTemparary = value;
				if (FIsChangedTemparary)
				{
					IsGoodFill();
					if (OnChangedTemporaryReg != null)
					{
						OnChangedTemporaryReg(this, new RoutedEventArgs());
					}
				}
			}
		}

		public bool IsChangedActualAddress
		{
			get
			{
				return FIsChangedActual;
			}
			set
			{
				FIsChangedActual = value;
				if (FIsChangedActual)
				{
					IsGoodFill();
					if (OnChangedActualResidence != null)
					{
						OnChangedActualResidence(this, new RoutedEventArgs());
					}
				}
			}
		}

		/// <summary>
		/// Subscriptions are forwarded to the permanent-residence editor only, so country changes
		/// in the other two editors are not reported through this event.
		/// </summary>
		public event EventHandler<SPO.Main.CountrySelectAddressEventArgs> onSelectCountry
		{
			add
			{
				addrSysPermanentResidence.onChangeSelectedCountry += value;
			}
			remove
			{
				addrSysPermanentResidence.onChangeSelectedCountry -= value;
			}
		}

		/// <summary>
		/// Each used section must pass its editor's IsGoodFill. The editor call is placed before
		/// "&amp;&amp; result", so every used editor is still checked after an earlier failure.
		/// Example: permanent present and filled, temporary marked missing, radio left at None
		/// gives true, then true, then false.
		/// </summary>
		public bool IsGoodFill()
		{
			var result =  true;
			if (IsPermanentAddress)
			    result = addrSysPermanentResidence.IsGoodFill() && result;
			if (IsTemporaryAddress)
			    result = addrSysTemporaryReg.IsGoodFill() && result;
			// Only a separately entered actual residence is checked field by field. For the two
			// matching choices the tab counts as filled, and None always makes the result false.
			if (MatchesActualAddressEx == MatchesAddressActualResidence.NotMatchesReg)
			    result = addrSysActualResidence.IsGoodFill() && result;
		    else
            result = !(MatchesActualAddressEx == MatchesAddressActualResidence.None) && result;
		    return result;
		}

		/// <summary>
		/// Unlike IsGoodFill, this ignores the missing-registration checkbox and checks the editor
		/// as it stands.
		/// </summary>
		public bool IsGoodFillTemporaryReg()
		{
			return addrSysTemporaryReg.IsGoodFill();
		}

		public bool IsGoodFillActualRasidence()
		{
			return addrSysActualResidence.IsGoodFill();
		}

		/// <summary>
		/// Постоянная регистрация.
		/// </summary>
		public bool IsPermanentAddress
		{
			// Checked means the registration is missing. A null (indeterminate) box counts as
			// present here, whereas IsTemporaryAddress treats null as absent.
			get
			{
				return !ChBoxMissingResidence.IsChecked.HasValue
						? true
						: !ChBoxMissingResidence.IsChecked.Value;
			}
			// The box stores the inverse of the value, and IsChanged is raised even if the value
			// did not change.
			set
			{
				ChBoxMissingResidence.IsChecked = !value;
				IsChanged = true;
			}
		}

		/// <summary>
		/// Временная регистрация.
		/// </summary>
		public bool IsTemporaryAddress
		{
			get
			{
				return !ChBoxMissingTemporaryReg.IsChecked.HasValue
						? false
						: !ChBoxMissingTemporaryReg.IsChecked.Value;
			}
			set
			{
				ChBoxMissingTemporaryReg.IsChecked = !value;
				IsChangedTemporaryAddress = true;
			}
		}

		/// <summary>
		/// An int view of the choice: the getter relies on GetHashCode of an int-based enum
		/// returning its underlying value. The setter updates both the stored state and the radio
		/// buttons.
		/// </summary>
		public int MatchesActualAddress
		{
			get
			{
				return matchesActualAddress.GetHashCode();
			}
			set
			{
				SetStatusMatchesAddressToReg(value);
				SetRadiobtnCheked(value);
			}
		}
		public MatchesAddressActualResidence MatchesActualAddressEx
		{
			get
			{
				return matchesActualAddress;
			}
			set
			{
				// GetHashCode on an int-based enum returns its underlying value, which the switch in
				// SetStatusMatchesAddressToReg compares with MatchesPermanentReg, MatchesTemporaryReg
				// and NotMatchesReg. Any other value, None included, takes the default case. The
				// radio buttons are not touched here, so the Checked handlers can call this without
				// looping.
				SetStatusMatchesAddressToReg(value.GetHashCode());
			}
		}

		/// <summary>
		/// Any value other than the three matching cases clears all three radio buttons.
		/// </summary>
		private void SetRadiobtnCheked(int value)
		{
			switch (value)
			{
				case (int)MatchesAddressActualResidence.MatchesPermanentReg:
					MatchesPermanentReg.IsChecked = true;
					break;
				case (int)MatchesAddressActualResidence.MatchesTemporaryReg:
					MatchesTemporaryReg.IsChecked = true;
					break;
				case (int)MatchesAddressActualResidence.NotMatchesReg:
					NotMatchesRegs.IsChecked = true;
					break;
				default:
					RadioBtCheckFalse();
					break;
			}
		}

		/// <summary>
		/// The two matching cases copy a registration, so the grid is disabled and the tab counts as
		/// valid. NotMatchesReg enables the grid and validates what it holds. A change notification
		/// is always raised.
		/// </summary>
		private void SetStatusMatchesAddressToReg(int value)
		{
			switch (value)
			{
				case (int)MatchesAddressActualResidence.MatchesPermanentReg:
					matchesActualAddress = MatchesAddressActualResidence.MatchesPermanentReg;
					addrSysActualResidence.IsEnabled = false;
					HideImgAttention();
					break;
				case (int)MatchesAddressActualResidence.MatchesTemporaryReg:
					matchesActualAddress = MatchesAddressActualResidence.MatchesTemporaryReg;
					addrSysActualResidence.IsEnabled = false;
					HideImgAttention();
					break;
				case (int)MatchesAddressActualResidence.NotMatchesReg:
					matchesActualAddress = MatchesAddressActualResidence.NotMatchesReg;
					addrSysActualResidence.IsEnabled = true;
					ValidateActualAddress();
					break;
				default:
					matchesActualAddress = MatchesAddressActualResidence.None;
					ShowImgAttention();
					addrSysActualResidence.IsEnabled = false;
					break;
			}
			// Raised for every case, None included, so IsGoodFill runs and
			// OnChangedActualResidence is called after each change of choice.
			IsChangedActualAddress = true;
		}

		/// <summary>
		/// Each Show/Hide pair keeps a warning image and its tab flag in step. Hide uses Hidden, so
		/// the image keeps its place in the layout.
		/// </summary>
		private void ShowImgAttention()
		{
			imgAttentionActualResidence.Visibility = Visibility.Visible;
			isValidateTab3 = false;
		}

		private void HideImgAttention()
		{
			imgAttentionActualResidence.Visibility = Visibility.Hidden;
			isValidateTab3 = true;
		}

		private void ShowImgAttentionPermanentReg()
		{
			imgAttentionPermanentReg.Visibility = Visibility.Visible;
			isValidateTab1 = false;
		}

		private void HideImgAttentionPermanentReg()
		{
			imgAttentionPermanentReg.Visibility = Visibility.Hidden;
			isValidateTab1 = true;
		}

		private void ShowImgAttentionTemporaryReg()
		{
			imgAttentionTemporaryReg.Visibility = Visibility.Visible;
			isValidateTab2 = false;
		}

		private void HideImgAttentionTemporaryReg()
		{
			imgAttentionTemporaryReg.Visibility = Visibility.Hidden;
			isValidateTab2 = true;
		}

		/// <summary>
		/// Returns null when the permanent registration is marked missing. The setter always writes
		/// to the editor, whatever the checkbox says.
		/// </summary>
		public SPO.DataClass.AddressSystemData Data
		{
			get
			{
				if (IsPermanentAddress)
				{
					return addrSysPermanentResidence.Data;
				}
				else
				{
					return null;
				}
			}
			set
			{
				addrSysPermanentResidence.Data = value;
			}
		}

		public SPO.DataClass.AddressSystemData DataTemporaryReg
		{
			get
			{
				if (IsTemporaryAddress)
				{
					return addrSysTemporaryReg.Data;
				}
				else
				{
					return null;
				}
			}
			set
			{
				addrSysTemporaryReg.Data = value;
			}
		}

		/// <summary>
		/// Non-null only when the actual residence is entered separately. For the two matching
		/// choices it returns null, not a copy of the matched registration.
		/// </summary>
		public SPO.DataClass.AddressSystemData DataActualResidence
		{
			get
			{
				if (MatchesActualAddressEx == MatchesAddressActualResidence.NotMatchesReg)
				{
					return addrSysActualResidence.Data;
				}
				else
				{
					return null;
				}
			}
			set
			{
				addrSysActualResidence.Data = value;
			}
		}

		/// <summary>
		/// Загрузка и показ дополнительной инфы.
		/// </summary>
		public bool IsDopInfoRequild
		{
			get { return (bool)GetValue(IsDopInfoRequildProperty); }
			set { SetValue(IsDopInfoRequildProperty, value); }
		}

		/// <summary>
		/// Флаг, определяющий, доступен ли выбор страны.
		/// </summary>
		public bool IsCountryEnabled
		{
			get { return (bool)GetValue(IsCountryEnabledProperty); }
			set { SetValue(IsCountryEnabledProperty, value); }
		}

		/// <summary>
		/// Флаг, определяющий, доступен ли выбор дополнительного формата.
		/// </summary>
		public bool IsOtherFormatEnabled
		{
			get { return (bool)GetValue(IsOtherFormatEnabledProperty); }
			set { SetValue(IsOtherFormatEnabledProperty, value); }
		}

		public bool IsApartmentEnabled
		{
			get { return (bool)GetValue(IsApartmentEnabledProperty); }
			set { SetValue(IsApartmentEnabledProperty, value); }
		}

		public bool IsIndexEnabled
		{
			get { return (bool)GetValue(IsIndexEnabledProperty); }
			set { SetValue(IsIndexEnabledProperty, value); }
		}

		public bool IsNumberAreaEnabled
		{
			get { return (bool)GetValue(IsNumberAreaEnabledProperty); }
			set { SetValue(IsNumberAreaEnabledProperty, value); }
		}

		public bool IsNumberObjectEnabled
		{
			get { return (bool)GetValue(IsNumberObjectEnabledProperty); }
			set { SetValue(IsNumberObjectEnabledProperty, value); }
		}

		public bool IsHouseEnabled
		{
			get { return (bool)GetValue(IsHouseEnabledProperty); }
			set { SetValue(IsHouseEnabledProperty, value); }
		}

		public bool IsKorpusEnabled
		{
			get { return (bool)GetValue(IsKorpusEnabledProperty); }
			set { SetValue(IsKorpusEnabledProperty, value); }
		}

		public bool IsAdditionalEnabled
		{
			get { return (bool)GetValue(IsAdditionalEnabledProperty); }
			set { SetValue(IsAdditionalEnabledProperty, value); }
		}

		public bool IsValidateApartment
		{
			get { return (bool)GetValue(IsValidateApartmentProperty); }
			set { SetValue(IsValidateApartmentProperty, value); }
		}

		public bool IsValidateKorpus
		{
			get { return (bool)GetValue(IsValidateKorpusProperty); }
			set { SetValue(IsValidateKorpusProperty, value); }
		}

		/// <summary>
		/// Marking the permanent registration missing disables its editor and the radio option that
		/// copies it. If that option was selected, the choice falls back to None, which shows the
		/// actual-residence warning.
		/// </summary>
		private void ChBoxMissingResidence_Checked(object sender, RoutedEventArgs e)
		{
			addrSysPermanentResidence.IsEnabled = false;
			MatchesPermanentReg.IsEnabled = false; 
			if (MatchesPermanentReg.IsChecked!=null)if (MatchesPermanentReg.IsChecked.Value)	{MatchesActualAddressEx = MatchesAddressActualResidence.None; SetRadiobtnCheked((int)MatchesAddressActualResidence.None);}
			MatchesPermanentReg.IsChecked = false;
			// Unchecks the missing-temporary box, so the two registrations cannot both be marked
			// missing at the same time.
			if (ChBoxMissingTemporaryReg.IsChecked!=null)if (ChBoxMissingTemporaryReg.IsChecked.Value) { ChBoxMissingTemporaryReg.IsChecked = false; }
			// An absent section is not validated, so its warning is cleared whatever its editor
			// still holds.
			HideImgAttentionPermanentReg();
			IsChanged = true;
		}

		/// <summary>
		/// Data kept in the editor while it was disabled may be incomplete, so it is revalidated as
		/// soon as the section becomes active again.
		/// </summary>
		private void ChBoxMissingResidence_Unchecked(object sender, RoutedEventArgs e)
		{
			addrSysPermanentResidence.IsEnabled = true;
			MatchesPermanentReg.IsEnabled = true;
			ValidatePermanenteAddress();
			IsChanged = true;
		}

		/// <summary>
		/// Uses the editor's own Data, not this control's Data property, so it validates even when
		/// the section is marked missing.
		/// </summary>
		private void ValidatePermanenteAddress()
		{
			if (addrSysPermanentResidence.Data.Validate())
			{
				HideImgAttentionPermanentReg();
			}
			else
			{
				ShowImgAttentionPermanentReg();
			}
		}

		/// <summary>
		/// This mirrors the permanent handler: the temporary editor and its radio option are
		/// disabled, a selected match falls back to None, and the missing-permanent box is
		/// unchecked.
		/// </summary>
		private void ChBoxMissingTemporaryReg_Checked(object sender, RoutedEventArgs e)
		{
			addrSysTemporaryReg.IsEnabled = false;
			MatchesTemporaryReg.IsEnabled = false;
			if (MatchesTemporaryReg.IsChecked!=null) if (MatchesTemporaryReg.IsChecked.Value) { MatchesActualAddressEx = MatchesAddressActualResidence.None; SetRadiobtnCheked((int)MatchesAddressActualResidence.None); }
			MatchesTemporaryReg.IsChecked = false;
			if (ChBoxMissingResidence.IsChecked!=null) if (ChBoxMissingResidence.IsChecked.Value) { ChBoxMissingResidence.IsChecked = false; }
			HideImgAttentionTemporaryReg();
			IsChangedTemporaryAddress = true;
		}

		/// <summary>
		/// Revalidation restores the warning if the editor's data fails Validate.
		/// </summary>
		private void ChBoxMissingTemporaryReg_Unchecked(object sender, RoutedEventArgs e)
		{
			addrSysTemporaryReg.IsEnabled = true;
			MatchesTemporaryReg.IsEnabled = true;
			ValidateTemporaryAddress();
			IsChangedTemporaryAddress = true;
		}

		private void ValidateTemporaryAddress()
		{
			if (addrSysTemporaryReg.Data.Validate())
			{
				HideImgAttentionTemporaryReg();
			}
			else
			{
				ShowImgAttentionTemporaryReg();
			}
		}

		/// <summary>
		/// These handlers set MatchesActualAddressEx rather than MatchesActualAddress, so the radio
		/// buttons are not set again from inside their own Checked event.
		/// </summary>
		private void MatchesPermanentReg_Checked(object sender, RoutedEventArgs e)
		{
            MatchesActualAddressEx = MatchesAddressActualResidence.MatchesPermanentReg;
		}

		private void MatchesTemporaryReg_Checked(object sender, RoutedEventArgs e)
		{
            MatchesActualAddressEx = MatchesAddressActualResidence.MatchesTemporaryReg;
		}

		private void NotMatchesRegs_Checked(object sender, RoutedEventArgs e)
		{
            MatchesActualAddressEx = MatchesAddressActualResidence.NotMatchesReg;
		}

		/// <summary>
		/// Called when NotMatchesReg is chosen and after every change in the actual-residence
		/// editor. It checks the editor's Data directly, whatever the current choice is.
		/// </summary>
		private void ValidateActualAddress()
		{
			if (addrSysActualResidence.Data.Validate())
			{
				HideImgAttention();
			}
			else
			{
				ShowImgAttention();
			}
		}
	}
}
