/*
 * Shows one real-estate entry as a list row with five text columns, and forwards its edit and
 * delete button clicks to subscribers as events. Assigning Data runs the whole refresh in order:
 * it may drop source funds, fills the columns, then updates the date-error and incomplete-fill
 * markers. The date check compares against ValidateDate, so that value should be set before Data
 * is assigned, or changed later through OnChangedStateOnHandler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SPO.DataClass;
using SPO.Main;

namespace SPO
{
    public partial class RealEstateItem : UserControl, IItemData
    {
        public event EventHandler<RoutedEventArgs> OnButtonEditClick;
        public event EventHandler<RoutedEventArgs> OnButtonDeleteClick;

        private SPO.DataClass.RealEstateItemData FData;

        public RealEstateItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null date keeps the previous ValidateDate, but the date marker is rechecked either
        /// way.
        /// </summary>
        public void OnChangedStateOnHandler(object sender, OnChangeDate e)
        {
            if(e.date != null)
                ValidateDate = e.date.Value;

            CheckDates();
        }

        private void ButtonEdit_Click(object sender, RoutedEventArgs e)
        {
            if (OnButtonEditClick != null)
                OnButtonEditClick(this, e);
        }

        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (OnButtonDeleteClick != null)
                OnButtonDeleteClick(this, e);
        }

        public string ButtonDeleteToolTip { set { this.BtDel.ButtonToolTip = value; } }

        public string ButtonEditToolTip { set { this.BtEdit.ButtonToolTip = value; } }

        /// <summary>
        /// Assigned and read elsewhere; this control only stores it.
        /// </summary>
        public ItemInfo Info { get; set; }

        /// <summary>
        /// Chooses the first column's text and is stamped onto the data by GetItemData.
        /// </summary>
        public REIItemCls Cls { get; set; }

        public Page ParentPage
        {
            get;
            set;
        }

        public DateTime ValidateDate
        {
            get; set;
        }

        public SPO.DataClass.RealEstateItemData Data
        {
            get { return FData; }
            set
            {
                FData = value;
                CheckAndChangeSourceFunds(FData);
                InitFields();
                CheckDates();
                CheckIsGoodFill();
            }
        }

        /// <summary>
        /// The error marker shows only when a purchase date exists and falls after ValidateDate.
        /// Missing data, reason or date hides it.
        /// </summary>
        private void CheckDates()
        {
            if (FData != null && FData.PurchaseReason != null && FData.PurchaseReason.Date != null)
            {
                if (FData.PurchaseReason.Date.Value > this.ValidateDate)
                {
                    this.I_errDate.Visibility = Visibility.Visible;
                    return;
                }
            }

            this.I_errDate.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// When the country is россия in any letter case, stored source funds are removed and the
        /// owning RealEstate page, if there is one, is marked modified.
        /// </summary>
        private void CheckAndChangeSourceFunds(SPO.DataClass.RealEstateItemData data)
        {
            if(data.Address.Country?.ToLower() == "россия" && data.SourceFunds != null)
            {
                data.SourceFunds = null;

                RealEstate realestatepage = this.ParentPage as RealEstate;

                if (realestatepage != null)
                    realestatepage.IsModifed = true;
            }
        }

        /// <summary>
        /// The warning image is visible whenever the data's own Validate check fails.
        /// </summary>
        public void CheckIsGoodFill()
        {
            if (FData.Validate())
                img.Visibility = Visibility.Hidden;
            else
                img.Visibility = Visibility.Visible;
        }

        private void InitFields()
        {
            Column1.Text = GetCol1Str();
            Column2.Text = FData.GetTOP();
            Column3.Text = FData.Address.ToString();
            Column4.Text = FData.Area;
            Column5.Text = FData.GetContract();
        }

        private string GetCol1Str()
        {
            string r = string.Empty;
            if (FData != null)
                r = FData.GetCol1Str(Cls);
            return r;
        }

        /// <summary>
        /// Writes the current Cls into the data before returning it.
        /// </summary>
        public BaseData GetItemData()
        {
            Data.Class = Cls;
            return Data;
        }

    }
}
