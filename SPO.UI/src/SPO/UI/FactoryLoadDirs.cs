/*
 * Defines the directory loaders that Dirs.Load calls once each to fill its fields, leaving all but
 * one of them to a concrete subclass such as the XML implementation. Each abstract method returns
 * a whole directory as an enumerable of Item2Prop, or of Item3PropString for the name and
 * patronymic lists. LoadYears is the only method with a body, and it builds its list from the
 * clock instead of a source.
 */
using System.Collections.Generic;

namespace SPO.UI
{
    /// <summary>
    /// A subclass must implement every abstract loader and may override LoadYears. Dirs stores
    /// whatever each loader returns, so returning null makes the matching property throw when it is
    /// read.
    /// </summary>
    public abstract class FactoryLoadDirs
    {

        public abstract IEnumerable<Item2Prop> LoadTypeTransaction();

        public abstract IEnumerable<Item2Prop> LoadTypeVehicle();

        public abstract IEnumerable<Item2Prop> LoadViewIncome();

        public abstract IEnumerable<Item2Prop> LoadViewIncome2();

        public abstract IEnumerable<Item2Prop> LoadViewIncome3();

        public abstract IEnumerable<Item2Prop> LoadTypeSecurities();

        public abstract IEnumerable<Item2Prop> LoadTypeOfPositions();

        /// <summary>
        /// The six FIO loaders are the only ones that return Item3PropString.
        /// </summary>
        public abstract IEnumerable<Item3PropString> LoadFIO_names();

        public abstract IEnumerable<Item3PropString> LoadFIO_patronymic();

        public abstract IEnumerable<Item3PropString> LoadFIO_names2();

        public abstract IEnumerable<Item3PropString> LoadFIO_patronymic2();

        public abstract IEnumerable<Item3PropString> LoadFIO_names3();

        public abstract IEnumerable<Item3PropString> LoadFIO_patronymic3();

        public abstract IEnumerable<Item2Prop> LoadCalculationBy();

        public abstract IEnumerable<Item2Prop> LoadReasonForThe();

        public abstract IEnumerable<Item2Prop> LoadCreditorDebtor();

        public abstract IEnumerable<Item2Prop> LoadContentsOf();

        public abstract IEnumerable<Item2Prop> LoadBasisUse();

        public abstract IEnumerable<Item2Prop> LoadTypeUsage();

        public abstract IEnumerable<Item2Prop> LoadOwner_ship();

        public abstract IEnumerable<Item2Prop> LoadOrg_Legal_Form();

        public abstract IEnumerable<Item2Prop> LoadCarBrands();

        public abstract IEnumerable<Item2Prop> LoadGarages31();

        public abstract IEnumerable<Item2Prop> LoadApartments31();

        public abstract IEnumerable<Item2Prop> LoadHomesSpr31();

        public abstract IEnumerable<Item2Prop> LoadPlots31();

        public abstract IEnumerable<Item2Prop> LoadTypeOfProperty();

        public abstract IEnumerable<Item2Prop> LoadTOD3();

        public abstract IEnumerable<Item2Prop> LoadSecurities();

        public abstract IEnumerable<Item2Prop> LoadSecurities2();

        public abstract IEnumerable<Item2Prop> LoadSecurities3();

        public abstract IEnumerable<Item2Prop> LoadTOV2();

        public abstract IEnumerable<Item2Prop> LoadORE();

        public abstract IEnumerable<Item2Prop> LoadORE2();

        public abstract IEnumerable<Item2Prop> LoadORE3();

        public abstract IEnumerable<Item2Prop> LoadPlots2();

        public abstract IEnumerable<Item2Prop> LoadPart2Other();

        public abstract IEnumerable<Item2Prop> LoadTOD2();

        public abstract IEnumerable<Item2Prop> LoadTOD4();

        public abstract IEnumerable<Item2Prop> LoadBaseOfAcquisition();

        public abstract IEnumerable<Item2Prop> LoadTOD5();

        public abstract IEnumerable<Item2Prop> LoadSOFWWYPTP();

        public abstract IEnumerable<Item2Prop> LoadBanks();

        public abstract IEnumerable<Item2Prop> LoadCurrencies();

        public abstract IEnumerable<Item2Prop> LoadTypeAccount();

        public abstract IEnumerable<Item2Prop> LoadWhoseData();

        public abstract IEnumerable<Item2Prop> LoadWhoseData1();

        public abstract IEnumerable<Item2Prop> LoadUnallocatedMetalAccounts();

        public abstract IEnumerable<Item2Prop> LoadTypeIncome();

        /// <summary>
        /// Builds one item per year from 1900 through the current year of the local clock, then
        /// reverses the list so the newest year comes first. For example, 1900 gets id 0 and 1901
        /// gets id 1, so each id is the year minus 1900, and the list holds the current year minus
        /// 1899 items.
        /// </summary>
        public virtual IEnumerable<Item2Prop> LoadYears()
        {
            List<Item2Prop> year = new List<Item2Prop>();

            // i is the id and k is the year. Both step by one together, which keeps the id equal
            // to k minus 1900.
            int i = 0;
            int k = 1900;
            while (k <= System.DateTime.Now.Year)
            {
                year.Add(new Item2Prop(i++, k.ToString()));
                k++;
            }

            // Reverse reorders the items but keeps each id attached to its year, so afterwards the
            // ids run from the highest down to 0.
            year.Reverse();
            return year;
        }

        public abstract IEnumerable<Item2Prop> LoadViewIncome5();

        public abstract IEnumerable<Item2Prop> LoadViewIncome6();

        public abstract IEnumerable<Item2Prop> LoadViewIncome7();
    }
}
