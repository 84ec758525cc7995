using SPO.DataClass;
using SPO.Validation;

namespace SPO.UI
{
    public class GlobalData
    {
        #region Свойства

        private Model modelInstance;

        /// <summary>
        /// Класс главного окна
        /// </summary>
        public MainWindowViewModel MainViewModel
        {
            // Each access returns the current singleton instance; no reference is cached here.
            get { return MainWindowViewModel.Instance; }
        }

        public Dirs DataSetSprs
        {
            get { return Dirs.Instance; }
        }

        /// <summary>
        /// Список найденных адресов
        /// </summary>
        public FIASCollection FIASList { get; set; }

        /// <summary>
        /// Версия справочника для Вычеркивалка
        /// </summary>
        public VersionNumber LoadVersion { get; set; }

        /// <summary>
        /// Папка с конкретной версией
        /// </summary>
        public string DirectoryVersion { get; set; }

        public ShowIntermediateResult ShowIntermediateResult { get; set; }

        /// <summary>
        /// Коллекция стран
        /// </summary>
        public ICountriesCollection Countries
        {
            // Read through the Country singleton on every access; the copy code compares addresses
            // against its DefaultCountry.
            get { return Country.Instance.CountriesCollection; }
        }

        /// <summary>
        /// Every assignment re-initializes the validator with the new model, even if the same model
        /// is assigned again.
        /// </summary>
        public Model ModelInstance
        {
            get { return modelInstance; }
            set
            {
                this.modelInstance = value;
                ModelValidator.Instance.Initialize(modelInstance);
            }
        }
        #endregion
    }
}
