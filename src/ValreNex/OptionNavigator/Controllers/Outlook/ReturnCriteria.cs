namespace ValreNex.OptionNavigator.Controllers.Outlook
{
    /// <summary>
    /// Which strategies to offer by how they are opened: for a credit, for a debit or both.
    /// </summary>
    public enum ReturnCriteria
    {
        BothCreditAndDebit,
        CreditOnly,
        DebitOnly
    }
}
