/*
 * Edits a securities holding: the security type, the issuer's legal form and name, a count and a
 * note. Init loads both option lists from reference tables. Data converts all fields to and from
 * SecuritiesData and keeps each list's text together with its selected index.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using SPO.DataClass;
using SPO.DataSets;

namespace SPO
{
    public partial class Securities : UserControl
    {
        public Securities()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns early on a null data set. Items are appended without clearing, so calling Init
        /// again duplicates every entry in both lists.
        /// </summary>
        public void Init(Sprs ADataSet)
        {
            if (ADataSet == null)
                return;

            foreach (DataRow row in ADataSet.Securities2.Rows)
            {
                CB_TOS.ItemsAdd(new ComboBoxItem { Content = row["value"].ToString() });
            }

            foreach (DataRow row in ADataSet.org_legal_form.Rows)
            {
                CB_org_legal_form.ItemsAdd(new ComboBoxItem { Content = row["value"].ToString() });
            }

        }

        public SecuritiesData Data
        {
            get
            {
                SecuritiesData ret = new SecuritiesData();
                ret.TOS = CB_TOS.Text;
                ret.TOSi = CB_TOS.SelectedIndex;
                ret.olf = CB_org_legal_form.Text;
                ret.olfIndex = CB_org_legal_form.SelectedIndex;
                ret.name = TB_name_org.Text;
                // The count is kept as the raw text of the box.
                ret.count = TB_Count.Text;
                ret.dopinfo = TB_DopInfo.Text;

                return ret;
            }

            set
            {
                // A null value leaves every field as it was. For each list the text is restored
                // first, then the index.
                if (value != null)
                {
                    this.CB_TOS.Text = value.TOS;
                    this.CB_TOS.SelectedIndex = value.TOSi;
                    this.CB_org_legal_form.Text = value.olf;
                    this.CB_org_legal_form.SelectedIndex = value.olfIndex;
                    this.TB_name_org.Text = value.name;
                    this.TB_Count.Text = value.count;
                    this.TB_DopInfo.Text = value.dopinfo;
                }
            }
        }
    }
}
