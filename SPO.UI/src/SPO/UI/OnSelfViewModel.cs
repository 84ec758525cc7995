/*
 * Sheet for the declarant alone, with no family page: its parts are the self title list followed
 * by the inherited sections. On construction it resets the family member's three address records
 * to defaults, not the self ones.
 */
using System.Collections.Generic;
using SPO.ControlLibraryGreen;

namespace SPO.UI
{
    public class OnSelfViewModel : ViewModelBaseSheetPart
    {
        public OnSelfViewModel(string title)
            : base(title)
        {
            SetDefaultFamilyAddress();
        }

        private void SetDefaultFamilyAddress()
        {
            DataClass.TitleList_Data.SetDefaultAddress(Globals.ModelInstance.FamilyMemberData.AddressInfo);
            DataClass.TitleList_Data.SetDefaultAddress(Globals.ModelInstance.FamilyMemberData.TemporaryAddress);
            DataClass.TitleList_Data.SetDefaultAddress(Globals.ModelInstance.FamilyMemberData.ActualAddress);
        }

        public override List<ViewModelBase> GetListAllPart()
        {
            // No family title list entry here, unlike the child and spouse sheets.
            return new List<ViewModelBase>
            {
                TitleListViewModelOnSelf,
                Part1_IncomeInfoViewModel,
                Part2_ExpensesInfoViewModel,
                Part3_1_RealEstateInfoViewModel,
                Part3_2_VehiclesInfoViewModel,
                Part4_IBAOCInfoViewModel,
                Part5_1_SecuritiesInfoViewModel,
                Part5_2_SecuritiesInfoViewModel,
                Part6_1_IATPOInfoViewModel,
                Part6_2_IATPOInfoViewModel
            };
        }
    }
}
