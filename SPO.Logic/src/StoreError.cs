/*
 * Read-only pair of an error type and its message, both set only through the constructor.
 */
namespace SPO.Logic
{
	public class StoreError
	{
		public SPO.DataClass.ErrorType ErrorType { get; private set; }

		public string ErrorMessage { get; private set; }

		public StoreError(SPO.DataClass.ErrorType errorType, string errorMessage)
		{
			ErrorType = errorType;
			ErrorMessage = errorMessage;
		}
	}
}
