/*
 * Base for the rule sets. A subclass fills Rules in InitRules, which runs only through Init, so
 * Check before Init returns four empty lists. Check remembers the model, runs every rule in list
 * order and sorts each rule's messages into a block chosen by the rule's runtime type.
 */
using System.Collections.Generic;

namespace SPO.Logic
{
    public abstract class LogicalControlChecker
    {       
        protected List<LogicalRule> Rules { get; private set; }

        protected abstract void InitRules();

        protected DataClass.Model Model { get; private set; }

        public LogicalControlChecker()
        {
            Rules = new List<LogicalRule>();
        }

        public IDictionary<RuleBlock,List<string>> Check(DataClass.Model model)
        {
            Model = model;
            var res =  new Dictionary<RuleBlock,List<string>>();
            // All four blocks are created up front, so callers can index any block even when no
            // rule fires.
            res.Add(RuleBlock.None, new List<string>());
            res.Add(RuleBlock.DifferencesSections, new List<string>());
            res.Add(RuleBlock.DifferencesDateReports, new List<string>());
            res.Add(RuleBlock.UnfilledFields, new List<string>());
            foreach (var r in Rules)
            {
                List<string> message;
                // Messages are taken only when Evaluate returns true; rules in the same block
                // append in Rules order.
                if (r.Evaluate(model, out message))
                {
                    res[GetRuleBlock(r)].AddRange(message);
                }
            }
            return res;
        }

        /// <summary>
        /// Maps by runtime type with is, so a subclass also matches its base entry;
        /// AddressMemberRule already matches AddressRule. Any type not listed goes to None.
        /// </summary>
        private RuleBlock GetRuleBlock(LogicalRule rule)
        {
            if (rule is AddressRule ||
                rule is AddressMemberRule ||
                rule is RegistrationRule ||
                rule is RegistrationMemberRule ||
                rule is WorkingPlaceRule ||
                rule is WorkingPlaceMemberRule ||
                rule is IncomesRule ||
                rule is ExpencesRule ||
                rule is VehiclesRule ||
                rule is SecuritiesRule)
            {
                return RuleBlock.DifferencesSections;
            }
            else if(rule is DatesRule ||
                rule is MemberDatesRule ||
                rule is ChildBirthDateRule ||
                rule is PassportInfoRule ||
                rule is OnSelfPassportInfoRule ||
                rule is MemberPassportInfoRule||
                rule is BirthDateRule||
                rule is OnSelfBirthDateRule ||
                rule is MemberBirthDateRule ||
                rule is ChildPassportInfoRule)
            {
                return RuleBlock.DifferencesDateReports;
            }
            else if (rule is EmptyFieldsRule)
            {
                return RuleBlock.UnfilledFields;
            }
            return RuleBlock.None;
        }
        public void Init()
        {
            InitRules();
        }
    }
}
