/*
 * Routed event data that carries a comboBoxSearch instance to handlers.
 */
using SPO.Controls;
using SPO.DataClass;
using System.Windows;

namespace SPO.Main
{
    public class DeleteAddtessClickRoutedEventArgs: RoutedEventArgs
    {
        public comboBoxSearch ComboBoxDelete
        {
            get;
            set;
        }
    }
}
