using System.Reflection;

namespace SPO.DataClass
{
    /// <summary>
    /// What a model object and a collection of model objects share: the link to the owner, the
    /// member it is reached through, and the worst error mark beneath it.
    /// </summary>
    public interface IBaseData
    {
        IBaseData Parent { get; set; }

        MemberInfo thisMemberInfo { get; set; }

        string DisplayName { get; }

        ErrorType errorType { get; }

        string errorMessage { get; }
    }
}
