/*
 * Read-only pairing of a WPF Paragraph with a Hyperlink, both set once through the constructor and
 * returned unchanged by p and hl.
 */
using System.Windows;
using System.Windows.Documents;

namespace SPO
{
    /// <summary>
    /// Класс, объединяющий Paragraph и ссылку 'Hyperlink'
    /// </summary>
    public class HyperParagraph
    {
        Paragraph Fp;
        Hyperlink Fhl;
        public Paragraph p
        {
            get { return Fp; }
        }
        public Hyperlink hl
        {
            get { return Fhl; }
        }
        public HyperParagraph(Paragraph p, Hyperlink hl)
        {
            Fp = p;
            Fhl = hl;
        }
    }
}
