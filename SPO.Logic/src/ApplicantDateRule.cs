/*
 * Checks, for a person whose place of work has IsClaim set, that the reporting date StateOn falls
 * on the first day of the month before the current month, and records a validation error on
 * HelpAvailable's StateOn otherwise. The check reads the model's current person, not the item
 * passed in, and always returns true.
 */
using SPO.DataClass;
using SPO.Core;
using System;

namespace SPO.Logic
{
    public class ApplicantDateRule : IModelValidateRule
    {
        public static ApplicantDateRule Instance = new ApplicantDateRule();

        public ApplicantDateRule()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            TitleList_Data titleData = Item.Model.CurrentPersonData;            
            DateTime? stateOn = titleData.HelpAvailable.StateOn;

            if (stateOn.HasValue && titleData.PlaceWork.IsClaim && DateIsNotStartOfPreviousMonth(stateOn.Value))
            {
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Validation, "Для граждан, представляющих сведения в связи с назначением на должность, отчетной датой для представления сведений о праве собственности, ценных бумагах и обязательствах имущественного характера является первое число месяца, предшествующего месяцу подачи документов", "StateOn", titleData.HelpAvailable);
            }

            return true;
        }

        private bool DateIsNotStartOfPreviousMonth(DateTime untilDate)
        {
            DateTime nowDate = DateTime.Now;
            // January wraps around: the previous month is December of last year, so a January run
            // accepts only the first of December of the year before. Only the date parts are
            // compared, so the time of day plays no part.
            if (nowDate.Month == 1)
            {
                return !(untilDate.Day == 1 && untilDate.Month == 12 && untilDate.Year == nowDate.Year - 1);
            }

            return !(untilDate.Day == 1 && untilDate.Month == nowDate.Month - 1 && untilDate.Year == nowDate.Year);
        }
    }
}
