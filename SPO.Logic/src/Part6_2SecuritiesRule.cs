/*
 * Post-validation rule that flags ObligationsFinance items whose IsAOTOless500000 is set and
 * returns true when it adds a message.
 */
using System.Linq;
using System.Collections.Generic;

using SPO.DataClass;
using SPO.Core;

namespace SPO.Logic
{
    public class Part6_2SecuritiesRule : IModelValidateRule
    {
        private Part6_2SecuritiesRule() { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            List<string> message = new List<string>();

            Model model = Item.Model;


            var items = model.ObligationsFinance.Items.
                Where(o => o.IsAOTOless500000);

            if (items.Any())
            {
                // Only one message is added, however many items match.
                message.Add("\"" + PartNames.Part6_2SheetName + "\": Сумма должна быть больше или равна 500 000 руб.");
            }

            // Logged as PostValidator rather than Logic.
            model.AddValidateMessages(ErrorType.PostValidator, message);
            return message.Count > 0;
        }

        public static Part6_2SecuritiesRule Instance = new Part6_2SecuritiesRule();
    }
}
