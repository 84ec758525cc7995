/*
 * Static lookups over directory item sequences: a single-item search by key or by value, and lazy
 * filters by gender or by parent key.
 */
using System.Collections.Generic;
using System.Linq;

namespace SPO.Main
{
	public class FuncDirs
	{
		/// <summary>
		/// Returns the first item whose Key equals id, or default when none does. With duplicate
		/// keys, the earliest item in sequence order wins.
		/// </summary>
		public static T SelectItem<T>(System.Collections.Generic.IEnumerable<T> items, int id) where T : DirItem
		{
			return
			(from i in items where (i.Key == id) select i).FirstOrDefault<T>();
		}
		public static T SelectItem<T>(System.Collections.Generic.IEnumerable<T> items, string value) where T : DirItem
		{
			return
			(from i in items where (i.Value == value) select i).FirstOrDefault<T>();
		}
		public static System.Collections.Generic.IEnumerable<Item3PropString> SelectItems(System.Collections.Generic.IEnumerable<Item3PropString> items, string gender)
		{
			return
			(from i in items where (i.Gender == gender) select i);
		}
		public static System.Collections.Generic.IEnumerable<Item3PropInt> SelectItems(System.Collections.Generic.IEnumerable<Item3PropInt> items, int parent)
		{
			return
			(from i in items where (i.Parent == parent) select i);
		}
	}
}
