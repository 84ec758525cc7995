/*
 * Holds twelve boolean auto-properties with public setters and no logic linking them, so each part
 * is toggled independently by callers.
 */
namespace SPO.UI
{
    /// <summary>
    /// Класс промежуточных результатов вычеркивания, для отображения или скрытия содержимого во вкладке вычеркивания
    /// </summary>
    public class ShowIntermediateResult
    {
        /// <summary>
        /// Every flag starts true, so a new instance shows the global part, both titles and all
        /// sections until a caller clears a flag.
        /// </summary>
        public ShowIntermediateResult()
        {
            Global = true;

            SectionSelfTitle = true;
            SectionFamilyMemberTitle = true;

            Section1 = true;
            Section2 = true;
            Section31 = true;
            Section32 = true;
            Section4 = true;
            Section51 = true;
            Section52 = true;
            Section61 = true;
            Section62 = true;
        }

        /// <summary>
        /// Nothing here makes the section flags depend on Global; any such rule belongs to the code
        /// reading them.
        /// </summary>
        public bool Global { get; set; }

        public bool SectionSelfTitle { get; set; }

        public bool SectionFamilyMemberTitle { get; set; }

        public bool Section1 { get; set; }

        public bool Section2 { get; set; }

        public bool Section31 { get; set; }

        public bool Section32 { get; set; }

        public bool Section4 { get; set; }

        public bool Section51 { get; set; }

        public bool Section52 { get; set; }

        public bool Section61 { get; set; }

        public bool Section62 { get; set; }
    }
}
