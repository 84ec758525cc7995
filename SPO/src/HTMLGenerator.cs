using System;
using System.Collections.Generic;

using SPO.DataClass;
using SPO.Print;

namespace SPO
{
  public abstract class HTMLGenerator
  {
    #region Fields

    // Флаг, утонаюший, что требуется вывести текст на следующую страницу

    bool m_IsNextPageRequired = true;

    #endregion

    #region Methods

    /// <summary>
    /// Данная функция должна зарегистрировать все возможные действия, 
    /// заполнив список Actions
    /// </summary>
    protected abstract void RegisterActions();
    
    #region Format methods

    protected abstract void AppendFooter(TagBuilder builder);

    #endregion

    #endregion

    #region Properties

    // Модель данных справки-анкеты
    public SPO.DataClass.Model Model { get; set; }

    // Набор свойств, который опредеяет HTML-представление справки-анкеты
    public HTMLSettings Settings { get; private set; }

    // Инструмент для усечения строк
    protected TextTrimmer Trimmer { get; private set; }

    // Инструмент для измерения HTML-блоков
    public IMeasure Measurer { get; set; }

    /// <summary>
    /// Reading consumes the flag: the getter returns the value and resets it to false, so each
    /// request for a new page is acted on once.
    /// </summary>
    protected bool IsNextPageRequired
    {
      get
      {
        try
        {
          return m_IsNextPageRequired;
        }
        finally
        {
          // Если раньше указали о том, что бедет требоваться вывести текст 
          // на следующую страницу, то сбросим данный флаг и вернем его значение перед сбросом
          m_IsNextPageRequired = false;
        }

      }
      set
      {
        m_IsNextPageRequired = value;
      }
    }

    protected List<Func<TagBuilder, HtmlTag>> Actions { get; private set; }

    #endregion

    #region public

    public HTMLGenerator(HTMLSettings settings)
    {
      this.Settings = settings;
      // Trimming always uses a fixed Calibri 12 font.
      this.Trimmer = new TextTrimmer("Calibri", 12);
      this.Actions = new List<Func<TagBuilder, HtmlTag>>();
    }

    public string Generate()
    {
      // Actions are cleared and registered again on each call, so repeated calls do not pile up
      // duplicate actions.
      Actions.Clear();
      RegisterActions();
      IsNextPageRequired = true;

      // Основной HTML-код
      TagBuilder builder = new TagBuilder();
      Generate(builder);

      // Вернем HTML в виде строки
      return builder.Render();
    }

    #endregion

    #region private

    private void Generate(TagBuilder builder)
    {
      // The field starts as true, so the first read enters the loop. If the last action sets the
      // flag, it is consumed here, and every action runs again on a new page.
      while (IsNextPageRequired)
      {
        AppendHeaderInternal(builder);
        GeneratePage(builder);
        AppendFooterInternal(builder);
      }
    }

    private void GeneratePage(TagBuilder builder)
    {
      foreach (Func<TagBuilder, HtmlTag> func in Actions)
      {
        // A flag set by the previous action is consumed here, before the next action writes.
        if (IsNextPageRequired)
        {
          // На предыдущей странице более не осталось свободного места
          // Необходимо "закрыть" ее и приступить к выводу на новой странице
          AppendFooterInternal(builder);
          AppendHeaderInternal(builder);
        }

        // Выполним действие по выводу HTML-элементов
        HtmlTag res = func(builder);

        // Если у нас есть измеритель, то можно сразу выяснить, не выходит ли наш текст за границы
        // печатных страниц. Если же измерителя нет, то и проверки никакой не будет.

        if (this.Measurer != null)
        {
          // Получим потребный размеор блока; only the current page's div is measured.
          var size = Measurer.Measure(builder.Render(), string.Format("content_id_{0}", Settings.CurrentPage));
          // Reaching PageHeight exactly also counts as overflow.
          if (size.Height >= Settings.PageHeight)
          {
            // Видимо только что добавленное действие вышло за пределы печатной страницы.
            // Удалим его из HTML-представления документа и переведем курсор на следующую странцу

            // Удалим только что добавленный тег из HTML-бди
            builder.RemoveSubTree(res);

            // Закроем текущую страницу и приступим к следующей
            AppendFooterInternal(builder);
            AppendHeaderInternal(builder);
            func(builder);
          }
        }
      }
    }

    private void AppendFooterInternal(TagBuilder builder)
    {
      AppendFooter(builder);
      // The counter is incremented after the footer, so the footer sees the number of the page it
      // closes. For example, after the footer of page 1 the next div gets id content_id_2.
      Settings.CurrentPage++;
    }

    private void AppendHeaderInternal(TagBuilder builder)
    {
      // Each page is a new div under the root. With PageWidth 595 it gets width "595px", and
      // CurrentPageDiv points to it for the actions that follow.
      Settings.CurrentPageDiv = builder
        .Create("div", builder.Root)
        .Attribute("id", string.Format("content_id_{0}", Settings.CurrentPage))
        .Style("width", $"{Settings.PageWidth}px")
      ;
    }

    #endregion
  }
}
