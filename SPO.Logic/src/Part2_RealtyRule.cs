/*
 * Cross-checks real estate named in the section 2 expenses against the property lists of section
 * 3.1, and records a warning for each category where they disagree. Evaluate reads the Model
 * reached through the item and keeps only entries whose IsValid is true. It then handles land,
 * houses, apartments, garages and other property in turn. Each category gets up to two checks: a
 * missing-section warning when expenses exist but no property of that kind is listed, and, when
 * both exist, a test that each expense matches at least one property through
 * Comparers.CompareExpenceRealEstate. The collected messages go to Model.AddValidateMessages as
 * warnings, and the return value says whether any were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SPO.DataClass;

namespace SPO.Logic
{
    public class Part2_RealtyRule : IModelValidateRule
    {
        /// <summary>
        /// The private constructor leaves Instance as the only way to get the rule, so all callers
        /// share one object that holds no fields.
        /// </summary>
        private Part2_RealtyRule() { }

        public static Part2_RealtyRule Instance = new Part2_RealtyRule();

        //проверка на наличие? при указании расходов на приобретение
        //недвижимого имущества хотябы 1 должен быть указан в разделе 3.1

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            // Messages are collected in a local list, so separate evaluations never share
            // warnings.
            var Errors = new List<string>();

            var Model = Item.Model;

            // When NoLegalFields is set, no checks run, nothing is added to the model and false is
            // returned.
            if (!Model.ExpencesData.NoLegalFields)
            {
                //validate land
                var expencesLands = Model.ExpencesData.Lands.Where(l => l.IsValid);
                // These are deferred LINQ queries, so every Count() below re-enumerates the source
                // list and re-applies IsValid; an invalid entry counts on neither side.
                var propsLands = Model.RealEstate.Lands.Where(l => l.IsValid);

                if (expencesLands.Count() > 0
                    && propsLands.Count() == 0)
                    Errors.Add(@"Вы указали данные о расходах на земельные участки при заполнении раздела 2. Сведения о расходах, но не указали данные о земельных участках в разделе 3.1. Недвижимое имущество");

                // This condition and the previous one exclude each other, so a category yields
                // either the missing-section warning or at most one mismatch warning, never both.
                if (expencesLands.Count() > 0
                    && propsLands.Count() > 0)
                {
                    foreach (var exp in expencesLands)
                        if (propsLands.Count(p => Comparers.CompareExpenceRealEstate(exp, p)) == 0)
                        {
                            // The break keeps it to one warning per category: with three valid
                            // expense lands where the second matches no listed land, one message
                            // is added and the third is never compared.
                            Errors.Add(@"Вы указали данные о расходах на земельный участок при заполнении раздела 2. Сведения о расходах, но не указали данные об этом земельном участке в разделе 3.1. Недвижимое имущество");
                            break;
                        }
                }

                //validate estates
                var expencesEstates = Model.ExpencesData.OtherEstates.Where(o => o.IsValid);
                var propsAppartments = Model.RealEstate.Apartments.Where(o => o.IsValid);
                var propsCoatges = Model.RealEstate.Cottages.Where(o => o.IsValid);
                var propsOther = Model.RealEstate.Other.Where(o => o.IsValid);
                var propsGarages = Model.RealEstate.Garages.Where(o => o.IsValid);

                // An expense counts as a house when its TypePropertyIndex equals the hash code of
                // the IZhD enum member; expenses of other types are ignored by this pair of
                // checks.
                if (expencesEstates.Count(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.IZhD.GetHashCode()) > 0
                    && propsCoatges.Count() == 0)
                    Errors.Add(@"Вы указали данные о расходах на вид имущества «Жилой дом, дача» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид имущества «Жилой дом, дача» в разделе 3.1 Недвижимое имущество");

                var cottages = expencesEstates.Where(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.IZhD.GetHashCode());
                if (cottages.Count() > 0
                    && propsCoatges.Count() > 0)
                {
                    foreach (var cottage in cottages)
                        if (propsCoatges.Count(c => Comparers.CompareExpenceRealEstate(c, cottage)) == 0)
                        {
                            Errors.Add(@"Вы указали данные о расходах на вид имущества «Жилой дом, дача» при заполнении раздела 2. Сведения о расходах, но не внесли сведения о данном имуществе  в разделе 3.1 Недвижимое имущество");
                            break;
                        }
                }

                if (expencesEstates.Count(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Kvartira.GetHashCode()) > 0
                    && propsAppartments.Count() == 0)
                    Errors.Add(@"Вы указали данные о расходах на вид имущества «Квартира» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид имущества «Квартиры» в разделе 3.1 Недвижимое имущество");

                var apparts = expencesEstates.Where(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Kvartira.GetHashCode());
                if (apparts.Count() > 0
                    && propsAppartments.Count() > 0)
                {
                    foreach (var apartment in apparts)
                        if (propsAppartments.Count(a => Comparers.CompareExpenceRealEstate(apartment, a)) == 0)
                        {
                            Errors.Add(@"Вы указали данные о расходах на вид имущества «Квартира» при заполнении раздела 2. Сведения о расходах, но не внесли сведения о данном имуществе в разделе 3.1 Недвижимое имущество");
                            break;
                        }
                }

                if (expencesEstates.Count(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Garage.GetHashCode()) > 0
                    && propsGarages.Count() == 0)
                    Errors.Add(@"Вы указали данные о расходах на вид имущества «Гараж» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид имущества «Гаражи» в разделе 3.1 Недвижимое имущество");

                var garages = expencesEstates.Where(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Garage.GetHashCode());
                if (garages.Count() > 0
                    && propsGarages.Count() > 0)
                {
                    foreach (var garage in garages)
                        if (propsGarages.Count(a => Comparers.CompareExpenceRealEstate(garage, a)) == 0)
                        {
                            Errors.Add(@"Вы указали данные о расходах на вид имущества «Гараж» при заполнении раздела 2. Сведения о расходах, но не указали сведения о данном имуществе в разделе 3.1 Недвижимое имущество");
                            break;
                        }
                }

                // Expenses typed Other and those typed custom are grouped together, and both are
                // checked against the Other property list.
                if (expencesEstates.Count(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Other.GetHashCode()
                    || oe.TypePropertyIndex == IOEItemData.TypeProperties.custom.GetHashCode()) > 0
                    && propsOther.Count() == 0)
                    Errors.Add(@"Вы указали собственное значение при заполнении данных в поле «Иное недвижимое имущество» в  разделе 2. Сведения о расходах. Возможно, вы не указали данные на вид имущества «Иное недвижимое имущество» в разделе 3.1 Недвижимое имущество");

                var others = expencesEstates.Where(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Other.GetHashCode()
                    || oe.TypePropertyIndex == IOEItemData.TypeProperties.custom.GetHashCode());
                if (others.Count() > 0
                    && propsOther.Count() > 0)
                {
                    foreach (var o in others)
                        if (propsOther.Count(a => Comparers.CompareExpenceRealEstate(o, a)) == 0)
                        {
                            Errors.Add(@"Вы указали собственное значение при заполнении данных в поле «Иное недвижимое имущество» в разделе 2. Сведения о расходах. Возможно, вы не указали сведения о данном имуществе в разделе 3.1 Недвижимое имущество");
                            break;
                        }
                }

                // This call is made even when Errors is empty, in which case an empty list is
                // passed.
                Model.AddValidateMessages(ErrorType.Warning, Errors);
                // True means at least one warning was produced; a model with no mismatches returns
                // false.
                return Errors.Count > 0;
            }

            return false;
        }
    }
}
