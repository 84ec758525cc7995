/*
 * Applies WorkingPlaceRule to the family member's workplace instead of the declarant's.
 */
using SPO.DataClass;

namespace SPO.Logic
{
    public class WorkingPlaceMemberRule : WorkingPlaceRule
    {

        protected override WorkPlaceData GetWork(Model model)
        {
            return model.FamilyMemberData.PlaceWork;
        }
    }
}
