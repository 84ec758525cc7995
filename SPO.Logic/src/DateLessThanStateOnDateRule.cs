/*
 * Flags the named DateTime property when it is later than the current person's reporting date
 * StateOn. The property is read through reflection. An empty or unknown name returns false; all
 * other paths return true, with the error recorded on the item under the same property name.
 */
using SPO.DataClass;
using SPO.Core;
using System;
using System.Reflection;

namespace SPO.Logic
{
    public class DateLessThanStateOnDateRule: IModelValidateRule
    {
        public static DateLessThanStateOnDateRule Instance = new DateLessThanStateOnDateRule();

        public DateLessThanStateOnDateRule()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            if (string.IsNullOrEmpty(PropertyName)) { return false; }
            PropertyInfo p = Item.GetType().GetProperty(PropertyName);
            if (p == null) { return false; }
            DateTime? value = (DateTime?)p.GetValue(Item, null);
            TitleList_Data titleData = Item.Model.CurrentPersonData;
            DateTime? stateOn = titleData.HelpAvailable.StateOn;

            // A value equal to StateOn passes; if either date is empty the check is skipped.
            if (value.HasValue && stateOn.HasValue && stateOn < value)
            {
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, "Указанная дата не соответствует отчетной дате или более раннему периоду. Убедитесь, что дата указана верно", PropertyName, Item);
            }
            return true;
        }
    }
}
