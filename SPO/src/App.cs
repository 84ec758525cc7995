/*
 * Application class holding shared global data, exposing a stylesheet path, and catching unhandled
 * UI-thread exceptions with an error dialog.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using SPO.Main;

namespace SPO
{
    public partial class App : Application
    {
        public const string CSSFile = "CSS/Styles.css";
        public GlobalData Global { get; set; }

        public string CSSFilePath
        {
            // The value comes from Const.PathCSS, not from the CSSFile constant above.
            get { return Const.PathCSS; }
        }

        private void Application_DispatcherUnhandledException( object sender, DispatcherUnhandledExceptionEventArgs e )
        {
            // Shows a modal dialog asking the user to contact support.
            MessageBox.Show(
                "Произошла необработанная ошибка. Обратитесь в службу поддержки.", "Ошибка",
                MessageBoxButton.OK, MessageBoxImage.Error );
            // Marking it handled keeps the application running after the notice instead of
            // terminating.
            e.Handled = true;
        }
    }
}
