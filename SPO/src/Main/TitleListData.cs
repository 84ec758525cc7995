/*
 * Builds the one-line Russian text summaries of a person's record for display. The record is held
 * in settable parts: personal, passport, work and address data plus address flags.
 * GetFIOAndPassport joins name, date and passport. GetPlaceWorkDataToString picks between current
 * job details or occupation and adds any claimed post. GetAddressToString picks a layout from the
 * two registration flags and has GetActualAddress append the actual-residence sentence chosen by
 * MatchesActualAddress. The static ShowMsgErr shows an error box with a fixed caption.
 */
using System.Text;
using System.Windows;
using SPO.DataClass;

namespace SPO.Main
{
    public class TitleListData : BaseData
    {
        /// <summary>
        /// Caption of every box raised by ShowMsgErr.
        /// </summary>
        private const string err_title = "Ошибка";

        public bool IsMember { get; set; } // Является ли членом

        public ReferenceInfoData ReferenceInfo { get; set; }
        public PersonalInfoData PersonalInfo { get; set; }
        public PassportInfoData PassportInfo { get; set; }
        public PlaceWorkData PlaceWorkData { get; set; }
        public bool IsPermamentAddress { get; set; } // Имеет постоянную регистрацию
        public AddressSystemData Address { get; set; }
        public bool IsTemporaryAddress { get; set; }  // Имеет временную регистрацию
        public AddressSystemData TemporaryAddress { get; set; }
        /// <summary>
        /// Read by GetActualAddress, which compares it with the MatchesAddressActualResidence
        /// values; any other value adds no actual-address text.
        /// </summary>
        public int MatchesActualAddress { get; set; } // Способ указания фактического адреса проживания
        public AddressSystemData ActualAddress { get; set; }
        public HelpAvailableData HelpAvailableData { get; set; }

        #region STATIC DEFENITION

