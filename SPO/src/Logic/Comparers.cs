/*
 * Static helpers that decide whether two data records describe the same thing; AddressRule uses
 * the registration-address comparison. Text fields are compared leniently through CompareStrings,
 * addresses field by field, expenses against real estate by mapping kinds, and securities by index
 * and name. Each overload with swapped parameter types just reverses the arguments and calls the
 * other.
 */
using System;

namespace SPO.Logic
{
    static class Comparers
    {
        /// <summary>
        /// Two blank values (null, empty or whitespace) count as equal, while null against real
        /// text does not. Other values match after trimming, ignoring case ordinally, so " Apt 5"
        /// equals "apt 5".
        /// </summary>
        private static bool CompareStrings(string s1, string s2)
        {
            if (String.IsNullOrWhiteSpace(s1) &&
                String.IsNullOrWhiteSpace(s2))
            {
                return true;
            }

            if (s1 == null || s2 == null)
            {
                return false;
            }

            //если строки абсолютно идентичны
            if (s1.Equals(s2))
            {
                return true;
            }

            //если строки эквивалентны
            return s1.Trim().Equals(s2.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Both addresses must be non-null, or field access throws. ReferencedItem is compared with
        /// ==, City with object.Equals (two null cities are equal), and the remaining text fields
        /// with CompareStrings. The &amp;&amp; chain stops at the first difference.
        /// </summary>
        public static bool CompareAddresses(DataClass.AddressSystemData address1, DataClass.AddressSystemData address2)
        {
            bool areEqual = (address1.ReferencedItem == address2.ReferencedItem);

            areEqual = areEqual && CompareStrings(address1.Apartment, address2.Apartment) &&
                CompareStrings(address1.HouseNumber, address2.HouseNumber) &&
                CompareStrings(address1.AreaNumber, address2.AreaNumber) &&
                CompareStrings(address1.BuildingNumber, address2.BuildingNumber) &&
                object.Equals(address1.City, address2.City) &&
                CompareStrings(address1.Country, address2.Country) &&
                CompareStrings(address1.ObjectNumber, address2.ObjectNumber);

            return areEqual;
        }

        /// <summary>
        /// Runs the same field checks as CompareAddresses. AddressRule calls this one for its
        /// registration and residence comparisons.
        /// </summary>
        public static bool CompareRegistrationAddresses(DataClass.AddressSystemData address1, DataClass.AddressSystemData address2)
        {
            bool areEqual = (address1.ReferencedItem == address2.ReferencedItem);

            areEqual = areEqual && CompareStrings(address1.Apartment, address2.Apartment) &&
                CompareStrings(address1.HouseNumber, address2.HouseNumber) &&
                CompareStrings(address1.AreaNumber, address2.AreaNumber) &&
                CompareStrings(address1.BuildingNumber, address2.BuildingNumber) &&
                object.Equals(address1.City, address2.City) &&
                CompareStrings(address1.Country, address2.Country) &&
                CompareStrings(address1.ObjectNumber, address2.ObjectNumber);

            return areEqual;
        }

        /// <summary>
        /// сравнение полей имущества "Расходы" и недвижимостью
        /// </summary>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        public static bool CompareExpenceRealEstate(DataClass.IOEItemData obj1, DataClass.RealEstateItemData obj2)
        {
            // Starting at true means an expense whose Class is neither AreaProperty nor Property
            // is reported as a match without any type or address check.
            bool res = true;

            if (obj1.Class == DataClass.IOEItemCls.AreaProperty)
            {
                // A land-plot expense matches only Earth real estate, and then only if the plot
                // address in AreaDataInfo equals the real-estate address.
                res = res && ((obj1.Class == DataClass.IOEItemCls.AreaProperty) && obj2.Class == DataClass.REIItemCls.Earth);
                res = res && CompareAddresses(obj1.AreaDataInfo.Address, obj2.Address);
            }
            else if (obj1.Class == DataClass.IOEItemCls.Property)
            {
                // TypePropertyIndex is an int compared with enum GetHashCode, which for an
                // int-backed enum is its numeric value.
                if (obj1.TypePropertyIndex == DataClass.IOEItemData.TypeProperties.House.GetHashCode())
                {
                    res = res && obj2.Class == DataClass.REIItemCls.House;
                }
                else if (obj1.TypePropertyIndex == DataClass.IOEItemData.TypeProperties.Apartment.GetHashCode())
                {
                    res = res && obj2.Class == DataClass.REIItemCls.Apartment;
                }
                else if (obj1.TypePropertyIndex == DataClass.IOEItemData.TypeProperties.Garage.GetHashCode())
                {
                    res = res && obj2.Class == DataClass.REIItemCls.Garage;
                }
                else if (obj1.TypePropertyIndex == DataClass.IOEItemData.TypeProperties.Otherproperty.GetHashCode() ||
                    obj1.TypePropertyIndex == DataClass.IOEItemData.TypeProperties.InEmptyField.GetHashCode())
                {
                    // On the expense side, "other property" and the empty-field choice are
                    // interchangeable, and either matches real estate of either of those two
                    // classes.
                    res = res && (obj2.Class == DataClass.REIItemCls.Otherproperty || obj2.Class == DataClass.REIItemCls.InEmptyField);
                }
                else
                {
                    // Any other property index never matches, and the address check below cannot
                    // bring it back.
                    res = false;
                }

                // For every property kind the address still has to match, again read from
                // AreaDataInfo.Address.
                res = res && CompareAddresses(obj1.AreaDataInfo.Address, obj2.Address);
            }

            return res;
        }

        public static bool CompareExpenceRealEstate(DataClass.RealEstateItemData obj1, DataClass.IOEItemData obj2)
        {
            return Comparers.CompareExpenceRealEstate(obj2, obj1);
        }



        /// <summary>
        /// A null on either side gives false. Otherwise both the numeric ViewIndex and the View
        /// text (compared leniently) must agree.
        /// </summary>
        public static bool CompareSecurities(DataClass.InformationSecurities2Data s1, DataClass.IS52ItemData s2)
        {
            bool res = (s1 != null) && (s2 != null);
            res = res && ((s1.ViewIndex == s2.ViewIndex) && CompareStrings(s1.View, s2.View));
            return res;
        }

        public static bool CompareSecurities(DataClass.IS52ItemData s1, DataClass.InformationSecurities2Data s2)
        {
            return CompareSecurities(s2, s1);
        }
    }
}
