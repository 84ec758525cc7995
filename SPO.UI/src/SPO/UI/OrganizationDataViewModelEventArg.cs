/*
 * Event arguments carrying one settable organization form index.
 */
using System;
using SPO.DataClass;

namespace SPO.UI {
    public class OrganizationDataViewModelEventArg : EventArgs {
        public int OrganizationFormIndex {
            get;
            set;
        }
    }
}
