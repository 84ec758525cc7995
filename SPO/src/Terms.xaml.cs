/*
 * Edits a term as an optional from/to date range with two mutually exclusive flags, Now and
 * Unlimited. Checking one flag unchecks the other, and every flag change recomputes which date
 * pickers are enabled. The Data property reads only enabled pickers, so a disabled picker gives a
 * null date. A shared date handler rejects a start later than the end by clearing the picker just
 * edited.
 */
using SPO.DataClass;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SPO
{
    /// <summary>
    /// Interaction logic for Terms.xaml
    /// </summary>
    public partial class Terms : UserControl
    {
        public Terms()
        {
            this.InitializeComponent();
            DT_From.SetCheckDateToDay();
        }

        private void CB_Now_Checked(object sender, RoutedEventArgs e)
        {
            // Unchecking the other flag first keeps the two flags exclusive before the enabled
            // states are recomputed.
            CB_Unlimited.IsChecked=false;
            CalcDatesState();
        }

        private void CB_Now_Unchecked(object sender, RoutedEventArgs e)
        {
            CalcDatesState();
        }

        private void CB_Unlimited_Checked(object sender, RoutedEventArgs e)
        {
            CB_Now.IsChecked = false;
            CalcDatesState();
        }

        private void CB_Unlimited_Unchecked(object sender, RoutedEventArgs e)
        {
            CalcDatesState();
        }

        private void CalcDatesState()
        {
            // Now alone: only the start date is editable; Unlimited alone: neither date; no flag,
            // or both during a switch: both dates are editable.
            if (CB_Now.IsChecked.Value && !CB_Unlimited.IsChecked.Value)
            {
                DT_From.IsEnabled = true;
                DT_To.IsEnabled = false;
            }
            else if (!CB_Now.IsChecked.Value && CB_Unlimited.IsChecked.Value)
            {
                DT_From.IsEnabled = false;
                DT_To.IsEnabled = false;
            }
            else
            {
                DT_From.IsEnabled = true;
                DT_To.IsEnabled = true;
            }
        }

        public TermsData Data
        {
            get
            {
                // A disabled picker gives null even if it still holds a date, so a stale end date
                // is not reported for the Now term.
                TermsData data = new TermsData
                {
                    DateFrom = DT_From.IsEnabled ? DT_From.SelectedDate : null,
                    DateTo = DT_To.IsEnabled ? DT_To.SelectedDate : null
                };
                // With neither flag checked, Type is left at whatever default TermsData gives it.
                if (CB_Now.IsChecked.GetValueOrDefault(false))
                    data.Type = TermType.Current;
                else if (CB_Unlimited.IsChecked.GetValueOrDefault(false))
                    data.Type = TermType.Unlimited;
                return data;
            }
            set
            {
                DT_From.SelectedDate = value.DateFrom;
                DT_To.SelectedDate = value.DateTo;
                // Checking a box here runs its Checked handler, which unchecks the other box and
                // recomputes the enabled pickers.
                CB_Now.IsChecked = value.Type == TermType.Current;
                CB_Unlimited.IsChecked = value.Type == TermType.Unlimited;
            }
        }

        public bool IsExpand
        {
            get
            {
                return IsEnabled && (DT_From.IsShowError || DT_To.IsShowError);
            }
        }

       private void DT_From_onSelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Example: the end is the 5th and the start is then set to the 10th of the same month;
            // only the start is cleared, along with its input text, and the end keeps its value.
            if (sender == DT_From || sender == DT_To)
                if (DT_From.SelectedDate.HasValue && DT_To.SelectedDate.HasValue && DT_From.SelectedDate.GetValueOrDefault() > DT_To.SelectedDate.GetValueOrDefault())
                {
                    MessageBox.Show("Дата начала периода, не может быть больше даты окончания периода", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    if (sender == DT_From)
                    {
                        DT_From.DP_input.Text = string.Empty;
                        DT_From.SelectedDate = null;
                    }
                    if (sender == DT_To)
                    {
                        DT_To.DP_input.Text = string.Empty;
                        DT_To.SelectedDate = null;
                    }
                }
        }

    }
}
