/*
 * Rule set for checking a spouse or other family member. It uses the member address, registration
 * and work rules and the member birth-date and passport rules. Clear prevents duplicates if Init
 * runs again.
 */
namespace SPO.Logic
{
    class FamilyMemberChecker: SelfChecker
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
             new OnSelfBirthDateRule(),
             new MemberBirthDateRule(),
             new MemberDatesRule(), 
             new OnSelfPassportInfoRule(),
             new MemberPassportInfoRule() });
        }
    }
}
