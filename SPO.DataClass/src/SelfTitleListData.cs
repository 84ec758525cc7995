using System;
using System.Xml.Serialization;
using SPO.DataClass.Mergers;
using SPO.Validation;

namespace SPO.DataClass
{
	/// <summary>
	/// Общие поля для справок о доходах и расходах количество 
	/// листов справки о доходах и расходах, представляемой на себя 
	/// и силовые структуры где в разделе "справка заполняется" 
	/// указано "на себя"
	/// </summary>
	[System.Serializable]
	public class SelfTitleListData : BaseData
	{
		/// <summary>
		/// A new title page assumes permanent registration, no temporary one and a requested
		/// destination; -1 means no choice has been made for the actual address.
		/// </summary>
		public SelfTitleListData()
			: base()
		{
			IsHelpAvailable = true;
			IsPermanentAddress = true;
			IsTemporaryAddress = false;
			MatchesActualAddress = (int)ActualAddressMatchTypes.NoOne;
        }

		/// <summary>
		/// Тип справки
		/// </summary>
        public FormCode RefType { get; set; }
		[SPO.Validation.Validate(DisplayAs = "Тип справки")]
        public ReferenceInfoData Type { get; set; }

        /// <summary>
		/// Личные данные обьявителя
		/// </summary>
		[SPO.Validation.Validate(DisplayAs = "Личные данные лица, представляющего сведения")]
		public PersonalInfoData PersonalInfo { get; set; }

		/// <summary>
		/// Паспортные данные обьявителя
		/// </summary>
		[SPO.Validation.Validate(DisplayAs = "Паспортные данные")]
		public PassportInfoData PassportInfo { get; set; }

		/// <summary>
		/// Место работы/службы
		/// </summary>
		[SPO.Validation.Validate(DisplayAs = "Место работы/службы")]
		public PlaceWorkData PlaceWork { get; set; }

		/// <summary>
		/// Постоянная прописка
		/// </summary>
		public bool IsPermanentAddress { get; set; }
		[ValidateIfProperty("IsPermanentAddress", Condition.Equal, true, DisplayAs = "Постоянная регистрация")]
		public AddressSystemData AddressInfo { get; set; }

		/// <summary>
		/// Временная прописка
		/// </summary>
		public bool IsTemporaryAddress { get; set; }
		[ValidateIfProperty("IsTemporaryAddress", Condition.Equal, true, DisplayAs = "Временная регистрация")]
		public AddressSystemData TemporaryAddress { get; set; }

		/// <summary>
		/// Совпадает с фактическим
		/// </summary>
		public int MatchesActualAddress { get; set; }
		/// <summary>
		/// ActualAddress is checked only when MatchesActualAddress is 2; -1 and other values skip
		/// it.
		/// </summary>
		[ValidateIfProperty("MatchesActualAddress", Condition.Equal, (int)ActualAddressMatchTypes.Different, DisplayAs = "Адрес фактического проживания")]
		public AddressSystemData ActualAddress { get; set; }

		/// <summary>
		/// Указать куда и на каком основании будет представляется справка
		/// </summary>
		public bool IsHelpAvailable { get; set; }
		[ValidateIfProperty("IsHelpAvailable", Condition.Equal, true, DisplayAs = "Куда представляется справка")]
		public HelpAvailableData HelpAvailable { get; set; }
	
		/// <summary>
		/// The same title sheet in the model's section type, and back; the pages still hold this
		/// older type.
		/// </summary>
		public static implicit operator TitleList_Data(SelfTitleListData data)
		{
			return data == null ? null : new TitleList_Data
			{
				RefType = data.RefType,
				Type = data.Type,
				PersonalInfo = data.PersonalInfo,
				PassportInfo = data.PassportInfo,
				PlaceWork = data.PlaceWork,
				IsPermanentAddress = data.IsPermanentAddress,
				AddressInfo = data.AddressInfo,
				IsTemporaryAddress = data.IsTemporaryAddress,
				TemporaryAddress = data.TemporaryAddress,
				MatchesActualAddress = data.MatchesActualAddress,
				ActualAddress = data.ActualAddress,
				IsHelpAvailable = data.IsHelpAvailable,
				HelpAvailable = data.HelpAvailable
			};
		}

		public static implicit operator SelfTitleListData(TitleList_Data data)
		{
			return data == null ? null : Fill(new SelfTitleListData(), data);
		}

		protected static T Fill<T>(T result, TitleList_Data data) where T : SelfTitleListData
		{
			result.RefType = data.RefType;
			result.Type = data.Type;
			result.PersonalInfo = data.PersonalInfo;
			result.PassportInfo = data.PassportInfo;
			result.PlaceWork = data.PlaceWork;
			result.IsPermanentAddress = data.IsPermanentAddress;
			result.AddressInfo = data.AddressInfo;
			result.IsTemporaryAddress = data.IsTemporaryAddress;
			result.TemporaryAddress = data.TemporaryAddress;
			result.MatchesActualAddress = data.MatchesActualAddress;
			result.ActualAddress = data.ActualAddress;
			result.IsHelpAvailable = data.IsHelpAvailable;
			result.HelpAvailable = data.HelpAvailable;
			return result;
		}
}
}
