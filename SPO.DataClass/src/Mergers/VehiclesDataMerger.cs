/*
 * Merges Part3_2Data by concatenating each input's Cars, Trucks, Bikes, Agricultural,
 * WaterTransport, AirTransport and Other lists, category by category and in input order, into a
 * new instance.
 */
using System.Collections.Generic;

namespace SPO.DataClass.Mergers
{
	internal sealed class VehiclesDataMerger : BaseDataMerger<Part3_2Data>
	{
		protected override Part3_2Data InternalMerge(IEnumerable<Part3_2Data> dataEnumeration)
		{
			var result = new Part3_2Data();

			foreach (Part3_2Data part32Data in dataEnumeration)
			{
				result.Cars.AddRange(part32Data.Cars);
				result.Trucks.AddRange(part32Data.Trucks);
				result.Bikes.AddRange(part32Data.Bikes);
				result.Agricultural.AddRange(part32Data.Agricultural);
				result.WaterTransport.AddRange(part32Data.WaterTransport);
				result.AirTransport.AddRange(part32Data.AirTransport);
				result.Other.AddRange(part32Data.Other);
			}

			return result;
		}
	}
}
