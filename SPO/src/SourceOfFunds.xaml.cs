/*
 * Manages a list of funding-source rows laid out in the GridItemList grid. Rows are added by the
 * add button or by assigning Data, and each delete request rebuilds the grid from the rows that
 * remain. After each add or delete the rows are renumbered from 1, and delete is disabled when a
 * single row is left. Font size and first column width are pushed to the rows, and Data reads back
 * only rows that pass validation. sprs must be set before rows are created, because each new row
 * receives it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для SourceOfFunds.xaml
    /// </summary>
    public partial class SourceOfFunds : UserControl
    {
        /// <summary>
        /// Order in this list sets both the grid order and the numbers shown.
        /// </summary>
        List<SourceOfFundItem> Items = new List<SourceOfFundItem>();

        public SourceOfFunds()
        {
            this.InitializeComponent();
        }

        private void AddSourceOfFund(Grid g, SourceOfFundItem Item)
        {
            if (Item == null)
            {
                // A null item means a new empty row built with the current sprs.
                Item = new SourceOfFundItem(sprs);
            }
            Item.FirstColumnWidth = FFirstColumnWidth;
            Item.grid = g;
            Item.OnButtonDeleteClick += new EventHandler<RoutedEventArgs>(OnButtonDeleteClick);
            Item.HorizontalAlignment = HorizontalAlignment.Stretch;
            Item.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            Const.AddRowToGrid(g, Item);

            Items.Add(Item);
            CalcNumbers();
        }

        public bool IsExpand {
            get {
                bool Result=false;
                if (Items != null)
                {
                    foreach (SourceOfFundItem Item in Items)
                    {
                        if (Item.IsExpand)
                        {
                            Result = Result || Item.IsExpand;
                        }
                    }
                }
                // True when at least one row is expanded and this control is enabled.
                Result = Result && IsEnabled;
                return Result;
            }
        }

        void OnButtonDeleteClick(object sender, RoutedEventArgs e)
        {
            SourceOfFundItem Item = (SourceOfFundItem)sender;
            // The whole grid is cleared and the remaining rows are re-added in list order, so a
            // removed row leaves no gap. For example, deleting the second of three rows re-adds
            // rows one and three, which CalcNumbers then numbers 1 and 2.
            Item.grid.RowDefinitions.Clear();
            Item.grid.Children.Clear();
            Items.Remove(Item);

            foreach (SourceOfFundItem I in Items)
            {
                Const.AddRowToGrid(Item.grid, I);
            }
            CalcNumbers();
        }

        void bt_add_Click(object sender, RoutedEventArgs e)
        {
            AddSourceOfFund(GridItemList, null);
        }

        private void CalcNumbers()
        {
            int Result = 0;
            foreach (SourceOfFundItem Item in Items)
            {
                Item.Number = ++Result;
                Item.EnableButtonDelete = true;
            }
            // When exactly one row exists, its delete button is disabled; with no rows, nothing
            // changes.
            if (Result == 1)
            {
                SourceOfFundItem Item = this.Items.First();
                Item.EnableButtonDelete = false;
            }
        }

        double FFontSize;
        public double FontSize
        {
            get
            {
                return FFontSize;
            }
            set
            {
                FFontSize = value;
                GB.FontSize = value;
                // Only rows already present get the size; AddSourceOfFund does not apply it to
                // rows added later.
                foreach (SourceOfFundItem Item in this.Items)
                {
                    Item.FontSize = value;
                }
            }
        }

        double FFirstColumnWidth;
        public double FirstColumnWidth
        {
            get
            {
                return FFirstColumnWidth;
            }
            set
            {
                FFirstColumnWidth = value;
                cd_column.Width = new GridLength(value);
                foreach (SourceOfFundItem Item in Items)
                {
                    Item.FirstColumnWidth = FFirstColumnWidth;
                }
            }
        }

        public SPO.DataClass.SourceOfFundData Data {
            get {
                List<SPO.DataClass.SourceOfFundItemData> ListItems = new List<SPO.DataClass.SourceOfFundItemData>();
                foreach (SourceOfFundItem Item in Items)
                {
                    // Rows failing Validate are left out, so the count can be lower than the
                    // number of rows shown.
                    if (Item.Data.Validate())
                    {
                        ListItems.Add(Item.Data);
                    }
                }
                return new SPO.DataClass.SourceOfFundData() { Items = ListItems };
            }
            set {
                // Rows are appended to any existing ones; null is ignored.
                if (value!=null)
                {
                    foreach (SPO.DataClass.SourceOfFundItemData I in value.Items)
                    {
                        AddSourceOfFund(GridItemList, new SourceOfFundItem(sprs) { Data = I });
                    }
                }
            }
        }

        public SPO.DataSets.Sprs sprs { get; set; }
        public void CheckInit() {
            // The count covers only valid rows, so when there are no rows, or none passes
            // validation, one empty row is appended through the Data setter.
            if (Data.Items.Count == 0)
            {
                Data = new SPO.DataClass.SourceOfFundData()
                {
                    Items = new List<SPO.DataClass.SourceOfFundItemData>()
                    {
                        new SPO.DataClass.SourceOfFundItemData()
                    }
                };
            }
        }

        public object Caption {
            get {
                return GB.Header;
            }
            set {
                GB.Header=value;
            }
        }
    }
 }
