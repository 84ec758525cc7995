/*
 * Gives views the application's GlobalData by casting the current WPF Application to App.
 */
using SPO.Main;

namespace SPO.UI
{
    public class BaseView
    {
        /// <summary>
        /// Класс глобальных переменных
        /// </summary>
        public GlobalData Globals
        {
            get
            {
                return ( (App)System.Windows.Application.Current ).Global;
            }
        }
    }
}
