namespace RaceCon.GuiLayer
{
    /// <summary>
    /// A page of the options dialog. The dialog asks each opened page whether its input can be
    /// stored, then stores it.
    /// </summary>
    public interface IOptionView
    {
        /// <summary>
        /// True when the page's input is valid; the dialog keeps the page open otherwise.
        /// </summary>
        bool canApply();

        /// <summary>
        /// Writes the page's input to the settings and says what the program must do afterwards.
        /// </summary>
        OptionRequirement apply();
    }
}
