namespace SPO.Main
{
	/// <summary>
	/// Класс предоставляет хранилище для печати данных в ТитулДанных
	/// </summary>
	public class printTitleData
	{
		/// <summary>
		/// Свойство отвечает за хранение в себе информации из репозитория: по первому разделу
		/// </summary>
		public TitleListData TLD { get; set; }

		/// <summary>
		/// Свойство отвечает за хранение в себе информации из репозитория: по второму разделу
		/// </summary>
		public TitleListData TLDMember { get; set; }

		/// <summary>
		/// Конструктор
		/// </summary>
		public printTitleData()
		{ 
		
		}
	}
}
