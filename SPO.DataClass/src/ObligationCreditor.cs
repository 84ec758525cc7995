/*
 * Holds the creditor or debtor of an obligation: a role text with its list index, and the person
 * or company name, both of them required.
 */
using System;
using System.Xml.Serialization;

using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Holds information about Obligatoin Creditor (using in PO_6_2)
    /// </summary>
    [Serializable]
    public class ObligationCreditor : BaseData
    {
        public ObligationCreditor()
        {
            // A new entry starts with the role "Кредитор" at index 0, so the role is already
            // filled in instead of starting at -1.
            NameIndex = 0;
            Name = "Кредитор";
        }

        #region "Public"

        [XmlAttribute(AttributeName = "N")]
        [Required(DisplayAs = "Кредитор (должник)")]
        public string Name { get; set; }


        /// <summary>
        /// Список "Кредитор (должник)"
        /// </summary>
        [XmlAttribute(AttributeName = "NI")]
        public int NameIndex { get; set; }


        [XmlAttribute(AttributeName = "CY")]
        [Required(DisplayAs = "ФИО или наименование юр. лица")]
        public string Company { get; set; }

        #endregion


        #region Overrided methods

        /// <summary>
        /// Both parts go to AppendWith without an empty check, Name with the ", " separator and
        /// Company with ". ".
        /// </summary>
        public override string ToString()
        {
            var l_String = new System.Text.StringBuilder();

            l_String.AppendWith(Name, ", ");

            l_String.AppendWith(Company, ". ");

            return l_String.ToString();
        }
        #endregion
    }
}
