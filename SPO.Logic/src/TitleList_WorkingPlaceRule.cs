namespace SPO.Logic
{
	/// <summary>
	/// Обертка для правила TitleList_WorkingPlaceRule
	/// Пользователь, если указал место работы (на титульном листе), а также рабочик доход в разделе 1 формы - валидатор заставит указать основное, если оно не указано (= 0).
	/// </summary>
	public class TitleList_WorkingPlaceRule : IModelValidateRule
	{
		/// <summary>
		/// Shared instance; the private constructor allows no other.
		/// </summary>
		public static TitleList_WorkingPlaceRule Instance = new TitleList_WorkingPlaceRule();

		private TitleList_WorkingPlaceRule()
		{
		}

		public bool Evaluate(SPO.DataClass.BaseData Item, string PropertyName)
		{
			var model = Item.Model;

			// Место работы: проверка
			var workProperty = model.CurrentPersonData.PlaceWork;
			// Counts as a workplace only when working is set and the workplace section itself
			// passes validation.
			var isWorkingFilled = workProperty.IsWorking && workProperty.IsValid;

			// Раздел 1: доход по основному месту работы
			var incomeData = model.IncomeData.Work;
			// Income counts as filled only when the main-work entry has no Error and its total is
			// nonzero; a total of 0.0 means not entered.
			var isIncomeFilled = incomeData.errorType != SPO.DataClass.ErrorType.Error && incomeData.GetTotal() != 0.0M;

			// Clears any earlier Sum status first, so a previous warning does not stay after the
			// data is corrected.
			SPO.Core.CommonOperations.SetSimplePropErrorStatus(SPO.DataClass.ErrorType.None, string.Empty, "Sum",
								incomeData);

			if (isWorkingFilled && !isIncomeFilled)
			{
				SPO.Core.CommonOperations.SetSimplePropErrorStatus(SPO.DataClass.ErrorType.Great,
					string.Format("Вы указали место работы (службы) при заполнении титульного листа, но не указали доход по основному месту работы в \"{0}\"", 
					SPO.Core.PartNames.Part1SheetName),
									"Sum", incomeData);
			}

			// Working set but invalid is not reported here; only working unset with income present
			// gives the reverse warning.
			if (!workProperty.IsWorking)
			{
				if (isIncomeFilled)
					SPO.Core.CommonOperations.SetSimplePropErrorStatus(SPO.DataClass.ErrorType.Great,
						string.Format("Вы указали доход по основному месту работы в \"{0}\", но не указали основное место работы (службы) при заполнении титульного листа",
						SPO.Core.PartNames.Part1SheetName),
										"Sum", incomeData);
			}

			// Always returns true; the outcome is recorded only through the Sum error status.
			return true;
		}
	}
}
