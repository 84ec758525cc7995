/*
 * Edits an organization's legal form, name and address: names are picked from the Banks reference
 * table, and the address is handled by the embedded addrSys control. Init must run first to hand
 * GlobalData to addrSys and fill both lists. The column width setters pass their widths on to
 * addrSys so its fields line up with this grid, and Data moves all values through an
 * OrganizationData.
 */
using System.Windows;
using System.Windows.Controls;
using SPO.Main;
using SPO.Controls;
using SPO.DataClass;

namespace SPO.GroupControls
{
    /// <summary>
    /// Interaction logic for PersonReleasedSecurity.xaml
    /// </summary>
    public partial class PersonReleasedSecurity : UserControl
    {
        public PersonReleasedSecurity()
        {
            InitializeComponent();
        }


        GlobalData gData;
        public void Init(GlobalData AGlobalData)
        {
            gData = AGlobalData;

            // addrSys gets the same GlobalData before the lists are filled.
            addrSys.Init(gData);

            Const.FillComboBox(olf, gData.DataSetSprs.org_legal_form);
            Const.FillComboBox(orgname, gData.DataSetSprs.Banks);
        }

        public bool IsExpand
        {
            get
            {
                // Because && binds tighter than ||, address errors count only when addrSys is not
                // switched off by its CheckOff.
                return
                    olf.IsShowError ||
                    orgname.IsShowError ||
                    !addrSys.CheckOff && addrSys.IsExpand;
            }
        }

        double Fcol1width;
        double Fcol2width;
        double Fcol3width;

        /// <summary>
        /// Column 1 becomes addrSys's left offset, and columns 2 and 3 its first and second column
        /// widths, so the nested address rows align with this control's columns.
        /// </summary>
        public double col1width
        {
            set
            {
                column1.Width = new GridLength(value, GridUnitType.Pixel);
                addrSys.offsetLeft = value;
                Fcol1width = value;
                CalcLineWidth();
            }
            get { return column1.Width.Value; }
        }

        public double col2width
        {
            set
            {
                column2.Width = new GridLength(value, GridUnitType.Pixel);
                addrSys.FirstColumnWidth = value;
                Fcol2width = value;
                CalcLineWidth();
            }
            get { return column2.Width.Value; }
        }

        public double col3width
        {
            set
            {
                column3.Width = new GridLength(value, GridUnitType.Pixel);
                addrSys.SecondColumnWidth = value;
                Fcol3width = value;
                CalcLineWidth();
            }
            get { return column3.Width.Value; }
        }

        public double HeaderFontSize
        {
            get { return header.FontSize; }
            set { header.FontSize = value; }
        }

        public FontWeight HeaderFontWeight
        {
            get { return header.FontWeight; }
            set { header.FontWeight = value; }
        }

        public Thickness HeaderMargin
        {
            get { return GridHeader.Margin; }
            set { GridHeader.Margin = value; }
        }

        public string HeaderText
        {
            get { return header.Text; }
            set { header.Text = value; }
        }

        /// <summary>
        /// Only Row1 decides the getter; the setter copies Row1's height onto Row2 and Row3 so all
        /// three rows show or collapse together.
        /// </summary>
        public bool EnableAddr
        {
            get { return Row1.Height == GridLength.Auto; }
            set
            {
                if (value)
                    Row1.Height = GridLength.Auto;
                else
                    Row1.Height = new GridLength(0, GridUnitType.Pixel);

                Row2.Height = Row1.Height;
                Row3.Height = Row1.Height;
            }
        }

        public OrganizationData Data
        {
            get
            {
                return new OrganizationData()
                {
                    OrganizationForm = olf.Text,
                    OrganizationFormIndex = olf.SelectedIndex,
                    Company = orgname.Text,
                    CompanyIndex = orgname.SelectedIndex,
                    Address = addrSys.Data
                };
            }
            set
            {
                // A null value leaves the form untouched; the address is handed to addrSys as a
                // whole.
                if (value != null)
                {
                    olf.Text = value.OrganizationForm;
                    olf.SelectedIndex = value.OrganizationFormIndex;
                    orgname.Text = value.Company;
                    orgname.SelectedIndex = value.CompanyIndex;
                    addrSys.Data = value.Address;
                }
            }
        }

        /// <summary>
        /// Line end is the widths of columns 2 and 3 less 21, so 150 and 250 give 379.
        /// </summary>
        private void CalcLineWidth()
        {
            line.X2 = Fcol2width + Fcol3width - 21;
        }
    }
}
