/*
 * Three WPF user controls for entering identity document data: an optional foreign passport field,
 * a birth certificate series and number pair, and a passport series and number pair. Each control
 * keeps an IsChanged flag. Setting that flag to true re-runs IsGoodFill and then raises OnChanged,
 * so a containing page can react. Data getters build a fresh data object from the current text,
 * and Data setters copy a non-null object back into the inputs. The foreign passport control hides
 * its text row until its check box is ticked, and it needs Init before its help button is used.
 */
using SPO.DataClass;
using SPO.DataSets;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SPO.Main
{
    /// <summary>
    /// Interaction logic for otherformatpassport.xaml
    /// </summary>
    public partial class OtherFormatPassport : UserControl
    {
        Sprs FDataSetSprs;
        private IParentPage ParentPage;
        /// <summary>
        /// True only while the constructor runs, so that the starting layout is not counted as a
        /// user change.
        /// </summary>
        private bool IsLoading = true;
        private bool FIsChanged = false;
        public EventHandler<RoutedEventArgs> OnChanged = null;

        public OtherFormatPassport()
        {
            InitializeComponent();
            // This runs while IsLoading is still true, so the row starts hidden without setting
            // IsChanged or raising OnChanged.
            ShowTextBoxOtherFormatPassport(false);
            IsLoading = false;
        }

        /// <summary>
        /// Call this before the help button is clicked, because MethodQuestionClick calls into the
        /// stored parent page.
        /// </summary>
        public void Init(Sprs ADataSetSprs, IParentPage AParentPage)
        {
            this.FDataSetSprs = ADataSetSprs;
            this.ParentPage = AParentPage;
        }

        /// <summary>
        /// Shows or hides the foreign passport text by resizing its grid row: Auto fits the row to
        /// its content, and zero pixels collapses it. Every call after construction also marks the
        /// control as changed.
        /// </summary>
        private void ShowTextBoxOtherFormatPassport(bool flag)
        {
            if (!IsLoading) IsChanged = true;
            if (flag)
            {
                this.RowDef.Height = GridLength.Auto;
                return;
            }
            this.RowDef.Height = new GridLength(0, GridUnitType.Pixel);
        }

        private void CB_OtherFormatPassport_Checked(object sender, RoutedEventArgs e)
        {
            ShowTextBoxOtherFormatPassport(true);
        }

        private void CB_OtherFormatPassport_Unchecked(object sender, RoutedEventArgs e)
        {
            ShowTextBoxOtherFormatPassport(false);
        }


        public bool IsChecked
        {
            get 
            {
                // The check box value is nullable, and an indeterminate state counts as unchecked.
                if (CB_OtherFormatPassport.IsChecked != null)
                    return (bool)this.CB_OtherFormatPassport.IsChecked;
                return false;
            }
        }

        public bool IsGoodFill()
        {
            // The text box is only passed for checking when the option is ticked; otherwise the
            // check receives an empty list.
            List<UIElement> list = new List<UIElement>();
            if (IsChecked)
                list.Add(this.TB_OtherFormatPassport);
            return Check.CheckUIElementList(list);
        }


        public bool IsChanged
        {
            get
            {
                return FIsChanged;
            }
            set
            {
                // Setting false only stores the flag. Setting true also re-runs IsGoodFill and
                // notifies the listener, so each repeated true assignment raises OnChanged again.
                FIsChanged = value;
                if (FIsChanged)
                {
                    // The result is discarded here; only the call itself matters.
                    this.IsGoodFill();
                    if (OnChanged != null)
                        OnChanged(this, new RoutedEventArgs());
                }
            }
        }


        public OtherFormatPassportData Data
        {
            // Each read builds a new object from the current check box state and text.
            get { return new OtherFormatPassportData() { Use = this.IsChecked, Passport = this.TB_OtherFormatPassport.Text }; }
            set
            {
                // A null value leaves both controls unchanged.
                if (value != null)
                {
                    this.CB_OtherFormatPassport.IsChecked = value.Use;
                    this.TB_OtherFormatPassport.Text = value.Passport;
                }
            }
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsChanged = true;
        }

        /// <summary>
        /// Shows a fixed help paragraph through the parent page supplied by Init.
        /// </summary>
        private void MethodQuestionClick(object sender, RoutedEventArgs e)
        {
            ParentPage.ShowInfoWin(new Paragraph(new Run("Заполняется в случае отсутствия гражданства Российской Федерации. Указываются данные паспорта иностранного государства.")));
        }

    }

    public partial class CertificateOfBirthSeries : UserControl
    {
        public EventHandler<RoutedEventArgs> OnChanged = null;
        private bool FIsChanged = false;

        public CertificateOfBirthSeries()
        {
            InitializeComponent();
            // Series accepts English letters and digits, and number accepts digits only. The
            // validation set is created and initialised once here and is not stored in a field.
            new CustomValidation(new List<CustomValidationItem>()
            {
                new CustomValidationItem(this.series,CustomValidationType.OnlyCharEngDigit),
                new CustomValidationItem(this.number,CustomValidationType.OnlyNum)
            }).InitItems();
        }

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
                    this.IsGoodFill();
                    if (OnChanged != null)
                        OnChanged(this, new RoutedEventArgs());
                }
            }
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsChanged = true;
        }

        private void OnChange(object sender, RoutedEventArgs e)
        {
            IsChanged = true;
        }

        //Проверка заполнения данных о пользователе
        public bool IsGoodFill()
        {
            // A disabled control counts as filled and shows no warning marker.
            if (!this.IsEnabled)
            {
                this.img.Visibility = Visibility.Collapsed;
                return true;
            }
            // The returned result comes from the data object's own Validate. The length checks
            // below only drive the warning marker, so the marker and the result can disagree.
            bool result = this.Data.Validate();
            // Example: series "AB12" (4 characters) with number "12345" (5 characters) fails only
            // the number minimum, so the marker shows the number message.
            if (this.series.Text.Length < 4 || this.number.Text.Length < 6)
            {
                string sError = String.Empty;
                if (this.series.Text.Length < 4 && this.number.Text.Length < 6)
                    sError = "Неверно заполнены серия и номер";
                else
                {
                    // Only one of these two conditions can hold in this branch, so exactly one
                    // message is set.
                    if (this.series.Text.Length < 4) sError = "Неверно заполнена серия";
                    if (this.number.Text.Length < 6) sError = "Неверно заполнен номер";
                }
                this.img.ToolTip = sError;
                this.img.Visibility = Visibility.Visible;
            }
            else
                this.img.Visibility = Visibility.Collapsed;
            return result;
        }

        public CertificateOfBirthSerie Data
        {
            get { return new CertificateOfBirthSerie() { Serie = this.series.Text, Number = this.number.Text }; }
            set
            {
                if (value != null)
                {
                    this.series.Text = value.Serie;
                    this.number.Text = value.Number;
                }
            }
        }
    }

    public partial class PassportSeries : UserControl
    {
        public EventHandler<RoutedEventArgs> OnChanged = null;
        private bool FIsChanged = false;

        public PassportSeries()
        {
            InitializeComponent();
            // Unlike the birth certificate control, both series and number accept digits only
            // here.
            new CustomValidation(new List<CustomValidationItem>()
            {
                new CustomValidationItem(this.series,CustomValidationType.OnlyNum),
                 new CustomValidationItem(this.number,CustomValidationType.OnlyNum) 
            }).InitItems();
        }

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
                    this.IsGoodFill();
                    if (OnChanged != null)
                        OnChanged(this, new RoutedEventArgs());
                }
            }
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsChanged = true;
        }

        private void OnChange(object sender, RoutedEventArgs e)
        {
            IsChanged = true;
        }

        //Проверка заполнения данных о пользователе
        public bool IsGoodFill()
        {
            if (!this.IsEnabled)
            {
                this.img.Visibility = Visibility.Collapsed;
                return true;
            }
            // As in the birth certificate control, the marker uses fixed minimums of 4 series and
            // 6 number characters, independent of what Validate returns.
            bool result = this.Data.Validate();
            if (this.series.Text.Length < 4 || this.number.Text.Length < 6)
            {
                string sError = String.Empty;
                if (this.series.Text.Length < 4 && this.number.Text.Length < 6)
                    sError = "Неверно заполнены серия и номер";
                else
                {
                    if (this.series.Text.Length < 4) sError = "Неверно заполнена серия";
                    if (this.number.Text.Length < 6) sError = "Неверно заполнен номер";
                }
                this.img.ToolTip = sError;
                this.img.Visibility = Visibility.Visible;
            }
            else
                this.img.Visibility = Visibility.Collapsed;
            return result;
        }

        public PassportSerie Data
        {
            // Builds a new PassportSerie from the raw text on each read. Assigning null is
            // ignored.
            get { return new PassportSerie() { Serie = this.series.Text, Number = this.number.Text }; }
            set
            {
                if (value != null)
                {
                    this.series.Text = value.Serie;
                    this.number.Text = value.Number;
                }
            }
        }
    }
}
