/*
 * Rule set for checking a child's data, replacing SelfChecker's rules with the member address,
 * registration and work rules and the child birth-date and passport rules. Clear stops a repeated
 * Init from duplicating rules.
 */
namespace SPO.Logic
{
    class ChildChecker: SelfChecker
    {
        protected override void InitRules()
        {
            Rules.Clear();
            Rules.AddRange(new LogicalRule[]{ new EmptyFieldsRule(),
             new WorkingPlaceMemberRule(),
             new AddressMemberRule(),
             new RegistrationMemberRule(),
             new IncomesRule(), new ExpencesRule(), 
             new VehiclesRule(), new SecuritiesRule(), 
             new MemberDatesRule(), 
             new OnSelfBirthDateRule(),
             new ChildBirthDateRule(),
             new OnSelfPassportInfoRule(),
             new ChildPassportInfoRule() });
        }
    }
}
