/*
 * Requires the named DateTime property to be strictly later than Period.DateTo, the end of the
 * current person's reporting period, and reports a validation error otherwise. The property is
 * read through reflection; an empty or unknown name returns false, and other paths return true.
 */
using SPO.DataClass;
using SPO.Core;
using System;
using System.Reflection;

namespace SPO.Logic
{
    public class DateMoreThanRepPeriodDateToDateRuleForCheckDateBankAccount: IModelValidateRule
    {
        public static DateMoreThanRepPeriodDateToDateRuleForCheckDateBankAccount Instance = new DateMoreThanRepPeriodDateToDateRuleForCheckDateBankAccount();


        public DateMoreThanRepPeriodDateToDateRuleForCheckDateBankAccount()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            if (string.IsNullOrEmpty(PropertyName)) { return false; }
            PropertyInfo p = Item.GetType().GetProperty(PropertyName);
            if (p == null) { return false; }

            DateTime? value = (DateTime?)p.GetValue(Item, null);

            TitleList_Data titleData = Item.Model.CurrentPersonData;
            //дата конца отчетного периода
            DateTime? repPeriodDateTo = titleData.HelpAvailable.Period.DateTo;

            // This is the inverse of the less-than rules: a value on or before DateTo is flagged,
            // so a date equal to DateTo fails. An empty value or empty DateTo skips the check.
            if (value.HasValue && repPeriodDateTo.HasValue && repPeriodDateTo.Value >= value.Value)
            {
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, "Указанная дата должна быть позже конца отчетного периода, но ранее даты заполнения и печати справки", PropertyName, Item);
            }
            return true;
        }
    }
}
