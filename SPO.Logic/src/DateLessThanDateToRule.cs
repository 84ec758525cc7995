/*
 * Flags the named DateTime property when it is later than Period.DateTo, the end of the current
 * person's reporting period, so dates inside or before the period pass. The property is read
 * through reflection; an empty or unknown name returns false.
 */
using SPO.DataClass;
using SPO.Core;
using System;
using System.Reflection;

namespace SPO.Logic
{
    public class DateLessThanDateToRule: IModelValidateRule
    {
        public static DateLessThanDateToRule Instance = new DateLessThanDateToRule();

        public DateLessThanDateToRule()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            if (string.IsNullOrEmpty(PropertyName)) { return false; }
            PropertyInfo p = Item.GetType().GetProperty(PropertyName);
            if (p == null) { return false; }
            DateTime? value = (DateTime?)p.GetValue(Item, null);
            TitleList_Data titleData = Item.Model.CurrentPersonData;
            DateTime? dateTo = titleData.HelpAvailable.Period.DateTo;

            // If either date is empty the check is skipped; a value equal to DateTo passes.
            if (value.HasValue && dateTo.HasValue && dateTo < value)
            {
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, "Указанная дата не соответствует отчетному периоду или более раннему периоду. Убедитесь, что дата указана верно", PropertyName, Item);
            }
            return true;
        }
    }
}
