namespace SPO.UI
{
    /// <summary>
    /// Класс примечаний под структурой данных на странице ввода
    /// </summary>
    public class Note
    {
        /// <summary>
        /// Порядковый номер примечания
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Текст примечания
        /// </summary>
        public string Message { get; set; }
    }
}
