namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Column indices of the XCP master's channel grid, in the order XCPMasterDeviceSheet shows
    /// and filters them.
    /// </summary>
    public enum VarColumnsXCP
    {
        VARIABLE_NAME = 0,
        WORD_LENGTH = 1,
        RASTER = 2,
        TIMEOUT = 3,
        DEFAULT_VALUE = 4,
        DESCRIPTION = 5,
    }
}
