/*
 * Validates an object by reading rule attributes from its public properties. AttrValidator visits
 * each property, clears its error status and the statuses of nested BaseData objects and
 * collections, and evaluates the property's ConditionAttribute instances. Only if all of them hold
 * does it run the remaining rules in ascending Priority. Failures show up as error statuses
 * written onto the validated objects, as RequiredAttribute does through CommonOperations, and not
 * in AttrValidator's result, which is always true. ValidateAttribute re-enters AttrValidator for
 * nested values, so validation recurses through the object graph.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SPO.Core;
using SPO.DataClass;

namespace SPO.Validation
{
	public class AttrValidator
	{
		public static AttrValidator Instance = new AttrValidator();

		/// <summary>
		/// Walks the BaseType chain comparing simple names, so an ancestor named nameBaseType
		/// matches in any namespace. For Order : BaseData : object and "BaseData" it returns the
		/// BaseData type; past object BaseType is null, so the result is null.
		/// </summary>
		private Type GetBaseType(Type type, string nameBaseType)
		{
			if (type == null)
			{
				return null;
			}
			else if (type.Name == nameBaseType)
			{
				return type;
			}
			else
			{
				return GetBaseType(type.BaseType, nameBaseType);
			}
		}

		/// <summary>
		/// objInstance must be non-null because its type is read first. Callers learn of failures
		/// only from the error statuses the rules set, since the result is always true.
		/// </summary>
		public bool Validate(object objInstance)
		{
			Type type = objInstance.GetType();
			var properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty);

			for (int i = 0; i < properties.Count(); i++)
			{
				PropertyInfo property = properties[i];

				// Skips bookkeeping and companion properties by name suffix, so a data property
				// such as OrderModel or Price_errorType is never validated either.
				if (property.Name.EndsWith("errorMessage")
					|| property.Name.EndsWith("errorType") == true
					|| property.Name.EndsWith("Model") == true
					|| property.Name.EndsWith("DisplayName") == true
					|| property.Name.EndsWith("NotifiedView") == true
					|| property.Name.EndsWith("thisMemberInfo") == true
					|| property.Name.EndsWith("Parent") == true
					|| property.Name.EndsWith("Validators") == true
					|| property.Name.EndsWith("docPartNumber") == true
					|| property.Name.EndsWith("DataVSViewProps") == true
					|| property.Name.EndsWith("publicProperties") == true
					|| property.Name.EndsWith("PublicDataPropertyNames") == true
					|| property.Name.EndsWith("ErrorTypePropertyNames") == true
					|| property.Name.EndsWith("ListOfObjectsPropertyNames") == true
					|| property.Name.EndsWith("BaseDataObjectsPropertyNames") == true
					|| property.Name.EndsWith("IsValid") == true
					)
				{
					continue;
				}

				var value = property.GetValue(objInstance, null);

				bool isConditionTrue = true;

				//**Сброс статуса ошибки
				CommonOperations.SetSimplePropErrorStatus(ErrorType.none, string.Empty, property.Name, objInstance);

				// Clearing comes before any rule because RequiredAttribute writes a status only on
				// failure; without it, a property corrected since the last run would keep its old
				// error. Nested BaseData objects and collection items in the value are reset too.
				SetErrorNoneForBaseData(property.GetValue(objInstance, null));

				Attribute[] ifAttrs = Attribute.GetCustomAttributes(property, typeof(ConditionAttribute));
				#region Сначала проверяем  условие ConditionAttribute

				if (ifAttrs.Length > 0)
				{
					// Every condition must hold for the rules to run; with no conditions
					// isConditionTrue stays true. Evaluate reads the owner's properties named by
					// each condition, not value.
					isConditionTrue = ifAttrs.All(c => ((ConditionAttribute)c).Evaluate(value, property.Name, objInstance));
				}
				#endregion

				if (isConditionTrue)
				{

					// This lookup also returns the ConditionAttribute instances, because they
					// derive from BaseValidationRuleAttribute.
					var validateAttrs = (IEnumerable<BaseValidationRuleAttribute>)Attribute.GetCustomAttributes(
						property,
						typeof(BaseValidationRuleAttribute),
						true);

					// OrderBy is stable, so equal priorities keep their attribute order.
					// Priorities set in this file: IfProperty 1, Validate and ValidateIfProperty
					// 2, Required and its subclasses 4, ValidateByRuleClass 10,
					// ValidateByRuleClassIfProperty 11.
					var sortedAttrs = validateAttrs.OrderBy(r => r.Priority);

					foreach (BaseValidationRuleAttribute currentAttr in sortedAttrs)
					{
						// Contains uses Attribute.Equals, which compares type and field values.
						// The fresh instances from the second lookup therefore still match the
						// conditions already evaluated, and those conditions are not run again.
						// Rule results are discarded.
						if (ifAttrs.Contains(currentAttr) == false)
						{
							currentAttr.Validate(value, property.Name, objInstance);
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Resets error statuses recursively. For a BaseData object, each property listed in
		/// ErrorTypePropertyNames is reset and its value is descended into. For a generic
		/// collection such as List&lt;T&gt;, each item is descended into; arrays, strings and null
		/// stop the recursion.
		/// </summary>
		private void SetErrorNoneForBaseData(object objInstance)
		{
			if (objInstance == null)
			{
				return;
			}
			Type type = objInstance.GetType();

			if (type.IsClass && GetBaseType(type, "BaseData") != null)
			{
				var errorTypePropertyNames = (System.Collections.Generic.List<string>)type.InvokeMember("ErrorTypePropertyNames",
					System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public,
					null,
					objInstance,
					null
					);

				if (errorTypePropertyNames != null)
				{
					foreach (var errorTypePropName in errorTypePropertyNames)
					{
						// Stripping "_errorType" gives the data property, e.g. "Price_errorType"
						// becomes "Price". That name must be a public property, because its value
						// is read next.
						var prop = errorTypePropName.Replace("_errorType", string.Empty);
						CommonOperations.SetSimplePropErrorStatus(ErrorType.none, string.Empty, prop, objInstance);

						var property = type.GetProperty(prop);

						SetErrorNoneForBaseData(property.GetValue(objInstance, null));
					}
				}
			}

			if (type.IsClass && type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type))
			{
				var enumerable = (IEnumerable)objInstance;

				foreach (var item in enumerable)
				{
					SetErrorNoneForBaseData(item);
				}
			}
		}
	}

	#region Attributes
	/// <summary>
	/// The aliases share the values of the first six members, so the predicate switch treats
	/// Condition.In exactly as AreIn and Condition.IsNotEmpty as IsNotNull.
	/// </summary>
	public enum Condition
	{
		AreEqual,

		AreNotEqual,

		AreIn,

		AreNotIn,

		IsNull,

		IsNotNull,

		// Other names the attributes use for the same conditions.
		Equal = AreEqual,
		EqualTo = AreEqual,
		Equals = AreEqual,
		Or = AreEqual,
		NotEqual = AreNotEqual,
		In = AreIn,
		NotIn = AreNotIn,
		NotContainedIn = AreNotIn,
		Less = AreNotIn,
		IsNotEmpty = IsNotNull
	}

	/// <summary>
	/// Conditions gate other rules. AttrValidator calls Evaluate directly before a property's rules
	/// and skips conditions in the rule loop; Validate on a condition reaches Evaluate through
	/// OnValidation.
	/// </summary>
	public abstract class ConditionAttribute : BaseValidationRuleAttribute
	{
		public abstract bool Evaluate(object value, string propertyName, object objInstance);

		protected override bool OnValidation(object value, string propertyName, object objInstance)
		{
			return Evaluate(value, propertyName, objInstance);
		}
	}

	/// <summary>
	/// Delegates checking to a ValidateBySpecType method on target objects, passing RuleClassName
	/// and a property name. PropertyName is an optional dotted path from the owner to the target;
	/// when it is empty, the owner itself is the target and the name passed is empty.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public class ValidateByRuleClassAttribute : BaseValidationRuleAttribute
	{
		public string RuleClassName { get; set; }
		public string PropertyName { get; set; }

		public ValidateByRuleClassAttribute(string ruleClassName, string propertyName = "")
		{
			Priority = 10;
			RuleClassName = ruleClassName;
			PropertyName = propertyName;
		}

		protected override bool OnValidation(object value, string propertyName, object objInstance)
		{
			Type typeOfObjInstance = objInstance.GetType();

			// The method is looked up on the owner's type but invoked on the resolved target or on
			// collection items. Those must therefore be instances of a type that declares or
			// inherits this same method.
			MethodInfo validateBySpecTypeMethod = typeOfObjInstance
				.GetMethod("ValidateBySpecType", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object currObjInstance = objInstance;
			string currPropertyName = PropertyName;
			this.GetValueAndPropertyName(ref currObjInstance, ref currPropertyName);

			Type type = currObjInstance.GetType();

			// A BaseData target is checked once, while a generic collection target has each item
			// checked with the same rule class and name; the rule always reports success.
			if (type.IsClass && GetBaseType(type, "BaseData") != null)
			{
				validateBySpecTypeMethod.Invoke(currObjInstance, new object[] { RuleClassName, currPropertyName });
			}

			if (type.IsClass && type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type))
			{
				var enumerable = currObjInstance as IEnumerable;

				if (enumerable != null)
				{
					foreach (var item in enumerable)
					{
						validateBySpecTypeMethod.Invoke(item, new object[] { RuleClassName, currPropertyName });
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Resolves a dotted path to the object holding its last segment, plus that segment's name.
		/// For "Address.City" on owner o, the first pass records o and "Address" and reads
		/// o.Address; the second pass records the address and "City". The outputs are the address
		/// and "City". An unknown segment ends the walk at the object it was looked up on.
		/// </summary>
		private void GetValueAndPropertyName(ref object objInstance, ref string propertyName)
		{
			PropertyInfo findedProperty = null;
			Type type = objInstance.GetType();
			object resultObjInstance = objInstance;

			if (!String.IsNullOrEmpty(propertyName))
			{
				var pathMembers = propertyName.Split('.');

				object tempInstance = objInstance;
				string resultPropertyName = propertyName;

				foreach (var pathMember in pathMembers)
				{
					resultObjInstance = tempInstance;
					resultPropertyName = pathMember;

					findedProperty = type.GetProperty(pathMember
						, BindingFlags.Instance
						| BindingFlags.Public
						| BindingFlags.NonPublic
						| BindingFlags.GetProperty);

					if (findedProperty == null) { break; }

					type = findedProperty.PropertyType;
					tempInstance = findedProperty.GetValue(tempInstance, null);
				}

				objInstance = resultObjInstance;
				propertyName = resultPropertyName;
			}
		}

		private Type GetBaseType(Type type, string nameBaseType)
		{
			if (type == null)
			{
				return null;
			}
			else if (type.Name == nameBaseType)
			{
				return type;
			}
			else
			{
				return GetBaseType(type.BaseType, nameBaseType);
			}
		}
	}

	/// <summary>
	/// Runs the rule-class check only when the IfPropertyAttribute condition on the owner holds.
	/// Priority 11 places it after plain ValidateByRuleClass rules on the same property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public class ValidateByRuleClassIfPropertyAttribute : ValidateByRuleClassAttribute
	{
		ValidateByRuleClassAttribute m_validatebyClass;
		IfPropertyAttribute m_IfProperty;

		public ValidateByRuleClassIfPropertyAttribute(string propertyName,
			Condition condition,
			object propertyValue,
			string ruleClassName,
			string propertyNameClass = "")
			: base(ruleClassName, propertyNameClass)
		{
			m_validatebyClass = new ValidateByRuleClassAttribute(ruleClassName, propertyNameClass);
			m_IfProperty = new IfPropertyAttribute(propertyName, condition, propertyValue);
			Priority = 11;
		}

		protected override bool OnValidation(object value, string propertyName, object objInstance)
		{
			// The || skips the rule set when the condition fails, and the rule is reported as
			// passed.
			bool isValid = !m_IfProperty.Evaluate(value, propertyName, objInstance) ||
							m_validatebyClass.Validate(value, propertyName, objInstance);

			return isValid;
		}
	}

	/// <summary>
	/// Compares the value of a property on the owning object with a constant. A dotted name follows
	/// nested properties, and a null step is compared as the value.
	/// </summary>
	public class IfPropertyAttribute : ConditionAttribute
	{
		public string _PropertyName { get; private set; }

		public object _PropertyValue { get; private set; }

		public Condition Condition { get; private set; }

		/// <summary>
		/// Optional dotted path. When it is set and _PropertyName resolves, Evaluate tests the
		/// value found at this path from the owner instead.
		/// </summary>
		public string Path { get; set; }

		public IfPropertyAttribute(string propertyName, Condition condition, object propertyValue)
		{
			Priority = 1;
			_PropertyName = propertyName;
			Condition = condition;
			_PropertyValue = propertyValue;
		}

		public IfPropertyAttribute(string propertyName, Condition condition)
			: this(propertyName, condition, null)
		{
		}

		/// <summary>
		/// A null owner counts as the condition failing, and Evaluate is never reached with it.
		/// </summary>
		protected override bool OnValidation(object value, string propertyName, object objInstance)
		{
			if (objInstance == null)
			{
				return false;
			}

			if (!String.IsNullOrEmpty(Path))
			{
				value = GetValueByPath(value);
			}

			return Evaluate(value, propertyName, objInstance);
		}

		/// <summary>
		/// Follows Path using each property's declared type. A null reached before any step yields
		/// null, and an unknown member throws InvalidOperationException.
		/// </summary>
		private object GetValueByPath(object objInstance)
		{
			if (objInstance == null)
			{
				return null;
			}

			var pathMembers = Path.Split('.');

			Type type = objInstance.GetType();
			PropertyInfo findedProperty;

			foreach (var pathMember in pathMembers)
			{
				if (objInstance == null)
				{
					return null;
				}

				findedProperty = type.GetProperty(
					pathMember, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

				if (findedProperty == null) throw new InvalidOperationException();

				type = findedProperty.PropertyType;
				objInstance = findedProperty.GetValue(objInstance, null);
			}

			return objInstance;
		}

		private object GetValueByPath(PropertyInfo propertyInfo, object objInstance)
		{
			if (propertyInfo == null || objInstance == null)
			{
				return null;
			}

			var pathMembers = Path.Split('.');

			Type type = propertyInfo.PropertyType;
			PropertyInfo resultPropertyInfo = null;

			foreach (string pathMember in pathMembers)
			{
				resultPropertyInfo = type.GetProperty(
					pathMember, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

				if (resultPropertyInfo == null) throw new InvalidOperationException();
			}

			objInstance = resultPropertyInfo.GetValue(propertyInfo.GetValue(objInstance, null), null);

			return objInstance;
		}

		/// <summary>
		/// object.Equals also compares runtime types, so a boxed int 1 equals neither a long 1L nor
		/// an enum member whose value is 1.
		/// </summary>
		private Func<object, bool> GetConditionPredicate()
		{
			switch (Condition)
			{
				case Condition.AreEqual:
					return value => object.Equals(value, _PropertyValue);

				case Condition.AreNotEqual:
					return value => !object.Equals(value, _PropertyValue);

				// Both AreIn and AreNotIn yield false when _PropertyValue is not enumerable. A
				// string constant is enumerable, so its characters become the candidate set.
				case Condition.AreIn:
					return value =>
					{
						var objs = _PropertyValue as IEnumerable;

						if (objs == null) return false;

						return objs.Cast<Object>().Any(o => object.Equals(o, value));
					};

				case Condition.AreNotIn:
					return value =>
					{
						var objs = _PropertyValue as IEnumerable;

						if (objs == null) return false;

						return objs.Cast<Object>().All(o => !object.Equals(o, value));
					};

				case Condition.IsNull:
					return value => value == null;

				case Condition.IsNotNull:
					return value => value != null;

				default:
					// Никогда не должно быть вызвано.
					return _ => false;
			}
		}

		/// <summary>
		/// objInstance must be non-null. With an empty _PropertyName no property is read, Path is
		/// ignored and the predicate sees null, so IsNull holds and AreEqual holds only for a null
		/// constant. Each segment is resolved on the previous segment's declared type, and an
		/// unknown segment throws InvalidOperationException.
		/// </summary>
		public override bool Evaluate(object value, string propertyName, object objInstance)
		{
			PropertyInfo findedProperty = null;
			Type type = objInstance.GetType();
			object tempObjInstance = null;

			#region Получаем произвольный пропертис или значение, если явно указан IfProperty.PropertyName или IfProperty.Path

			if (!String.IsNullOrEmpty(_PropertyName))
			{
				var pathMembersForIfProperty = _PropertyName.Split('.');

				object temp = objInstance;

				foreach (var pathMemberForIfProperty in pathMembersForIfProperty)
				{
					findedProperty = type.GetProperty(
						pathMemberForIfProperty, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty);

					if (findedProperty == null) throw new InvalidOperationException();

					type = findedProperty.PropertyType;
					tempObjInstance = findedProperty.GetValue(temp, null);
					temp = findedProperty.GetValue(temp, null);

					// A null anywhere on the path ends the walk and the condition is checked
					// against null.
					if (temp == null)
					{
						return GetConditionPredicate()(null);
					}
				}
			}

			// Path starts at the owner, not at the property _PropertyName reached.
			if (!String.IsNullOrEmpty(Path) && findedProperty != null)
			{
				tempObjInstance = GetValueByPath(objInstance);
			}

			#endregion

			var predicate = GetConditionPredicate();

			return predicate(tempObjInstance);
		}
	}

	/// <summary>
	/// Wrapper rules copy DisplayAs into the inner rules they run.
	/// </summary>
	public abstract class DisplayNamingAttribute : BaseValidationRuleAttribute
	{
		public string DisplayAs { get; set; }
	}

	/// <summary>
	/// Fails on null or a blank string and then marks the property as an error on its owner.
	/// Success writes nothing and relies on AttrValidator's earlier reset.
	/// </summary>
	public class RequiredAttribute : DisplayNamingAttribute
	{
		public RequiredAttribute()
		{
			Priority = 4;
		}

		public string Path { get; set; }

		protected override bool OnValidation(object value, string propertyName, object objInstance)
		{
			// With Path set, the reporting target moves too: objInstance and propertyName become
			// the holder and the last segment, so the error is marked on the nested property.
			if (!String.IsNullOrEmpty(Path))
			{
				value = GetValueByPath(ref objInstance, ref propertyName);
			}

			bool isValid = true;

			// Only strings are checked for content, so "  " fails while 0, false or an empty
			// collection pass.
			if (value is string)
			{
				isValid = !string.IsNullOrWhiteSpace((string)value);
			}
			else
			{
				isValid = value != null;
			}

			if (!isValid)
			{
				CommonOperations.SetSimplePropErrorStatus(ErrorType.error, "Поле не заполнено", propertyName, objInstance);
			}

			return isValid;
		}

		/// <summary>
		/// Walks Path from the owner and returns the final value, setting the refs to its holder
		/// and segment name. For "Address.City" with a null Address, the second pass sees null,
		/// restores objInstance to the owner and returns null with propertyName "Address", so the
		/// error lands on Address. An unknown segment throws InvalidOperationException.
		/// </summary>
		private object GetValueByPath(ref object objInstance, ref string propertyName)
		{
			if (objInstance == null)
			{
				return null;
			}

			var pathMembers = Path.Split('.');

			Type type = objInstance.GetType();
			object parentValue = null;
			object res = objInstance;
			PropertyInfo findedProperty;

			foreach (var pathMember in pathMembers)
			{
				if (objInstance == null)
				{
					objInstance = parentValue;
					return null;
				}

				propertyName = pathMember;
				parentValue = objInstance;

				findedProperty = type.GetProperty(
					pathMember, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

				if (findedProperty == null) throw new InvalidOperationException();

				type = findedProperty.PropertyType;
				objInstance = findedProperty.GetValue(objInstance, null);

				res = objInstance;
			}

			objInstance = parentValue;

			return res;
		}

		private PropertyInfo[] GetPathMembers(object objInstance)
		{
			if (objInstance == null)
			{
				return null;
			}

			var pathMembers = Path.Split('.');

			Type type = objInstance.GetType();

			PropertyInfo findedProperty = null;
			IList<PropertyInfo> returnedValue = new List<PropertyInfo>();

			foreach (var pathMember in pathMembers)
			{
				if (objInstance == null)
				{
					return null;
				}

				findedProperty = type.GetProperty(
					pathMember, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

				if (findedProperty == null) throw new InvalidOperationException();

				returnedValue.Add(findedProperty);

				objInstance = findedProperty.GetValue(objInstance, null);
			}

			return returnedValue.Reverse().ToArray();
		}
	}

	/// <summary>
	/// Replaces the whole Required check. An enumerable value passes only if it yields at least one
	/// item, and an empty string counts as empty. Null and non-enumerable values pass, no error
	/// status is written and Path is not applied.
	/// </summary>
	public class ItemsRequired : RequiredAttribute
	{
		protected override bool OnValidation(object value, string propertyName, object objInstance)
		{
			if (value != null && value is IEnumerable)
			{
				int itemsCount = 0;

				IEnumerable items = (IEnumerable)value;

				foreach (var item in items)
				{
					itemsCount++;
				}

				return itemsCount > 0;
			}

			return true;
		}
	}

	/// <summary>
	/// Runs RequiredAttribute only when the condition holds. All three condition/required pairs are
	/// built from the same arguments, and each inner rule gets its Path and DisplayAs just before
	/// use.
	/// </summary>
	public class RequiredIfPropertyAttribute : RequiredAttribute
	{
		IfPropertyAttribute m_Condition;
		RequiredAttribute m_Required;

		public string PathName { get; set; }

		RequiredAttribute m_RequiredIndex;
		IfPropertyAttribute m_ConditionIndex;

		public string PathIndex { get; set; }

		RequiredAttribute m_RequiredName;
		IfPropertyAttribute m_ConditionName;

		public RequiredIfPropertyAttribute(string propertyName, Condition condition, object propertyValue)
		{
			m_Condition = new IfPropertyAttribute(propertyName, condition, propertyValue);
			m_Required = new RequiredAttribute();

			m_RequiredIndex = new RequiredAttribute();
			m_ConditionIndex = new IfPropertyAttribute(propertyName, condition, propertyValue);

			m_RequiredName = new RequiredAttribute();
			m_ConditionName = new IfPropertyAttribute(propertyName, condition, propertyValue);
		}

		public RequiredIfPropertyAttribute(string propertyName, Condition condition)
			: this(propertyName, condition, null)
		{
		}

		protected override bool OnValidation(object value, string propertyName, object objInstance)
		{
			bool isValid = true;

			if (PathIndex == null && PathName == null)
			{
				if (m_Condition.Evaluate(value, propertyName, objInstance))
				{
					m_Required.Path = Path;
					m_Required.DisplayAs = DisplayAs;
					isValid = m_Required.Validate(value, propertyName, objInstance);
				}
			}
			else
			{
				if (m_ConditionIndex.Evaluate(value, propertyName, objInstance) || m_ConditionName.Evaluate(value, propertyName, objInstance))
				{
					m_RequiredIndex.DisplayAs = DisplayAs;
					m_RequiredName.DisplayAs = DisplayAs;

					m_RequiredIndex.Path = PathIndex;
					m_RequiredName.Path = PathName;

					// The non-short-circuit | runs both checks, so each failing path marks its own
					// error even when the other check passes and the result is true. A null
					// PathIndex or PathName makes that check test the value itself.
					isValid = m_RequiredIndex.Validate(value, propertyName, objInstance)
						| m_RequiredName.Validate(value, propertyName, objInstance);
				}
			}

			return isValid;
		}
	}

	/// <summary>
	/// It does not derive from BaseValidationRuleAttribute, so AttrValidator never runs it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class DisplayingNameAttribute : Attribute
	{
		public string Name { get; set; }
		public string Property { get; set; }

		public DisplayingNameAttribute(string name)
		{
			this.Name = name;
		}
	}

	/// <summary>
	/// Применяется для проверки полей, если предыдущие условия выполняются.
	/// </summary>
	public class ValidateAttribute : DisplayNamingAttribute
	{
		public ValidateAttribute()
		{
			Priority = 2;
		}

		/// <summary>
		/// Validates a nested object, or each item of an enumerable value, with AttrValidator.
		/// Since AttrValidator.Validate returns true, nested failures appear only as error statuses
		/// on the nested objects. A string value is enumerated character by character.
		/// </summary>
		protected override bool OnValidation(object value, string propertyName, object objInstance)
		{
			if (value != null)
			{
				Type typeOfObjInstance = value.GetType();
				if (typeof(IEnumerable).IsAssignableFrom(typeOfObjInstance))
				{
					var enumerable = value as IEnumerable;

					if (enumerable != null)
					{
						foreach (var item in enumerable)
						{
							if (ValidateOne(item) == false)
							{
								return false;
							}
						}
					}
				}
				else
				{
					return ValidateOne(value);
				}
			}

			return true;
		}

		private bool ValidateOne(object value)
		{
			if (value == null)
			{
				return true;
			}

			AttrValidator validator = AttrValidator.Instance;

			return validator.Validate(value);
		}
	}

	/// <summary>
	/// Runs nested validation only when the condition holds, and otherwise reports success.
	/// Validate on the condition goes through IfPropertyAttribute.OnValidation, so a null owner
	/// fails the condition.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public class ValidateIfPropertyAttribute : ValidateAttribute
	{
		IfPropertyAttribute m_Condition;
		ValidateAttribute m_Validate;

		public ValidateIfPropertyAttribute(string propertyName, Condition condition, object propertyValue)
		{
			m_Condition = new IfPropertyAttribute(propertyName, condition, propertyValue);

			m_Validate = new ValidateAttribute();
		}

		public ValidateIfPropertyAttribute(string propertyName, Condition condition)
			: this(propertyName, condition, null)
		{
		}

		protected override bool OnValidation(object value, string propertyName, object objInstance)
		{
			bool isValid = true;

			if (m_Condition.Validate(value, propertyName, objInstance))
			{
				m_Validate.DisplayAs = DisplayAs;
				isValid = m_Validate.Validate(value, propertyName, objInstance);
			}
			return isValid;
		}
	}
	#endregion
}
