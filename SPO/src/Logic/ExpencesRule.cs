using System;
using System.Collections.Generic;
using System.Linq;
using SPO.DataClass;
using SPO.Validation;

namespace SPO.Logic
{
    /// <summary>
    /// Cross-checks the expense section against the real estate section and reports expense entries
    /// whose property is missing. Only entries that pass their own Validate() take part, so
    /// half-filled rows are ignored on both sides.
    /// </summary>
    public class ExpencesRule : Logic.LogicalRule
    {
        public ExpencesRule() : base("Expences") { }

        /// <summary>
        /// Returns true when at least one warning was produced; message is always assigned, and is
        /// empty when everything matches.
        /// </summary>
        public override bool Evaluate(Model m, out List<string> message)
        {
            var messages = new List<string>();

            // These are deferred LINQ queries, so every Count() below re-runs Validate() over the
            // whole collection; materialize them with ToList() if Validate() becomes costly or
            // stateful.
            var expencesLands = m.ExpencesData.Lands.Where(l => l.Validate()); //имеем объект, описывающий расходы на земельный участок
            var estateLands = m.RealEstate.Lands.Where(l => l.Validate()); //имеем объект, описывающий земельный участок

            // The no-land case gets its own general warning, and the per-item loop below then
            // requires land to exist, so both messages are never produced for the same situation.
            if (expencesLands.Count() > 0 && estateLands.Count() == 0) //случай, когда была добавлена инвестиция на землю, но не введена информация о земельном участке.
            {
                messages.Add("Вы указали данные о расходах на земельные участки при заполнении раздела 2. Сведения о расходах, но не указали данные о земельных участках в разделе 3.1. Недвижимое имущество");
            }

            //все значения земельных участков сравниваем со значениями инвестиций, тем самым находя конкретную информацию о том, по какому земельному участку не хватает информации
            if (expencesLands.Count() > 0 && estateLands.Count() > 0)
                foreach (var exp in expencesLands)
                {
                    // A missing match adds one message and breaks, so the user gets at most one
                    // land warning however many expense lands are unmatched. Example: three
                    // expense lands with none matching still yields one message.
                    if (estateLands.Count(p => Comparers.CompareExpenceRealEstate(exp, p)) == 0) { messages.Add("Вы указали данные о расходах на земельный участок при заполнении раздела 2. Сведения о расходах, но не указали данные об этом земельном участке в разделе 3.1. Недвижимое имущество"); break; }
                }


            // One expense collection holds all the other real estate kinds; each region below
            // filters it by TypePropertyIndex against the enum value obtained through
            // GetHashCode().
            var expencesOthers = m.ExpencesData.OtherEstates.Where(o => o.Validate()); //имеем объекты, описывающие расход на 5 групп имущества
            var estateApartments = m.RealEstate.Apartments.Where(o => o.Validate()); //имеем объекты, описывающие 5 групп имущества
            var estateCottages = m.RealEstate.Cottages.Where(o => o.Validate());
            var estateOthers = m.RealEstate.Other.Where(o => o.Validate());
            var estateGarages = m.RealEstate.Garages.Where(o => o.Validate());

            #region cottages
            //пользователь не указал данные в пункте 3.1, но указал, что имеет собственное значение в разделе 2
            if (expencesOthers.Count(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Cottage.GetHashCode()) > 0 && estateCottages.Count() == 0)
            {
                messages.Add("Вы указали данные о расходах на вид имущества «Жилой дом, дача» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид имущества «Жилой дом, дача» в разделе 3.1 Недвижимое имущество");
            }

            // The arguments go to CompareExpenceRealEstate as estate, then expense here, while the
            // land and apartment checks pass expense first; keep this in mind if the comparer is
            // not symmetric.
            var expenceCottages = expencesOthers.Where(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Cottage.GetHashCode());
            //все значения из "жилой дом, дача" сравниваем со значениями инвестиций , если какое-то не совпало, то это означает, что данные указаны не верно
            if (expenceCottages.Count() > 0 && estateCottages.Count() > 0)
                foreach (var cottage in expenceCottages)
                {
                    if (estateCottages.Count(c => Comparers.CompareExpenceRealEstate(c, cottage)) == 0) { messages.Add("Вы указали данные о расходах на вид имущества «Жилой дом, дача» при заполнении раздела 2. Сведения о расходах, но не внесли сведения о данном имуществе  в разделе 3.1 Недвижимое имущество"); break; }
                }
            #endregion
            #region apartments
            // The apartments check follows the cottages pattern: one general warning when no
            // apartments are declared, otherwise at most one per-item warning.
            if (expencesOthers.Count(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Apartments.GetHashCode()) > 0 && estateApartments.Count() == 0)
            {
                messages.Add("Вы указали данные о расходах на вид имущества «Квартира» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид имущества «Квартиры» в разделе 3.1 Недвижимое имущество");
            }

            var expencesApartments = expencesOthers.Where(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Apartments.GetHashCode());
            //все значения из квартиры сравниваем со значениями инвестиций , если какое-то не совпало, то это означает, что данные указаны не верно
            if (expencesApartments.Count() > 0 && estateApartments.Count() > 0)
                foreach (var apartment in expencesApartments)
                {
                    if (estateApartments.Count(a => Comparers.CompareExpenceRealEstate(apartment, a)) == 0) { messages.Add("Вы указали данные о расходах на вид имущества «Квартира» при заполнении раздела 2. Сведения о расходах, но не внесли сведения о данном имуществе в разделе 3.1 Недвижимое имущество"); break; }
                }

            #endregion
            #region garages
            if (expencesOthers.Count(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Garages.GetHashCode()) > 0 && estateGarages.Count() == 0)
            {
                messages.Add("Вы указали данные о расходах на вид имущества «Гараж» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид имущества «Гаражи» в разделе 3.1 Недвижимое имущество");
            }

            var expencesGarages = expencesOthers.Where(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Garages.GetHashCode());
            //все значения из Гаража сравниваем со значениями инвестиций , если какое-то не совпало, то это означает, что данные указаны не верно
            if (expencesGarages.Count() > 0 && estateGarages.Count() > 0)
                foreach (var garage in expencesGarages)
                {
                    if (estateGarages.Count(a => Comparers.CompareExpenceRealEstate(garage, a)) == 0) { messages.Add("Вы указали данные о расходах на вид имущества «Гараж» при заполнении раздела 2. Сведения о расходах, но не указали сведения о данном имуществе в разделе 3.1 Недвижимое имущество"); break; }
                }

            #endregion
            #region others
            // Other and UserValue are treated together, so a free-text property kind in the
            // expenses is matched against the "other real estate" list.
            if (expencesOthers.Count(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Other.GetHashCode() || oe.TypePropertyIndex == IOEItemData.TypeProperties.UserValue.GetHashCode()) > 0 && estateOthers.Count() == 0)
            {
                messages.Add("Вы указали собственное значение при заполнении данных в поле «Иное недвижимое имущество» в  разделе 2. Сведения о расходах. Возможно, вы не указали данные на вид имущества «Иное недвижимое имущество» в разделе 3.1 Недвижимое имущество");
            }

            var expencesOther = expencesOthers.Where(oe => oe.TypePropertyIndex == IOEItemData.TypeProperties.Other.GetHashCode() || oe.TypePropertyIndex == IOEItemData.TypeProperties.UserValue.GetHashCode()); //имеем объекты, описывающие инвестицию на 4 вида (сл.ручн.)
            //все объекты иного недвижимого имущества сравниваем со значенями инвестиций, если какой-то объект не совпал, то это означает, что данные указаны не верно
            if (expencesOther.Count() > 0 && estateOthers.Count() > 0)
                foreach (var o in expencesOther)
                {
                    // The message for this case is worded as a possibility, because a user-entered
                    // value may legitimately describe something not listed in 3.1.
                    if (estateOthers.Count(a => Comparers.CompareExpenceRealEstate(a, o)) == 0) { messages.Add("Вы указали собственное значение при заполнении данных в поле «Иное недвижимое имущество» в разделе 2. Сведения о расходах. Возможно, вы не указали сведения о данном имуществе в разделе 3.1 Недвижимое имущество"); break; }
                }

            #endregion

            //убираем повторения
            message = messages.Distinct().ToList();

            // Distinct removes repeated texts; every branch above currently adds a different
            // string, so this only matters if messages are reused.
            return (message.Count > 0);
        }
    }
}
