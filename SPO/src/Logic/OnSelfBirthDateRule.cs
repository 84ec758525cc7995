namespace SPO.Logic
{
    /// <summary>
    /// The filer's birth date on a spouse's or child's declaration; messages carry "(Сведения о
    /// себе)".
    /// </summary>
    public class OnSelfBirthDateRule : BirthDateRule
    {
        protected override string Sheet
        {
            get { return " (Сведения о себе)"; }
        }
    }
}
