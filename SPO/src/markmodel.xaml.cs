/*
 * Edits a vehicle's brand, model, year and a note. Init loads the brand and year choices, and Data
 * moves all values in and out as one MarkModelData.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using SPO.DataClass;
using SPO.DataSets;

namespace SPO
{
    public partial class MarkModel : UserControl
    {
        public MarkModel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null data set leaves both lists empty. Items are appended without clearing, so each
        /// call adds another full set.
        /// </summary>
        public void Init(Sprs ADataSet)
        {
            if (ADataSet == null)
                return;

            foreach (DataRow row in ADataSet.CarBrands.Rows)
            {
                CB_Brand.ItemsAdd(new ComboBoxItem { Content = row["value"].ToString() });
            }

            // Years run from the current year down to 1950 inclusive, newest first. If the current
            // year is Y, there are Y - 1949 entries.
            for (int year = DateTime.Now.Year; year > 1949; year--)
            {
                CB_Year.ItemsAdd(new ComboBoxItem { Content = year.ToString() });
            }
        }

        public MarkModelData Data
        {
            get 
            {
                MarkModelData ret = new MarkModelData();
                ret.brand = CB_Brand.Text;
                // The index is stored next to the text so that the setter can restore both.
                ret.brandIndex = CB_Brand.SelectedIndex;
                ret.model = TB_Model.Text;
                ret.year = CB_Year.Text;
                ret.dopinfo = TB_DopInfo.Text;
                return ret;
            }

            set
            {
                if (value != null)
                {
                    // Text is assigned before SelectedIndex for the brand list.
                    this.CB_Brand.Text = value.brand;
                    this.CB_Brand.SelectedIndex = value.brandIndex;
                    this.TB_Model.Text = value.model;
                    this.CB_Year.Text = value.year;
                    this.TB_DopInfo.Text = value.dopinfo;
                }
            }

        }
    }
}
