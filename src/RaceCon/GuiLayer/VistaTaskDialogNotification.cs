namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The notifications a task dialog raises (see VistaTaskDialogNotificationArgs).
    /// </summary>
    public enum VistaTaskDialogNotification
    {
        Created = 0,
        Navigated = 1,
        ButtonClicked = 2,
        HyperlinkClicked = 3,
        Timer = 4,
        Destroyed = 5,
        RadioButtonClicked = 6,
        DialogConstructed = 7,
        VerificationClicked = 8,
        Help = 9,
        ExpandoButtonClicked = 10
    }
}
