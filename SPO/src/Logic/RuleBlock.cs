namespace SPO.Logic
{
    /// <summary>
    /// Groups of the logical control's messages.
    /// </summary>
    public enum RuleBlock
    {
        None,
        DifferencesSections,
        DifferencesDateReports,
        UnfilledFields
    }

    /// <summary>
    /// Whose declaration the logical control checks.
    /// </summary>
    public enum ControlType
    {
        OnSelf,
        OnFamilyMember,
        OnChild
    }
}
