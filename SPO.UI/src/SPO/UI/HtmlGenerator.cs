using System;
using System.Collections.Generic;

namespace SPO.UI
{
    /// <summary>
    /// Settings of HTMLGenerator
    /// </summary>
    public class HTMLSettings
    {
        /// <summary>
        /// width of page
        /// </summary>
        public double PageWidth { get; set; }
        /// <summary>
        /// height of page
        /// </summary>
        public double PageHeight { get; set; }
        /// <summary>
        /// current page
        /// </summary>
        public int CurrentPage { get; set; }
        /// <summary>
        /// div tag of current page
        /// </summary>
        public HtmlTag CurrentPageDiv { get; set; }
        /// <summary>
        /// Template ID
        /// </summary>
        public Guid ReferenceID { get; set; }
        /// <summary>
        /// Construct an instance of HTMLSettings and set the current page number to 1
        /// </summary>
        public HTMLSettings()
        {
            // Page numbering starts at 1, used in the page div id.
            CurrentPage = 1;
        }
    }

    /// <summary>
    /// HTMLGenerator base
    /// </summary>
    public abstract class HTMLGenerator
    {
        /// <summary>
        /// Called on every Generate after Actions is cleared, so each action list is built fresh.
        /// </summary>
        protected abstract void RegisterActions();
        /// <summary>
        /// Template data
        /// </summary>
        public DataClass.Model Model { get; set; }
        /// <summary>
        /// Parameters and settings of page
        /// </summary>
        public HTMLSettings Settings { get; private set; }
        /// <summary>
        /// Should next page requis. Once set to true the method must be take it value to turn to false.
        /// </summary>
        protected bool IsNextPageRequired
        {
            // Reading the property resets it to false, so each read consumes the request; read it
            // only where the page break is acted upon.
            get
            {
                try
                {
                    return m_IsNextPageRequired;
                }
                finally
                {
                    m_IsNextPageRequired = false;
                }
            }
            set => m_IsNextPageRequired = value;
        }
        /// <summary>
        /// Starts true so the first read in the page loop always emits at least one page.
        /// </summary>
        private bool m_IsNextPageRequired = true;
        /// <summary>
        /// action of pages
        /// </summary>
        protected List<Func<TagBuilder, HtmlTag>> Actions { get; private set; }
        protected TextTrimmer Trimmer { get; private set; }
        /// <summary>
        /// Measure of HTML elements
        /// </summary>
        public IMeasure Measurer { get; set; }
        /// <summary>
        /// constructor required setting of page
        /// </summary>
        /// <param name="settings">Setting of HTMLGenerator</param>
        public HTMLGenerator( HTMLSettings settings )
        {
            Settings = settings;
            // Text width is measured for this font and size, which may differ from the fonts set
            // by the CSS.
            Trimmer = new TextTrimmer( "Calibri", 12 );
            Actions = new List<Func<TagBuilder, HtmlTag>>();
        }

        /// <summary>
        /// Генерация отчета
        /// </summary>
        /// <returns></returns>
        public string Generate()
        {
            // Clearing first keeps a second Generate from running every action twice.
            Actions.Clear();
            RegisterActions();
            IsNextPageRequired = true;
            TagBuilder builder = new TagBuilder();
            Generate(builder);
            return builder.Render();
        }
        private void Generate(TagBuilder builder)
        {
            // The flag is consumed on read, so the loop exits after one pass unless something sets
            // it again.
            while (IsNextPageRequired)// == true - значит страницу необходимо вывести в любом случае
            {
                AppendHeaderInternal(builder);// добавление HTML кода заголовка страницы
                GeneratePage(builder);// Генерация страницы
                AppendFooterInternal(builder);// добавление НTML кода "ПОДВАЛА" страниицы
            }
        }
        /// <summary>
        /// Генерация страницы
        /// </summary>
        /// <param name="builder"></param>
        private void GeneratePage(TagBuilder builder)
        {
            foreach (var action in Actions)// цикл по всем функциям добавления HTML конструкций на страницу
            {
                // Reading here clears the flag, so a requested break splits the page once before
                // the next action.
                if (IsNextPageRequired)// если необходимо перенести оставшуюся часть на следующую страницу
                {
                    AppendFooterInternal(builder);// добавление НTML кода "ПОДВАЛА" страниицы
                    AppendHeaderInternal(builder);// добавление НTML кода "ЗАГОЛОВКА" страниицы
                }
                HtmlTag lastTag = action(builder);
                // проверяется не произошло ли переполнения страницы
                // если высота HTML превышает высоту страницы, то часть контента переносится на следующею страницу
                if (this.Measurer != null)
                {
                    // Renders the whole document after each action and measures the current page's
                    // div; cost grows with document size.
                    if (this.Measurer.Measure(builder.Render(), string.Format("content_id_{0}", Settings.CurrentPage)).Height >= Settings.PageHeight)
                    {
                        // The overflowing section's children are dropped and a new page starts,
                        // where the section is added again.
                        builder.RemoveSubTree(lastTag);// удаление части контента переносимого на следующую страницу
                        AppendFooterInternal(builder);// добавление НTML кода "Подвала" страницы
                        AppendHeaderInternal(builder);// добавление НTML кода "Заголовка" страницы
                        action(builder);
                    }
                }
            }
        }
        /// <summary>
        /// Добавления "подвала" страницы
        /// </summary>
        /// <param name="builder"></param>
        private void AppendFooterInternal(TagBuilder builder)
        {
            AppendFooter(builder);
            // The page number grows after the footer is written, so the next header gets the new
            // number.
            Settings.CurrentPage++;
        }
        /// <summary>
        /// Добавления "Заголовка" страницы
        /// </summary>
        /// <param name="builder"></param>
        private void AppendHeaderInternal(TagBuilder builder)
        {
            // Each page is a fixed-width div directly under the root, with ids like content_id_1,
            // content_id_2.
            Settings.CurrentPageDiv = builder.Create("div", builder.Root)
                .Attribute("id", string.Format("content_id_{0}", Settings.CurrentPage))
                .Style("width", string.Format("{0}px", Settings.PageWidth));
        }

        protected abstract void AppendFooter(TagBuilder builder);
    }
}
