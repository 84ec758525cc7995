/*
 * Reads the named DateTime property through reflection and flags it when it differs from the
 * current person's reporting date StateOn. An empty or unknown property name returns false. Every
 * other path returns true, with the mismatch reported through SetSimplePropErrorStatus.
 */
using SPO.DataClass;
using SPO.Core;
using System;
using System.Reflection;

namespace SPO.Logic
{
    public class DateEqualThanStateOnDateRule: IModelValidateRule
    {
        public static DateEqualThanStateOnDateRule Instance = new DateEqualThanStateOnDateRule();

        public DateEqualThanStateOnDateRule()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            if (string.IsNullOrEmpty(PropertyName)) { return false; }
            PropertyInfo p = Item.GetType().GetProperty(PropertyName);
            if (p == null) { return false; }

            // The property must be DateTime or DateTime?; any other type makes this unboxing cast
            // throw.
            DateTime? value = (DateTime?)p.GetValue(Item, null);

            TitleList_Data titleData = Item.Model.CurrentPersonData;
            DateTime? stateOn = titleData.HelpAvailable.StateOn;

            if (value.HasValue && stateOn.HasValue && stateOn.Value != value.Value)
            {
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, "Указанная дата не соответствует отчетной дате. Убедитесь, что дата указана верно", PropertyName, Item);
            }
            return true;
        }
    }
}
