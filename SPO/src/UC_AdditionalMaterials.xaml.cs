/*
 * Holds a numbered list of AdditionalMaterials entries under a title, with one grid row per entry.
 * AdditionalMaterialsList and the grid rows are kept in the same order. Adding appends to both,
 * while deleting removes from the list and then rebuilds the grid from it. Each entry's edit and
 * delete events set IsChanged, which raises OnChanged. DopInfoList converts between the entries
 * and their data objects.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using SPO.DataClass;

namespace SPO
{
    public partial class UC_AdditionalMaterials : UserControl
    {
        /// <summary>
        /// Governs order and numbering; the grid rows are rebuilt from it after a delete.
        /// </summary>
        private List<AdditionalMaterials> AdditionalMaterialsList = new List<AdditionalMaterials>();

        public List<AdditionalMaterialsData> DopInfoList
        {
            get
            {
                var ret = new List<AdditionalMaterialsData>();
                foreach (var addmat in AdditionalMaterialsList)
                {
                    ret.Add(addmat.Data);
                }

                return ret;
            }
            // Replaces every entry. Loading this way does not set IsChanged.
            set
            {
                AdditionalMaterialsList.Clear();
                GridAdditionalMaterials.RowDefinitions.Clear();
                GridAdditionalMaterials.Children.Clear();

                foreach(var addmat in value){
                    AddAdditionalMaterials(GridAdditionalMaterials, new AdditionalMaterials() { Data = addmat });
                }
            }
    }

        public UC_AdditionalMaterials()
        {
            InitializeComponent();
        }

        public string title
        {
            get
            {
                return BlockTitle.Text;
            }
            set
            {
                BlockTitle.Text = value;
            }
        }

        private void Add_AdditionalMaterials_Click(object sender, RoutedEventArgs e)
        {
            AddAdditionalMaterials(GridAdditionalMaterials, null);
            IsChanged = true;
        }

        private void AddAdditionalMaterials(Grid g, AdditionalMaterials Item)
        {
            // NaN lets the grid size itself to its rows instead of keeping a fixed height.
            GridAdditionalMaterials.Height = Double.NaN;

            if (Item == null)
                Item = new AdditionalMaterials();

            Item.OnModifed += onModifed;
            Item.OnDelete += onDelete;
            Const.AddRowToGrid(g, Item);
            AdditionalMaterialsList.Add(Item);
            CheckNumAdditinalMaterials();
        }

        private void onModifed(object sender, RoutedEventArgs e)
        {
            IsChanged = true;
        }

        /// <summary>
        /// Rows are cleared and added back rather than removed one at a time, so the remaining
        /// entries fill consecutive rows with no gap.
        /// </summary>
        private void onDelete(object sender, RoutedEventArgs e)
        {
            AdditionalMaterials AdditionalMaterial = (AdditionalMaterials)sender;

            AdditionalMaterialsList.Remove(AdditionalMaterial);
            CheckNumAdditinalMaterials();

            GridAdditionalMaterials.RowDefinitions.Clear();
            GridAdditionalMaterials.Children.Clear();
            foreach (var AdditionalMaterial1 in AdditionalMaterialsList)
            {
                Const.AddRowToGrid(GridAdditionalMaterials, AdditionalMaterial1);
            }

            IsChanged = true;
        }
        /// <summary>
        /// Numbers entries from 1 by their place in the list. After deleting the second of three,
        /// the other two read "1." and "2.".
        /// </summary>
        private void CheckNumAdditinalMaterials()
        {
            for (int i = 0; i < AdditionalMaterialsList.Count; i++)
            {
                AdditionalMaterialsList[i].Lable_Num_Document.Text = string.Format("{0}.", (i + 1).ToString());
            }
        }

        private bool FIsChanged = false;
        public EventHandler<RoutedEventArgs> OnChanged;
        public bool IsChanged
        {
            get { return FIsChanged; }
            set
            {
                FIsChanged = value;
                if (FIsChanged && OnChanged != null)
                    OnChanged(this, new RoutedEventArgs());
            }
        }
    }
}
