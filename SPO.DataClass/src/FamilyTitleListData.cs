using System;

namespace SPO.DataClass
{
	//общая структура данных хранит данные для всей формы

	/// <summary>
	/// Данные о доходах и расходах членов семьи 
	/// (Количество листов справки о доходах и расходах, 
	/// представляемой на себя и супруга (экспериментальная форма)).
	/// </summary>
	[System.Serializable]	
	public class FamilyTitleListData : SelfTitleListData
	{
		/// <summary>
		/// Shares all fields and defaults with SelfTitleListData; it is a separate type so it
		/// serializes under its own root name and gets its own merger.
		/// </summary>
		public FamilyTitleListData()
			: base()
		{ }
	
		public static implicit operator FamilyTitleListData(TitleList_Data data)
		{
			return data == null ? null : Fill(new FamilyTitleListData(), data);
		}
}
}
