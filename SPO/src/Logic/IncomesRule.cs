/*
 * Cross-checks the income section of the Model against the asset sections. Bank-deposit income is
 * checked against bank accounts, and securities income against the two securities lists; a message
 * is added for each side that is filled in without the other. An income entry counts only when it
 * is present, valid and has a total above zero, and a list item counts only when its own
 * Validate() passes. Evaluate returns true when at least one message was produced, so true signals
 * a mismatch, not success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPO.DataClass;

namespace SPO.Logic
{
    public class IncomesRule : LogicalRule
    {
        public IncomesRule() : base("Incomes") { }

        public override bool Evaluate(Model m, out List<string> message)
        {
            var ms = new List<string>();
            var incomeBa = m.IncomeData.BankAccount;

            // This is a deferred query, so each Count() below runs Validate() over all accounts
            // again.
            IEnumerable<BankAccountItemData> ba = m.BankAccountsData.Accounts.Where(a => a.Validate());

            if (incomeBa != null && incomeBa.Validate() && incomeBa.GetTotal() > 0 && ba.Count() == 0)
            {
                ms.Add("Вы указали данные о вкладах в банках при заполнении раздела 1. Сведения о доходах, но не указали данные в разделе 4. Сведения о счетах в банках и иных кредитных организациях.");
            }

            // This covers a null, invalid or zero-total income entry; at most one of the two bank
            // messages can be added, because the first one needs a valid total above zero.
            if (incomeBa == null || incomeBa.GetTotal() == 0 || !incomeBa.Validate())
            {
                if (ba.Count() > 0)
                {
                    ms.Add("Вы указали данные о счетах в банках при заполнении раздела 4. Сведения о счетах в банках и иных кредитных организациях, но не указали данные о доходах от вкладов в банках в разделе 1. Сведения о доходах.");
                }
            }


            var incomeSe = m.IncomeData.Securities;

            IEnumerable<IS51ItemData> se = m.SecuritiesData.Items.Where(s => s.Validate());
            IEnumerable<IS52ItemData> so = m.OtherSecuritiesData.Items.Where(s => s.Validate());

            if (incomeSe != null && incomeSe.Validate() && incomeSe.GetTotal() > 0 && se.Count() == 0 && so.Count() == 0)
            {
                ms.Add("Вы указали данные о доходах от ценных бумаг  при заполнении раздела 1. Сведения о доходах, но не указали данные в разделе 5.1. Акции и иное участие в коммерческих организациях и фондах или в разделе 5.2 Иные ценные бумаги.");
            }

            // The next three blocks share this income test and split on which securities lists
            // hold valid items: only se, only so, or both. Their count conditions exclude each
            // other, so at most one of them fires.
            if (incomeSe == null || !incomeSe.Validate() || incomeSe.GetTotal() == 0)
            {
                if (se.Count() > 0 && so.Count() == 0)
                {
                    ms.Add("Вы указали данные о ценных бумагах при заполнении раздела  5.1. Акции и иное участие в коммерческих организациях и фондах, но не указали данные о доходах от ценных бумаг разделе 1. Сведения о доходах");
                }
            }

            if (incomeSe == null || !incomeSe.Validate() || incomeSe.GetTotal() == 0)
            {
                if (se.Count() == 0 && so.Count() > 0)
                {
                    ms.Add("Вы указали данные о ценных бумагах при заполнении раздела  5.2. Иные ценные бумаги, но не указали данные о доходах от ценных бумаг разделе 1. Сведения о доходах");
                }
            }

            if (incomeSe == null || !incomeSe.Validate() || incomeSe.GetTotal() == 0)
            {
                if (se.Count() > 0 && so.Count() > 0)
                {
                    ms.Add("Вы указали данные о ценных бумагах при заполнении разделов 5.1. Акции и иное участие в коммерческих организациях и фондах и раздела 5.2. Иные ценные бумаги, но не указали данные о доходах от ценных бумаг  разделе 1. Сведения о доходах");
                }
            }

            // Distinct drops repeated texts, and the result is true whenever any message remains.
            message = ms.Distinct().ToList();
            return message.Count > 0;
        }
    }
}
