/*
 * A user control for editing one person's details: whose data it is, sex, surname, name and
 * patronymic. The name and patronymic drop-downs are refilled from the gendered reference tables
 * whenever the sex selector changes. Every edit handler funnels into the IsModifed setter, which
 * raises OnModifed. Data works in two directions: assigning it loads a record into the controls,
 * and reading it builds a fresh record from the controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using SPO.DataClass;

namespace SPO
{
	/// <summary>
	/// Логика взаимодействия для PersonInfo.xaml
	/// </summary>
	public partial class PersonInfo : UserControl
	{
		public event EventHandler<RoutedEventArgs> OnModifed;
		public event EventHandler<RoutedEventArgs> OnDelete;
		private bool FIsModifed;
		/// <summary>
		/// Only a change to true raises OnModifed; setting it to false stays silent.
		/// </summary>
		private bool IsModifed
		{
			get { return FIsModifed; }
			set
			{
				FIsModifed = value;
				if (FIsModifed)
					if (OnModifed != null)
						OnModifed(this, new RoutedEventArgs());
			}
		}
		private bool FShowBtDel = true;

		private Main.GlobalData gData;
		private PersonInfoData FData;

		public bool ShowBtDel
		{
			get { return FShowBtDel; }
			set 
			{
				FShowBtDel = value;
				// Hiding sets the delete row's height to zero rather than collapsing the button,
				// so the grid keeps its row layout.
				if (FShowBtDel)
					RowDel.Height = GridLength.Auto;
				else
					RowDel.Height = new GridLength(0, GridUnitType.Pixel);
			}
		}


		public PersonInfo(Main.GlobalData AGlobalData)
		{
			InitializeComponent();
			gData = AGlobalData;
			// The name lists are filled before the sex handler is attached, so the first fill does
			// not mark the control as modified.
			SwitchNames();
			SelectedSex.OnChanged += OnChangeRadioButtons;
			Const.FillComboBox(WhoseData, gData.DataSetSprs.WhoseData);
		}


		void OnChangeRadioButtons(object sender, RoutedEventArgs e)
		{
			SwitchNames();
			IsModifed = true;
		}

		private void SwitchNames()
		{
			SwitchNames(SelectedSex.Value);
		}
		/// <summary>
		/// Rows whose gender is neither "male" nor "female" are never offered, whichever sex is
		/// chosen.
		/// </summary>
		private void SwitchNames(bool IsMale)
		{
			name.Clear();
			foreach (DataRow r in gData.DataSetSprs.FIO_names3.Rows)
			{
				string s = r["gender"].ToString();
				if (IsMale && s == "male")
					name.ItemsAdd(new ComboBoxItem { Content = r["name"].ToString() });
				if (!IsMale && s == "female")
					name.ItemsAdd(new ComboBoxItem { Content = r["name"].ToString() });
			}
			patronymic.Clear();
			foreach (DataRow r in gData.DataSetSprs.FIO_patronymic3.Rows)
			{
				string s = r["gender"].ToString();
				if (IsMale && s == "male")
					patronymic.ItemsAdd(new ComboBoxItem { Content = r["name"].ToString() });
				if (!IsMale && s == "female")
					patronymic.ItemsAdd(new ComboBoxItem { Content = r["name"].ToString() });
			}
		}
		#region Events switch
		private void TextChanged(object sender, TextChangedEventArgs e)
		{
			IsModifed = true;
		}
		private void SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only the first two WhoseData entries force a sex (index 0 gives false, index 1 gives
			// true); any other index leaves the selector as it is.
			if (sender == WhoseData)
				switch (WhoseData.SelectedIndex)
				{
					case 0:
						SelectedSex.Value = false;
						break;
					case 1:
						SelectedSex.Value = true;
						break;
				}
			IsModifed = true;
		}
		private void ComboBox_KeyUp(object sender, KeyEventArgs e)
		{
			IsModifed = true;
		}
		#endregion

		public PersonInfoData Data
		{
			set
			{
				FData = value;
				InitData();
			}
			// Each read returns a new object built from the controls, so edits made to the
			// returned record do not reach the form.
			get
			{
				return new PersonInfoData
				{
					whose_data = WhoseData.Text,
					ismale = SelectedSex.Value,
					surname = surname.Text,
					name = name.Text,
					patronymic = patronymic.Text
				};

			}
		}
		/// <summary>
		/// Does nothing until Data has been set; ismale is restored before the names, so the
		/// name lists match the record's sex.
		/// </summary>
		public void InitData()
		{
			if (FData == null) return;
			WhoseData.Text = FData.whose_data;
			SelectedSex.Value = FData.ismale;
			surname.Text = FData.surname;
			name.Text = FData.name;
			patronymic.Text = FData.patronymic;
		}

		private void BtDel_Click(object sender, RoutedEventArgs e)
		{
			if (OnDelete != null)
				OnDelete(this, new RoutedEventArgs());
		}




	}
}
