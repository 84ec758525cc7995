/*
 * Checks an object by calling a bool-returning instance method on it, named when the attribute is
 * applied to the class, instead of checking its properties one by one.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace SPO.Validation {
    [AttributeUsage(AttributeTargets.Class)]
    class ValidateWithAttribute : BaseValidationRuleAttribute {
        public string MethodName { get; set; }

        public ValidateWithAttribute(string methodName) {
            this.MethodName = methodName;
        }

        /// <summary>
        /// Here member is the object being validated, so the method is looked up on its runtime
        /// type and invoked with no arguments.
        /// </summary>
        protected override bool OnValidation(object c, string propertyName, object member) {
            var type = member.GetType();

            var m = type.GetMethod(this.MethodName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (m != null && m.ReturnType == typeof(bool)) {
                return (bool)m.Invoke(member, null);
            }
            else {
                // Both a missing method and one that returns something other than bool end up
                // here.
                throw new Exception(string.Format("Validation method '{0}' declared in '{1}' not found.", MethodName, type.FullName));
            }
        }

        /// <summary>
        /// Reports no details, so a failure here gives callers only a false result.
        /// </summary>
        protected override IEnumerable<ValidationInfo> OnGetValidationInfo(object value, MemberInfo memberInfo) {
            return Enumerable.Empty<ValidationInfo>();
        }
    }
}
