using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Xps.Packaging;

namespace SPO
{
	/// <summary>
	/// Логика взаимодействия для printview.xaml
	/// </summary>
	public partial class PrintView : Window
	{
		string XpsFile;
		XpsDocument xpsDoc;

		public PrintView(string AXpsFile)
		{
			InitializeComponent();

			// Height always fills the work area; width is clamped and the window maximized only
			// when the XAML width exceeds the screen.
			this.Height = SystemParameters.WorkArea.Height;
			if (this.Width > SystemParameters.WorkArea.Width)
			{
				this.Width = SystemParameters.WorkArea.Width;
				WindowState = WindowState.Maximized;
			}
			XpsFile = AXpsFile;

			// The package stays open while the viewer loads pages lazily; it is closed before the
			// file is deleted when the window closes.
			xpsDoc = new XpsDocument(XpsFile, System.IO.FileAccess.Read);
			docViewer.Document = xpsDoc.GetFixedDocumentSequence();
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Delete failures are ignored, so a locked temp file stays on disk.
				if (xpsDoc != null)
					xpsDoc.Close();
				File.Delete(XpsFile);
			}
			catch { }
		}

	}
}
