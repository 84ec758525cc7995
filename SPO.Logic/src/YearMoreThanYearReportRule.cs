/*
 * Flags a year stored as a string in the named property when it is later than the year of the
 * current person's reporting date StateOn. The property is read through reflection and must be a
 * string; an empty or unknown name returns false.
 */
using SPO.DataClass;
using SPO.Core;
using System;
using System.Reflection;

namespace SPO.Logic
{
    public class YearMoreThanYearReportRule : IModelValidateRule
    {
        public static YearMoreThanYearReportRule Instance = new YearMoreThanYearReportRule();

        public YearMoreThanYearReportRule()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            if (string.IsNullOrEmpty(PropertyName)) { return false; }
            PropertyInfo p = Item.GetType().GetProperty(PropertyName);
            if (p == null) { return false; }

            string value = (string)p.GetValue(Item, null);

            TitleList_Data titleData = Item.Model.CurrentPersonData;

            int intYear = DateTime.Now.Year;
            // Without a StateOn the current year is the limit. With StateOn in year Y, Y passes
            // and Y+1 is flagged; non-numeric text is skipped.
            int yearStateOn = titleData.HelpAvailable.StateOn.HasValue ? titleData.HelpAvailable.StateOn.Value.Year : DateTime.Now.Year;

            if (!string.IsNullOrWhiteSpace(value) && int.TryParse(value, out intYear) && (intYear > yearStateOn))
            {
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Error, "Проверьте корректность указанных сведений", PropertyName, Item);
            }

            return true;
        }
    }
}
