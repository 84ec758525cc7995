/*
 * Edits one IS52ItemData entry. It wraps the entry's ReleasedSecurity, Amount and Price parts in
 * child view models and exposes View, ViewIndex, Total, headers and error flags for binding. A
 * change to Total, to the amount child or to the price child's CalculateOnIndex runs
 * CallCalulateNominal, which rewrites Price.Sum as Total times the amount total, but only while
 * CalculateOnIndex is 2. Most edits then call Validate. InitializeCheckErrors links the item back
 * to this view model and sets up its checked properties before it initializes each child.
 * IsModifed combines the flags of this object and its three children.
 */
using SPO.DataClass;
using System;
using SPO.ControlLibraryGreen;
using System.Collections.Generic;

namespace SPO.UI
{
	public class IS52ItemDataViewModel : ViewModelBaseChildEditor<IS52ItemData>
	{
		/// <summary>
		/// The three child editors are created once in the constructor and never reassigned here,
		/// yet later members still test each one for null before use.
		/// </summary>
		OrganizationDataViewModel organizationDataViewModelReleasedSecurity;
		CurrencyDataViewModel currencyDataViewModelAmount;
        TotalPriceDataViewModel totalPriceDataViewModel;
		
        public IS52ItemDataViewModel(IS52ItemData iS52ItemData, object parameter)
            : base(iS52ItemData, parameter)
		{
			if (iS52ItemData == null)
				throw new ArgumentNullException("IS52ItemDataViewModel.IS52ItemData not to be null");

            // The list of security kinds is read once here; SourceView only returns this stored
            // reference.
            sourceView = Globals.DataSetSprs.Securities;

            organizationDataViewModelReleasedSecurity = new OrganizationDataViewModel(Item.ReleasedSecurity);
            organizationDataViewModelReleasedSecurity.ExcludeElementOrgLegalForm();
			
			currencyDataViewModelAmount = new CurrencyDataViewModel(Item.Amount);
            // Edits to the amount feed the computed sum, so this handler both recalculates and
            // validates.
            currencyDataViewModelAmount.OnChanged += CurrencyDataViewModelAmountOnChanged;
            currencyDataViewModelAmount.HeaderSum = "Величина обязательства";
			
            totalPriceDataViewModel = new TotalPriceDataViewModel(Item.Price);
            totalPriceDataViewModel.OnChanged += TotalPriceDataViewModelOnChanged;
            // This handler only validates; the recalculation on a change of calculation mode comes
            // from the PropertyChanged subscription below.
            totalPriceDataViewModel.OnChangedCalculateOn += TotalPriceDataViewModelOnChangedCalculateOn;
            currencyDataViewModelAmount.HeaderSum = "Величина обязательства";

            totalPriceDataViewModel.PropertyChanged += OnPropertyChangedTotalPriceDataViewModel;
        }

        private void TotalPriceDataViewModelOnChanged(object sender, EventArgs e)
        {
            Validate();
        }

        private void CurrencyDataViewModelAmountOnChanged(object sender, EventArgs e)
        {
            // Recalculating before Validate lets validation see the new Price.Sum rather than the
            // old one.
            CallCalulateNominal();
            Validate();
        }

        private void TotalPriceDataViewModelOnChangedCalculateOn(object sender, EventArgs e)
        {
            Validate();       
        }
		
		public override void InitializeCheckErrors()
		{
			Item.NotifiedView = this;
			// Clearing first keeps repeated calls from adding the same entries twice.
			Item.DataVSViewProps.Clear();
			// Entries name the View and Total properties, whose error types and messages this view
			// model exposes below.
			Item.DataVSViewProps.Add("View@View");
			Item.DataVSViewProps.Add("Total@Total");
			
			if (organizationDataViewModelReleasedSecurity != null)
			{
				organizationDataViewModelReleasedSecurity.InitializeCheckErrors();
			}
			if (currencyDataViewModelAmount != null)
			{
				currencyDataViewModelAmount.InitializeCheckErrors();
			}
			if (totalPriceDataViewModel != null)
			{
				totalPriceDataViewModel.InitializeCheckErrors();
			}
		}
		
        private void OnPropertyChangedTotalPriceDataViewModel(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
            // Only a change of CalculateOnIndex triggers recalculation; every other property of
            // the price child is ignored here.
            if (e.PropertyName == "CalculateOnIndex")
                CallCalulateNominal();
		}
		
		public string View
		{
			set
			{
				// The equality check skips notification, validation and the modified flag when the
				// same text is set again.
				if (Item.View != value)
				{
					Item.View = value;
					NotifyPropertyChanged("View");
					Validate();
					base.IsModifed = true;
				}
			}
			get
			{
				return Item.View ?? string.Empty;
			}
		}

