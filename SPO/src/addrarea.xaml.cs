/*
 * Combines an address editor with an area field and a free-text note, and exchanges all three as
 * one AddressAreaData.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using SPO.DataClass;
using SPO.DataSets;
using SPO.Main;

namespace SPO
{
    public partial class AddrArea : UserControl
    {
        public AddrArea()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the shared data on to the address editor, then registers the area box for float
        /// validation through InitItems.
        /// </summary>
        public void Init(GlobalData AGlobalData)
        {
            addrSys.Init(AGlobalData);
            List<CustomValidationItem> items = new List<CustomValidationItem>
            {
                new CustomValidationItem(TB_Area, CustomValidationType.Float)
            };
            CustomValidation customValidation = new CustomValidation(items);
            customValidation.InitItems();
        }

        public AddressAreaData Data
        {
            get
            {
                AddressAreaData ret = new AddressAreaData();
                ret.Address = this.addrSys.Data;
                ret.Area = this.TB_Area.Text;
                ret.AdditionalInfo = this.TB_DopInfo.Text;
                return ret;
            }
            set
            {
                // A null value leaves all three parts unchanged.
                if (value != null)
                {
                    this.addrSys.Data = value.Address;
                    this.TB_Area.Text = value.Area;
                    this.TB_DopInfo.Text = value.AdditionalInfo;
                }
            }
        }


        /// <summary>
        /// Exposes the expander of the inner address editor.
        /// </summary>
        public Expander expander
        {
            get { return addrSys.expander; }
        }
        
    }
}
