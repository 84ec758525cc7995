/*
 * Loads a catalogue of posts once from an XML file into a process-wide singleton and offers
 * lookups over it. GetItems must be called with a path before Items is read, since Items throws
 * while nothing is loaded. Each Post element becomes a PostFederal and is stored as a Position.
 * FuncPosition's lookups all go through Items, so they depend on that earlier load; the Part
 * overload shows a WindowPosition dialog over the whole list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace SPO
{
	/// <summary>
	/// Данные с информацией по должности
	/// </summary>
	public abstract class Position
	{
		// Умолчания
		public bool _isRegional = false; // Федеральная должность
		public Guid ID { get; set; }
		public string Name { get; set; } // Поименование
		public string RegNumber { get; set; } // Регистрационный код
		public Guid Parent { get; set; } // Принадлежность/вышестоящая
		public long Number { get; set; } // Номер/порядковый
		public int Part { get; set; } // Относится к какой части документа 1 или 2
		public bool IsJob { get; set; }

		public override string ToString()
		{
			return this.Name;
		}
	}

	/// <summary>
	/// Федеральная должность
	/// </summary>
	public class PostFederal : Position
	{
		/// <summary>
		/// Reads the shared base field, which this constructor sets to false, so a PostFederal
		/// reports false here unless the public field is changed later.
		/// </summary>
		public bool isRegional { get { return _isRegional; }}
		public PostFederal()
		{ 
			this._isRegional = false;
		}
	}

	/// <summary>
	/// Класс - коллекция должностей
	/// </summary>
	public class PositionCollection
	{
		public static PositionCollection Instance { get { return instance; } }

		private PositionCollection() { }

		private IEnumerable<Position> items;
		public IEnumerable<Position> Items 
		{
			get 
			{
				if (items == null) 
				{
					throw new Exception("Справочник должностей не загружен.");
				}
				return items;
			}
		}

		public IEnumerable<Position> GetItems(string path)
		{
			if (items == null)
			{
				// Only the first call loads; later calls ignore their path and return the cached
				// list.
				items = LoadItems(path);
			}
			return items;
		}

		/// <summary>
		/// Загрузка данных из репозитория
		/// </summary>
		private IEnumerable<Position> LoadItems(string path)
		{
			if (File.Exists(path))
			{
				XDocument xdoc = XDocument.Load(path);
				// Each Post needs ID and Parent as Guids and Number, Part and IsJob as parseable
				// text; a missing or malformed value throws during ToList, before the field is
				// assigned.
				IEnumerable<PostFederal> q = from item in xdoc.Descendants("Post")
											 select new PostFederal
											{
												ID = (Guid)item.Element("ID"),
												Name = (string)item.Element("Name"),
												Number = long.Parse((string)item.Element("Number")),
												Parent = (Guid)item.Element("Parent"),
												RegNumber = (string)item.Element("RegNumber"),
												Part = int.Parse((string)item.Element("Part")), 
												IsJob = bool.Parse((string)item.Element("IsJob"))
											};
				List<PostFederal> items = q.ToList<PostFederal>();
				List<Position> result = new List<Position>();
				foreach (PostFederal position in items)
				{
					result.Add(position);
				}
				this.items = result;
			}
			else
			{
				throw new Exception("Отсутствует справочник должностей.");
			}

			return items;
		}

		private static PositionCollection instance = new PositionCollection();
	}

	public class FuncPosition
	{
		public static Position SelectPosition(int Part)
		{
			// Passes a copy of the whole catalogue plus the part; a cancelled dialog yields null.
			SPO.Windows.WindowPosition w = new Windows.WindowPosition(PositionCollection.Instance.Items.ToList(), Part);
			if (w.ShowDialog() == true)
			{
				return w.SelectPosition;
			}
			else 
			{
				return null;
			}
		}

		public static Position SelectPosition(Guid id)
		{
			if (PositionCollection.Instance.Items != null)
			{
				// The first post with that ID wins; no match returns null.
				return PositionCollection.Instance.Items.Where(p => p.ID == id).FirstOrDefault();
			}
			else
			{
				return null;
			}
		}

		public static Position SelectPosition(string name)
		{
			// A null or empty name returns null without searching; otherwise the first post whose
			// Name is exactly equal is returned.
			if (!(String.IsNullOrEmpty(name)) && PositionCollection.Instance.Items != null)
			{
				return PositionCollection.Instance.Items.Where(p => p.Name == name).FirstOrDefault();
			}
			else
			{
				return null;
			}
		}

		// Получить данные по должности из справочника
		public static Position GetPostFromList(string regNumber)
		{
			Position result = null;
			// A null or empty code skips the search and returns null; otherwise the loop stops at
			// the first post with an equal RegNumber.
			if (!string.IsNullOrEmpty(regNumber))
			{
				foreach (var itemPosition in PositionCollection.Instance.Items)
				{
					if (itemPosition.RegNumber == regNumber)
					{
						result = itemPosition;
						break;
					}
				}
			}
			return result;
		}
	}
}
