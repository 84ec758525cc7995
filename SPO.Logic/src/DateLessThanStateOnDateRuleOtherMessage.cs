/*
 * Applies the same test as DateLessThanStateOnDateRule, flagging the named DateTime property when
 * it is later than the current person's reporting date StateOn, but reports a shorter message.
 * Reflection reads the property; an empty or unknown name returns false.
 */
using SPO.DataClass;
using SPO.Core;
using System;
using System.Reflection;

namespace SPO.Logic
{
    public class DateLessThanStateOnDateRuleOtherMessage: IModelValidateRule
    {
        public static DateLessThanStateOnDateRuleOtherMessage Instance = new DateLessThanStateOnDateRuleOtherMessage();

        public DateLessThanStateOnDateRuleOtherMessage()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            if (string.IsNullOrEmpty(PropertyName)) { return false; }
            PropertyInfo p = Item.GetType().GetProperty(PropertyName);
            if (p == null) { return false; }
            DateTime? value = (DateTime?)p.GetValue(Item, null);
            TitleList_Data titleData = Item.Model.CurrentPersonData;
            DateTime? stateOn = titleData.HelpAvailable.StateOn;

            // Dates equal to StateOn pass, and an empty value or empty StateOn skips the check.
            if (value.HasValue && stateOn.HasValue && stateOn < value)
            {
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, "Указанная дата не соответствует отчетной дате. Убедитесь, что дата указана верно", PropertyName, Item);
            }
            return true;
        }
    }
}
