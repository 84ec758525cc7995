/*
 * Attaches shared rule instances to the model's sections according to its form, then builds the
 * messages shown before printing. Initialize adds rules to each section's Validators collection.
 * ValidateToPrint clears the model's ValidateMessages, calls M.Validate, and walks the model tree
 * by reflection, reading each X_errorType and X_errorMessage property pair. Along the way it
 * assembles section-and-path prefixed messages into the model, and finally groups the texts by
 * ErrorType. The walk relies on instance fields for the current top-level section name, the nested
 * display-name path and the list of unfilled fields. Those fields carry state for the length of
 * one pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SPO.Core;
using SPO.DataClass;

namespace SPO.Validation
{
	/// <summary>
	/// The fields below hold per-instance walk state, and the public constructor allows instances
	/// other than the shared one.
	/// </summary>
	public class ModelValidator
	{

		public static readonly ModelValidator Instance = new ModelValidator();
		

		public ModelValidator()
		{
		}
		

		/// <summary>
		/// Form4 and Form0 get no rules at all. Each call appends another set of references, and
		/// nothing here checks for rules that are already present.
		/// </summary>
		public void Initialize(Model M)
		{
			if (M.Form == FormCode.Form4 || M.Form == FormCode.Form0)
				return;
			
			AddPrintLogicValidators(M);

			AddCustomLogicValidators(M);
		}


		/// <summary>
		/// Only Form1 puts AddressRule on the applicant's title data; for Form2 and Form3 it goes
		/// on FamilyMemberData instead.
		/// </summary>
		public void AddOnSelfPrintLogicTitleDataValidators(Model M)
		{
			if (M.Form == FormCode.Form1)
			{
				M.SelfTitleData.Validators.Add(Logic.AddressRule.Instance);
			}

		}


		/// <summary>
		/// Added for every form that passes Initialize. PassportInfoRule is placed on PersonalInfo,
		/// on PassportInfo and on PreviousPassport, so each of those sections runs it.
		/// </summary>
		public void AddOnSelfCustomTitleDataValidators(Model M)
		{
			M.SelfTitleData.PlaceWork.Validators.Add(Logic.ApplicantDateRule.Instance);
			M.SelfTitleData.PersonalInfo.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);
			M.SelfTitleData.PersonalInfo.Validators.Add(Logic.DateBirthDayRule.Instance);
			M.SelfTitleData.PersonalInfo.Validators.Add(Logic.PassportInfoRule.Instance);
			M.SelfTitleData.PassportInfo.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);
			M.SelfTitleData.PassportInfo.Validators.Add(Logic.PassportInfoRule.Instance);
			M.SelfTitleData.PassportInfo.Validators.Add(Logic.PassportSNRule.Instance);
			M.SelfTitleData.AdditionalInfo.Validators.Add(Logic.SNILSRule.Instance);
			M.SelfTitleData.AdditionalInfo.Validators.Add(Logic.INNRule.Instance);
			M.SelfTitleData.PassportInfo.PreviousPassport.Validators.Add(Logic.PassportInfoRule.Instance);
		}


		/// <summary>
		/// One rule instance can serve several sections. For example, Part2_RealtyRule is attached
		/// to both RealEstate and ExpencesData, and Part1_IncomesRule to four sections.
		/// </summary>
		void AddPrintLogicValidators(Model M)
		{
			#region SPO_Controller.ValidateForm()

			M.ObligationsFinance.Validators.Add(Logic.Part6_2SecuritiesRule.Instance);

			M.RealEstate.Validators.Add(Logic.Part2_RealtyRule.Instance);
			M.ExpencesData.Validators.Add(Logic.Part2_RealtyRule.Instance);
			M.ExpencesData.Validators.Add(Logic.Part2_SecuritiesRule.Instance);
			M.ExpencesData.Validators.Add(Logic.Part2_VehiclesRule.Instance);
			M.VehiclesData.Validators.Add(Logic.Part2_VehiclesRule.Instance);

			M.OtherSecuritiesData.Validators.Add(Logic.Part2_SecuritiesRule.Instance);
			M.SecuritiesData.Validators.Add(Logic.Part2_SecuritiesRule.Instance);

			M.OtherSecuritiesData.Validators.Add(Logic.Part1_IncomesRule.Instance);
			M.SecuritiesData.Validators.Add(Logic.Part1_IncomesRule.Instance);
			M.BankAccountsData.Validators.Add(Logic.Part1_IncomesRule.Instance);
			M.IncomeData.Validators.Add(Logic.Part1_IncomesRule.Instance);

			AddOnSelfPrintLogicTitleDataValidators(M);

			// The family member section gets the address rule only on these two forms, matching
			// the title-data branch above.
			if (M.Form == FormCode.Form2 || M.Form == FormCode.Form3)
			{
				M.FamilyMemberData.Validators.Add(Logic.AddressRule.Instance);
			}
			#endregion
		}


		/// <summary>
		/// Within each section the rules are appended in the order listed, so their order in
		/// Validators follows these lines.
		/// </summary>
		void AddCustomLogicValidators(Model M)
		{
			#region Manager

			M.ObligationsFinance.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);
			M.ObligationsFinance.Validators.Add(Logic.DateEqualThanStateOnDateRule.Instance);
			M.ObligationsFinance.Validators.Add(Logic.DateLessThanStateOnDateRuleOtherMessage.Instance);
			M.ObligationsFinance.Validators.Add(Logic.DateInRepPeriodRule.Instance);
			M.ObligationsFinance.Validators.Add(Logic.DateLessThanDateToRule.Instance);
			M.ObligationsFinance.Validators.Add(Logic.DateLessThanStateOnDateRule.Instance);

			M.ObligationsRealEstatesData.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);
			M.ObligationsRealEstatesData.Validators.Add(Logic.DateEqualThanStateOnDateRule.Instance);
			M.ObligationsRealEstatesData.Validators.Add(Logic.DateMoreThanStateOnDateRuleForRealEstate.Instance);
			M.ObligationsRealEstatesData.Validators.Add(Logic.DateLessThanStateOnDateRuleOtherMessage.Instance);
			M.ObligationsRealEstatesData.Validators.Add(Logic.DateInRepPeriodRule.Instance);
			M.ObligationsRealEstatesData.Validators.Add(Logic.DateLessThanDateToRule.Instance);
			M.ObligationsRealEstatesData.Validators.Add(Logic.DateLessThanStateOnDateRule.Instance);

			M.OtherSecuritiesData.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);
			M.OtherSecuritiesData.Validators.Add(Logic.DateEqualThanStateOnDateRule.Instance);
			M.OtherSecuritiesData.Validators.Add(Logic.DateLessThanStateOnDateRuleOtherMessage.Instance);
			M.OtherSecuritiesData.Validators.Add(Logic.DateInRepPeriodRule.Instance);
			M.OtherSecuritiesData.Validators.Add(Logic.DateLessThanDateToRule.Instance);
			M.OtherSecuritiesData.Validators.Add(Logic.DateLessThanStateOnDateRule.Instance);

			M.SecuritiesData.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);
			M.SecuritiesData.Validators.Add(Logic.DateEqualThanStateOnDateRule.Instance);
			M.SecuritiesData.Validators.Add(Logic.DateLessThanStateOnDateRuleOtherMessage.Instance);
			M.SecuritiesData.Validators.Add(Logic.DateInRepPeriodRule.Instance);
			M.SecuritiesData.Validators.Add(Logic.DateLessThanDateToRule.Instance);
			M.SecuritiesData.Validators.Add(Logic.DateLessThanStateOnDateRule.Instance);

			M.BankAccountsData.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);
			M.BankAccountsData.Validators.Add(Logic.DateMoreThanRepPeriodDateToDateRuleForCheckDateBankAccount.Instance);
			M.BankAccountsData.Validators.Add(Logic.DateEqualThanStateOnDateRule.Instance);
			M.BankAccountsData.Validators.Add(Logic.DateLessThanStateOnDateRuleOtherMessage.Instance);
			M.BankAccountsData.Validators.Add(Logic.DateInRepPeriodRule.Instance);
			M.BankAccountsData.Validators.Add(Logic.DateLessThanDateToRule.Instance);
			M.BankAccountsData.Validators.Add(Logic.DateLessThanStateOnDateRule.Instance);

			// Vehicles and incomes use the year-based rules, while the other asset sections use
			// full-date rules.
			M.VehiclesData.Validators.Add(Logic.YearLessThan1900YearRule.Instance);
			M.VehiclesData.Validators.Add(Logic.YearMoreThanYearReportRule.Instance);

			M.RealEstate.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);
			M.RealEstate.Validators.Add(Logic.DateLessThanDateToRule.Instance);
			M.RealEstate.Validators.Add(Logic.DateLessThanStateOnDateRule.Instance);

			M.ExpencesData.Validators.Add(Logic.YearMoreThanYearReportRule.Instance);
			M.ExpencesData.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);
			M.ExpencesData.Validators.Add(Logic.YearLessThan1900YearRule.Instance);
			M.ExpencesData.Validators.Add(Logic.DateInRepPeriodRule.Instance);
			M.ExpencesData.Validators.Add(Logic.DateLessThanDateToRule.Instance);
			M.ExpencesData.Validators.Add(Logic.DateLessThanStateOnDateRule.Instance);


			M.IncomeData.Validators.Add(Logic.YearMoreThanYearReportRule.Instance);
			M.IncomeData.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);
			M.IncomeData.Validators.Add(Logic.YearLessThan1900YearRule.Instance);
			M.IncomeData.Validators.Add(Logic.TitleList_WorkingPlaceRule.Instance);
			M.IncomeData.Validators.Add(Logic.DateInRepPeriodRule.Instance);


			// TitleList_WorkingPlaceRule is attached both here and on IncomeData, so both the
			// place-of-work section and the income section carry it.
			M.CurrentPersonData.PlaceWork.Validators.Add(Logic.TitleList_WorkingPlaceRule.Instance);
			M.CurrentPersonData.Validators.Add(Logic.ApplicantDateRule.Instance);
			M.CurrentPersonData.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);

			AddOnSelfCustomTitleDataValidators(M);

			// The family member's personal, passport and additional info get the same rule set as
			// the applicant, but only on Form2 and Form3.
			if (M.Form == FormCode.Form2 || M.Form == FormCode.Form3)
			{
				M.FamilyMemberData.PersonalInfo.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);
				M.FamilyMemberData.PersonalInfo.Validators.Add(Logic.DateBirthDayRule.Instance);
				M.FamilyMemberData.PersonalInfo.Validators.Add(Logic.DateLessThan1900YearToRule.Instance);
				M.FamilyMemberData.PersonalInfo.Validators.Add(Logic.PassportInfoRule.Instance);
				M.FamilyMemberData.PassportInfo.Validators.Add(Logic.PassportInfoRule.Instance);
				M.FamilyMemberData.PassportInfo.Validators.Add(Logic.PassportSNRule.Instance);
				M.FamilyMemberData.AdditionalInfo.Validators.Add(Logic.SNILSRule.Instance);
				M.FamilyMemberData.AdditionalInfo.Validators.Add(Logic.INNRule.Instance);
				M.FamilyMemberData.PassportInfo.PreviousPassport.Validators.Add(Logic.PassportInfoRule.Instance);

			}
			#endregion
		}

		/// <summary>
		/// Attribute-based checks are delegated entirely to AttrValidator's shared instance.
		/// </summary>
		public void ValidateByAttrs(BaseData objInstance)
		{
			SPO.Validation.AttrValidator.Instance.Validate(objInstance);
		}

		/// <summary>
		/// Display name of the top-level model section currently being walked;
		/// GetAllEmptyModelMessages sets it for each section.
		/// </summary>
		string displayNamePropertyLevel1;

		/// <summary>
		/// Collects quoted names of fields with ErrorType.Error within one top-level section. It is
		/// emptied after each section.
		/// </summary>
		StringBuilder stringErrorUnfilledLevel3 = new StringBuilder();
		StringBuilder stringErrorDifferencesDateLevel3 = new StringBuilder();
		/// <summary>
		/// Stack of display names from the section down to the current nested object. Names are
		/// pushed before recursing and removed afterwards.
		/// </summary>
		List<string> displayNamePathLevel2 = new List<string>();
		StringBuilder stringErrorUnfilledLevel1 = new StringBuilder();

		/// <summary>
		/// Formats each element with format and concatenates the results. For example, ["Passport",
		/// "Old"] with "{0} - " gives "Passport - Old - ". A null or empty list gives an empty
		/// string.
		/// </summary>
		string GetStringFromList(IEnumerable<string> list, string format)
		{
			if (list != null && list.Count() > 0)
			{
				var result = new StringBuilder();
				foreach (string property in list)
				{
					result.AppendFormat(format, property);
				}
				return result.ToString();
			}
				
			return string.Empty;
		}

		/// <summary>
		/// Returns true only when message is one of PassportInfoRule.messages and an existing model
		/// message of the same type already ends with it. This stops a prefixed copy of the same
		/// passport message from being added twice.
		/// </summary>
		bool ContainEndSubtringMessagePassport(BaseData objInst, ErrorType type, string message)
		{
			bool bContains = false;
			bool containMessage = false;

			foreach (string item in SPO.Logic.PassportInfoRule.messages)
			{
				if (message == item)
				{
					containMessage = true;
					break;
				}
			}

			if (containMessage)
				foreach (ErrorMessageItem item in objInst.Model.ValidateMessages)
				{
					if (item.Type == type && item.Message.EndsWith(message))
					{
						bContains = true;
						break;
					}
				}

			return bContains;
		}

		/// <summary>
		/// Recursive walk over one object in three passes: its own error pairs, then its nested
		/// single objects, then its nested lists.
		/// </summary>
		void GetAllEmptyObjectMessages(BaseData objInst, int ListIndex)
		{
			string displayNameProperty = null;
			
			foreach (string item in objInst.ErrorTypePropertyNames)
			{
				// Pairs rely on a naming rule. For "Sum_errorType", the message comes from
				// "Sum_errorMessage", and the display name comes from member "Sum". First throws
				// if no member with that name exists.
				var errorType = (ErrorType)objInst.GetType().GetProperty(item).GetValue(objInst, null);
				var errorMsg = (string)objInst.GetType().GetProperty(item.Replace("errorType", "errorMessage")).GetValue(objInst, null);

				var member = objInst.GetType().GetMember(item.Replace("_errorType", ""))
									.First();
				
				displayNameProperty = SimpleDisplayNameGetter.GetDisplayName(member);

				if (errorType != ErrorType.None)
				{
					// Error fields are not added as messages here. Each one is appended to the
					// unfilled list, prefixed by the path. With path ["Passport"] and display name
					// "Number", the entry is "Passport - Number" in quotes, separated from earlier
					// entries by ", ".
					if (errorType == ErrorType.Error)
					{
						if (stringErrorUnfilledLevel3.Length > 0)
							stringErrorUnfilledLevel3.Append(", ");
						stringErrorUnfilledLevel3.AppendFormat(string.IsNullOrWhiteSpace(displayNameProperty) ? "\"{1}\"" :
							"\"{1}{0}\"", displayNameProperty,
							GetStringFromList(displayNamePathLevel2, "{0} - "));
					}
					else if (errorType == ErrorType.PreviousPassport)
					{
						if (!string.IsNullOrWhiteSpace(displayNameProperty) && !string.IsNullOrWhiteSpace(displayNamePropertyLevel1) &&
							!ContainEndSubtringMessagePassport(objInst, errorType, errorMsg))
						{
							var message = string.Format("{0}. {1}{2}", displayNamePropertyLevel1,
								GetStringFromList(displayNamePathLevel2,
								"{0}. "), errorMsg);
							if (!objInst.Model.ContainValidateMessages(errorType, message))
								objInst.Model.AddValidateMessages(errorType, message);
						}
					}
					else if (errorType == ErrorType.ErrorYearOnly)
					{
						// The message becomes "Level1 - Path - Name. text". It is skipped when a
						// name is blank or for the single fixed name-and-message pair that
						// ContainErrorYearInncorrect matches.
						if (!string.IsNullOrWhiteSpace(displayNameProperty) && !string.IsNullOrWhiteSpace(displayNamePropertyLevel1) &&
							!ContainErrorYearInncorrect(displayNameProperty, errorMsg))

						{
							var message = string.Format("{0} - {1}{2}. {3}", displayNamePropertyLevel1, GetStringFromList(displayNamePathLevel2,
								"{0} - "), displayNameProperty, errorMsg);

							if (!objInst.Model.ContainValidateMessages(errorType, message))
								objInst.Model.AddValidateMessages(errorType, message);
						}
					}
					else if (!objInst.Model.ContainValidateMessages(errorType, errorMsg))
					{
						objInst.Model.AddValidateMessages(errorType, errorMsg);
					}
				}
			}

			// Nested objects: their display name is added to the path only if it is non-blank,
			// then removed after the recursion so sibling properties do not inherit it.
			foreach (string item in objInst.BaseDataObjectsPropertyNames)
			{
				var val = objInst.GetType().GetProperty(item).GetValue(objInst, null);

				var member = objInst.GetType().GetMember(item)
									.FirstOrDefault();

				displayNameProperty = SimpleDisplayNameGetter.GetDisplayName(member);

				if (!string.IsNullOrWhiteSpace(displayNameProperty))
					displayNamePathLevel2.Add(displayNameProperty);
				
				if (val != null)
				{
					// Single nested objects are passed -1 as their index, while list elements get
					// their position.
					GetAllEmptyObjectMessages((BaseData)val, -1);
				}

				displayNamePathLevel2.Remove(displayNameProperty);
			}

			// Every element of a list shares the list's display name in the path. Messages
			// therefore name the list, not the element position.
			foreach (string item in objInst.ListOfObjectsPropertyNames)
			{
				var val = objInst.GetType().GetProperty(item).GetValue(objInst, null);

				var member = objInst.GetType().GetMember(item)
									.FirstOrDefault();

				displayNameProperty = SimpleDisplayNameGetter.GetDisplayName(member);

				if (!string.IsNullOrWhiteSpace(displayNameProperty))
					displayNamePathLevel2.Add(displayNameProperty);
				

				if (val != null)
				{
					// Cast throws InvalidCastException if an element is not a BaseData.
					var list = Enumerable.Cast<BaseData>((System.Collections.IEnumerable)val).ToList();

					if (list != null)
					{
						for (int i = 0; i < list.Count(); i++)
						{
							GetAllEmptyObjectMessages(list[i], i);
						}
					}
				}

				displayNamePathLevel2.Remove(displayNameProperty);
			}
		}

		/// <summary>
		/// True only for one exact display-name and message pair; the comparison is case-sensitive
		/// and compares whole strings.
		/// </summary>
		bool ContainErrorYearInncorrect(string displayNameproperty, string message)
		{
			if(displayNameproperty == "Год изготовления" && message == "Проверьте корректность указанных сведений")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds every non-None message of objInst without a duplicate check, then hands each list
		/// element to GetAllEmptyObjectMessages.
		/// </summary>
		void GetAllEmptyChildObjectMessages(BaseData objInst, int ListIndex, 
			ref string resultFields)
		{
		
			foreach (string item in objInst.ErrorTypePropertyNames)
			{
				var errorType = (ErrorType)objInst.GetType().GetProperty(item).GetValue(objInst, null);
				var errorMsg = (string)objInst.GetType().GetProperty(item.Replace("errorType", "errorMessage")).GetValue(objInst, null);

				if (errorType != ErrorType.None)
				{
					objInst.Model.AddValidateMessages(errorType, errorMsg);
				}
			}

			foreach (string item in objInst.BaseDataObjectsPropertyNames)
			{
				var val = objInst.GetType().GetProperty(item).GetValue(objInst, null);
			}

			foreach (string item in objInst.ListOfObjectsPropertyNames)
			{
				var val = objInst.GetType().GetProperty(item).GetValue(objInst, null);

				if (val != null)
				{
					var list = (List<BaseData>)val;

					for (int i = 0; i < list.Count(); i++)
					{
						GetAllEmptyObjectMessages(list[i], i);
					}
				}
			}
		}

		/// <summary>
		/// Top-level walk: for each section of the model, it sets the level-one name, clears the
		/// path and recurses. If any Error fields were gathered, it adds one Error message listing
		/// them, then clears the builders before the next section.
		/// </summary>
		void GetAllEmptyModelMessages(BaseData objInst, int ListIndex)
		{
			var modelPart = (Model)objInst;
			
			foreach (string item in objInst.BaseDataObjectsPropertyNames)
			{
				var val = objInst.GetType().GetProperty(item).GetValue(objInst, null);

				var member = objInst.GetType().GetMember(item)
									.FirstOrDefault();
				
				displayNamePropertyLevel1 = SimpleDisplayNameGetter.GetDisplayName(member);
				
  
				// The applicant's title data is named after the title sheet alone on Form1. On
				// other forms it is named "title - self".
				if (member.Name == "SelfTitleData" && modelPart.Form == FormCode.Form1)
				{
					displayNamePropertyLevel1 = PartNames.TitleSheetName;
				}

				if (member.Name == "SelfTitleData" && modelPart.Form != FormCode.Form1)
				{
					displayNamePropertyLevel1 = string.Format("{0} - {1}", PartNames.TitleSheetName, PartNames.SelfSheetName);
				}

				// On forms other than Form1, the family member section gets the "title - family
				// member" name instead of its display name.
				if (member.Name == "FamilyMemberData" && modelPart.Form != FormCode.Form1)
				{
					displayNamePropertyLevel1 = string.Format("{0} - {1}", PartNames.TitleSheetName, PartNames.FamilyMemberSheetName);
				}

				// The path is cleared so that names left from the previous section cannot prefix
				// this one.
				displayNamePathLevel2.Clear();
				if (val != null)
				{
					GetAllEmptyObjectMessages((BaseData)val, -1);
				}


				// If the section has no non-blank name, the collected fields produce no message
				// and are discarded by the clears below.
				if (stringErrorUnfilledLevel3.Length > 0 &&
					!string.IsNullOrWhiteSpace(displayNamePropertyLevel1))
				{
					// For example, with a section named "Part 2" and collected fields "A", "B",
					// one Error message is added stating that "Part 2" still has the unfilled
					// fields "A", "B".
					stringErrorUnfilledLevel1.AppendFormat(
						"В разделе \"{0}\" остались незаполненные поля: {1}. ", displayNamePropertyLevel1,
						stringErrorUnfilledLevel3);

					modelPart.AddValidateMessages(ErrorType.Error,
						stringErrorUnfilledLevel1.ToString());

				}

				stringErrorUnfilledLevel3.Clear();
				stringErrorUnfilledLevel1.Clear();

			}
		}
		
		/// <summary>
		/// Returns a dictionary with exactly these five keys, each created up front so that every
		/// key is present even when its list is empty.
		/// </summary>
		public System.Collections.Generic.IDictionary<ErrorType, System.Collections.Generic.List<string>> ValidateToPrint(Model M)
		{
			// Clearing first keeps messages from an earlier pass out of the result and resets the
			// ContainValidateMessages duplicate checks.
			M.ValidateMessages.Clear();
			M.Validate();

			GetAllEmptyModelMessages(M, -1);

			var groups = new Dictionary<ErrorType, List<string>>();
			
			groups.Add(ErrorType.None, new List<string>());
			groups.Add(ErrorType.Great, new List<string>());
			groups.Add(ErrorType.PreviousPassport, new List<string>());
			groups.Add(ErrorType.Error, new List<string>());
			groups.Add(ErrorType.ErrorYearOnly, new List<string>());

			foreach (var item in M.ValidateMessages)
			{
				groups[item.Type].Add(item.Message);
			}

			return groups;

		}
	}
}
