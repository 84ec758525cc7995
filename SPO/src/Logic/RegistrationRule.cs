/*
 * Checks that the registration and actual-residence addresses on the title page agree with the
 * residential property listed as owned and as used. The protected getters choose whose addresses
 * and flags are read, so a subclass can point the same checks at other data. Evaluate builds two
 * lazy address lists and works out whether any listed property matches a declared address. It then
 * runs independent blocks that may each add a message; several blocks add identical texts and rely
 * on the final Distinct to merge them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SPO.DataClass;
using SPO.GroupControls;

namespace SPO.Logic
{
    public class RegistrationRule : LogicalRule
    {
        public RegistrationRule() : base("Registration")
        {

        }


        /// <summary>
        /// Each getter feeds Evaluate one piece of title-page data, so overriding them changes the
        /// source without touching the checks.
        /// </summary>
        protected virtual AddressSystemData GetAddressPermanentReg(Model model)
        {
            return model.SelfTitleData.AddressInfo;
        }

        protected virtual AddressSystemData GetAddressTemporaryReg(Model model)
        {
            return model.SelfTitleData.TemporaryAddress;
        }

        protected virtual AddressSystemData GetAddressActualPersince(Model model)
        {
            return model.SelfTitleData.ActualAddress;
        }

        protected virtual bool GetIsPermanentAddress(Model model)
        {
            return model.SelfTitleData.IsPermanentAddress;
        }

        protected virtual bool GetIsTemporaryAddress(Model model)
        {
            return model.SelfTitleData.IsTemporaryAddress;
        }

        /// <summary>
        /// Returns the stored match type as an int, which Evaluate compares against
        /// MatchesAddressActualResidence members through GetHashCode().
        /// </summary>
        public virtual int GetMatchesActualAddress(Model model)
        {
            return model.SelfTitleData.MatchActualAddressType;
        }

        /// <summary>
        /// Each address is dereferenced only after its flag is checked (permanentIsSet,
        /// temporaryIsSet, or a NotMatchesReg match type for the actual address). It therefore must
        /// be non-null whenever that flag holds.
        /// </summary>
        public override bool Evaluate(Model m, out List<string> message)
        {
            var ms = new List<string>();
            var addressPermanent = GetAddressPermanentReg(m);  //Adres reg TItle
            var addressTemporary = GetAddressTemporaryReg(m);  //Adres reg Title
            var addressActual = GetAddressActualPersince(m);   //Adres fact Title
            var permanentIsSet = GetIsPermanentAddress(m);
            var temporaryIsSet = GetIsTemporaryAddress(m);
            var matchesActual = GetMatchesActualAddress(m);

            // Owned apartments and cottages with a valid address. Both this and rue are deferred
            // queries, so every Count() and Concat below enumerates them again and reruns
            // Validate().
            IEnumerable<AddressSystemData> rs = m.RealEstate.Apartments.Concat(m.RealEstate.Cottages)
                .Select(i => i.Address)
                .Where(a => a.Validate());

            // Used-property items are kept only when their TypeIndex is the cottage or apartment
            // code; other property types take no part in these checks.
            IEnumerable<AddressSystemData> rue = m.ObligationsRealEstatesData.Items
                .Where(i => i.TypeIndex == REIItemCls.Cottage.GetHashCode() ||
                                    i.TypeIndex == REIItemCls.Apartment.GetHashCode())
                .Select(i => i.Address)
                .Where(a => a.Validate());

            //Adres Reg == Not Null AND SameRE.Count !=0
            bool? rsEqualstoAddresPermanent = null;
            // Stays null when the permanent address is not declared or is invalid, so an absent
            // address is told apart from one that matches no property.
            if (permanentIsSet && addressPermanent.Validate())
            {
                rsEqualstoAddresPermanent = rs.Concat(rue)
                    .Count(a => Comparers.CompareRegistrationAddresses(a, addressPermanent)) > 0;
            }

            //Adres Reg == Not Null AND SameRE.Count !=0
            bool? rsEqualstoAddressTemporary = null;
            if (temporaryIsSet && addressTemporary.Validate())
            {
                rsEqualstoAddressTemporary = rs.Concat(rue)
                    .Count(a => Comparers.CompareRegistrationAddresses(a, addressTemporary)) > 0;
            }
          

            //NotMatches and ActualRegAddres == Not Null AND SameRE.Count !=0
            bool? rsEqualstoActualAddress = null;
            // The actual address is compared only when the match type is NotMatchesReg; for any
            // other match type this stays null.
            if (matchesActual == MatchesAddressActualResidence.NotMatchesReg.GetHashCode() && addressActual.Validate())
            {
                // The samereg value computed next is true only if at least one of these three
                // comparisons ran and found a matching property; a null counts as no match.
                rsEqualstoActualAddress = rs.Concat(rue)
                                        .Count(a => Comparers.CompareRegistrationAddresses(a, addressActual)) > 0;
            }

            //SameRegRE not 0
            bool samereg = (rsEqualstoAddresPermanent.HasValue && rsEqualstoAddresPermanent.Value)
                        || (rsEqualstoAddressTemporary.HasValue && rsEqualstoAddressTemporary.Value)
                        || (rsEqualstoActualAddress.HasValue && rsEqualstoActualAddress.Value);


            //vnesti dannye v 3.1 il v 6.1

            if ((permanentIsSet && addressPermanent.Validate() && matchesActual == MatchesAddressActualResidence.MatchesPermanentReg.GetHashCode())
             || (temporaryIsSet && addressTemporary.Validate() && matchesActual == MatchesAddressActualResidence.MatchesTemporaryReg.GetHashCode())
                )
            {
                // Reached when the actual residence is declared to match a valid registration
                // address; the message is added when neither list has any valid item.
                if (rs.Count() == 0 && rue.Count() == 0)
                {
                    ms.Add("Вы указали адрес места регистрации при заполнении титульного листа, но не указали данные о соответствующем имуществе в разделе 3.1 Недвижимое имущество или разделе 6.1. Объекты недвижимого имущества, находящегося в пользовании");
                }
            }


            //vnesti v 3.1 il 6.1 s takim adresom

            if ((permanentIsSet && addressPermanent.Validate() && matchesActual == MatchesAddressActualResidence.MatchesPermanentReg.GetHashCode() && !samereg) ||
                (temporaryIsSet && addressTemporary.Validate() && matchesActual == MatchesAddressActualResidence.MatchesTemporaryReg.GetHashCode() && !samereg)
                )
            {
                // Same text as the no-property check, added when no property matches a declared
                // address. Example: a valid permanent address, match type MatchesPermanentReg and
                // one owned apartment elsewhere give rs one item, a false permanent comparison and
                // two nulls, so samereg is false. The check above is skipped because rs is not
                // empty, and this one adds the message. When both lists are empty both checks add
                // it and Distinct keeps one.
                ms.Add("Вы указали адрес места регистрации при заполнении титульного листа, но не указали данные о соответствующем имуществе в разделе 3.1 Недвижимое имущество или разделе 6.1. Объекты недвижимого имущества, находящегося в пользовании");
            }


            // Because && binds tighter than ||, this reads as a valid permanent or a valid
            // temporary registration address.
            if (permanentIsSet && addressPermanent.Validate() || temporaryIsSet && addressTemporary.Validate())
            {
                if (matchesActual == MatchesAddressActualResidence.NotMatchesReg.GetHashCode()
                    && addressActual.Validate())
                {

                    // This case has a valid registration, a separate valid actual address and no
                    // listed property at all.
                    if (rs.Count() == 0 && rue.Count() == 0)
                    {
                        ms.Add("Вы указали адрес места регистрации при заполнении титульного листа и адрес фактического проживания, но не указали данные о соответствующем имуществе в разделе 3.1 Недвижимое имущество или разделе 6.1. Объекты недвижимого имущества, находящегося в пользовании.");
                    }
                }
            }

            // Adds the same text as the block above when properties exist but samereg is false;
            // the inner !samereg is already implied by this outer test.
            if (permanentIsSet && addressPermanent.Validate() && !samereg || temporaryIsSet && addressTemporary.Validate() && !samereg)
            {
                if (matchesActual == MatchesAddressActualResidence.NotMatchesReg.GetHashCode()
                    && addressActual.Validate()
                    && !samereg)
                    ms.Add("Вы указали адрес места регистрации при заполнении титульного листа и адрес фактического проживания, но не указали данные о соответствующем имуществе в разделе 3.1 Недвижимое имущество или разделе 6.1. Объекты недвижимого имущества, находящегося в пользовании.");
            }


            // The actual address is given and differs, while a registration flag is set but its
            // address fails validation. This block and the next add the same text, first for no
            // property and then for properties none of which match.
            if (matchesActual == MatchesAddressActualResidence.NotMatchesReg.GetHashCode() && addressActual.Validate())
            {
                if (permanentIsSet && !addressPermanent.Validate() || temporaryIsSet && !addressTemporary.Validate())
                {
                    if (rs.Count() == 0 && rue.Count() == 0)
                        ms.Add("Вы указали адрес фактического проживания при заполнении титульного листа, но не указали данные о соответствующем имуществе в разделе 3.1 Недвижимое имущество или разделе 6.1. Объекты недвижимого имущества, находящегося в пользовании.");
                }
            }
            if (matchesActual == MatchesAddressActualResidence.NotMatchesReg.GetHashCode() && addressActual.Validate())
            {
                if (permanentIsSet && !addressPermanent.Validate() || temporaryIsSet && !addressTemporary.Validate())
                {
                    if (!samereg)
                    {
                        ms.Add("Вы указали адрес фактического проживания при заполнении титульного листа, но не указали данные о соответствующем имуществе в разделе 3.1 Недвижимое имущество или разделе 6.1. Объекты недвижимого имущества, находящегося в пользовании.");
                    }
                }
            }


            //указли данные о недвижимости но не указли место регистрации

            if ((permanentIsSet && !addressPermanent.Validate() && matchesActual == MatchesAddressActualResidence.MatchesPermanentReg.GetHashCode())
                || (temporaryIsSet && !addressTemporary.Validate() && matchesActual == MatchesAddressActualResidence.MatchesTemporaryReg.GetHashCode()))
            {
                // Needs items in both lists. The blocks that follow cover the cases where only one
                // list holds items, each with its own text.
                if (rs.Count() > 0 && rue.Count() > 0)
                    ms.Add("Вы указали данные в разделе 3.1 Недвижимое имущество и разделе 6.1. Объекты недвижимого имущества, находящегося в пользовании, но не указали адрес места регистрации при заполнении титульного листа.");
            }

            //указли данные о недвижимости но не указли ни место регистрации ни место проживания

            if ((permanentIsSet && !addressPermanent.Validate() && matchesActual == MatchesAddressActualResidence.None.GetHashCode())
                || (temporaryIsSet && !addressTemporary.Validate() && matchesActual == MatchesAddressActualResidence.None.GetHashCode())
                || (matchesActual == MatchesAddressActualResidence.NotMatchesReg.GetHashCode() && !addressActual.Validate()))
            {
                // Fires when a flagged registration address is invalid with match type None, or
                // when the actual address is declared different but is invalid, again only when
                // both lists have items.
                if (rs.Count() > 0 && rue.Count() > 0)
                    ms.Add("Вы указали данные в разделе 3.1 Недвижимое имущество и разделе 6.1. Объекты недвижимого имущества, находящегося в пользовании, но не указали адрес места регистрации или адрес фактического проживания при заполнении титульного листа.");
            }

            //указли только 3.1  и адрес рег а не адрес проживания равен адресу рег
            if ((permanentIsSet && !addressPermanent.Validate() && matchesActual == MatchesAddressActualResidence.MatchesPermanentReg.GetHashCode())
                || (temporaryIsSet && !addressTemporary.Validate() && matchesActual == MatchesAddressActualResidence.MatchesTemporaryReg.GetHashCode()))
            {
                // The trigger is the same as in the both-lists check; this block and the next
                // split the single-list cases, so for one input at most one of the three texts
                // appears.
                if (rs.Count() > 0 && rue.Count() == 0)
                    ms.Add("Вы указали данные в разделе 3.1 Недвижимое имущество, но не указали адрес места регистрации при заполнении титульного листа.");
            }

            //указли только 6.1  и адрес рег а не адрес проживания равен адресу рег
            if ((permanentIsSet && !addressPermanent.Validate() && matchesActual == MatchesAddressActualResidence.MatchesPermanentReg.GetHashCode())
                || (temporaryIsSet && !addressTemporary.Validate() && matchesActual == MatchesAddressActualResidence.MatchesTemporaryReg.GetHashCode()))
            {
                if (rue.Count() > 0 && rs.Count() == 0)
                    ms.Add("Вы указали данные в разделе 6.1. Объекты недвижимого имущества, находящегося в пользовании, но не указали адрес места регистрации при заполнении титульного листа.");
            }

            //указли только 3.1 и адрес регистрации и проживания не пусты а адрес проживания != адрес регистрации
            if (matchesActual == MatchesAddressActualResidence.NotMatchesReg.GetHashCode() && !addressActual.Validate())
            {
                if ((permanentIsSet && addressPermanent.Validate()) || (temporaryIsSet && addressTemporary.Validate()))
                {
                    if (rs.Count() > 0 && rue.Count() == 0)
                        ms.Add("Вы указали данные в разделе 3.1 Недвижимое имущество, но не указали адрес фактического проживания при заполнении титульного листа.");
                }
            }

            //указли только 6.1 и адрес регистрации и проживания не пусты а адрес проживания != адрес регистрации
            if (matchesActual == MatchesAddressActualResidence.NotMatchesReg.GetHashCode() && !addressActual.Validate())
            {
                if ((permanentIsSet && addressPermanent.Validate()) || (temporaryIsSet && addressTemporary.Validate()))
                {
                    if (rue.Count() > 0 && rs.Count() == 0)
                        ms.Add("Вы указали данные в разделе 6.1. Объекты недвижимого имущества, находящегося в пользовании, но не указали адрес фактического проживания при заполнении титульного листа.");
                }
            }


            //ukazany objekty nedvizhimosti sotozhashie v raznyx forzah
            if (rs.Count() > 0 && rue.Count() > 0)
            {
                // Flags an address listed as both owned and used, using CompareAddresses rather
                // than the registration comparer; the break makes sure the message is added at
                // most once.
                foreach (AddressSystemData addrB in rs)
                {
                    if (rue.Count(c => Comparers.CompareAddresses(addrB, c)) > 0)
                    {
                        ms.Add("Вы указали объекты недвижимого имущества, находящиеся по одному и тому же адресу в разделе 3.1 Недвижимое имущество и разделе 6.1 Объекты недвижимого имущества, находящегося в пользовании. Имущество, находящееся в собственности, не может быть в пользовании  того же лица.");
                        break;
                    }
                }
            }

            // Distinct merges the identical texts added by the paired blocks above, and true means
            // at least one problem was found.
            message = ms.Distinct().ToList();
            return message.Count > 0;
        }
    }
}
