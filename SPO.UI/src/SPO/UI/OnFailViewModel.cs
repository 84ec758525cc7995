/*
 * Sheet for the failure case: a single FailTitleListViewModel is its content, its only part and
 * the only child folded into the modified flag. The constructor first resets the self person's
 * three address records to defaults.
 */
using System.Collections.Generic;

namespace SPO.UI
{
    class OnFailViewModel : ViewModelBaseSheet
    {
        private FailTitleListViewModel failTitleListViewModel;

        public OnFailViewModel(string title)
            : base(title)
        {
            // Runs before the title list is constructed, so the list is built after the addresses
            // are reset.
            SetDefaultSelfAddress();

            failTitleListViewModel = new FailTitleListViewModel(title);
            Content = failTitleListViewModel;
            Globals.MainViewModel.Title = title;
        }

        private void SetDefaultSelfAddress()
        {
            DataClass.TitleList_Data.SetDefaultAddress(Globals.ModelInstance.SelfTitleData.AddressInfo);
            DataClass.TitleList_Data.SetDefaultAddress(Globals.ModelInstance.SelfTitleData.TemporaryAddress);
            DataClass.TitleList_Data.SetDefaultAddress(Globals.ModelInstance.SelfTitleData.ActualAddress);
        }

        public override List<ViewModelBase> GetListAllPart()
        {
            return new List<ViewModelBase> { failTitleListViewModel };
        }
        public override bool IsModifed
        {
            get
            {
                return base.IsModifed || (failTitleListViewModel != null && failTitleListViewModel.IsModifed);
            }
            set
            {
                base.IsModifed = value;

                if (failTitleListViewModel != null)
                {
                    failTitleListViewModel.IsModifed = value;
                }
            }
        }
    }
}
