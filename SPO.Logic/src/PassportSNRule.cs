/*
 * Checks passport series and number as digit strings, four and six digits long and not all zeros,
 * raising warnings on the offending field and a summary warning on the passport's SN. It can start
 * from a PassportSerie or a PassportData and resolves the other from the parent chain. The check
 * is skipped when the passport's IsAnotherFormatOrIsCertificateOfBirth is set, and it always
 * returns true.
 */
using SPO.DataClass;
using SPO.Core;

namespace SPO.Logic
{
    public class PassportSNRule : IModelValidateRule
    {
        public static PassportSNRule Instance = new PassportSNRule();

        private PassportSNRule()
        { }

        public bool Evaluate(BaseData Item, string PropertyName)
        {
            PassportSerie snItem = Item as PassportSerie;
            PassportData sn = Item as PassportData;
            if (snItem != null)
            {
                // A series directly under a passport belongs to it. Otherwise the grandparent is
                // taken as the passport, unless the great-grandparent is a PassportData; then sn
                // keeps the value from the cast above.
                if (snItem.Parent is PassportData)
                {
                    sn = snItem.Parent as PassportData;
                }
                else if (!(snItem.Parent.Parent.Parent is PassportData))
                {
                    sn = snItem.Parent.Parent as PassportData;
                }
            }
            else
            {
                snItem = sn.SN;
            }

            if (sn.IsAnotherFormatOrIsCertificateOfBirth)
            {
                return true;
            }

            string msg = string.Empty;
            string seria = snItem.Serie;
            string number = snItem.Number;
            bool flgsrc = false;
            bool flgsrn = false;
            int vsrc = 0;
            int vsrn = 0;

            if (!string.IsNullOrWhiteSpace(seria))
            {
                msg = "Неверно заполнена серия";
                // An empty series is not flagged. "0000" parses to zero and "12a4" fails to parse,
                // so both are flagged, as is any length other than four.
                if ((seria.Length != 4) || !int.TryParse(seria, out vsrc) || (vsrc == 0))
                {
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Warning, msg, "Serie", snItem);
                    flgsrc = true;
                }
            }

            if (!string.IsNullOrWhiteSpace(number))
            {
                msg = "Неверно заполнен номер";
                if ((number.Length != 6) || !int.TryParse(number, out vsrn) || (vsrn == 0))
                {
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Warning, msg, "Number", snItem);
                    flgsrn = true;
                }
            }

            // Both flags together give the combined message. Otherwise the single flag's message
            // is repeated on SN, so the passport-level field mirrors the part-level warning.
            if (flgsrc && flgsrn != false)
            {
                msg = "Неверно заполнены серия и номер";
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Warning, msg, "SN", sn);
            }
            else if (flgsrc)
            {
                msg = "Неверно заполнена серия";
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Warning, msg, "SN", sn);
            }
            else if (flgsrn)
            {
                msg = "Неверно заполнен номер";
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Warning, msg, "SN", sn);
            }

            return true;
        }
    }
}
