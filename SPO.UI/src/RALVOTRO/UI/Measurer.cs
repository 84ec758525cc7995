/*
 * Measures how large an HTML fragment renders by loading it into a hidden WPF WebBrowser and
 * reading sizes back through dynamic access to its DOM. The constructor loads a generated empty
 * page once. Measure then reduces a full document to its body contents, writes them into the
 * page's body, and returns the offset width and height of either the body or the element with the
 * given id. If the browser's Document or body is still null, Measure returns a zero size.
 */
using RALVOTRO.DataClass;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace RALVOTRO.UI
{
    public class Measurer : Window, IMeasure
    {
        private WebBrowser m_Browser;
        private static LoadCompletedEventHandler dg;
        /// <summary>
        /// Singleline lets '.' cross newlines, and the greedy group runs from the first literal
        /// &lt;body&gt; to the last &lt;/body&gt;. A body tag with attributes does not match.
        /// </summary>
        private Regex m_Content = new Regex(@"\<body\>(?<content>.*)\<\/body\>", RegexOptions.Compiled | RegexOptions.Singleline);

        public Measurer()
        {
            this.m_Browser = new WebBrowser();
            this.m_Browser.Visibility = Visibility.Hidden;
            this.m_Browser.LoadCompleted += delegate (object o, NavigationEventArgs e)
            {

            };
            this.m_Browser.NavigateToString(Html.Generate(string.Empty, true));
            this.AddChild(this.m_Browser);
            this.AddLogicalChild(this.m_Browser);
        }

        public Size Measure(string html)
        {
            return Measure(html, null);
        }

        public Size Measure(string html, string id)
        {
            // With no match the group value is empty, so the whole input is treated as body
            // content.
            string content = this.m_Content.Match(html).Groups["content"].Value;

            if (string.IsNullOrEmpty(content))
                content = html;

            if (string.IsNullOrEmpty(content))
                throw new System.InvalidOperationException();


            dynamic doc = m_Browser.Document;

            if (doc != null)
            {
                dynamic body = doc.body;

                if (body != null)
                {
                    body.innerHTML = content;
                    if (id == null)
                    {
                        return new Size((int)body.offsetWidth, (int)body.offsetHeight);
                    }
                    else
                    {
                        // An id that matches no element falls through to the zero size below.
                        dynamic element = doc.getElementById(id);
                        if (element != null)
                            return new Size((int)element.offsetWidth, (int)element.offsetHeight);
                    }
                    
                }
            }

            return new Size { Width = 0, Height = 0 };
        }
    }

}
