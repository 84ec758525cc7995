/*
 * Collects once, in the static constructor, the public properties of Model that have a setter and
 * whose type derives from BaseData, so callers can walk the sections by reflection. A read-only
 * property such as CurrentPersonData is left out whatever its type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SPO.DataClass
{
    public static class ModelMetadata
    {
        private static readonly List<PropertyInfo> Properties;

        static ModelMetadata()
        {
            PropertyInfo[] properties = typeof(Model).GetProperties();
            Properties = new List<PropertyInfo>(properties.Where(propertyInfo =>
                typeof(BaseData).IsAssignableFrom(propertyInfo.PropertyType) && propertyInfo.CanWrite));
        }

        public static IEnumerable<PropertyInfo> ModelDataProperties
        {
            get
            {
                return Properties;
            }
        }
    }
}
