/*
 * Base for one check. LogicalControlChecker collects the out messages only when Evaluate returns
 * true.
 */
using System.Collections.Generic;

namespace SPO.Logic
{
    public abstract class LogicalRule
    {
        public LogicalRule(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public abstract bool Evaluate(DataClass.Model m, out List<string> message);
    }     
}
