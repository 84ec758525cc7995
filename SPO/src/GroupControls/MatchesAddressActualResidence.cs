namespace SPO.GroupControls
{
    /// <summary>
    /// Which registration the address of actual residence matches; the numbers are those the
    /// title sheet stores.
    /// </summary>
    public enum MatchesAddressActualResidence
    {
        None = -1,
        MatchesPermanentReg = 0,
        MatchesTemporaryReg = 1,
        NotMatchesReg = 2
    }
}
