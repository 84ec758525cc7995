using System;

namespace SPO
{
	/// <summary>
	/// Тип должности
	/// </summary>
	public class TypePosition
	{
		// определение данных
		public int ID { get; set; } // номер поля
		public string Name { get; set; } // наименование типа должности

		// Конструктор
		public TypePosition(int id, string name)
		{
			ID	= id;
			Name                = name;
		}

		/// <summary>
		/// Never returns null, so display code can use the result directly.
		/// </summary>
		public override string ToString()
		{
			if (Name != null)
				return Name;
			else
				return String.Empty;
		}
	}
}
