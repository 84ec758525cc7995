using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using SPO.Validation;

namespace SPO
{
	/// <summary>
	/// Базовый класс, определящий механизм сериализации и проверки на корректность
	/// </summary>
	[System.Serializable]
	public abstract class BaseData
	{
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
	}
}
