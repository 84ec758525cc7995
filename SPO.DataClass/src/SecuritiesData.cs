/*
 * Holds one securities item as plain properties; TOS, olf, name, count and dopinfo carry Required,
 * while TOSi and olfIndex do not.
 */
using SPO.Validation;

namespace SPO.DataClass
{
	public class SecuritiesData : BaseItemData
	{
		public SecuritiesData() {}

		#region Properties

		[Required]
		public string TOS { get; set; }
		public int TOSi { get; set; }
		[Required]
		public string olf { get; set; }
		public int olfIndex { get; set; }
		[Required]
		public string name { get; set; }
		[Required]
		public string count { get; set; }
		[Required]
		public string dopinfo { get; set; }

		#endregion
	}
}
