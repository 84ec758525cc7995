/*
 * Shows one IATPO61ItemData record as a table row of five text columns with two warning icons, and
 * passes its edit and delete clicks on to the owner. Assigning Data fills the columns, then runs
 * the date check and the fill check. OnChangedStateOnHandler lets an outside date source move
 * ValidateDate and rerun the date check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SPO.Main;
using SPO.DataClass;

namespace SPO
{
    public partial class IATPO61Item : UserControl, IItemData
    {
        public event EventHandler<RoutedEventArgs> OnButtonEditClick;
        public event EventHandler<RoutedEventArgs> OnButtonDeleteClick;

        public IATPO61Item()
        {
            InitializeComponent();
            // With MaxValue no date can exceed the limit, so until OnChangedStateOnHandler
            // supplies a real date only the end-after-now test can show the date warning.
            ValidateDate = DateTime.MaxValue;
        }                

        /// <summary>
        /// A null date keeps the previous limit but still rechecks the row.
        /// </summary>
        public void OnChangedStateOnHandler(object sender, OnChangeDate e)
        {
            if (e.date != null)
            {
                ValidateDate = e.date.Value;
            }
            CheckDates();
        }

        private IATPO61ItemData FData;


        #region Кнопки "Редактировать" и "Удалить" Одной строки
        /// Нажатие кнопки "Редактировать" 
        private void ButtonEdit_Click(object sender, RoutedEventArgs e)
        {
            // The sender passed on is this row, not the button, so the owner can tell which row
            // was clicked.
            if (OnButtonEditClick != null)
                OnButtonEditClick(this, e);
        }

        /// Нажатие кнопки "Удалить" 
        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (OnButtonDeleteClick != null)
                OnButtonDeleteClick(this, e);
        }

        public string ButtonDeleteToolTip
        {
            set { BtDel.ButtonToolTip = value; }
        }
        
        #endregion

        public string ButtonEditToolTip
        {
            set { BtEdit.ButtonToolTip = value; }
        }

        /// Описание данных
        public ItemInfo Info { get; set; }


        public DateTime ValidateDate { get; set; }
        /// Данные строки таблицы
        public IATPO61ItemData Data
        {
            get { return FData; }
            set
            {
                FData = value;
                InitFields();
                CheckDates();
                CheckIsGoodFill();
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the null check on UsingData and Terms guards
        /// only the terms tests. The warning shows when the reason document date is after
        /// ValidateDate, when Fix terms end after now or start after ValidateDate, or when
        /// Indefinitely terms start after ValidateDate. Example: ValidateDate in January and Fix
        /// terms starting in March shows it.
        /// </summary>
        private void CheckDates()
        {
            if (FData == null)
            {
                I_errDate.Visibility = System.Windows.Visibility.Hidden;
                return;
            }
             if ( (FData.ReasonOfUsing != null && FData.ReasonOfUsing.Date != null && FData.ReasonOfUsing.Date.Value > ValidateDate )
                || ( FData.UsingData != null && FData.UsingData.Terms != null )
                   && ( FData.UsingData.Terms.Type == ( TermType.Fix )
                        && (
                            ( FData.UsingData.Terms.DateTo != null && FData.UsingData.Terms.DateTo.Value > DateTime.Now )
                            || ( FData.UsingData.Terms.DateFrom != null && FData.UsingData.Terms.DateFrom.Value > ValidateDate )
                           )
                         || ( FData.UsingData.Terms.Type == ( TermType.Indefinitely )
                              && ( FData.UsingData.Terms.DateFrom != null && FData.UsingData.Terms.DateFrom.Value > ValidateDate )
                            )
                      )
                )
            {
                I_errDate.Visibility = System.Windows.Visibility.Visible;
                return;
            }
            I_errDate.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// FData must already be set, which the Data setter ensures; img shows only when Validate
        /// fails.
        /// </summary>
        public void CheckIsGoodFill()
        {
            if (FData.Validate())
            {
                img.Visibility = System.Windows.Visibility.Hidden;
                return;
            }
            img.Visibility = System.Windows.Visibility.Visible;
        }
        
        /// <summary>
        /// Columns in order: title, terms text, basis, address, area.
        /// </summary>
        private void InitFields()
        {
            Column1.Text = FData.GetTitle();
            Column2.Text = FData.GetViewTerms();
            Column3.Text = FData.GetBase();
            Column4.Text = FData.Address.ToString();
            Column5.Text = FData.Area;
        }

        /// <summary>
        /// Lets IItemData callers read the record through its base type.
        /// </summary>
        public BaseData GetItemData()
        {
            return Data;
        }
    }
}
