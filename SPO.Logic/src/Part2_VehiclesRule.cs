/*
 * Checks that each kind of vehicle named in the section 2 expenses has at least one valid entry of
 * the matching kind in section 3.2, and records a warning for each kind that has none. Unlike
 * Part2_RealtyRule, it only tests presence; individual expense entries are not matched against
 * particular vehicles. Messages go to the model as warnings, and the return value tells whether
 * any were raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SPO.DataClass;

namespace SPO.Logic
{
    public class Part2_VehiclesRule : IModelValidateRule
    {
        /// <summary>
        /// Only the static Instance is exposed, because the private constructor prevents any other
        /// instance from being created.
        /// </summary>
        private Part2_VehiclesRule() { }

        public static Part2_VehiclesRule Instance = new Part2_VehiclesRule();

        //проверка на наличие? при указании расходов на приобретение
        //транспортного средства хотябы 1 должен быть указан в разделе 3.2

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            var Errors = new List<string>();

            var Model = Item.Model;

            // As in Part2_RealtyRule, a set NoLegalFields skips every check and returns false
            // without touching the model's messages.
            if (!Model.ExpencesData.NoLegalFields)
            {
                // Only expenses and vehicles whose IsValid is true are considered; the queries are
                // deferred and re-evaluated at each Count().
                var expenceVehicles = Model.ExpencesData.Vehicles.Where(v => v.IsValid);
                var vehicleCars = Model.VehiclesData.Cars.Where(v => v.IsValid);
                var vehicleTrucks = Model.VehiclesData.Trucks.Where(v => v.IsValid);
                var vehicleBikes = Model.VehiclesData.Bikes.Where(v => v.IsValid);
                var vehicleAgricultutals = Model.VehiclesData.Agricultural.Where(v => v.IsValid);
                var vehicleWaterTransports = Model.VehiclesData.WaterTransport.Where(v => v.IsValid);
                var vehicleOthers = Model.VehiclesData.Other.Where(v => v.IsValid);
                var vehicleAirTransports = Model.VehiclesData.AirTransport.Where(v => v.IsValid);

                // Each kind yields at most one warning however many expenses it has: two car
                // expenses with no valid car give a single message, while one car expense with any
                // valid car gives none.
                if (expenceVehicles.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.LegkovieAutomobili.GetHashCode()) > 0
                    && vehicleCars.Count() == 0)
                {
                    Errors.Add(@"Вы указали данные о расходах на вид транспортного средства  «Автомобили легковые» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид транспортного средства «Автомобили легковые» в разделе 3.2 Транспортные средства");
                }

                if (expenceVehicles.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.GruzovieAutomobili.GetHashCode()) > 0
                    && vehicleTrucks.Count() == 0)
                {
                    Errors.Add(@"Вы указали данные о расходах на вид транспортного средства  «Автомобили грузовые» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид транспортного средства «Автомобили грузовые» в разделе 3.2 Транспортные средства");
                }

                if (expenceVehicles.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.MototransportnieSredstva.GetHashCode()) > 0
                    && vehicleBikes.Count() == 0)
                {
                    Errors.Add(@"Вы указали данные о расходах на вид транспортного средства  «Мототранспортные средства» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид транспортного средства «Мототранспортные средства» в разделе 3.2 Транспортные средства");
                }

                if (expenceVehicles.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.SelskohozTehika.GetHashCode()) > 0
                    && vehicleAgricultutals.Count() == 0)
                {
                    Errors.Add(@"Вы указали данные о расходах на вид транспортного средства  «Сельскохозяйственная техника» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид транспортного средства «Сельскохозяйственная техника» в разделе 3.2 Транспортные средства");
                }

                if (expenceVehicles.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.VodniyTransport.GetHashCode()) > 0
                    && vehicleWaterTransports.Count() == 0)
                {
                    Errors.Add(@"Вы указали данные о расходах на вид транспортного средства  «Водный транспорт» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид транспортного средства «Водный транспорт» в разделе 3.2 Транспортные средства");
                }

                // Expense entries of the custom type are checked against the Other vehicle list.
                if (expenceVehicles.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.custom.GetHashCode()) > 0
                    && vehicleOthers.Count() == 0)
                {
                    Errors.Add(@"Вы указали собственное значение при заполнении данных в поле  «Транспортные средства» в  разделе 2. Сведения о расходах. Возможно, вы не указали данные на вид транспортных средств  «Иные транспортные средства» в разделе 3.2 Транспортные средства");
                }
                // The air transport check comes last, so its message, when present, ends the list.
                if (expenceVehicles.Count(v => v.TypeVehicleIndex == IOEItemData.TypeVehicles.VozdushniyTransport.GetHashCode()) > 0
                    && vehicleAirTransports.Count() == 0)
                {
                    Errors.Add(@"Вы указали данные о расходах на вид транспортного средства  «Воздушный транспорт» при заполнении раздела 2. Сведения о расходах, но не указали данные на вид транспортного средства «Воздушный транспорт» в разделе 3.2 Транспортные средства");
                }

                // Messages are added in the fixed order of the checks above; an empty list is
                // passed when nothing failed.
                Model.AddValidateMessages(ErrorType.Warning, Errors);
                // Returns true only when at least one kind of vehicle was missing from section
                // 3.2.
                return Errors.Count > 0;
            }

            return false;
        }
    }
}
