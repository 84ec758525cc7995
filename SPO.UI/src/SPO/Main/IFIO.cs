using SPO.DataClass;

namespace SPO.Main
{
    /// <summary>
    /// Signer's name and post, with the reference type.
    /// </summary>
    public interface IFIO
    {
        string GetFIO();
        string GetDolgnost();
        ReferenceType RefType { get; }
    }
}
