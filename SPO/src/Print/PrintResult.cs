/*
 * Pairs generated HTML with its source model and a closing tag, which defaults to a div end tag.
 */
using SPO.DataClass;

namespace SPO.Print
{
    // результат печати
    public class PrintResult
    {
        public PrintResult()
        {
            ClosingTag = "</div>";
        }

        public string Html { get; set; }
        public Model PrintModel { get; set; }

        public string ClosingTag { get; set; }
    }
}
