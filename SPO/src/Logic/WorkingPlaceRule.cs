/*
 * Checks that the title-page workplace and the main-job income in section 1 appear together. A
 * valid workplace marked as working needs a valid, non-zero work income, and such an income needs
 * a valid working workplace. GetWork is the override point for whose workplace is read.
 */
using System.Collections.Generic;
using System.Linq;
using SPO.DataClass;

namespace SPO.Logic
{
    public class WorkingPlaceRule : LogicalRule
    {
        public WorkingPlaceRule() : base("Work") { }

        protected virtual WorkPlaceData GetWork(Model model)
        {
            return model.SelfTitleData.PlaceWork;
        }

        public override bool Evaluate(Model m, out List<string> message)
        {
            var ms = new List<string>();
            var work = GetWork(m);
            var incomeWork = m.IncomeData.Work;

            if (work != null && work.Validate() && work.IsWorking)
            {
                if (incomeWork == null || incomeWork.GetTotal() == 0 || !incomeWork.Validate())
                {
                    ms.Add("Вы указали место работы (службы) при заполнении титульного листа, но не указали доход по основному месту работы в разделе 1. Сведения о доходах");
                }
            }

            // Mirror of the check above: when both sides are present and valid, neither message is
            // added, and a null workplace counts as missing.
            if (incomeWork != null && incomeWork.GetTotal() != 0 && incomeWork.Validate())
            {
                if (work == null || !work.Validate() || !work.IsWorking)
                {
                    ms.Add("Вы указали доход по основному месту работы в «Раздел 1. Сведения о доходах», но не указали основное место работы (службы) при заполнении титульного листа");
                }
            }

            message = ms.Distinct().ToList();
            return message.Count > 0;
        }
    }
}
