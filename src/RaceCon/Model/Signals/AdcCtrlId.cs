namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Input controllers of a platform's board, the high byte of a board channel code
    /// (Pin.plGetBoardChannelType). DIG_TRIG_0 is 3, as the lap trigger's own trigger input 769
    /// (0x0301) gives it; the analog and revolution controllers take the numbers below it.
    /// </summary>
    public enum AdcCtrlId
    {
        ANA_0 = 1,
        REV_0 = 2,
        DIG_TRIG_0 = 3,
    }
}
