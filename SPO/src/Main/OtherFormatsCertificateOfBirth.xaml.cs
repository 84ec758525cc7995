/*
 * User control with a checkbox that, when ticked, reveals a text box for a foreign birth
 * certificate's details. The checkbox handlers show or collapse the text box row and, after
 * construction, mark the control changed; typing also marks it changed. Setting IsChanged to true
 * re-runs IsGoodFill and raises OnChanged. IsGoodFill checks the text box only while the box is
 * ticked, and Data maps the checkbox and text to an OtherFormatCertificateOfBirth and back. Init
 * must supply the parent page before the help button is used.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SPO.DataClass;
using SPO.DataSets;

namespace SPO.Main
{
    /// <summary>
    /// Логика взаимодействия для OtherFormatsCertificateOfBirth.xaml
    /// </summary>
    public partial class OtherFormatsCertificateOfBirth : UserControl
    {
        private Sprs FDataSetSprs;
        private IParentPage ParentPage;

        private bool FIsChanged;

        public EventHandler<RoutedEventArgs> OnChanged;

        /// <summary>
        /// Stays true until the constructor finishes, so collapsing the row during setup is not
        /// reported as an edit.
        /// </summary>
        private bool IsLoading = true;

        public OtherFormatsCertificateOfBirth()
        {
            InitializeComponent();

            ShowTextBoxOtherFormatPassport(false);

            IsLoading = false;
        }

        public void Init(Sprs ADataSetSprs, IParentPage AParentPage)
        {
            FDataSetSprs = ADataSetSprs;
            ParentPage = AParentPage;
        }

        /// <summary>
        /// Collapses the text box row to zero height rather than hiding the control, so the layout
        /// shrinks when the box is unticked.
        /// </summary>
        private void ShowTextBoxOtherFormatPassport(bool flag)
        {
            if (!IsLoading)
                IsChanged = true;

            if (flag)
                RowDef.Height = GridLength.Auto;
            else
                RowDef.Height = new GridLength(0, GridUnitType.Pixel);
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
                // A null (indeterminate) checkbox state is treated as unticked.
                var flag = CB_OtherFormatPassport.IsChecked; if (flag.HasValue) return CB_OtherFormatPassport.IsChecked.Value; else return false;
            }
        }

        public bool IsGoodFill()
        {
            List<UIElement> list = new List<UIElement>();

            // With the box unticked the text box is left out and an empty list is passed to the
            // check.
            if (IsChecked)
                list.Add(TB_OtherFormatPassport);

            return Check.CheckUIElementList(list);
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsChanged = true;
        }

        public bool IsChanged
        {
            get
            {
                return FIsChanged;
            }
            set
            {
                // Only setting true triggers the fill check and the OnChanged notification;
                // setting false just clears the flag.
                FIsChanged = value;
                if (FIsChanged)
                {
                    IsGoodFill();

                    if (OnChanged != null)
                        OnChanged(this, new RoutedEventArgs());
                }
            }
        }

        public OtherFormatCertificateOfBirth Data
        {
            get
            {
                // Built afresh on every read from the current checkbox and text values.
                return new OtherFormatCertificateOfBirth()
                {
                    Use = IsChecked,
                    CertificateOfBirth = TB_OtherFormatPassport.Text
                };
            }
            set
            {
                // A null value is ignored and leaves the current input as it is.
                if (value != null)
                {
                    CB_OtherFormatPassport.IsChecked = value.Use;
                    TB_OtherFormatPassport.Text = value.CertificateOfBirth;
                }
            }
        }

        private void MethodQuestionClick(object sender, RoutedEventArgs e)
        {
            ParentPage.ShowInfoWin(new Paragraph(new Run("Заполняется в случае отсутствия гражданства Российской Федерации. Указываются данные свидетельства о рождении иностранного государства.")));
        }
    }
}
