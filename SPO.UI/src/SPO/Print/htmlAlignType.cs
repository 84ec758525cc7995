namespace SPO.Print
{
    /// <summary>
    /// HTML alignment; none leaves alignment unset.
    /// </summary>
    public enum htmlAlignType
    {
        none,
        center,
        left,
        right
    }
}
