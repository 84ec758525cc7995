/*
 * Flags the named DateTime property, read through reflection, when its year is below 1900; unlike
 * the other date rules it does not consult the model. An empty or unknown property name returns
 * false.
 */
using SPO.DataClass;
using SPO.Core;
using System;
using System.Reflection;

namespace SPO.Logic
{
    public class DateLessThan1900YearToRule : IModelValidateRule
    {
        public static DateLessThan1900YearToRule Instance = new DateLessThan1900YearToRule();

        public DateLessThan1900YearToRule()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            if (string.IsNullOrEmpty(PropertyName)) { return false; }
            PropertyInfo p = Item.GetType().GetProperty(PropertyName);
            if (p == null) { return false; }

            DateTime? value = (DateTime?)p.GetValue(Item, null);

            int minDateTo = 1900;

            if (value.HasValue)
            {
                // Strict comparison: year 1899 is flagged, 1900 passes, and an empty value is
                // skipped.
                if (value.Value.Year<minDateTo)
                {
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, "Проверьте корректность введенной даты", PropertyName, Item);
                }
            }

            return true;
        }
    }
}
