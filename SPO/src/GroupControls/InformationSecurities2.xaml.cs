/*
 * Edits a security's type, nominal value, quantity, share capital and ownership share. When
 * charter capital and share are enabled, the share is recomputed from the other three fields. The
 * constructor attaches numeric validation to those four text boxes. Init must supply the reference
 * data before EnableCharterCapitalAndShare is set, because that setter fills the type list from
 * it. Data copies all fields to and from an InformationSecurities2Data object.
 */
using System.Windows;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using SPO.Controls;
using SPO.Validation;
using SPO.Main;


namespace SPO.GroupControls
{
    public partial class InformationSecurities2 : UserControl
    {
        private GlobalData gData;

        public InformationSecurities2()
        {
            InitializeComponent();

            // Charter capital and nominal value accept decimals, the amount accepts digits only,
            // and the share accepts decimals up to 100.
            new CustomValidation(new List<CustomValidationItem>()
            {
                new CustomValidationItem(CharterCapital, CustomValidationType.Float),
                new CustomValidationItem(NominalValue, CustomValidationType.Float),
                new CustomValidationItem(Amount, CustomValidationType.OnlyNum),
                new CustomValidationItem(Share, CustomValidationType.FloatMax100)
            }).InitItems();
        }



        public void Init(GlobalData AGlobalData)
        {
            gData = AGlobalData;
        }


        /// <summary>
        /// True when any of the five fields is displaying a validation error.
        /// </summary>
        public bool IsExpand
        {
            get
            {
                return View.IsShowError ||
                    CharterCapital.IsShowError ||
                    NominalValue.IsShowError ||
                    Amount.IsShowError ||
                    Share.IsShowError;
            }
        }

        /// <summary>
        /// Auto height shows the row; a zero-pixel height hides it.
        /// </summary>
        void ShowHideRow(bool flag, RowDefinition Row)
        {
            if (flag)
                Row.Height = GridLength.Auto;
            else
                Row.Height = new GridLength(0d, GridUnitType.Pixel);


        }

        public double col1width
        {
            get { return column1.Width.Value; }
            set { column1.Width = new GridLength(value, GridUnitType.Pixel); }
        }

        public double col2width
        {
            get { return column2.Width.Value; }
            set { column2.Width = new GridLength(value, GridUnitType.Pixel); }
        }

        public double col3width
        {
            get { return column3.Width.Value; }
            set { column3.Width = new GridLength(value, GridUnitType.Pixel); }
        }

        public double HeaderFontSize
        {
            get
            {
                return header.FontSize;
            }
            set
            {
                header.FontSize = value;
            }
        }

        public FontWeight HeaderFontWeight
        {
            get
            {
                return header.FontWeight;
            }
            set
            {
                header.FontWeight = value;
            }
        }

        public Thickness HeaderMargin
        {
            get
            {
                return GridHeader.Margin;
            }
            set
            {
                GridHeader.Margin = value;
            }
        }

        public string HeaderText
        {
            get
            {
                return header.Text;
            }
            set
            {
                header.Text = value;
            }
        }


        /// <summary>
        /// When enabled, the type list is filled from Securities3 and row 2 is shown. Otherwise the
        /// list comes from Securities and the row is hidden. Row 5 always takes row 2's height. The
        /// getter reports the state by reading row 2's height.
        /// </summary>
        public bool EnableCharterCapitalAndShare {
            get 
            {
                return Row2.Height == GridLength.Auto;
            }
            set 
            {
                if (value)
                {
                    Const.FillComboBox(View,gData.DataSetSprs.Securities3);
                    Row2.Height = GridLength.Auto;
                }
                else
                {
                    Const.FillComboBox(View, gData.DataSetSprs.Securities);
                    Row2.Height = new GridLength(0d, GridUnitType.Pixel);
                }

                Row5.Height = Row2.Height;


            }
        }

        /// <summary>
        /// Share = nominal × amount ÷ charter capital × 100. For example, 10 × 30 ÷ 1000 × 100
        /// gives 30.
        /// </summary>
        public void CalcShare()
        {
            if (!EnableCharterCapitalAndShare)
                return;

            // When charter capital is zero, the share stays 0 and the field is cleared.
            double new_share = 0;

            try
            {

                double nominal = Convert.ToDouble(NominalValue.Text); //номинальная стоимость одной цб
                double amount = Convert.ToDouble(Amount.Text); // количество цб
                double charter_capital = Convert.ToDouble(CharterCapital.Text); // уставный капитал
                if (charter_capital != 0)
                {
                    new_share = (nominal * amount / charter_capital) * 100;
                }

                string str = string.Empty;
                // Finds the smallest precision from 1 to 15 at which the formatted share is not
                // zero, then adds one more digit, so very small shares are not shown as zero. If
                // no precision works, the 15-digit text is kept.
                if (new_share != 0)
                    for (int i = 1; i <= 15; i++)
                    {
                        str = Const.FormatNumber(new_share, i);
                        if (Convert.ToDouble(str) != 0)
                        {
                            str = Const.FormatNumber(new_share, i + 1);
                            break;
                        }

                    }
                Share.Text = str;
            }
            catch { }
        }

        /// <summary>
        /// Each of the three inputs recomputes the share whenever its text changes.
        /// </summary>
        private void CharterCapital_onTextChanged(object sender, TextChangedEventArgs e)
        {
            CalcShare();
        }

        private void NominalValue_onTextChanged(object sender, TextChangedEventArgs e)
        {
            CalcShare();
        }

        private void Amount_onTextChanged(object sender, TextChangedEventArgs e)
        {
            CalcShare();
        }





        public DataClass.InformationSecurities2Data Data
        {
            get 
            {
                return new DataClass.InformationSecurities2Data()
                {
                    View = View.Text,
                    ViewIndex = View.SelectedIndex,
                    CharterCapital = CharterCapital.Text,
                    Nominal = NominalValue.Text,
                    Amount = Amount.Text,
                    Share = Share.Text
                };
            }
            // Share is assigned last, after the inputs that CalcShare reads. The stored share
            // therefore stays in place even if those assignments recompute it. A null value is
            // ignored.
            set 
            {
                if (value != null)
                {
                    View.Text = value.View;
                    View.SelectedIndex = value.ViewIndex;
                    CharterCapital.Text = value.CharterCapital;
                    NominalValue.Text = value.Nominal;
                    Amount.Text = value.Amount;
                    Share.Text = value.Share;
                }
            }
        }
    }
}
