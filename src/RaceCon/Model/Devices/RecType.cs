namespace RaceCon.Model.Devices
{
    public enum RecType
    {
        /// <summary>
        /// Values 1 to 3 are fixed and do not follow the order of the suffixes.
        /// </summary>
        Dynamic = 0,

        DatFile_m02 = 1,

        DatFile_m01 = 2,

        DatFile_m03 = 3,

        /// <summary>
        /// Recording of a C60 ECU; a logger may hold several of them.
        /// </summary>
        C60ECU = 4
    }
}
