/*
 * Holds fixed details of a recent file. The constructor stores the file name and status, and turns
 * the form code into text. It reads the surname, name, StateOn and report date from AFIO through
 * IFIOInfo, so later changes to that object don't show here.
 */
using SPO.Main;

namespace SPO
{
    public class RecentFileInfo
    {
        string FFileName;
        string FSurname;
        string FName;
        string FStateOn;
        string FFormCode;
        bool FStatus;
        string reportDate;

        public string FileName
        {
            get { return FFileName; }
        }
        public string Surname
        {
            get { return FSurname; }
        }
        public string name
        {
            get { return FName; }
        }
        public string StateOn
        {
            get { return FStateOn; }
        }
        public string FormCode
        {
            get { return FFormCode; }
        }
        public bool Status
        {
            get { return FStatus; }
        }

        public string ReportDate
        {
            get
            {
                return reportDate;
            }
        }

        /// <summary>
        /// Конструкор
        /// </summary>
        public RecentFileInfo(string AFileName, object AFIO, int AFormCode, bool AStatus)
        {
            FFileName = AFileName;
            // AFIO must implement IFIOInfo, or the as-cast yields null and this call throws
            // NullReferenceException after only FFileName is set.
            FSurname = (AFIO as IFIOInfo).GetFIOSurName();
            FName = (AFIO as IFIOInfo).GetFIOName();
            FStateOn = (AFIO as IFIOInfo).GetStateOn();
            FFormCode = AFormCode.ToString();
            FStatus = AStatus;
            reportDate = (AFIO as IFIOInfo).GetReportDate();
        }
    }
}
