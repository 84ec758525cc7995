/*
 * Checks that a year stored as a string in the named property lies between 1900 and the current
 * year, and reports an error otherwise. The property is read through reflection and must be a
 * string; an empty or unknown name returns false.
 */
using SPO.DataClass;
using SPO.Core;
using System;
using System.Reflection;

namespace SPO.Logic
{
    public class YearLessThan1900YearRule : IModelValidateRule
    {
        public static YearLessThan1900YearRule Instance = new YearLessThan1900YearRule();

        public YearLessThan1900YearRule()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            if (string.IsNullOrEmpty(PropertyName)) { return false; }
            PropertyInfo p = Item.GetType().GetProperty(PropertyName);
            if (p == null) { return false; }

            string value = (string)p.GetValue(Item, null);

            int intYear = DateTime.Now.Year;
            int minDateTo = 1900;

            // Blank or non-integer text is skipped without an error. For a current year Y, 1899
            // and Y+1 are flagged, while 1900 and Y pass.
            if (!string.IsNullOrWhiteSpace(value) && int.TryParse(value, out intYear))
            {
                if (intYear < minDateTo || intYear > DateTime.Now.Year)
                {
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Error, "Проверьте корректность указанных сведений", PropertyName, Item);
                }
            }
            
            return true;
        }
    }
}
