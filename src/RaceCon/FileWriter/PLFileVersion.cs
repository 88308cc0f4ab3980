namespace RaceCon.FileWriter
{
    /// <summary>
    /// The version in a logger configuration file's acquisition header: 2 for the 32 bit
    /// condition layout, 3 for the 64 bit one.
    /// </summary>
    public enum PLFileVersion : ushort
    {
        VERSION_2 = 2,
        VERSION_3 = 3,
    }
}
