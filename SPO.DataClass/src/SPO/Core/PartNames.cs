namespace SPO.Core
{
    /// <summary>
    /// Names of the declaration's sheets and sections, as the messages of the checks quote them.
    /// </summary>
    public static class PartNames
    {
        public const string TitleSheetName = "Титульный лист";
        public const string SelfSheetName = "Данные о себе";
        public const string FamilyMemberSheetName = "Данные о родственнике";
        public const string Part1SheetName = "Раздел 1 Сведения о доходах";
        public const string Part2SheetName = "Раздел 2 Сведения о расходах";
        public const string Part3SheetName = "Раздел 3 Сведения об имуществе";
        public const string Part3_1SheetName = "Раздел 3.1 Недвижимое имущество";
        public const string Part3_2SheetName = "Раздел 3.2 Транспортные средства";
        public const string Part4SheetName = "Раздел 4 Сведения о счетах в банках и иных кредитных организациях";
        public const string Part5SheetName = "Раздел 5 Сведения о ценных бумагах";
        public const string Part5_1SheetName = "Раздел 5.1 Акции и иное участие в коммерческих организациях и фондах";
        public const string Part5_2SheetName = "Раздел 5.2 Иные ценные бумаги";
        public const string Part6SheetName = "Раздел 6 Сведения об обязательствах имущественного характера";
        public const string Part6_1SheetName = "Раздел 6.1 Объекты недвижимого имущества, находящиеся в пользовании";
        public const string Part6_2SheetName = "Раздел 6.2 Срочные обязательства финансового характера";
    }
}