		public bool IsShowErrorUnfilledView
		{
			get
			{
				return Item.View_errorType == ErrorType.Unfilled;
			}
		}

		public string ErrorMessageView
		{
			get
			{
				return Item.View_errorMessage;
			}
		}
		
		public string HeaderView
		{
			get
			{
				return "Вид ценной бумаги";
			}
		}
		
		public object ViewIndex
		{
			set
			{
				// A null selection is stored as -1; any other value is unboxed as int, so a boxed
				// non-int throws InvalidCastException.
				int index = -1;
				if (value != null)
				{
					index = (int)value;
				}

				// Unlike View, a new index is not validated here.
				if (Item.ViewIndex != index)
				{
                    Item.ViewIndex = index;
                    NotifyPropertyChanged("ViewIndex");
					base.IsModifed = true;
				}
			}
			get
			{
				return Item.ViewIndex;
			}
		}
		
		IEnumerable<Item2Prop> sourceView;
		public IEnumerable<Item2Prop> SourceView
		{
			get
			{
				return sourceView;
			}
		}
		
		public object ContentReleasedSecurity
		{
			get
			{
				return organizationDataViewModelReleasedSecurity;
			}
		}
		
		public string HeaderReleasedSecurity
		{
			get
			{
				return "Лицо, выпустившее ценную бумагу";
			}
		}
		
		public bool IsExpandedContentReleasedSecurity
		{
			get
			{
				return true;
			}
		}
		
		public object ContentAmount
		{
			get
			{
				return currencyDataViewModelAmount;
			}
		}
		
		public string HeaderContentAmount
		{
			get
			{
				return "Номинальная величина обязательства";
			}
		}
		
		public bool IsExpandedContentAmount
		{
			get
			{
				return true;
			}
		}
		
		public string Total
		{
			set
			{
				// Total feeds the computed sum, so a new value recalculates before it validates.
				if (Item.Total != value)
				{
					Item.Total = value;
                    NotifyPropertyChanged("Total");
                    CallCalulateNominal();
					Validate();
					IsModifed = true;
				}
			}
			get
			{
				return Item.Total ?? string.Empty;
			}
		}

		public bool IsShowErrorUnfilledTotal
		{
			get
			{
				return Item.Total_errorType == ErrorType.Unfilled;
			}
		}

		public string ErrorMessageTotal
		{
			get
			{
				return Item.Total_errorMessage;
			}
		}
		
		public string HeaderTotal
		{
			get
			{
				return "Количество";
			}
		}
		
		public object ContentPrice
		{
			get
			{
                return totalPriceDataViewModel;
			}
		}
		
		public string HeaderContentPrice
		{
			get
			{
				return "Общая стоимость";
			}
		}
		
		public bool IsExpandedContentPrice
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Only when Price.CalculateOnIndex equals 2 is Price.Sum overwritten; otherwise the sum
		/// the user typed stays.
		/// </summary>
		private void CallCalulateNominal()
		{
			if (Item.Price.CalculateOnIndex == 2)
			{
				Item.Price.Sum = CalcNominalSum();
			}
		}
		
		private string CalcNominalSum()
		{
			// The empty default is returned whenever the calculation fails.
			string sum = string.Empty;
			try
			{
				// Total is parsed with the current culture. For example, Total "12" with an amount
				// total of 1000 gives 12000, formatted with 2 as the precision argument. An empty
				// Total makes Convert.ToDecimal throw FormatException, so Price.Sum becomes empty.
				decimal d = Convert.ToDecimal(Total) * Item.Amount.GetTotal();
				sum = Const.FormatNumber(d, 2);
			}
			catch { }
			return sum;
		}

        public override bool IsModifed
        {
            get
            {
                // True when this object or any existing child reports a change.
                return base.IsModifed || 
                    organizationDataViewModelReleasedSecurity != null && organizationDataViewModelReleasedSecurity.IsModifed ||
                    currencyDataViewModelAmount != null && currencyDataViewModelAmount.IsModifed ||
                    totalPriceDataViewModel != null && totalPriceDataViewModel.IsModifed;
            }
            set
            {
                // The value is pushed to every child, so setting false clears all of them
                // together.
                base.IsModifed = value;

                if (organizationDataViewModelReleasedSecurity != null)
                    organizationDataViewModelReleasedSecurity.IsModifed = value;

                if (currencyDataViewModelAmount != null)
                    currencyDataViewModelAmount.IsModifed = value;

                if (totalPriceDataViewModel != null)
                    totalPriceDataViewModel.IsModifed = value;
            }
        }
	}
}
