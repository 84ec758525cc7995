using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace SPO.Print
{
    /// <summary>
    /// Класс отвечает за измерение html-кода с помощью WebBrowser. Он создает WebBrowser и загружает в него html, передаваемый в метод measure.
    /// Затем из возвращаемого WebBrowser объекта получает объект document, из которого получает ширину и высоту будущего изображения.
    /// </summary>
    public class Measurer : Window, IMeasure
    {
        private WebBrowser m_Browser;
        /// <summary>
        /// RegexOptions.Singleline lets the dot match line breaks, so a body spanning several lines
        /// matches too and only its content is measured.
        /// </summary>
        private Regex m_Content = new Regex(@"\<body\>(?<content>.*)\<\/body\>", RegexOptions.Compiled | RegexOptions.Singleline);

        public Measurer()
        {
            m_Browser = new WebBrowser { Visibility = System.Windows.Visibility.Hidden };
            m_Browser.LoadCompleted += (o, e) =>
            {
                // Ничего не делаем.
            };
            // Loads a blank page so that the browser gets a document with a body to write into.
            // Loading is asynchronous, so Measure checks Document and body for null.
            m_Browser.NavigateToString(Html.Generate(string.Empty, true));
            AddChild(m_Browser);
            AddLogicalChild(m_Browser);
        }

        public System.Windows.Size Measure(string html)
        {
            return Measure(html, null);
        }

        public System.Windows.Size Measure(string html, string id)
        {
            var x = m_Content.Match(html).Groups["content"].Value;
            // Input without a body tag is measured as it is. Null or empty input throws.
            if (string.IsNullOrEmpty(x)) x = html;
            if (string.IsNullOrEmpty(x)) throw new InvalidOperationException();
            dynamic doc = m_Browser.Document;
            if (doc != null)
            {
                dynamic body = doc.body;
                if (body != null)
                {
                    body.innerHTML = x;
                    // With no id the whole body is measured. Otherwise only the element with that
                    // id is measured.
                    if (id == null)
                    {
                        return new Size((int)body.offsetWidth, (int)body.offsetHeight);
                    }
                    else
                    {
                        dynamic elem = doc.getElementById(id);
                        if (elem != null)
                        {
                            return new Size((int)elem.offsetWidth, (int)elem.offsetHeight);
                        }
                    }
                }
            }
            // An empty Size means the page is not loaded yet or the id was not found.
            return new Size();
        }
    }
}
