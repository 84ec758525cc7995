using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using SPO.Validation;

namespace SPO.DataClass
{
	/// <summary>
	/// Базовый класс, определящий механизм сериализации и проверки на корректность
	/// </summary>
	[System.Serializable]
	public abstract class BaseData : IBaseData
	{
		/// <summary>
		/// Format of the dates written to the file and printed.
		/// </summary>
		public const string DateTimeFormatToString = "dd.MM.yyyy";

		/// <summary>
		/// Values of the properties kept through GetPVal/SetPVal, by property name.
		/// </summary>
		private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

		private readonly List<IModelValidateRule> m_Validators = new List<IModelValidateRule>();

		private readonly List<string> m_DataVSViewProps = new List<string>();

		/// <summary>
		/// Set while IsValid runs the field check of this object.
		/// </summary>
		private bool m_IsValidating;

		private static readonly Dictionary<Type, PropertyLists> PropertyListsByType = new Dictionary<Type, PropertyLists>();
		/// <summary>
		/// Shared by every Save call; maps the empty prefix to the empty namespace so the output
		/// carries no xmlns:xsi or xmlns:xsd declarations.
		/// </summary>
		protected static readonly XmlSerializerNamespaces EmptyNamespaces;

		static BaseData()
		{
			EmptyNamespaces = new XmlSerializerNamespaces();
			EmptyNamespaces.Add(string.Empty, string.Empty);
		}

