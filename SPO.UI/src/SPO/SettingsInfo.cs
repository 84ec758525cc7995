namespace SPO
{
    /// <summary>
    /// Класс, хранящий в себе значения настроек
    /// </summary>
    public class SettingsInfo
    {
        /// <summary>
        /// Тип формы - уточняющая?
        /// </summary>
        public bool IsClarify { set; get; }

        /// <summary>
        /// выбранная организация из интерфейса-передача в ПБЮЛ (если выбрано "Не подразделение ОЭ и Обособленное подразделение ПБОЮЛ").
        /// </summary>
        public bool IsCNOTBOE { set; get; }
    }
}
