/*
 * Shows one recent-file entry and turns its four buttons into one OnClick event that carries the
 * pressed action. Assigning Data fills the labels from the record: the title is the file name
 * without extension, the form code becomes an enum, the reference type becomes a display word, and
 * the report date becomes a year.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace SPO
{
	/// <summary>
	/// Interaction logic for recentitemfile.xaml
	/// </summary>
	public partial class RecentItemFile : UserControl
	{
		public event EventHandler<RecentItemFileEvent> OnClick;

		public RecentItemFile()
		{
			InitializeComponent();
		}

		public string title
		{
			get { return TB_Title.Text; }
			set { TB_Title.Text = value; }
		}

		public DataClass.FormCode Code { get; set; }

		private void bt_click(ButtonAction ba)
		{
			// With no handler attached nothing is raised; the sender is this control, so handlers
			// can read its Data and Code.
			if (OnClick != null)
			{
				RecentItemFileEvent ev = new RecentItemFileEvent();
				ev.bt_action = ba;
				OnClick(this, ev);
			}
		}

		private void BT_Open_Click(object sender, RoutedEventArgs e)
		{
			bt_click(ButtonAction.Open);
		}

		private void BT_Clarify_Click(object sender, RoutedEventArgs e)
		{
			bt_click(ButtonAction.Clarify);
		}

		private void BT_CNOTBOE_Click(object sender, RoutedEventArgs e)
		{
			bt_click(ButtonAction.CNOTBOE);
		}

		private void BT_Del_Click(object sender, RoutedEventArgs e)
		{
			bt_click(ButtonAction.Delete);
		}

		private RecentItem FData;
		public RecentItem Data
		{
			get { return FData; }
			// Setting Data refreshes the labels at once; a null record leaves the previous text in
			// place.
			set { FData = value; InitData(); }
		}

		public void InitData()
		{
			if (FData == null)
				return;

			title = System.IO.Path.GetFileNameWithoutExtension(FData.name);
			// Convert.ToInt32 throws on non-numeric text.
			Code = (DataClass.FormCode)(Convert.ToInt32(FData.form_code));

			TB_FileName.Text = FData.name;
			TB_LastUpdate.Text = FData.last_updated;
			TB_TypeSpr.Text = GetNameTypeSpr(FData.type_spr);
			DateTime rdate;
			// For example "2019-12-31" shows "2019 год"; an unparsable date clears the label.
			if (DateTime.TryParse(FData.report_date, out rdate))
				TB_ReportDate.Text = string.Format("{0} год", rdate.Year);
			else TB_ReportDate.Text = string.Empty;
		}

		private string GetNameTypeSpr(string p)
		{
			DataClass.ReferenceType t;
			if (Enum.TryParse(p, out t))
			{
				switch (t)
				{
					case DataClass.ReferenceType.Primary: return "Первичная";
					case DataClass.ReferenceType.Actual: return "Уточненная";
				}
			}
			return string.Empty;
		}

	}

	public class RecentItemFileEvent : EventArgs
	{
		public ButtonAction bt_action { get; set; }
	}

}
