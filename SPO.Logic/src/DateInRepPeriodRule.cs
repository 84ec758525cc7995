/*
 * Reads the named DateTime property through reflection and flags it when it falls outside the
 * current person's reporting period, as judged by that period's IsInRange. An empty or unknown
 * property name returns false, and every other path returns true.
 */
using SPO.DataClass;
using SPO.Core;
using System;
using System.Reflection;

namespace SPO.Logic
{
    public class DateInRepPeriodRule: IModelValidateRule
    {
        public static DateInRepPeriodRule Instance = new DateInRepPeriodRule();

        public DateInRepPeriodRule()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            if (string.IsNullOrEmpty(PropertyName)) { return false; }
            PropertyInfo p = Item.GetType().GetProperty(PropertyName);
            if (p == null) { return false; }

            DateTime? value = (DateTime?)p.GetValue(Item, null);

            TitleList_Data titleData = Item.Model.CurrentPersonData;
            TermsData period = titleData.HelpAvailable.Period;

            // An empty value is never tested against the period.
            if (value.HasValue && !period.IsInRange(value.Value))
            {
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, "Указанная дата не соответствует отчетному периоду. Убедитесь, что дата указана верно", PropertyName, Item);
            }

            return true;
        }
    }
}
