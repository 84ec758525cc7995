/*
 * Holds the title-page data: personal, passport, extra, work and address details. It builds
 * display strings from them. One constructor fills defaults for a new form. The other takes the
 * values from a TitleList_Data. The Get…ToString methods read these properties and join pieces
 * through AppendWith; dictionary lookups turn organization and post codes into names.
 */
using SPO.DataClass;
using System;
using System.Linq;
using System.Text;

namespace SPO.UI
{
    /// <summary>
    /// Данные на титульном листе
    /// </summary>
    public class TitleListData : BaseData
    {
        const string err_title = "Ошибка";

        /// <summary>
        /// Defaults: the person works and has a PublicServiceData set, only a permanent address is
        /// given, and the actual address matches it (0). ReferenceInfo gets the zero value of
        /// ReferenceType. TemporaryAddress and ActualAddress stay null, so they must be assigned
        /// before setting IsTemporaryAddress or a MatchesActualAddress other than 0 and 1.
        /// </summary>
        public TitleListData()
        {
            IsHelpAvailible = true;
            ReferenceInfo = new ReferenceInfoData() { Type = (ReferenceType)0 };
            PersonalInfo = new PersonData();
            PassportInfo = new PassportData();
            AdditionalInfo = new AdditionalInformation();
            PlaceWorkData = new WorkPlaceData()
            {
                IsWorking = true,
                PublicService = new PublicServiceData()
            };
            IsPermamentAddress = true;
            Address = new AddressSystemData();
            IsTemporaryAddress = false;
            MatchesActualAddress = 0;   //совпадает с постоянной регистрацией
            HelpAvailableData = new HelpAvailableData();
        }

        /// <summary>
        /// Takes each value straight from data; TitleList_Data's MatchActualAddressType maps to
        /// MatchesActualAddress. MatchAddressInfoType and MatchTemporaryAddressType are set here
        /// but not read in this class.
        /// </summary>
        public TitleListData(TitleList_Data data)
        {
            ReferenceInfo = data.Type;
            PersonalInfo = data.PersonalInfo;
            AdditionalInfo = data.AdditionalInfo;
            PassportInfo = data.PassportInfo;
            PlaceWorkData = data.PlaceWork;
            IsPermamentAddress = data.IsPermanentAddress;
            MatchAddressInfoType = data.MatchAddressInfoType;
            Address = data.AddressInfo;
            IsTemporaryAddress = data.IsTemporaryAddress;
            MatchTemporaryAddressType = data.MatchTemporaryAddressType;
            TemporaryAddress = data.TemporaryAddress;
            MatchesActualAddress = data.MatchActualAddressType;
            ActualAddress = data.ActualAddress;
            IsHelpAvailible = data.IsHelpAvailable;
            HelpAvailableData = data.HelpAvailable;
        }

        public bool IsHelpAvailible { get; set; }
        public ReferenceInfoData ReferenceInfo { get; set; }
        public PersonData PersonalInfo { get; set; }
        public PassportData PassportInfo { get; set; }
        public AdditionalInformation AdditionalInfo { get; set; }
        public WorkPlaceData PlaceWorkData { get; set; }
        public bool IsPermamentAddress { get; set; }
        public int MatchAddressInfoType { get; set; }
        public AddressSystemData Address { get; set; }
        public bool IsTemporaryAddress { get; set; }
        public int MatchTemporaryAddressType { get; set; }
        public AddressSystemData TemporaryAddress { get; set; }
        public int MatchesActualAddress { get; set; }
        public AddressSystemData ActualAddress { get; set; }
        public HelpAvailableData HelpAvailableData { get; set; }

        public static void ShowMsgErr(string msg)
        {
            // Uses the shared "Ошибка" title and a single OK button.
            Message.Show(msg, err_title, MessageButtonTypes.OK);
        }


        /// <summary>
        /// Строковое представление ФИО субъекта декларирования и информации о его документе
        /// </summary>
        /// <param name="boldFIO">выделить ФИО жирным</param>
        public string GetFIOAndPassport(bool boldFIO = false)
        {
            StringBuilder sb = new StringBuilder();

            //подготовить строку ФИО
            var fio = PersonalInfo.ToString();
            if (boldFIO && !string.IsNullOrEmpty(fio))
            {
                // Tags are added only to a non-empty name, e.g. "<b>Name Surname</b>", so an empty
                // name never produces empty bold tags.
                fio = string.Format("<b>{0}</b>", fio);
            }
            // Name, birth date, passport text and extra info go in that order, each passed to
            // AppendWith with ", " as the separator.
            sb.AppendWith(fio, ", ");
            sb.AppendWith(PersonalInfo.GetDate(), ", ");
            sb.AppendWith(PassportInfo.ToString(), ", ");
            sb.AppendWith(AdditionalInfo.ToString(), ", ");

            return sb.ToString();
        }

