/*
 * Flags the named DateTime property when it is earlier than the current person's reporting date
 * StateOn, with a message about real estate held in use. The property is read through reflection.
 * An empty or unknown name returns false, and every other path returns true.
 */
using SPO.DataClass;
using SPO.Core;
using System;
using System.Reflection;

namespace SPO.Logic
{
    public class DateMoreThanStateOnDateRuleForRealEstate : IModelValidateRule
    {
        public static DateMoreThanStateOnDateRuleForRealEstate Instance = new DateMoreThanStateOnDateRuleForRealEstate();

        public DateMoreThanStateOnDateRuleForRealEstate()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            if (string.IsNullOrEmpty(PropertyName)) { return false; }
            PropertyInfo p = Item.GetType().GetProperty(PropertyName);
            if (p == null) { return false; }
            DateTime? value = (DateTime?)p.GetValue(Item, null);
            TitleList_Data titleData = Item.Model.CurrentPersonData;
            DateTime? stateOn = titleData.HelpAvailable.StateOn;

            // Only a strictly earlier date is flagged, so a value equal to StateOn passes; if
            // either date is empty the check is skipped.
            if (value.HasValue && stateOn.HasValue && stateOn.Value > value.Value)
            {
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, "Указанная дата окончания срока пользования наступила раньше, чем отчетная дата. Объекты недвижимого имущества, находящиеся в пользовании, указываются по состоянию на отчетную дату. Убедитесь, что дата указана верно, или проверьте необходимость указания сведений о данном имуществе", PropertyName, Item);
            }
            return true;
        }
    }
}
