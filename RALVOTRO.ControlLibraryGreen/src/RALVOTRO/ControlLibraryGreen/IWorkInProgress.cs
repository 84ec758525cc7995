/*
 * Contract for objects that report progress through a ProgressChanged event.
 */
namespace RALVOTRO.ControlLibraryGreen
{
    using System.ComponentModel;

    public interface IWorkInProgress
    {
        event ProgressChangedEventHandler ProgressChanged;
    }
}
