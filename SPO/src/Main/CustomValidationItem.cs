namespace SPO.Main
{
    using System.Windows;

    /// <summary>
    /// элемент проверки
    /// </summary>
    public class CustomValidationItem
    {
        /// <summary>
        /// Both fields are set only in the constructor and exposed read-only, so an item's element
        /// and check type are fixed once built.
        /// </summary>
        private UIElement Fobj;

        /// <summary>
        /// элемент ввода данных
        /// </summary>
        public UIElement obj
        {
            get { return Fobj; }
        }

        private CustomValidationType Ftype;

        /// <summary>
        /// тип проверки
        /// </summary>
        public CustomValidationType type
        {
            get { return Ftype; }
        }
       
        /// <summary>
        /// конструктор элемента проверки
        /// </summary>
        /// <param name="Aobj">объект ввода данных</param>
        /// <param name="Atype">тип проверки</param>
        public CustomValidationItem(UIElement Aobj, CustomValidationType Atype)
        {
            Fobj = Aobj;
            Ftype = Atype;
        }

    }
}
