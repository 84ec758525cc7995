using System.Collections.Generic;
using System.Windows;
using SPO.Controls;
using SPO.DataClass;

namespace SPO.Main
{
    /// <summary>
    /// Checks of the fields of a page.
    /// </summary>
    public static class Check
    {
        /// <summary>
        /// True when none of the input fields shows its error.
        /// </summary>
        public static bool CheckUIElementList(List<UIElement> list)
        {
            foreach (UIElement element in list)
            {
                if ((element is textBox && ((textBox)element).IsShowError)
                    || (element is comboBox && ((comboBox)element).IsShowError)
                    || (element is comboBoxSearch && ((comboBoxSearch)element).IsShowError)
                    || (element is datePicker && ((datePicker)element).IsShowError))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when a vehicle of the chosen type has a view to fill: the first two types of the
        /// list (water and air craft) have none, and so has no choice.
        /// </summary>
        public static bool CheckSelectedTypeForViewVehicle(int index)
        {
            return index > (int)TypeVehicle.ВоздушноеСудно;
        }

        public static bool CheckSelectedTypeForViewVehicle(CarItemCls cls)
        {
            return cls != CarItemCls.None && cls != CarItemCls.WaterTransport && cls != CarItemCls.AirTransport;
        }
    }
}
