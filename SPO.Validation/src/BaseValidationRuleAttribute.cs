/*
 * Base for property validation rules: the public Validate and GetValidationInfo entry points
 * forward to overridable hooks, and Priority sets the order in which the rules on one property
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SPO.Validation
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public abstract class BaseValidationRuleAttribute : Attribute
	{
		/// <summary>
		/// Lower values run first; only derived classes can set it, usually in their constructors.
		/// </summary>
		public int Priority { get; protected set; }

		public bool Validate(object value, string propertyName, object objInstance)
		{
			return OnValidation(value, propertyName, objInstance);
		}

		protected abstract bool OnValidation(object value, string propertyName, object objInstance);

		/// <summary>
		/// Names the field that failed; by default its name.
		/// </summary>
		public IEnumerable<ValidationInfo> GetValidationInfo(object value, MemberInfo memberInfo)
		{
			return OnGetValidationInfo(value, memberInfo);
		}

		protected virtual IEnumerable<ValidationInfo> OnGetValidationInfo(object value, MemberInfo memberInfo)
		{
			return Enumerable.Repeat(new ValidationInfo(memberInfo.Name), 1);
		}
	}
}
