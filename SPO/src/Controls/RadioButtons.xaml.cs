using System;
using System.Windows;
using System.Windows.Controls;

namespace SPO.Controls
{
	/// <summary>
	/// Логика взаимодействия для RadioButtons.xaml
	/// </summary>
	public partial class RadioButtons : UserControl
	{
		public event EventHandler<RoutedEventArgs> OnChanged; 
        
		public RadioButtons()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Write-only in practice: setting it changes the first button's label, while reading
		/// always gives an empty string.
		/// </summary>
		public string variant1
		{
			get
			{
				return string.Empty;
			}
			set 
			{
				this.Variant1.Content = value;
			}
		}
		public string variant2 
		{
			get
			{
				return string.Empty;
			}
			set 
			{
				this.Variant2.Content = value;
			}
		}

		/// <summary>
		/// Устанавливает значение в выбранное. Если тру - то выбор будет созранен на левой кнопке, иначе на правой
		/// </summary>
		public bool Value 
		{
			get
			{
				// Возврат, в том случае если true будет выбрано значение Variant1, для всех остальных вариантов - значение Variant2
				return (Variant1.IsChecked == true) ? Variant1.IsChecked.Value : false;
			}
			set 
			{
				// Setting a value fires OnChanged here and, when the checked state actually
				// changes, again through the Checked handler and IsChanged, so subscribers can be
				// called twice.
				if (value)
					this.Variant1.IsChecked = true;
				else
					this.Variant2.IsChecked = true;

				if (OnChanged != null)
					OnChanged(this, new RoutedEventArgs());
			}
		}

		/// <summary>
		/// Определение - были ли изменены данные на данном контроле?
		/// </summary>
		private bool FIsChanged;// По умолчанию равно false
		public bool IsChanged 
		{
			set 
			{
				FIsChanged = value;
				// Fires on every assignment, including false, so resetting the flag also notifies
				// subscribers.
				if (OnChanged != null)
					OnChanged(this, new RoutedEventArgs());
			}
			get 
			{
				return FIsChanged;
			}
		}


		private void Variant1_Checked(object sender, RoutedEventArgs e)
		{
			this.IsChanged = true;
		}

		private void Variant2_Checked(object sender, RoutedEventArgs e)
		{
			this.IsChanged = true;
		}
	}
}
