using System;

namespace RALVOTRO.Validation
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public abstract class BaseValidationRuleAttribute : Attribute
	{
		/// <summary>
		/// Sets the order of rules on one property; lower values run first.
		/// </summary>
		public int Priority { get; protected set; }

		public bool Validate(object value, string propertyName, object objInstance)
		{
			return OnValidation(value, propertyName, objInstance);
		}

		protected abstract bool OnValidation(object value, string propertyName, object objInstance);
	}
}