		/// <summary>
		/// Преобразование сохраняемой информации в XML-строку
		/// </summary>
		public virtual string Save()
		{
			using (var stream = new MemoryStream())
			{
                //Не забываем настроить кодировку и отступы для XmlWriter
				using (var xw = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = Encoding.UTF8, OmitXmlDeclaration = true, NewLineHandling = NewLineHandling.None, Indent = false }))
				{
					var serializer = new XmlSerializer(GetType());
					serializer.Serialize(xw, this, EmptyNamespaces);
					// Read the stream while the writer is still open; the returned string has no
					// XML declaration and no indentation.
					return Encoding.UTF8.GetString(stream.ToArray());
				}
			}
		}

		/// <summary>
		/// Загрузка информации из XML-строки
		/// </summary>
		/// <param name="s">XML-строка</param>
		protected virtual BaseData Load(string s, System.Type t)
		{
			// The input is encoded as UTF-8 bytes to match the encoding Save writes with.
			using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(s)))
            {
            var serializer = new XmlSerializer(t);
            // Throws InvalidOperationException on malformed XML or a root element that does not
            // match t.
            return (BaseData)serializer.Deserialize(stream);
            }
		}

		/// <summary>
		/// Returns a new object of the runtime type; this instance is not filled in.
		/// </summary>
		public BaseData Load(string s)
		{
			return Load(s, GetType());
		}

		public bool Validate()
		{
			return Validator.Validate(this);
		}
	
		/// <summary>
		/// Reads a kept property value; the first read creates it.
		/// </summary>
		protected T GetPVal<T>([CallerMemberName] string propertyName = null) where T : new()
		{
			object value;
			if (!m_Values.TryGetValue(propertyName, out value))
			{
				var created = new T();
				SetPVal(propertyName, created);
				return created;
			}
			return (T)value;
		}

		/// <summary>
		/// Keeps a property value and makes this object the parent of a model value.
		/// </summary>
		protected void SetPVal<T>(string propertyName, T value)
		{
			m_Values[propertyName] = value;
			var child = value as IBaseData;
			if (child != null)
			{
				child.Parent = this;
				child.thisMemberInfo = GetType().GetProperties().FirstOrDefault(p => p.Name == propertyName);
			}
		}

		protected void SetPVal<T>(T value, [CallerMemberName] string propertyName = null)
		{
			SetPVal(propertyName, value);
		}

		/// <summary>
		/// The object or collection that holds this one.
		/// </summary>
		[XmlIgnore]
		public IBaseData Parent { get; set; }

		/// <summary>
		/// The property through which this object is reached from its parent; null for a list
		/// item.
		/// </summary>
		[XmlIgnore]
		public MemberInfo thisMemberInfo { get; set; }

		/// <summary>
		/// The declaration this object belongs to; null for an object outside any declaration.
		/// </summary>
		[XmlIgnore]
		public Model Model
		{
			get
			{
				IBaseData item = this;
				while (item != null && !(item is Model))
					item = item.Parent;
				return (Model)item;
			}
		}

		/// <summary>
		/// Rules that ValidateByRuleClass attributes on this object and beneath it call by name.
		/// </summary>
		[XmlIgnore]
		public List<IModelValidateRule> Validators { get { return m_Validators; } }

		/// <summary>
		/// Runs the rule of that class name registered on this object or the nearest ancestor;
		/// without one nothing is checked.
		/// </summary>
		public void ValidateBySpecType(string ruleClassName, string propertyName)
		{
			for (IBaseData item = this; item != null; item = item.Parent)
			{
				var data = item as BaseData;
				var rule = data == null ? null : data.Validators.FirstOrDefault(r => r.GetType().Name == ruleClassName);
				if (rule != null)
				{
					rule.Evaluate(this, propertyName);
					return;
				}
			}
		}

		/// <summary>
		/// Filled and free of errors: the field check runs again and leaves no mark beneath. A rule
		/// that this check runs may read IsValid of the same object; it gets the marks set so far.
		/// </summary>
		[XmlIgnore]
		public bool IsValid
		{
			get
			{
				if (!m_IsValidating)
				{
					m_IsValidating = true;
					try { AttrValidator.Instance.Validate(this); }
					finally { m_IsValidating = false; }
				}
				return errorType == ErrorType.None;
			}
		}

		[XmlIgnore]
		public string DisplayName
		{
			get { return SimpleDisplayNameGetter.GetDisplayName(thisMemberInfo); }
		}

		/// <summary>
		/// The worst error mark of this object's fields and of the objects beneath it.
		/// </summary>
		[XmlIgnore]
		public ErrorType errorType
		{
			get { return GetWorstError().Key; }
		}

		/// <summary>
		/// The message of the worst error mark.
		/// </summary>
		[XmlIgnore]
		public string errorMessage
		{
			get { return GetWorstError().Value; }
		}

		private KeyValuePair<ErrorType, string> GetWorstError()
		{
			var worst = new KeyValuePair<ErrorType, string>(ErrorType.None, null);
			var type = GetType();
			foreach (var name in ErrorTypePropertyNames)
			{
				var error = (ErrorType)type.GetProperty(name).GetValue(this, null);
				if (error > worst.Key)
					worst = new KeyValuePair<ErrorType, string>(error,
						(string)type.GetProperty(name.Replace("_errorType", "_errorMessage")).GetValue(this, null));
			}
			var children = BaseDataObjectsPropertyNames.Concat(ListOfObjectsPropertyNames)
				.Select(name => type.GetProperty(name).GetValue(this, null) as IBaseData);
			foreach (var child in children.Where(c => c != null))
			{
				var error = child.errorType;
				if (error > worst.Key)
					worst = new KeyValuePair<ErrorType, string>(error, child.errorMessage);
			}
			return worst;
		}

		/// <summary>
		/// Names of the "X_errorType" marks of the fields X of this object.
		/// </summary>
		[XmlIgnore]
		public List<string> ErrorTypePropertyNames { get { return GetPropertyLists().ErrorTypes; } }

		/// <summary>
		/// Names of the model objects this object holds.
		/// </summary>
		[XmlIgnore]
		public List<string> BaseDataObjectsPropertyNames { get { return GetPropertyLists().Objects; } }

		/// <summary>
		/// Names of the lists of model objects this object holds.
		/// </summary>
		[XmlIgnore]
		public List<string> ListOfObjectsPropertyNames { get { return GetPropertyLists().Lists; } }

		/// <summary>
		/// Names of the data properties, those that are neither marks nor links.
		/// </summary>
		[XmlIgnore]
		public List<string> PublicDataPropertyNames { get { return GetPropertyLists().Data; } }

		[XmlIgnore]
		public List<PropertyInfo> publicProperties
		{
			get { return PublicDataPropertyNames.Select(name => GetType().GetProperty(name)).ToList(); }
		}

		/// <summary>
		/// The view that shows this object.
		/// </summary>
		[XmlIgnore]
		public object NotifiedView { get; set; }

		/// <summary>
		/// Pairs "dataProperty@viewProperty" of the fields the view shows.
		/// </summary>
		[XmlIgnore]
		public List<string> DataVSViewProps { get { return m_DataVSViewProps; } }

		private PropertyLists GetPropertyLists()
		{
			lock (PropertyListsByType)
			{
				PropertyLists lists;
				if (!PropertyListsByType.TryGetValue(GetType(), out lists))
					PropertyListsByType[GetType()] = lists = new PropertyLists(GetType());
				return lists;
			}
		}

		/// <summary>
		/// Hands this object to everything it holds as parent again, down the whole tree.
		/// </summary>
		public void RefreshReferencesParents()
		{
			foreach (var pair in m_Values.ToList())
			{
				SetPVal(pair.Key, pair.Value);
				var list = pair.Value as IEnumerable;
				if (pair.Value is BaseData)
					((BaseData)pair.Value).RefreshReferencesParents();
				else if (list is IBaseData)
					foreach (var item in list.OfType<BaseData>())
					{
						item.Parent = (IBaseData)list;
						item.thisMemberInfo = null;
						item.RefreshReferencesParents();
					}
			}
		}

		/// <summary>
		/// The property lists of one model type: marks, held objects, held lists and data.
		/// </summary>
		private class PropertyLists
		{
			public readonly List<string> ErrorTypes;
			public readonly List<string> Objects;
			public readonly List<string> Lists;
			public readonly List<string> Data;

			public PropertyLists(Type type)
			{
				var properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
					.Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(BaseData))
					.ToList();
				ErrorTypes = properties
					.Where(p => p.Name.EndsWith("_errorType") && type.GetProperty(p.Name.Replace("_errorType", string.Empty)) != null)
					.Select(p => p.Name).ToList();
				var links = properties.Where(p => p.CanRead && p.CanWrite).ToList();
				Objects = links.Where(p => typeof(BaseData).IsAssignableFrom(p.PropertyType)).Select(p => p.Name).ToList();
				Lists = links.Where(p => typeof(IEnumerable).IsAssignableFrom(p.PropertyType) && p.PropertyType.IsGenericType
						&& typeof(BaseData).IsAssignableFrom(p.PropertyType.GetGenericArguments()[0]))
					.Select(p => p.Name).ToList();
				Data = properties
					.Where(p => !p.Name.EndsWith("_errorType") && !p.Name.EndsWith("_errorMessage"))
					.Select(p => p.Name).Except(Objects).Except(Lists).ToList();
			}
		}
}
}