/*
 * Bundle of application-wide state: the current page, the Sprs dataset, the loaded version and the
 * country list. The FIAS collection always reads the shared singleton and cannot be replaced.
 */
using SPO.DataClass;
using SPO.DataSets;
using SPO.Main;


namespace SPO.Main
{
    public class GlobalData
    {
        public IParentPage Page
        {
            get;
            set;
        }
        public Sprs DataSetSprs
        {
            get;
            set;
        }
        public FIASCollection FIASList
        {
            get
            {
                return FIASCollection.Instance;
            }
        }
        public IParentPage ParentPage
        {
            get
            {
                if (Page != null)
                    return Page;
                return null;
            }
        }
        public VersionNumber LoadVersion
        {
            get;
            set;
        }
        public ICountriesCollection Countries
        {
            get;
            set;
        }
    }
}
