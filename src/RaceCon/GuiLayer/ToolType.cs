namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Icon index of a measurement element in the toolbox: the position of its image in
    /// MeasurementElementTBProvider's small and large icon arrays.
    /// </summary>
    public enum ToolType
    {
        Gauge1 = 1,
        Gauge2 = 2,
        Gauge3 = 3,
        Gauge4 = 4,
        Gauge5 = 5,
        MuvKnob = 6,
        ChartElement = 7,
        MueContainer2 = 8,
        MacroBtn = 9,
        MuvValue = 10,
        MueLabel2 = 11,
        BitValue = 12,
        LabelContainer = 14,
        Chars = 15,
        Image = 18,
    }
}
