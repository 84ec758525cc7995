/*
 * Scans this assembly once, in the static constructor, and builds a map from data type to one
 * shared merger instance; Create then looks mergers up by that data type. Each non-abstract class
 * implementing IDataMerger is created through its parameterless constructor. It is keyed by the
 * type argument of its IDataMerger<> interface, and classes without that interface are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SPO.DataClass.Mergers
{
	public static class DataMergerFactory
	{
		private static readonly Dictionary<Type, IDataMerger> Mergers;

		static DataMergerFactory()
		{
			Mergers = new Dictionary<Type, IDataMerger>();

			var types = Assembly.GetExecutingAssembly().GetTypes();
			var typesOfMergers = types.Where(type => type.IsClass && !type.IsAbstract && typeof(IDataMerger).IsAssignableFrom(type));
			
			foreach (var mergerType in typesOfMergers)
			{
				// SingleOrDefault throws if a class implements IDataMerger<> for more than one
				// data type, and Add below throws on a second merger for the same type.
				var mergerInterfaceType = mergerType.GetInterfaces().SingleOrDefault(interfaceType => interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(IDataMerger<>));
				if (mergerInterfaceType == null)
				{
					continue;
				}

				var dataType = mergerInterfaceType.GetGenericArguments().FirstOrDefault();
				if (dataType == null)
				{
					continue;
				}

				var mergerInstance = (IDataMerger)Activator.CreateInstance(mergerType);
				Mergers.Add(dataType, mergerInstance);
			}
		}

		public static IDataMerger Create(Type type)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

			IDataMerger mergerInstance;

            // The lookup matches the exact type only, so a subclass of a registered data type
            // reaches the ArgumentException below.
            if (Mergers.TryGetValue(type, out mergerInstance))
            {
                return mergerInstance;
            }
			
			throw new ArgumentException("type");
		}

		public static IDataMerger<T> Create<T>() where T : BaseData
		{
			return (IDataMerger<T>)Create(typeof(T));
		}
	}
}