        /// <summary>
        /// Static, so it can be called without a record; the box is modal, has only an OK button
        /// and uses the Hand icon.
        /// </summary>
        public static void ShowMsgErr(string msg)
        {
            MessageBox.Show(msg, err_title, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
        #endregion

        #region представление данных
        /// <summary>
        /// Получить краткую информацию о ФИО и паспорте
        /// </summary>
        /// <param name="boldFIO">Выделить ФИО полужирным начертанием</param>
        /// <returns></returns>
        public string GetFIOAndPassport(bool boldFIO = false)
        {
            var builder = new StringBuilder();

            // PersonalInfo and PassportInfo must be set before this call, as neither is checked
            // for null.
            string fio = PersonalInfo.ToString();
            // Tags are added only around a non-empty name, so an empty name never becomes an empty
            // bold pair.
            if (boldFIO && !string.IsNullOrEmpty(fio))
            {
                fio = string.Format("<b>{0}</b>", fio);
            }

            builder.AppendWith(fio, ", ");
            builder.AppendWith(PersonalInfo.GetDate(), ", ");
            builder.AppendWith(PassportInfo.ToString(), ", ");
            return builder.ToString();
        }

        /// <summary>
        /// Получить информацио о месте работы
        /// </summary>
        public string GetPlaceWorkDataToString()
        {
            var builder = new StringBuilder();
            // A working person is described by their job; anyone else gets only the "Род занятий"
            // line with Occupation.
            if (PlaceWorkData.IsWorking)
            {
                // When IsPublicService is set, the PublicService entry is used instead of Job.
                Job job = PlaceWorkData.IsPublicService ?
                    PlaceWorkData.PublicService : PlaceWorkData.Job;

                // A typed organization name wins; otherwise OrganizationCode is looked up, so it
                // must hold an integer string or int.Parse throws.
                if (!string.IsNullOrEmpty(job.Organization))
                {
                    builder.Append(job.Organization);
                }
                else if (!string.IsNullOrEmpty(job.OrganizationCode))
                {
                    builder.Append(FuncFoiv.SelectFoiv(int.Parse(job.OrganizationCode)).Name);
                }

                builder.AppendWith(job.Subdivision, ", ");

                // Same rule as the organization: a typed post wins, otherwise PostCode is looked
                // up and must parse as a Guid.
                if (!string.IsNullOrEmpty(job.Post))
                {
                    builder.AppendWith(job.Post, ", ");
                }
                else if (!string.IsNullOrEmpty(job.PostCode))
                {
                    builder.AppendWith(FuncPosition.SelectPosition(System.Guid.Parse(job.PostCode)).Name, ", ");
                }
            }
            else
            {
                builder.Append(string.Format("Род занятий: {0}", PlaceWorkData.Occupation));
            }

            // претендует
            if (PlaceWorkData.IsClaim)
            {
                string cPost = string.Empty;

                if (!string.IsNullOrEmpty(PlaceWorkData.ClaimJob.Post))
                {
                    cPost = PlaceWorkData.ClaimJob.Post;
                }
                else if (!string.IsNullOrEmpty(PlaceWorkData.ClaimJob.PostCode))
                {
                    cPost = FuncPosition.SelectPosition(System.Guid.Parse(PlaceWorkData.ClaimJob.PostCode)).Name;
                }

                // The claim phrase is added only if either a typed post or a looked-up post name
                // was found.
                if (!string.IsNullOrEmpty(cPost))
                {
                    builder.AppendWith(string.Format("претендую на должность {0}", cPost), ", ");
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Получить информацию об адресе
        /// </summary>
        public string GetAddressToString()
        {
            var builder = new StringBuilder();

            // Permanent only gives "Address (actual-residence sentence)"; with MatchesPermanentReg
            // that is the address, a space, then the sentence in brackets.
            if (IsPermamentAddress && !IsTemporaryAddress)
            {
                builder.AppendWith(
                    string.Format("{0}{1}",
                    Address.ToString(), GetActualAddress(MatchesActualAddress, " (", ")")), ". ");
            }
            else if (IsPermamentAddress && IsTemporaryAddress)
            {
                // With both registrations the temporary address and the ". "-prefixed residence
                // sentence are placed inside the brackets after the permanent address.
                builder.AppendWith(
                    string.Format("{0} (адрес временной регистрации: {1}{2})",
                    Address.ToString(), TemporaryAddress.ToString(), GetActualAddress(MatchesActualAddress, ". ", string.Empty)), " ");
            }
            else if (IsTemporaryAddress)
            {
                // Temporary only puts "(" straight after the address with no space. With neither
                // flag set the result is an empty string.
                builder.AppendFormat(
                    "{0}(временная регистрация{1})",
                    TemporaryAddress.ToString(), GetActualAddress(MatchesActualAddress, ". ", string.Empty));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Получить строку фактического совпадения адреса проживания
        /// </summary>
        /// <param name="MatchesActualAddress">Код совпадения адреса</param>
        /// <param name="beforeAddress">Текст перед адресом (при наличии фактического адреса)</param>
        /// <param name="afterAddress">Текст после адреса (при наличии фактического адреса)</param>
        private string GetActualAddress(int MatchesActualAddress, string beforeAddress, string afterAddress)
        {
            if (MatchesActualAddress == (int)GroupControls.MatchesAddressActualResidence.MatchesPermanentReg)
            {
                return string.Format("{0}Адрес фактического проживания совпадает с адресом постоянной регистрации{1}",
                    beforeAddress, afterAddress);
            }
            else if (MatchesActualAddress == (int)GroupControls.MatchesAddressActualResidence.MatchesTemporaryReg)
            {
                return string.Format("{0}Адрес фактического проживания совпадает с адресом временной регистрации{1}",
                    beforeAddress, afterAddress);
            }
            else if (MatchesActualAddress == (int)GroupControls.MatchesAddressActualResidence.NotMatchesReg)
            {
                // Placeholders are numbered out of order so beforeAddress still comes first and
                // the address sits inside the sentence.
                return string.Format("{1}Адрес фактического проживания: {0}{2}",
                    ActualAddress.ToString(), beforeAddress, afterAddress);
            }

            // An unrecognised code returns empty text, so the caller's brackets or ". " prefix are
            // left out as well.
            return string.Empty;
        }
        #endregion
    }
}
