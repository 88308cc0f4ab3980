namespace RaceCon.Core
{
    /// <summary>
    /// What the program-archive rules override asks of the user; PSTVRulesOverrideOperations asks
    /// with a message box.
    /// </summary>
    public interface IPSTVRulesOverrideOperations
    {
        /// <summary>True when the user confirms the message.</summary>
        bool AskForUserConfirmation(string message);
    }
}
