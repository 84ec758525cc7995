using System.Collections.Generic;
using System.Linq;
using SPO.DataClass;
using System.Text;

namespace SPO.Logic
{
	public class MergerErrors
	{
		List<StoreError> list = new List<StoreError>();

		public void SetError(SPO.DataClass.ErrorType errorType, string errorMessage)
		{
			list.Add(new StoreError(errorType, errorMessage));
		}

		public StoreError Merge()
		{
			return InternalMerge();
		}

		StoreError InternalMerge()
		{
			// Starts from None with an empty message, so an empty list merges to "no error".
			StoreError result = new StoreError(ErrorType.None, string.Empty);

			if (list.Count > 0)
			{
				foreach (var item in list)
				{					
					result = MergeRule(result, item);
				}
			}

			return result;
		}

		/// <summary>
		/// Folds one stored error into the running result: same type with different text keeps the
		/// earlier entry, a worse type replaces it, so the worst error and its message remain.
		/// </summary>
		StoreError MergeRule(StoreError val1, StoreError val2)
		{
			if (val1.ErrorType == val2.ErrorType && val1.ErrorType > ErrorType.None && val1.ErrorMessage != val2.ErrorMessage)
			{
				return new StoreError(val1.ErrorType, val1.ErrorMessage);
			}

			if (val1.ErrorType != val2.ErrorType && val2.ErrorType > val1.ErrorType)
			{
				return val2;
			}

			return val1;
		}

		string MergeString(string val1, string val2)
		{
			var bult = new StringBuilder();
			bult.Append(val1);
			bult.Append("\n\n");
			bult.AppendLine(val2);

			return bult.ToString(); 
		}
		
	}
}
