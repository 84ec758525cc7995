/*
 * Runs the validation rule attributes on an object's public instance properties through
 * reflection. Validate stops at the first failing rule, while GetValidationInfo keeps going and
 * gathers the details of every failing rule. In both, a property's rules run only if all of its
 * ConditionAttributes evaluate true. A class-level ValidateWithAttribute replaces the property
 * checks in Validate but is not consulted by GetValidationInfo.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace SPO.Validation {
    public static class Validator {
        public static bool Validate(object member) {
            var type = member.GetType();

            var vw = Attribute.GetCustomAttribute(type, typeof(ValidateWithAttribute)) as ValidateWithAttribute;
            // The class method's answer is final: property rules are not checked at all in this
            // case.
            if (vw != null) {
                return vw.Validate(null, null, member);
            }

            var props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty);
            foreach (var p in props) {

                // The getter runs for every property, including properties that have no
                // attributes.
                var v = p.GetValue(member, null);
                bool isOK = true;
                var conditions = Attribute.GetCustomAttributes(p, typeof(ConditionAttribute));
                // With no conditions isOK stays true, so the rules always run; if any condition is
                // false, the property's rules are skipped and it counts as valid.
                if (conditions.Length > 0) {
                    isOK = conditions.All(c => ((ConditionAttribute)c).Evaluate(v, p.Name, member));
                }
                if (isOK) {
                    var attrs = Attribute.GetCustomAttributes(p, typeof(BaseValidationRuleAttribute), true);
                    // Validate all atributtes
                    foreach (var attr in attrs) {
                        var a = (BaseValidationRuleAttribute)attr;
                        // Attributes that are also among the conditions are left out here, so a
                        // condition is only used as a gate and is never checked as a rule.
                        if (!conditions.Contains(a) && !a.Validate(v, p.Name, member)) {
                            return false;
                        }
                    }
                }
            }
            // An object with no properties, or with none whose rules fail, passes.
            return true;
        }

        public static IEnumerable<ValidationInfo> GetValidationInfo(object member) {
            var result = new List<ValidationInfo>();
            var type = member.GetType();

            var props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty);
            foreach (var p in props) {

                var v = p.GetValue(member, null);
                bool isOK = true;
                var conditions = Attribute.GetCustomAttributes(p, typeof(ConditionAttribute));
                if (conditions.Length > 0) {
                    isOK = conditions.All(c => ((ConditionAttribute)c).Evaluate(v, p.Name, member));
                }
                if (isOK) {
                    var attrs = Attribute.GetCustomAttributes(p, typeof(BaseValidationRuleAttribute), true);
                    foreach (var attr in attrs) {
                        var a = (BaseValidationRuleAttribute)attr;
                        if (!conditions.Contains(a) && !a.Validate(v, p.Name, member)) {
                            // Each failing rule adds its own entries, so one property can add
                            // several entries and a ValidateWithAttribute rule adds none.
                            result.AddRange(a.GetValidationInfo(v, p));
                        }
                    }
                }
            }
            return result;
        }
    }
}