        //Сведения о работе
        /// <summary>
        /// Строковое представление информации о месте работе
        /// </summary>
        public string GetPlaceWorkDataToString()
        {
            StringBuilder sb = new StringBuilder();
            if (PlaceWorkData.IsWorking)
            {
                // IsPublicService picks the PublicService data over Job, so only one job's details
                // are printed.
                JobData job = PlaceWorkData.IsPublicService ? PlaceWorkData.PublicService : PlaceWorkData.Job;

                //организация работы
                if (!string.IsNullOrEmpty(job.Organization))
                {
                    sb.Append(job.Organization);
                }
                else
                    if (!string.IsNullOrEmpty(job.OrganizationCode))
                {
                    sb.Append(FuncFoiv.SelectFoiv(int.Parse(job.OrganizationCode)).Name);
                }
                //подразделение
                sb.AppendWith(job.Subdivision, ", ");
                //должность
                if (!string.IsNullOrEmpty(job.Post))
                {
                    sb.AppendWith(job.Post, ", ");
                }
                else if (!string.IsNullOrEmpty(job.PostCode))
                {
                    sb.AppendWith(FuncPosition.SelectPosition(Guid.Parse(job.PostCode)).Name, ", ");
                }
            }
            else
            {
                //род занятий
                sb.Append(string.Format("Род занятий: {0}", PlaceWorkData.Occupation));
            }

            //имеется/претендую на должность
            if (PlaceWorkData.IsClaim)
            {
                string claimJobName = string.Empty;
                //должность
                if (!string.IsNullOrEmpty(PlaceWorkData.ClaimJob.Post))
                {
                    claimJobName = PlaceWorkData.ClaimJob.Post;
                }
                else if (!string.IsNullOrEmpty(PlaceWorkData.ClaimJob.PostCode))
                {
                    claimJobName = FuncPosition.SelectPosition(Guid.Parse(PlaceWorkData.ClaimJob.PostCode)).Name;
                }
                // The claimed post is added only when a name was found, so IsClaim with neither
                // Post nor PostCode adds nothing.
                if (!string.IsNullOrEmpty(claimJobName))
                {
                    sb.AppendWith(string.Format("претендую на должность {0}", claimJobName), ", ");
                }
            }

            return sb.ToString();
        }

        //Сведения об адресе системный вариант
        /// <summary>
        /// Строка с информацией о проживании
        /// </summary>
        public string GetAddressToString()
        {
            StringBuilder sb = new StringBuilder();
            // Three layouts. With a permanent address only and MatchesActualAddress 0, the result
            // is the address followed by " (" and the text that the actual address matches the
            // permanent one, then ")". With both addresses, the temporary one goes in parentheses.
            // With only a temporary one, the permanent address is given as missing. With neither,
            // the result is empty.
            if (IsPermamentAddress && !IsTemporaryAddress)
            {
                sb.AppendWith(string.Format("{0}{1}", Address.ToString(), GetActualAddress(MatchesActualAddress, " (", ")")), ". ");
            }
            else if (IsPermamentAddress && IsTemporaryAddress)
            {
                sb.AppendWith(string.Format("{0} (адрес временной регистрации: {1}{2})", Address.ToString(), TemporaryAddress.ToString(), GetActualAddress(MatchesActualAddress, ". ", string.Empty)), " ");
            }
            else if (IsTemporaryAddress)
            {
                sb.AppendFormat("Адрес регистрации: отсутствует (адрес временной регистрации: {0}{1})", TemporaryAddress.ToString(), GetActualAddress(MatchesActualAddress, ". ", string.Empty));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Параметры адреса фактического проживания
        /// </summary>
        /// <param name="beforeAddress">перед адресом</param>
        /// <param name="afterAddress">после адреса</param>
        /// <returns></returns>
        private string GetActualAddress(int MatchesActualAddress, string beforeAddress, string afterAddress)
        {
            if (MatchesActualAddress == 0)
            {
                return string.Format("{0}Адрес фактического проживания совпадает с адресом постоянной регистрации{1}"
                       , beforeAddress, afterAddress);
            }
            else if (MatchesActualAddress == 1)
            {
                return string.Format("{0}Адрес фактического проживания совпадает с адресом временной регистрации{1}"
                    , beforeAddress, afterAddress);
            }
            else
            {
                // The placeholders are out of order on purpose: {1} is beforeAddress, {0} the
                // address and {2} afterAddress.
                return string.Format("{1}Адрес фактического проживания: {0}{2}",
                                              ActualAddress.ToString(), beforeAddress, afterAddress);
            }
        }
    }
}
