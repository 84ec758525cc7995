/*
 * Validates a SNILS string on AdditionalInformation, reporting errors on the SNILS field, and
 * always returns true. A value holding digits together with an underscore is flagged at once. A
 * value with no underscore is checked against the control number computed from its first nine
 * digits.
 */
using SPO.DataClass;
using SPO.Core;
using System.Linq;

namespace SPO.Logic
{
    public class SNILSRule : IModelValidateRule
    {
        public static SNILSRule Instance = new SNILSRule();

        private SNILSRule()
        { }

        public bool Evaluate(BaseData objInstance, string propertyName)
        {
            string msg = string.Empty;
            AdditionalInformation person = (AdditionalInformation)objInstance;
            string snils = person.SNILS;
            
            if (!string.IsNullOrWhiteSpace(snils) && snils.Any(char.IsDigit) && snils.Contains("_"))
            {
                msg = "Проверьте корректность введенного значения";
                CommonOperations.SetSimplePropErrorStatus(ErrorType.Error, msg, "SNILS", person);
            }

            if (!string.IsNullOrWhiteSpace(snils) && !snils.Contains("_"))
            {
                //Номер счета представляет собой 11-значную последовательность, разделенную двумя дефисами на три группы цифр
                // 3 цифры – 3 цифры – 3 цифры – 2 цифры.
                string vsnils = snils.Replace("-", "").Substring(0, 9);
                // After dashes are removed, the value here must have at least 11 characters, all
                // digits, or Substring and int.Parse throw.
                int csnils = int.Parse(snils.Replace("-", "").Substring(9, 2));
                int csum = 0;
                int i = 0;
                int valmultiply = 9;
                while (i < vsnils.Length)
                {
                    // Weights run from 9 down to 1: for 112233445 the sum is
                    // 9+8+14+12+15+12+12+8+5 = 95.
                    csum = csum + int.Parse(vsnils.ElementAt(i).ToString()) * valmultiply;
                    i++;
                    valmultiply = valmultiply - 1;
                }

                // Sums of 100 or 101 become 0, and larger sums are reduced modulo 101 until the
                // result is below 100. For example, 285 gives 83, and a remainder of exactly 100
                // becomes 0 on the next pass.
                while (csum >= 100)
                {
                    if (csum == 100 || csum == 101)
                    {
                        csum = 0;
                    }
                    if (csum > 101)
                    {
                        csum %= 101;
                    }
                }

                // Besides a checksum mismatch, a value whose first nine digits form a number below
                // 11998 is flagged whatever its checksum.
                if (csum != csnils || long.Parse(snils.Replace("-", "").Substring(0, 9)) < 11998)
                {
                    msg = "Проверьте корректность введенного значения";
                    CommonOperations.SetSimplePropErrorStatus(ErrorType.Error, msg, "SNILS", person);
                }
            }
            
            return true;
        }

    }
}
