/*
 * Cross-checks securities declared as expenses against the securities holdings sections. Expense
 * entries from ExpencesData.Securities are compared with share items in SecuritiesData and with
 * other securities in OtherSecuritiesData. Only entries whose Validate() returns true are used.
 * Each mismatch adds one message, and Evaluate returns true when any was added. The Model must
 * supply non-null ExpencesData, SecuritiesData and OtherSecuritiesData along with their lists.
 */
namespace SPO.Logic
{
    using SPO.DataClass;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SecuritiesRule : LogicalRule
    {
        public SecuritiesRule() : base("Securities")
        {
        }

        public override bool Evaluate(Model m, out List<string> message)
        {
            List<string> source = new List<string>();
            // These LINQ queries are deferred, so every Count call below re-runs Validate over the
            // source list.
            IEnumerable<IOEItemData> securities = from v in m.ExpencesData.Securities
                where v.Validate()
                select v;
            IEnumerable<IS51ItemData> items = from v in m.SecuritiesData.Items
                where v.Validate()
                select v;
            IEnumerable<IS52ItemData> otherSecurities = from v in m.OtherSecuritiesData.Items
                where v.Validate()
                select v;
            // Reports any valid expense when neither holdings section has a valid item.
            if ((securities.Count<IOEItemData>() > 0) && ((items.Count<IS51ItemData>() == 0) && (otherSecurities.Count<IS52ItemData>() == 0)))
            {
                source.Add("Вы указали данные о расходах на ценные бумаги при заполнении раздела 2. Сведения о расходах, но не указали данные о ценных бумагах в разделе 5.1  Акции и иное участие в коммерческих организациях и фондах и в разделе 5.2 Иные ценные бумаги");
            }
            // Reports share-type expenses when section 5.1 is empty but 5.2 has items. When both
            // sections are empty, only the previous message applies, because this check requires
            // otherSecurities to be non-empty.
            if (((securities.Count<IOEItemData>(s => s.TypeTransactionIndex == IOEItemData.TypeTransactions.Action.GetHashCode()) > 0) && (items.Count<IS51ItemData>() == 0)) && (otherSecurities.Count<IS52ItemData>() > 0))
            {
                source.Add("Вы указали данные о расходах на ценные бумаги вида акция при заполнении раздела 2. Сведения о расходах, но не указали данные о ценных бумагах в разделе 5.1  Акции и иное участие в коммерческих организациях и фондах");
            }
            // Projects the non-share expenses to their SecuritiesInfo so they can be matched
            // against 5.2 items.
            IEnumerable<InformationSecurities2Data> nonActSecurities = from s in securities
                where s.TypeTransactionIndex != IOEItemData.TypeTransactions.Action.GetHashCode()
                select s.SecuritiesInfo;
            // Runs only when 5.1 is empty and 5.2 has items, the same precondition as the
            // share-type check above.
            if (((nonActSecurities.Count<InformationSecurities2Data>() > 0) && (items.Count<IS51ItemData>() == 0)) && (otherSecurities.Count<IS52ItemData>() > 0))
            {
                using (IEnumerator<InformationSecurities2Data> enumerator = nonActSecurities.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        InformationSecurities2Data nonAct = enumerator.Current;
                        // An expense counts as covered if any 5.2 item matches it under
                        // Comparers.CompareSecurities. The first uncovered expense adds the
                        // message and the loop stops, so this check yields at most one message.
                        if (otherSecurities.Count<IS52ItemData>(o => Comparers.CompareSecurities(nonAct, o)) == 0)
                        {
                            source.Add("Вы указали данные о расходах на ценные бумаги при заполнении раздела 2. Сведения о расходах, но не указали данные о ценных бумагах того же вида в разделе 5.2 Иные ценные бумаги");
                            break;
                        }
                    }
                }
            }
            message = source.Distinct<string>().ToList<string>();
            return (message.Count > 0);
        }
    }
}
