/*
 * Rule set for the declarant's own data, with eleven rules; FamilyMemberChecker and ChildChecker
 * derive from it and replace the list. Clear prevents duplicates if Init runs again.
 */
namespace SPO.Logic
{
    public class SelfChecker: LogicalControlChecker
    {
        protected override void InitRules()
        {
            Rules.Clear();
            Rules.AddRange(new LogicalRule[]{ new EmptyFieldsRule(),
             new WorkingPlaceRule(),
             new AddressRule(),
             new RegistrationRule(),
             new IncomesRule(), new ExpencesRule(), 
             new VehiclesRule(), new SecuritiesRule(), 
             new BirthDateRule(),
             new DatesRule(),
             new PassportInfoRule() });
        }
    }
}
