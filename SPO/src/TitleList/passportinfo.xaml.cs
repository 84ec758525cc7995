/*
 * A WPF user control for entering identity document details. It holds either a passport (series,
 * issue date, issuing authority, an other-format block and a previous-passport block) or, when the
 * selector is shown and switched off, a birth certificate with its own matching set of fields.
 * Nested editors report edits through their OnChanged events into onChanged, which toggles field
 * groups and sets IsChanged; IsChanged then revalidates through IsGoodFill and re-raises OnChanged
 * to the owner. Init supplies the dictionary dataset and parent page to the nested editors and
 * must precede use of the info button. The Data property converts between the visible fields and a
 * PassportInfoData object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SPO.DataClass;

namespace SPO.TitleList
{
	/// <summary>
	/// Логика взаимодействия для PassportInfo.xaml
	/// </summary>
	public partial class PassportInfo : UserControl
	{
		/// <summary>
		/// Backing field for IsChildInfo, which decides whether the passport/birth-certificate
		/// selector row is shown.
		/// </summary>
		private bool isChildInfo;

		public PassportInfo()
		{
			this.InitializeComponent();

			// Every nested editor funnels its change notification into onChanged, which may switch
			// field groups before marking the control changed.
			series.OnChanged += new EventHandler<RoutedEventArgs>(onChanged);
			otherformatpassport.OnChanged += new EventHandler<RoutedEventArgs>(onChanged);
			oldpassport.OnChanged += new EventHandler<RoutedEventArgs>(onChanged);
			CertificateSeries.OnChanged += new EventHandler<RoutedEventArgs>(onChanged);
			CertificateOtherFormat.OnChanged += new EventHandler<RoutedEventArgs>(onChanged);
			SelectCetitificateOfBirth.OnChanged += new EventHandler<RoutedEventArgs>(onChanged);
            // Hides the passport/birth-certificate selector by default; callers set IsChildInfo to
            // true to offer the certificate.
            IsChildInfo = false;
            date.SetCheckDateToDay();
            CertificateDate.SetCheckDateToDay();
		}

        private Main.IParentPage ParentPage;
        private SPO.DataSets.Sprs FDataSetSprs;

        /// <summary>
        /// Stores the dataset and parent page and hands them to the nested editors that need them;
        /// oldpassport starts with the male variant of its name lists until onSwitchNames changes
        /// it.
        /// </summary>
        public void Init(SPO.DataSets.Sprs ADataSetSprs, Main.IParentPage AParentPage)
        {
            this.FDataSetSprs = ADataSetSprs;
            this.ParentPage = AParentPage;
            this.oldpassport.Init(this.FDataSetSprs, AParentPage);
            this.oldpassport.SwitchNames(true);
            this.otherformatpassport.Init(this.FDataSetSprs, AParentPage);
            this.CertificateOtherFormat.Init(this.FDataSetSprs, AParentPage);
        }

        /// <summary>
        /// Has the signature of PersonaInfo.OnSwitchNames, so it can be subscribed there to keep
        /// the previous-passport name lists in step with the selected sex.
        /// </summary>
        public void onSwitchNames(object sender, Main.SwitchNamesEventArgs e)
        {
            this.oldpassport.SwitchNames(e.ismale);
        }

        /// <summary>
        /// Starts true so that validation during initial filling keeps the cached result; setting
        /// it to false runs one real check.
        /// </summary>
        private bool FIsLoading = true;
        public bool IsLoading
        {
            get { return FIsLoading; }
            set
            {
                this.FIsLoading = value;
                if (!this.FIsLoading)
                {
                    this.IsGoodFill();
                }
            }
        }

        private double FoffsetLeft = 35;
        public double offsetLeft
        {
            get { return this.FoffsetLeft; }
            set
            {
                this.FoffsetLeft = value;
                this.column1.Width = new GridLength(this.FoffsetLeft, GridUnitType.Pixel);
            }
        }

        private double FFirstColumnWidth = 260;
        public double FirstColumnWidth
        {
            get { return this.FFirstColumnWidth; }
            set
            {
                this.FFirstColumnWidth = value;
                this.column2.Width = new GridLength(this.FFirstColumnWidth, GridUnitType.Pixel);
                // Also pushed to oldpassport so its label column lines up with this control's.
                this.oldpassport.FirstColumnWidth = this.FFirstColumnWidth;
            }
        }

        private bool FIsChanged;
        /// <summary>
        /// Setting true revalidates and notifies the owner through OnChanged; setting false only
        /// resets the flag and raises nothing.
        /// </summary>
        public bool IsChanged
        {
            get { return this.FIsChanged; }
            set
            {
                this.FIsChanged = value;
                if (FIsChanged)
                {
                    this.IsGoodFill();
                    if (this.OnChanged != null)
                    {
                        this.OnChanged(this, new RoutedEventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Text edits mark the control changed even while IsLoading is true, unlike date changes
        /// below.
        /// </summary>
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            this.IsChanged = true;
        }

        private void SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores date changes made during loading so that filling the form from Data does not
            // count as an edit.
            if (this.IsLoading)
            {
                return;
            }
            this.IsChanged = true;
        }


        public EventHandler<RoutedEventArgs> OnChanged;
        /// <summary>
        /// The sender decides which group to toggle: other-format data in use disables the regular
        /// passport fields, a false selector value switches to birth-certificate fields, and the
        /// certificate's other-format block disables its regular fields. Any sender then marks the
        /// control changed.
        /// </summary>
        private void onChanged(object sender, RoutedEventArgs e)
        {
            if (sender == this.otherformatpassport)
            {
                this.ShowHideFields(!this.otherformatpassport.Data.Use);
            }
            if (sender == this.SelectCetitificateOfBirth)
            {
                this.EnabledCertificateOfBirth(!this.SelectCetitificateOfBirth.Value);
            }
            if (sender == this.CertificateOtherFormat)
            {
                this.ShowHideCertificateFields(!this.CertificateOtherFormat.Data.Use);
            }
            this.IsChanged = true;
        }

        private void ShowHideFields(bool flag)
        {
            this.series.IsEnabled = flag;
            this.date.IsEnabled = flag;
            this.authority.IsEnabled = flag;
        }

        private void ShowHideCertificateFields(bool flag)
        {
            this.CertificateSeries.IsEnabled = flag;
            this.CertificateDate.IsEnabled = flag;
            this.CertificateAuthority.IsEnabled = flag;
        }

        private bool FIsGoodFill = true;
        /// <summary>
        /// Validates only the active document. In passport mode (selector true), date and authority
        /// are checked only when the other-format block is not in use, and then the series,
        /// other-format and previous-passport editors are checked. Certificate mode checks the
        /// certificate counterparts the same way. The fresh result is stored and returned only when
        /// IsChanged is true; otherwise the cached value, initially true, is returned even though
        /// the checks ran.
        /// </summary>
        public bool IsGoodFill()
        {
            if (this.IsLoading)
            {
                return this.FIsGoodFill;
            }
            bool fields = true;
            if (this.SelectCetitificateOfBirth.Value)
            {
                if (!this.otherformatpassport.Data.Use)
                {
                    // Plain assignment works like &= here because fields is still true at this
                    // point.
                    fields = Main.Check.CheckUIElementList(new List<UIElement>() { this.date, this.authority });
                }
                fields &= this.series.IsGoodFill();
                fields &= this.otherformatpassport.IsGoodFill();
                fields &= this.oldpassport.IsGoodFill();
            }
            else
            {
                if (!this.CertificateOtherFormat.Data.Use)
                {
                    fields &= Main.Check.CheckUIElementList(new List<UIElement>() { this.CertificateDate, this.CertificateAuthority });
                }
                fields &= this.CertificateSeries.IsGoodFill();
                fields &= this.CertificateOtherFormat.IsGoodFill();
            }
            if (!this.IsChanged)
            {
                return this.FIsGoodFill;
            }
            this.FIsGoodFill = fields;
            return fields;
        }

        public DataClass.PassportInfoData Data
        {
            get
            {
                // Stays null in passport mode, so a certificate object exists only when the
                // selector is false.
                CertificateOfBirth CertificateOfBirthData = null;
                if (!this.SelectCetitificateOfBirth.Value)
                {
                    CertificateOfBirthData = new CertificateOfBirth() 
                    { 
                        SN = this.CertificateSeries.Data,
                        Date = this.CertificateDate.SelectedDate,
                        IssuingAuthority = this.CertificateAuthority.Text,
                        OtherFormat = this.CertificateOtherFormat.Data,
                    };
                }
                // Passport fields are read in both modes; IsCertificateOfBirth is the inverse of
                // the selector value.
                PassportInfoData data = new PassportInfoData()
                {
                    SN = this.series.Data,
                    Date = this.date.SelectedDate,
                    IssuingAuthority = this.authority.Text,
                    AnotherFormat = this.otherformatpassport.Data,
                    HasPrevious = this.oldpassport.Data.HasPrevious,
                    PreviousPassport = this.oldpassport.Data,
                    IsCertificateOfBirth = !this.SelectCetitificateOfBirth.Value,
                    CertificateOfBirth = CertificateOfBirthData,
                };
                // The previous-passport flag travels in the outer HasPrevious, so it is cleared on
                // the nested PreviousPassport object after being copied.
                data.PreviousPassport.HasPrevious = false;
                return data;
            }
            set
            {
                // A null value leaves all fields as they are.
                if(value != null)
                {
                    this.series.Data = value.SN;
                    this.date.SelectedDate = value.Date;
                    this.authority.Text = value.IssuingAuthority;
                    this.otherformatpassport.Data = value.AnotherFormat;
                    this.oldpassport.Data = value.PreviousPassport;
                    // Applied after the nested data, so the outer HasPrevious decides the block
                    // state rather than the nested flag, which the getter stores as false.
                    this.oldpassport.IsHave = value.HasPrevious;
                    this.SelectCetitificateOfBirth.Value = !value.IsCertificateOfBirth;
                    // Certificate fields are filled and the certificate group shown only when the
                    // flag is set and a certificate object is present.
                    if(value.IsCertificateOfBirth && value.CertificateOfBirth != null)
                    {
                        this.EnabledCertificateOfBirth(value.IsCertificateOfBirth);
                        this.CertificateSeries.Data = value.CertificateOfBirth.SN;
                        this.CertificateOtherFormat.Data = value.CertificateOfBirth.OtherFormat;
                        this.CertificateDate.SelectedDate = value.CertificateOfBirth.Date;
                        this.CertificateAuthority.Text = value.CertificateOfBirth.IssuingAuthority;
                    }
                }
            }
        }
		
        /// <summary>
        /// Public so callers can replace the hint text; the click handler shows it with an empty
        /// title.
        /// </summary>
        public string InfoStr = "Необходимо заполнить согласно паспорту.";
		private void Passport_Data_Info_Click(object sender, RoutedEventArgs e)
		{
            ParentPage.ShowInfoWin(string.Empty, this.InfoStr);
		}

        private bool FEnableOldPassport = true;
        public bool EnableOldPassport
        {
            get
            {
                return this.FEnableOldPassport;
            }

            // Height NaN lets WPF size the block to its content; 0 hides it while it stays visible
            // and enabled.
            set
            {
                this.FEnableOldPassport = value;
                if (this.FEnableOldPassport)
                {
                    this.oldpassport.Height = Double.NaN;
                }
                else
                {
                    this.oldpassport.Height = 0;
                }
            }
        }

        /// <summary>
        /// State is read back from the row height rather than a field, so it reports true only when
        /// the row is Auto-sized.
        /// </summary>
        public bool EnableOtherFormatPassport
        {
            get
            {
                return this.RowOtherFormatPassport.Height == GridLength.Auto;
            }
            set
            {
                if (value)
                {
                    this.otherformatpassport.Visibility = System.Windows.Visibility.Visible;
                    this.otherformatpassport.IsEnabled = true;
                    this.RowOtherFormatPassport.Height = GridLength.Auto;
                }
                else
                {
                    this.otherformatpassport.Visibility = System.Windows.Visibility.Collapsed;
                    this.otherformatpassport.IsEnabled = false;
                    this.RowOtherFormatPassport.Height = new GridLength(0, GridUnitType.Pixel);
                }
            }
        }

        public bool IsChildInfo
        {
            get
            {
                return this.isChildInfo;
            }
            // Also shows or collapses the row holding the passport/birth-certificate selector.
            set
            {
                this.isChildInfo = value;
                this.ShowSelectCertificateOfBith(value);
            }
        }

        private void ShowSelectCertificateOfBith(bool value)
        {
            if (value)
            {
                SelectCerificateOfBithRowGrid.Height = GridLength.Auto;
                SelectCetitificateOfBirth.Visibility = Visibility.Visible;
            }
            else
            {
                SelectCerificateOfBithRowGrid.Height = new GridLength(0, GridUnitType.Pixel);
                SelectCetitificateOfBirth.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// True shows the four birth-certificate fields and collapses their passport counterparts;
        /// false does the reverse. Only visibility changes, so hidden values remain and Data still
        /// reads the passport ones.
        /// </summary>
        private void EnabledCertificateOfBirth(bool value)
        {
            if (value)
            {
                series.Visibility = Visibility.Collapsed;
                CertificateSeries.Visibility = Visibility.Visible;

                otherformatpassport.Visibility = Visibility.Collapsed;
                CertificateOtherFormat.Visibility = Visibility.Visible;

                date.Visibility = Visibility.Collapsed;
                CertificateDate.Visibility = Visibility.Visible;

                authority.Visibility = Visibility.Collapsed;
                CertificateAuthority.Visibility = Visibility.Visible;
            }
            else
            {
                series.Visibility = Visibility.Visible;
                CertificateSeries.Visibility = Visibility.Collapsed;

                otherformatpassport.Visibility = Visibility.Visible;
                CertificateOtherFormat.Visibility = Visibility.Collapsed;

                date.Visibility = Visibility.Visible;
                CertificateDate.Visibility = Visibility.Collapsed;

                authority.Visibility = Visibility.Visible;
                CertificateAuthority.Visibility = Visibility.Collapsed;
            }
        }
	}
}
