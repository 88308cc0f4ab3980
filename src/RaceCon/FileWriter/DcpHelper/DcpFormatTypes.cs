namespace RaceCon.FileWriter.DcpHelper
{
    /// <summary>
    /// How a channel's value is shown: total width and decimals (A2L format "%Length.Decimals").
    /// </summary>
    internal sealed class DcpNumberFormatType
    {
        internal readonly byte Length;
        internal readonly byte Decimals;

        internal DcpNumberFormatType(byte length, byte decimals)
        {
            Length = length;
            Decimals = decimals;
        }

        internal byte[] ToByteArray()
        {
            return new[] { Length, Decimals };
        }
    }

    /// <summary>
    /// How the raw value turns into the physical one: phys = offset + gain * raw, or
    /// phys = gain / (raw - offset) when the quantisation is conversely proportional.
    /// </summary>
    internal sealed class DcpQuantisationFormatType
    {
        internal readonly bool ConverselyProportional;

        internal DcpQuantisationFormatType(bool converselyProportional)
        {
            ConverselyProportional = converselyProportional;
        }
    }
}
