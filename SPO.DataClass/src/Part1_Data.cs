/*
 * Stores the income section: five fixed income rows and a list of other incomes, written to XML.
 * Each of the five rows is cached in its own field and can be read singly or all together through
 * Incomes, which is the only form of these rows that is serialized. Reading Incomes first fills
 * any empty row field from the last known collection via InitStaticItems, then rebuilds that
 * collection from the row fields, sorted by Type. Each row getter and setter stamps its row's
 * Type, which is how InitStaticItems finds the row again later. Setting Incomes drops the row
 * fields, so they are re-read from the new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class Part1_Data : BaseData
    {
        /// <summary>
        /// Cache for the working-place row. Null means it has not been resolved yet, and the Work
        /// getter then tries InitStaticItems and, failing that, the stored "Work" value. The four
        /// fields below follow the same rule for their own Type.
        /// </summary>
        private IncomeRowData m_Work;
        private IncomeRowData m_Science;
        private IncomeRowData m_Art;
        private IncomeRowData m_BankAccount;
        private IncomeRowData m_Securities;
        /// <summary>
        /// Last collection read from or assigned to "Incomes". InitStaticItems resets it to null
        /// after taking rows from it, so the Incomes getter fetches it again before rebuilding.
        /// </summary>
        private BaseDataObservableCollection<IncomeRowData> m_Incomes;

        #region Доходы (Стр. 1.1-1.5)

        /// <summary>
        /// Written as &lt;IS&gt; with &lt;I&gt; items. This is the only XML form of the five rows,
        /// since every single-row property below carries XmlIgnore.
        /// </summary>
        [XmlArray(ElementName = "IS")]
        [XmlArrayItem(ElementName = "I")]
        public BaseDataObservableCollection<IncomeRowData> Incomes
        {
            get
            {
                // Fills the empty row fields from the last known collection before it is rebuilt;
                // without this, rows held only in that collection would be lost by the Clear
                // below. Example: if m_Incomes holds one Art row and m_Art is null, m_Art becomes
                // that row.
                if (m_Work == null || m_Science == null || m_Art == null || m_BankAccount == null || m_Securities == null)
                    InitStaticItems();

                // This is null on first use or right after InitStaticItems has run, so the current
                // stored collection is fetched again here.
                if (m_Incomes == null)
                    m_Incomes = GetPVal<BaseDataObservableCollection<IncomeRowData>>("Incomes");

                var res = new List<IncomeRowData>();

                // Contains (by Equals) keeps one row object from entering the list twice when two
                // fields hold it.
                if (m_Work != null)
                    if (!res.Contains(m_Work))
                        res.Add(m_Work);

                if (m_Science != null)
                    if (!res.Contains(m_Science))
                        res.Add(m_Science);

                if (m_Art != null)
                    if (!res.Contains(m_Art))
                        res.Add(m_Art);

                if (m_BankAccount != null)
                    if (!res.Contains(m_BankAccount))
                        res.Add(m_BankAccount);

                if (m_Securities != null)
                    if (!res.Contains(m_Securities))
                        res.Add(m_Securities);

                // The collection is rebuilt in place from the row fields, so it ends with at most
                // five rows, one per field. Extra rows of a Type already taken, and rows whose
                // Type matches no field, are removed. Example: stored Types [Art, WorkingPlace,
                // Art] with all fields empty leave two rows: the WorkingPlace row and the first
                // Art row.
                m_Incomes.Clear();
                // OrderBy sorts by the underlying StaticIncomeType values, so the list order does
                // not depend on which fields were filled first.
                foreach (var item in res.OrderBy(i => i.Type))
                    m_Incomes.Add(item);

                return m_Incomes;
            }
            set
            {
                // The cached rows are dropped, so the next read takes them from the new list.
                SetPVal("Incomes", value);
                m_Incomes = value;
                m_Work = m_Science = m_Art = m_BankAccount = m_Securities = null;
            }
        }

        /// <summary>
        /// Not serialized, so it is false again after loading. Work's ValidateIfProperty attribute
        /// refers to this property by name.
        /// </summary>
        [XmlIgnore]
        public bool IsWorkRequired { get; set; }

        [Validation.ValidateIfProperty("IsWorkRequired", Validation.Condition.Equal, true, DisplayAs = "Доход по основному месту работы")]
        [Validation.ValidateByRuleClass("TitleList_WorkingPlaceRule", "Work")]
        [Validation.DisplayingName("Доход по основному месту работы")]
        [XmlIgnore]
        public IncomeRowData Work 
        { 
            get 
            {
                // Lookup order: the cached field first, then the WorkingPlace row of m_Incomes via
                // InitStaticItems, then the separately stored "Work" value, which is then cached.
                if (m_Work == null)
                    InitStaticItems();

                var rd = m_Work ?? (m_Work = GetPVal<IncomeRowData>("Work"));
                // The Type is stamped on every read, so a row that came from the "Work" value
                // still sorts into the right place when Incomes orders by Type.
                if (rd != null)
                    rd.Type = StaticIncomeType.WorkingPlace;

                return rd;
            }
            set
            {
                // The row is kept in the cached field too, so it reaches the Incomes list.
                SetPVal("Work", value);
                m_Work = value;
                if (m_Work != null)
                    m_Work.Type = StaticIncomeType.WorkingPlace;
            }
        }
        /// <summary>
        /// Kept out of the XML, so it starts at its default after loading. Each property below has
        /// the same message and type pair.
        /// </summary>
        [XmlIgnore]
        public string Work_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Work_errorType { get; set; }

        [Validation.Validate]
        [Validation.DisplayingName("Доход от педагогической и научной деятельности")]
        [XmlIgnore]
        public IncomeRowData Science
        {
            get
            {
                if (m_Science == null)
                    InitStaticItems();

                // Same chain as Work: a Science row found in m_Incomes wins over the stored
                // "Science" value, because ?? stops at the first non-null.
                var rd = m_Science ?? (m_Science = GetPVal<IncomeRowData>("Science"));
                if (rd != null)
                    rd.Type = StaticIncomeType.Science;

                return rd;
            }
            set
            {
                // The row is stored under "Science" and cached. A null value leaves the field
                // empty, so the next read falls back to m_Incomes and then to the stored value
                // again.
                SetPVal("Science", value);
                m_Science = value;
                if (m_Science != null)
                    m_Science.Type = StaticIncomeType.Science;
            }
        }
        [XmlIgnore]
        public string Science_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Science_errorType { get; set; }

        [Validation.Validate]
        [Validation.DisplayingName("Доход от иной творческой деятельности")]
        [XmlIgnore]
        public IncomeRowData Art
        {
            get
            {
                if (m_Art == null)
                    InitStaticItems();

                // A row taken from m_Incomes by InitStaticItems takes precedence over the stored
                // "Art" value.
                var rd = m_Art ?? (m_Art = GetPVal<IncomeRowData>("Art"));
                if (rd != null)
                    rd.Type = StaticIncomeType.Art;

                return rd;
            }
            set
            {
                SetPVal("Art", value);
                m_Art = value;
                if (m_Art != null)
                    m_Art.Type = StaticIncomeType.Art;
            }
        }
        [XmlIgnore]
        public string Art_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Art_errorType { get; set; }

        [Validation.Validate]
        [Validation.DisplayingName("Доход от вкладов в банках, других кредитных организациях")]
        [XmlIgnore]
        public IncomeRowData BankAccount
        {
            get
            {
                if (m_BankAccount == null)
                    InitStaticItems();

                // The fallback is the same here, with the BankAccount Type and the "BankAccount"
                // key.
                var rd = m_BankAccount ?? (m_BankAccount = GetPVal<IncomeRowData>("BankAccount"));
                if (rd != null)
                    rd.Type = StaticIncomeType.BankAccount;

                return rd;
            }
            set
            {
                SetPVal("BankAccount", value);
                m_BankAccount = value;
                if (m_BankAccount != null)
                    m_BankAccount.Type = StaticIncomeType.BankAccount;
            }
        }
        [XmlIgnore]
        public string BankAccount_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType BankAccount_errorType { get; set; }

        [Validation.Validate]
        [Validation.DisplayingName("Доход от ценных бумаг и долей участия в коммерческих организациях")]
        [XmlIgnore]
        public IncomeRowData Securities
        {
            get
            {
                if (m_Securities == null)
                    InitStaticItems();

                // The fallback is the same here, with the Securities Type and the "Securities"
                // key.
                var rd = m_Securities ?? (m_Securities = GetPVal<IncomeRowData>("Securities"));
                if (rd != null)
                    rd.Type = StaticIncomeType.Securities;

                return rd;
            }
            set
            {
                SetPVal("Securities", value);
                m_Securities = value;
                if (m_Securities != null)
                    m_Securities.Type = StaticIncomeType.Securities;
            }
        }
        [XmlIgnore]
        public string Securities_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Securities_errorType { get; set; }

        /// <summary>
        /// Takes the first row of each Type from m_Incomes and ignores later rows of the same Type.
        /// A field already holding a row keeps it; a Type with no row leaves its field null.
        /// Clearing m_Incomes at the end makes the Incomes getter fetch a fresh copy before
        /// rebuilding.
        /// </summary>
        private void InitStaticItems()
        {
            if (m_Incomes != null)
            {
                m_Work = m_Work ?? m_Incomes.Where(i => i.Type == StaticIncomeType.WorkingPlace).FirstOrDefault();
                m_Science = m_Science ?? m_Incomes.Where(i => i.Type == StaticIncomeType.Science).FirstOrDefault();
                m_Art = m_Art ?? m_Incomes.Where(i => i.Type == StaticIncomeType.Art).FirstOrDefault();
                m_BankAccount = m_BankAccount ?? m_Incomes.Where(i => i.Type == StaticIncomeType.BankAccount).FirstOrDefault();
                m_Securities = m_Securities ?? m_Incomes.Where(i => i.Type == StaticIncomeType.Securities).FirstOrDefault();
            }
            m_Incomes = null;
        }

        #endregion

        /// <summary>
        /// Written as &lt;OID&gt;. This list goes straight through GetPVal and SetPVal: unlike
        /// Incomes, nothing here is cached, filtered or reordered.
        /// </summary>
        [XmlArray(ElementName = "OID")]
        [Validation.DisplayingName("Иные доходы")]
        [Validation.Validate]
        [Validation.ValidateByRuleClass("Part1_IncomesRule", "OtherIncomeData")]
        [XmlArrayItem(ElementName = "I")]
        public BaseDataObservableCollection<OtherIncomeRowData> OtherIncomeData
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<OtherIncomeRowData>>("OtherIncomeData");
            }
            set
            {
                SetPVal("OtherIncomeData", value);
            }
        }
        /// <summary>
        /// Runtime-only state, excluded from the XML.
        /// </summary>
        [XmlIgnore]
        public string OtherIncomeData_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType OtherIncomeData_errorType { get; set; }
    }
}
