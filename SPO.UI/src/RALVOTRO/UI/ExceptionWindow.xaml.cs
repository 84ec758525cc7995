/*
 * Shows a modal error dialog filled from a DialogParameters object, with its title, message and
 * extended text, and a button that hides or shows the extended text. The close button sets a true
 * dialog result. The save button writes a plain-text report to a file the user picks. The report
 * holds system details, the message, the extended text and the current stack trace. The static
 * Show builds the window and blocks until it closes.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using SPO;
using SPO.UI;


namespace RALVOTRO.UI
{
    public partial class ExceptionWindow : Window
    {
        private DialogParameters dlgparameters;
        /// <summary>
        /// The parameterless constructor passes a new, default DialogParameters to the main
        /// constructor.
        /// </summary>
        public ExceptionWindow()
            : this(new DialogParameters())
        {
        }
        public ExceptionWindow(DialogParameters parameters)
        {
            InitializeComponent();
            dlgparameters = parameters;
            tblTitle.Text = dlgparameters.Title;
            tbError.Text = dlgparameters.Message;
            this.Title = "Ошибка в работе приложения";
            btSaveLog.Content = "Сохранить в Log файл";
            btnClose.Content = parameters.TitleCloseButton; ;
            tbErrorExtended.Text = dlgparameters.MessageExtended;
            btSaveLog.Click += new RoutedEventHandler(btSaveLog_Click);
            btnClose.Click += new RoutedEventHandler(btnClose_Click);
            btOpenErrorExtended.Click += new RoutedEventHandler(btOpenErrorExtended_Click);

            // The extended text starts collapsed, so the first toggle click expands it.
            tbErrorExtended.Visibility = Visibility.Collapsed;
            btOpenErrorExtended.Content = "Показать дополнительную информацию";
        }

        private void btOpenErrorExtended_Click(object sender, RoutedEventArgs e)
        {
            // Only the Visible state counts as open; Collapsed or Hidden both switch to Visible.
            if (tbErrorExtended.Visibility == Visibility.Visible)
            {
                tbErrorExtended.Visibility = Visibility.Collapsed;
                btOpenErrorExtended.Content = "Показать дополнительную информацию";
            }
            else
            {
                tbErrorExtended.Visibility = Visibility.Visible;
                btOpenErrorExtended.Content = "Скрыть дополнительную информацию";
            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // In WPF, setting DialogResult works only when the window was opened with ShowDialog,
            // as the static Show does; otherwise it throws.
            this.DialogResult = true;
            this.Close();
        }
        private void btSaveLog_Click(object sender, RoutedEventArgs e)
        {
            var sdlg = new SaveFileDialog();
            sdlg.FileName = string.Format("Log_{0}.log", DateTime.Now.ToString("yyyy.MM.dd - hh.mm.ss"));
            sdlg.DefaultExt = "log";
            sdlg.Filter = "Log files (*.log)|*.log|All files (*.*)|*.*";
            sdlg.InitialDirectory = Path.GetFullPath(Const.GetDirMyDocs());
            bool? result = sdlg.ShowDialog();

            // ShowDialog returns false or null when the user cancels, so nothing is written then.
            if (result != null && (bool)result)
            {
                // FileMode.Create replaces an existing file with the same name.
                using (var f = new FileStream(sdlg.FileName, FileMode.Create))
                {
                    using (TextWriter tw = new StreamWriter(f))
                    {
                        tw.Write(CreateTextForLog());
                    }
                }
            }
        }

        private string CreateTextForLog()
        {
            
            var t = new StringBuilder();
            
            var cur = DateTime.Now;
            t.AppendLine(string.Format("Create time: {0}", cur));

            t.AppendLine(string.Format("Сведения о системе:"));
            t.AppendLine(string.Format("Версия OS: {0}", Environment.OSVersion.VersionString));
            t.AppendLine(string.Format("CLR Version: {0}", Environment.Version.ToString()));         
            t.AppendLine(string.Format("Версия ПО: {0}", Const.Version()));

            t.AppendLine("Сведения об ошибке:");    
            t.AppendLine(string.Format("Сообщение об ошибке: {0}", dlgparameters.Message));
            t.AppendLine(string.Format("StackTrace ошибки:{0}{1}", Environment.NewLine, dlgparameters.MessageExtended));
            // Environment.StackTrace is taken inside the click handler, so it shows the UI call
            // path, not where the error happened.
            t.AppendLine(string.Format("StackTrace Environment:{0}{1}", Environment.NewLine, Environment.StackTrace));
            return t.ToString();
        }

        public static void Show(DialogParameters parameters)
        {
            var win = new ExceptionWindow(parameters);
            // ShowDialog's result is discarded, so callers learn nothing of how the dialog was
            // closed.
            win.ShowDialog();
        }


    }
}
