/*
 * Contract for types that append their content into a shared StringBuilder.
 */
using System.Text;

namespace SPO
{
    public interface IContentRenderer
    {
        void RenderContent(StringBuilder sb);
    }
}
