/*
 * Four string getters: FIO surname, FIO name, state-on value and report date.
 */
using System.Windows.Controls;

namespace SPO.Main
{
    interface IFIOInfo
    {
        string GetFIOSurName();
        string GetFIOName();
        string GetStateOn();
        string GetReportDate();
    }
}
