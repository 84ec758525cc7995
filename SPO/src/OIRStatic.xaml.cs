/*
 * Shows one static income item as a list row: the title in Column1, the formatted total in
 * Column2, and two warning images. Assigning Data refills the total, then re-checks the item's
 * date against the stored period bounds and re-checks the fill state. The period handlers change a
 * bound and re-run only the date check, and setting IsHaveWork re-runs only the fill check.
 * Edit-button clicks are passed on to subscribers with the control itself as sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SPO.DataClass;
using SPO.Controls;
using SPO.Main;
using SPO.DataSets;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для OIRStatic.xaml
    /// </summary>
    public partial class OIRStatic : UserControl, IItemData
    {
        public OIRStatic()
        {
            InitializeComponent();
            // The bounds start at the widest possible range, so any date passes the check until a
            // period handler narrows it.
            this.StartDateValidate = DateTime.MinValue;
            this.EndDateValidate = DateTime.MaxValue;
        }

        // ***********  Работа с датами ***********************
        public DateTime StartDateValidate { set; get; }
        public DateTime EndDateValidate { set; get; }

        public void OnChangedStartPeriodHandler(object sender, OnChangeDate e)
        {
            // A null date leaves both the stored bound and the date mark unchanged.
            if (e.date != null)
            {
                this.StartDateValidate = e.date.Value;
                this.ChecksDates();
            }
        }

        public void OnChangedEndPeriodHandler(object sender, OnChangeDate e)
        {
            if (e.date != null)
            {
                this.EndDateValidate = e.date.Value;
                this.ChecksDates();
            }
        }

        event EventHandler<RoutedEventArgs> buttonEditClick;

        public event EventHandler<RoutedEventArgs> OnButtonEditClick
        {
            add { buttonEditClick += value; }
            remove { buttonEditClick -= value; }
        }

        private void ButtonEdit_Click(object sender, RoutedEventArgs e)
        {
            // Raising is skipped when nobody has subscribed. The control, not the button, is
            // passed as sender.
            if (buttonEditClick != null)
                buttonEditClick(this, e);
        }

        public String ITitle
        {
            get
            {
                return this.Column1.Text;
            }
            set
            {
                this.Column1.Text = value;
            }
        }

        public ItemInfo Info { get; set; }

        Nullable<Boolean> isHaveWork;
        public Nullable<Boolean> IsHaveWork
        {
            get
            {
                return isHaveWork;
            }
            set
            {
                this.isHaveWork = value;
                this.CheckIsGoodFill();
            }
        }

        private OIRStaticData FData;

        public OIRStaticData Data
        {
            get { return this.FData; }
            set
            {
                // The field is set first because InitFields, ChecksDates and CheckIsGoodFill all
                // read FData.
                this.FData = value;
                this.InitFields();
                this.ChecksDates();

                this.CheckIsGoodFill();
            }

        }

        // Проверка попадает ли выбранная дата в диапозон отчетного периода
        private void ChecksDates()
        {
            if (FData != null)
            {
                if (FData.Date!= null)
                {
                    // Both bounds are inclusive: a date equal to the start or the end of the
                    // period is accepted. With start 01.01 and end 31.12, a date of 31.12 shows no
                    // mark.
                    if (!(FData.Date.Value >= this.StartDateValidate && FData.Date.Value <= this.EndDateValidate))
                    {
                        
                        this.I_errDate.Visibility = Visibility.Visible;
                        
                        return;
                    }
                }
            }

            // This is reached when there is no data, no date, or a date inside the bounds, and it
            // clears the mark.
            this.I_errDate.Visibility = Visibility.Hidden;
            
        }

        /// <summary>
        /// The rules are tried in order and the first match wins. IsHaveWork false hides the mark
        /// whatever the data. IsHaveWork true with no data shows it. Data whose Validate returns
        /// false shows it. Otherwise the mark is hidden; for example, IsHaveWork null with FData
        /// null gives hidden.
        /// </summary>
        public void CheckIsGoodFill()
        {
            if (this.IsHaveWork != null && this.IsHaveWork.Value == false)
            {
                this.img.Visibility = Visibility.Hidden;
                return;
            }

            if (this.FData == null && this.IsHaveWork != null )
            {
                if (this.IsHaveWork.Value == true)
                {
                    this.img.Visibility = Visibility.Visible;
                    return;
                }
            }

            if (this.FData != null && this.FData.Validate() == false)
            {
                this.img.Visibility = Visibility.Visible;
                return;
            }

            this.img.Visibility = Visibility.Hidden;
        }

        public void InitFields()
        {
            this.Column2.Text = Const.FormatNumber(this.GetIncome());
        }

        public double GetIncome()
        {
            // Zero stands when FData is null, so assigning null Data puts the formatted zero in
            // Column2.
            double Result = 0;

            if (this.FData != null)
            {
                Result = (double)this.FData.GetTotal();
            }

            return Result;
        }

        /// <summary>
        /// Returns the object last given to the Data setter, or null if none was given.
        /// </summary>
        public BaseData GetItemData()
        {
            return this.Data;
        }
    }
}
