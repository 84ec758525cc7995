/*
 * Runs the same registration and property checks as RegistrationRule, but on the family member's
 * data. Every address and flag getter is overridden to read from FamilyMemberData instead of
 * SelfTitleData, while the implicit constructor keeps the base rule name.
 */
using SPO.DataClass;
using SPO.GroupControls;


namespace SPO.Logic
{
    public class RegistrationMemberRule : RegistrationRule
    {
        protected override AddressSystemData GetAddressPermanentReg(Model model)
        {
            return model.FamilyMemberData.AddressInfo;
        }

        protected override AddressSystemData GetAddressTemporaryReg(Model model)
        {
            return model.FamilyMemberData.TemporaryAddress;
        }

        protected override AddressSystemData GetAddressActualPersince(Model model)
        {
            return model.FamilyMemberData.ActualAddress;
        }

        protected override bool GetIsPermanentAddress(Model model)
        {
            return model.FamilyMemberData.IsPermanentAddress;
        }

        protected override bool GetIsTemporaryAddress(Model model)
        {
            return model.FamilyMemberData.IsTemporaryAddress;
        }

        /// <summary>
        /// This getter is public, unlike the others, because the base declares it public virtual.
        /// </summary>
        public override int GetMatchesActualAddress(Model model)
        {
            return model.FamilyMemberData.MatchActualAddressType;
        }
    }
}
