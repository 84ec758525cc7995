using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// Signer's name and post, with sex and reference type.
    /// </summary>
    public interface IFIO
    {
        string GetFIO();
        string GetDolgnost();
        Sex Sex { get; }
        ReferenceType RefType { get; }
    }
}
