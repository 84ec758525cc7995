/*
 * Marks a named field of any object as having a validation error by writing to companion
 * properties found through reflection, so callers need not know the object's type.
 */
using System.Reflection;
using SPO.DataClass;

namespace SPO.Core
{
    public static class CommonOperations
    {
        /// <summary>
        /// Sets the "{propertyName}_errorType" and "{propertyName}_errorMessage" marks of the
        /// object; an object without them is left as it is.
        /// </summary>
        public static void SetSimplePropErrorStatus(ErrorType errorType, string errorMessage, string propertyName, object objInstance)
        {
            if (objInstance == null)
                return;

            var type = objInstance.GetType();
            // Only public instance properties are searched; for "Date" this looks up
            // "Date_errorType".
            var typeProperty = type.GetProperty(propertyName + "_errorType", BindingFlags.Instance | BindingFlags.Public);
            // A missing or read-only mark is skipped, and each of the two marks is handled on its
            // own, so one can be set without the other.
            if (typeProperty != null && typeProperty.CanWrite)
                typeProperty.SetValue(objInstance, errorType, null);

            var messageProperty = type.GetProperty(propertyName + "_errorMessage", BindingFlags.Instance | BindingFlags.Public);
            if (messageProperty != null && messageProperty.CanWrite)
                messageProperty.SetValue(objInstance, errorMessage, null);
        }
    }
}
