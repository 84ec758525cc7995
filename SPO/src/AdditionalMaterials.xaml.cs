/*
 * Edits one additional-material entry, a number and a document text shown in two fields. Any text
 * edit marks it modified and raises OnModifed, and the delete button raises OnDelete so the owner
 * can react. Data is read back from the fields, not from the stored object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SPO.DataClass;
using SPO;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для AdditionalMaterials.xaml
    /// </summary>
    public partial class AdditionalMaterials : UserControl
    {
        public event EventHandler<RoutedEventArgs> OnModifed;
        public event EventHandler<RoutedEventArgs> OnDelete;
        private bool FIsModifed=false;
        /// <summary>
        /// Setting true raises OnModifed each time, even when it is already true; setting false
        /// raises nothing.
        /// </summary>
        bool IsModifed { get { return FIsModifed; } set {
            FIsModifed = value;
            if (FIsModifed & OnModifed!=null)
            {
                OnModifed(this,new RoutedEventArgs());
            }
        } }
        public AdditionalMaterials()
        {
            this.InitializeComponent();
        }
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsModifed = true;
        }
        private SPO.DataClass.AdditionalMaterialsData FData;
        /// <summary>
        /// The getter builds a fresh object from the current field text, so edits made after
        /// assignment are returned.
        /// </summary>
        public SPO.DataClass.AdditionalMaterialsData Data {
            get
            {
                return new DataClass.AdditionalMaterialsData()
                {
                    Num=Lable_Num_Document.Text,
                    Document=TB_Document.Text
                };
            }
            set
            {
                FData = value;
                InitData();
            }
        }
        public void InitData()
        {
            // A null assignment leaves the fields with whatever text they already show.
            if (FData==null)
            {
                return;
            } 
            Lable_Num_Document.Text = FData.Num;
            TB_Document.Text = FData.Document;
        }

        private void BtDel_Click(object sender, RoutedEventArgs e)
        {
            if (this.OnDelete != null)
            {
                OnDelete(this, new RoutedEventArgs());
            }
        }
    }
}
