/*
 * Chooses a checker from the ControlType once, in the constructor, and forwards every Check call
 * to it. OnSelf maps to SelfChecker, OnFamilyMember to FamilyMemberChecker and OnChild to
 * ChildChecker, and Init fills the chosen checker's rules before first use.
 */
using System;
using System.Collections.Generic;

namespace SPO.Logic
{
    public class LogicalControl
    {
        private ControlType m_Type;
        private LogicalControlChecker m_Checker;

        public LogicalControl(ControlType type)
        {
            m_Type = type;
            m_Checker = GetChecker();
        }        

        public IDictionary<RuleBlock, List<string>> Check(DataClass.Model model)
        {
            return m_Checker.Check(model);
        }

        private LogicalControlChecker GetChecker()
        {
            LogicalControlChecker res = null;
            switch (m_Type)
            {
                case ControlType.OnSelf:
                    res = new SelfChecker();
                    break;
                case ControlType.OnFamilyMember:
                    res = new FamilyMemberChecker();
                    break;
                case ControlType.OnChild:
                    res = new ChildChecker();
                    break;
            }
            if (res != null)
            {
                res.Init();
            }
            else
            {
                // Reached for any ControlType outside the three handled, so construction fails
                // instead of leaving a null checker.
                throw new InvalidOperationException();
            }
            return res;
        }
    }
}
