using System;

/// <summary>
/// Helpers of the reprogramming: requests and answers travel as hex strings, two characters a
/// byte ("2707" for 0x27 0x07), and the flash checksum.
/// </summary>
static class SrvLib
{
    /// <summary>Fills val from the start with the bytes of str, as far as both reach.</summary>
    public static void StringToVal(byte[] val, string str)
    {
        for (int i = 0; i + 1 < str.Length && i / 2 < val.Length; i += 2)
        {
            val[i / 2] = Convert.ToByte(str.Substring(i, 2), 16);
        }
    }

    /// <summary>The first len bytes of val as a hex string.</summary>
    public static void ValToString(ref string str, byte[] val, ushort len)
    {
        str = BitConverter.ToString(val, 0, len).Replace("-", string.Empty);
    }

    /// <summary>The sum of the first len bytes of data, each as an unsigned 8-bit value, kept to 16 bits.</summary>
    public static ushort CBFlash_CCFl_Sum8s16r(ushort len, byte[] data)
    {
        ushort sum = 0;
        for (int i = 0; i < len; i++)
        {
            sum += data[i];
        }
        return sum;
    }
}
