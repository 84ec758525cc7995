/*
 * Checks that expense entries for securities are matched by entries in sections 5.1 and 5.2,
 * unless the expenses section is flagged with NoLegalFields. Only items marked IsValid are
 * counted. Contract-type expense items require section 5.1 items, and every other transaction type
 * requires section 5.2 items. Messages go to the model as Logic errors, and Evaluate returns true
 * when any were added. The private constructor means the rule is reached only through the shared
 * static Instance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SPO.DataClass;
using SPO.Core;

namespace SPO.Logic
{
    public class Part2_SecuritiesRule : IModelValidateRule
    {
        private Part2_SecuritiesRule() { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            List<string> message = new List<string>();
           
            Model model = Item.Model;

            // When NoLegalFields is set, nothing is checked or logged and the result is false.
            if(!model.ExpencesData.NoLegalFields)
            {
                var expSecurityItems = model.ExpencesData.Securities.Where(v => v.IsValid);
                var sec51Items = model.SecuritiesData.Items.Where(v => v.IsValid);
                var sec52Items = model.OtherSecuritiesData.Items.Where(v => v.IsValid);

                // Entries split by transaction type: with 2 contract entries and 1 other,
                // contractCount is 2 and debtCount is 1.
                int contractCount = expSecurityItems.Count(s => s.TypeTransactionIndex == (int)IOEItemData.TypeTransactions.Contract);
                int debtCount = expSecurityItems.Where(s => s.TypeTransactionIndex != (int)IOEItemData.TypeTransactions.Contract).Count();

                // With both kinds present and both sections empty, this combined message is added
                // and the two checks below also fire, giving three messages.
                if(contractCount > 0 && debtCount > 0 && sec51Items.Count() == 0 && sec52Items.Count() == 0)
                    message.Add("Вы указали данные о расходах на ценные бумаги при заполнении раздела 2. Сведения о расходах, но не указали данные о ценных бумагах в разделе 5.1  Акции и иное участие в коммерческих организациях и фондах и в разделе 5.2 Иные ценные бумаги");

                if (contractCount > 0 && sec51Items.Count() == 0)
                    message.Add("Вы указали данные о расходах на ценные бумаги вида акция при заполнении раздела 2. Сведения о расходах, но не указали данные о ценных бумагах в разделе 5.1  Акции и иное участие в коммерческих организациях и фондах");

                if (debtCount > 0 && sec52Items.Count() == 0)
                    message.Add("Вы указали данные о расходах на ценные бумаги при заполнении раздела 2. Сведения о расходах, но не указали данные о ценных бумагах того же вида в разделе 5.2 Иные ценные бумаги");

                // Called even when the list is empty.
                model.AddValidateMessages(ErrorType.Logic, message);

                return message.Count > 0;
            }

            return false;
        }

        public static Part2_SecuritiesRule Instance = new Part2_SecuritiesRule();
    }
}
