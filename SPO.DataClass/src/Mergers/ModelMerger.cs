/*
 * Merges whole Model objects. Form takes the maximum across inputs and the other header fields
 * come from the first input. Each property in ModelMetadata.ModelDataProperties is merged by
 * collecting its non-null values from all inputs and passing them to the merger the factory
 * registers for that property's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SPO.DataClass.Mergers
{
	internal sealed class ModelMerger : BaseDataMerger<Model>
	{
		protected override Model InternalMerge(IEnumerable<Model> dataEnumeration)
		{
			var result = new Model 
			{ 
				Form = dataEnumeration.Max(model => model.Form),
				Guid = dataEnumeration.First().Guid,
				PrintDate = dataEnumeration.First().PrintDate,
				Version = dataEnumeration.First().Version, 
				DirectoryVersion = dataEnumeration.First().DirectoryVersion,
			};
			
			foreach (var modelDataPropertyInfo in ModelMetadata.ModelDataProperties)
			{
				var dataList = new List<BaseData>();

				foreach (var model in dataEnumeration)
				{
					var modelData = (BaseData)modelDataPropertyInfo.GetGetMethod().Invoke(model, null);
					if (modelData != null)
					{
						dataList.Add(modelData);
					}
				}

				// A property that is null in every input is left at the new Model's default.
				if (dataList.Count > 0)
				{
					// A property type with no registered merger makes Create throw
					// ArgumentException.
					var dataMerger = DataMergerFactory.Create(modelDataPropertyInfo.PropertyType);
					var mergedData = dataMerger.Merge(dataList);

					modelDataPropertyInfo.GetSetMethod().Invoke(result, new object[] { mergedData });
				}
			}
			
			result.RefreshReferencesParents();

			return result;
		}
	}
}
