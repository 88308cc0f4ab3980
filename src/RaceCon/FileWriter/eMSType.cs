namespace RaceCon.FileWriter
{
    /// <summary>
    /// The logger family in a configuration file's acquisition header (MS2xx, MS3xx, MS6xx);
    /// the value is the family's number.
    /// </summary>
    public enum eMSType : ushort
    {
        MS_620 = 620,
    }
}
