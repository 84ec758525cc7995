/*
 * Checks that every kind of vehicle the user reported an expense for in section 2 also has at
 * least one entry of that kind in section 3.2, and collects a Russian warning for each kind that
 * is missing. Evaluate filters the expense list and the seven vehicle collections down to items
 * whose Validate returns true. It then runs seven independent presence checks keyed on
 * TypeVehicleIndex. Only the existence of a kind is compared, not individual vehicles, so one
 * valid car satisfies any number of car expenses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPO.DataClass;
using SPO.Validation;


namespace SPO.Logic
{
    public class VehiclesRule : Logic.LogicalRule
    {
        public VehiclesRule() : base("Vehicles") { }

        /// <summary>
        /// Returns true when at least one warning was produced. The warnings are handed back
        /// through message, which is always assigned, even when the list is empty.
        /// </summary>
        public override bool Evaluate(Model m, out List<string> message)
        {
            // Holds at most one warning per vehicle kind, because each of the seven checks below
            // adds a single message.
            var messages = new List<string>();

            //имеем коллекции с интересующими нас объектами.
            var vehiclesExpences = m.ExpencesData.Vehicles.Where(v => v.Validate());
            // Where is deferred, so each Count call below enumerates the source again and re-runs
            // Validate. Items that fail Validate count as absent: an invalid-only Cars list still
            // triggers the car warning.
            var cars = m.VehiclesData.Cars.Where(v => v.Validate());
            var trucks = m.VehiclesData.Trucks.Where(v => v.Validate());
            var bikes = m.VehiclesData.Bikes.Where(v => v.Validate());
            var agric = m.VehiclesData.Agricultural.Where(v => v.Validate());
            var other = m.VehiclesData.Other.Where(v => v.Validate());
            var water = m.VehiclesData.WaterTransport.Where(v => v.Validate());
            var air = m.VehiclesData.AirTransport.Where(v => v.Validate());

            //Если не указано 3.2 - транспорт легковые, но указано 2 - транспорт легковые.
            if (vehiclesExpences.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.Cars.GetHashCode()) > 0 && cars.Count() == 0)
            {
                // Fires only when both conditions hold. For example, one valid Cars expense with
                // zero valid cars adds this message, while zero Cars expenses adds nothing,
                // whatever the cars list holds.
                messages.Add("Вы указали данные о расходах на вид транспортного средства  «Автомобили легковые» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид транспортного средства «Автомобили легковые» в разделе 3.2 Транспортные средства");
            }
            //Если не указано 3.2 - транспорт грузовые, но указано 2 - транспорт грузовые.
            if (vehiclesExpences.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.Trucks.GetHashCode()) > 0 && trucks.Count() == 0)
            {
                messages.Add("Вы указали данные о расходах на вид транспортного средства  «Автомобили грузовые» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид транспортного средства «Автомобили грузовые» в разделе 3.2 Транспортные средства");
            }
            //Если не указано 3.2 - транспорт мотоциклы, но указано 2 - транспорт мотоциклы.
            if (vehiclesExpences.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.Bikes.GetHashCode()) > 0 && bikes.Count() == 0)
            {
                messages.Add("Вы указали данные о расходах на вид транспортного средства  «Мототранспортные средства» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид транспортного средства «Мототранспортные средства» в разделе 3.2 Транспортные средства");
            }
            //Если не указано 3.2 - транспорт сельскохозяйственные, но указано 2 - транспорт сельскохозяйственные.
            if (vehiclesExpences.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.Agricultural.GetHashCode()) > 0 && agric.Count() == 0)
            {
                messages.Add("Вы указали данные о расходах на вид транспортного средства  «Сельскохозяйственная техника» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид транспортного средства «Сельскохозяйственная техника» в разделе 3.2 Транспортные средства");
            }
            //Если не указано 3.2 - транспорт водный, но указано 2 - транспорт водный.
            if (vehiclesExpences.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.WaterTr.GetHashCode()) > 0 && water.Count() == 0)
            {
                messages.Add("Вы указали данные о расходах на вид транспортного средства  «Водный транспорт» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид транспортного средства «Водный транспорт» в разделе 3.2 Транспортные средства");
            }
            //Если не указано 3.2 - транспорт иное, но указано 2 - собственное значение.
            if (vehiclesExpences.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.UserValue.GetHashCode()) > 0 && other.Count() == 0)
            {
                // Unlike the other checks, the expense type here is UserValue, and it is paired
                // with the Other vehicle collection. That is why the wording only suggests the
                // user may have missed «Иные транспортные средства».
                messages.Add("Вы указали собственное значение при заполнении данных в поле  «Транспортные средства» в  разделе 2. Сведения о расходах. Возможно, вы не указали данные на вид транспортных средств  «Иные транспортные средства» в разделе 3.2 Транспортные средства");
            }
            //Если не указано 3.2 - воздушный транспорт, но указано 2 - воздушный транспорт.
            if (vehiclesExpences.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.AirTr.GetHashCode()) > 0 && air.Count() == 0)
            {
                messages.Add("Вы указали данные о расходах на вид транспортного средства  «Воздушный транспорт» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид транспортного средства «Воздушный транспорт» в разделе 3.2 Транспортные средства");
            }

            //убираем повторения
            message = messages.Distinct().ToList();

            // Distinct above keeps each text once, so the count equals the number of distinct
            // warnings.
            return (message.Count > 0);

        }
    }
}
