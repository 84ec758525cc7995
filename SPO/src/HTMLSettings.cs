using System;

namespace SPO
{
  // Набор параметров, который определяет ширину печатной страницы в пикселях
  // Высоту печатной страницы в пикселях
  // Номера текущей страницы, который начинается с 1
  // Ссылка на DIV, который хранит текущую страницу
  public class HTMLSettings
  {

    public HTMLSettings()
    {
      // Pages are numbered from 1; the generator increments CurrentPage each time a footer closes
      // a page.
      this.CurrentPage = 1;
    }

    public double PageWidth { get; set; }

    public double PageHeight { get; set; }

    public int CurrentPage { get; set; }

    public HtmlTag CurrentPageDiv { get; set; }

    public Guid ReferenceID { get; set; }
  }
}
