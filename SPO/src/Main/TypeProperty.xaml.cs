/*
 * Provides an input control for choosing a property type from a combo box and entering joint-owner
 * and share text. Init fills the combo box from the TypeOfProperty table and must run before
 * selections or Data assignments can match items. Each selection change sets the IsTogetherEnabled
 * and IsFractionEnabled dependency properties from the selected index. Data turns the inputs into
 * a new TypePropertyData and loads one back.
 */
using System.Windows.Controls;
using System.Windows;
using SPO.DataClass;
using SPO.Controls;

namespace SPO.Main
{
    /// <summary>
    /// Логика взаимодействия для TypeProperty.xaml
    /// </summary>
    public partial class TypeProperty : UserControl
    {
        /// <summary>
        /// Reference dataset passed to Init; if null, the combo box stays empty.
        /// </summary>
        private DataSets.Sprs FDataSetSprs;
        double FFirstColumnWidth = 200;

        /// <summary>
        /// Both flags are registered with a default of false and are switched only by the selection
        /// handler and the constructor.
        /// </summary>
        public static readonly DependencyProperty IsFractionEnabledProperty =
            DependencyProperty.Register("IsFractionEnabled", typeof(bool), typeof(TypeProperty), new PropertyMetadata(false));

        public static readonly DependencyProperty IsTogetherEnabledProperty =
            DependencyProperty.Register("IsTogetherEnabled", typeof(bool), typeof(TypeProperty), new PropertyMetadata(false));

        public bool IsFractionEnabled
        {
            get { return (bool)GetValue(IsFractionEnabledProperty); }
            set { SetValue(IsFractionEnabledProperty, value); }
        }

        public bool IsTogetherEnabled
        {
            get { return (bool)GetValue(IsTogetherEnabledProperty); }
            set { SetValue(IsTogetherEnabledProperty, value); }
        }

        public TypeProperty()
        {
            this.InitializeComponent();
            // Hidden rather than collapsed, so the info button keeps its layout space.
            HideInfoBtn();

            IsTogetherEnabled = false;
            IsFractionEnabled = false;

            // The property-type box accepts only letters, and the share box only fraction input.
            new CustomValidation(new System.Collections.Generic.List<CustomValidationItem> {
                new CustomValidationItem(CB_TOP, CustomValidationType.OnlyChar),
                new CustomValidationItem(TB_CP, CustomValidationType.OnlyFraction)
                }).InitItems();
        }

        public void Init(DataSets.Sprs ADataSetSprs)
        {
            FDataSetSprs = ADataSetSprs;
            if (FDataSetSprs != null)
            {
                foreach(DataSets.Sprs.TypeOfPropertyRow r in FDataSetSprs.TypeOfProperty.Rows)
                {
                    CB_TOP.ItemsAdd(new ComboBoxItem() { Content = r["value"].ToString() });
                }
            }
        }

        private void CB_TOP_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected index is compared with TypeOfProperty values, so the table rows must be
            // in enum order. No selection (-1) falls to default.
            switch (CB_TOP.SelectedIndex)
            {
                case (int)TypeOfProperty.Один_объект:
                    { 
                        IsTogetherEnabled = true;
                        IsFractionEnabled = false;
                    }break;
                case (int)TypeOfProperty.Доля:
                    { 
                        IsTogetherEnabled = false;
                        IsFractionEnabled = true;
                    }break;
                default:
                    { 
                        IsTogetherEnabled = false;
                        IsFractionEnabled = false;
                    }break;
            }
        }

        /// <summary>
        /// Ширина первой колонки - для выравнивания всех полей на форме
        /// </summary>
        public double FirstColumnWidth
        {
            get
            {
                return FFirstColumnWidth;
            }
            set
            {
                FFirstColumnWidth = value;
                // Only the stored value changes if the column width is read back.
                column1.Width = new GridLength(FFirstColumnWidth, GridUnitType.Pixel);
            }
        }

        public bool IsEditableView
        {
            get
            {
                return this.CB_TOP.IsEditable;
            }
            set
            {
                this.CB_TOP.IsEditable = value;
            }
        }

        public TypePropertyData Data
        {
            get
            {
                // Each read builds a new object. Enum.ToObject does not check the index, so -1 is
                // converted as it is.
                return new TypePropertyData()
                {
                    Type = (TypeOfProperty)System.Enum.ToObject(typeof(TypeOfProperty), CB_TOP.SelectedIndex),
                    TypeName = CB_TOP.Text,
                    CommonWith = TB_TJ.Text,
                    PartInCommon = TB_CP.Text
                };
            }
            set
            {
                if (value != null)
                {
                    // The enum's hash code is used as the item index, mirroring the index-to-enum
                    // conversion in the getter.
                    CB_TOP.SelectedIndex = value.Type.GetHashCode();
                    // Text is assigned after the index, so the stored TypeName replaces the
                    // selected item's text.
                    CB_TOP.Text = value.TypeName;
                    TB_TJ.Text = value.CommonWith;
                    TB_CP.Text = value.PartInCommon;
                }
            }
        }

        public void ShowInfoBtn()
        {
            this.BtInfo.Visibility = Visibility.Visible;
        }

        public void HideInfoBtn()
        {
            this.BtInfo.Visibility = Visibility.Hidden;
        }
    }
}
