using System;
using System.Runtime.InteropServices;

/// <summary>
/// The other half of ELRONEXRpg: the seed answer's check, which gets the key from the seed-and-key
/// library the configuration names, and the requests of erase, request download and check flash.
/// Where the callers give no layout, the requests are this build's own: routine 0xFF00 erases and
/// 0xFF01 checks (the one whose status the present half asks for), addresses and sizes go as four
/// bytes each, most significant first, behind the format byte 0x44.
/// </summary>
partial class ELRONEXRpg
{
    /// <summary>
    /// The library's key function, export 2, called as the project's seed-and-key libraries are:
    /// access level, seed length, seed, key length (in: room for the key, out: its length), key;
    /// 0 is success.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate int GetKey(byte level, byte seedLength, IntPtr seed, IntPtr keyLength, IntPtr key);

    protected byte RQSEED_CheckPendingAnswer(ref byte[] inReceived)
    {
        if (inReceived[0] == 0x67)
        {
            // The seed lies between the two header bytes and the answer array's spare last byte.
            byte[] seed = new byte[inReceived.Length - 3];
            Array.Copy(inReceived, 2, seed, 0, seed.Length);
            keyFromSeed = ComputeKey(seed);
            if (keyFromSeed == null)
            {
                lasterror = REPROG_ELRONEX_DLL_NOK;
                return 2;
            }
            lstServices[3].idxNextService = 4;
            return 0;
        }
        lasterror = REPROG_ELRONEX_SV27_NOK;
        return 2;
    }

    /// <summary>
    /// Loads the library at run time, as the project's loaders do, and asks it for the key of the
    /// seed requested with access level 7; null when the library or its function is missing or
    /// refuses.
    /// </summary>
    private byte[] ComputeKey(byte[] seed)
    {
        IntPtr library;
        try
        {
            library = Module1.LoadLibrary(skDllName);
        }
        catch (Exception)
        {
            // no Windows kernel to load libraries with
            return null;
        }
        if (library == IntPtr.Zero)
        {
            return null;
        }
        IntPtr buffer = Marshal.AllocHGlobal(seed.Length + 1 + byte.MaxValue);
        try
        {
            IntPtr function = Module1.GetProcAddress(library, (IntPtr)2);
            if (function == IntPtr.Zero)
            {
                return null;
            }
            var getKey = (GetKey)Marshal.GetDelegateForFunctionPointer(function, typeof(GetKey));
            IntPtr keyLength = buffer + seed.Length, key = keyLength + 1;
            Marshal.Copy(seed, 0, buffer, seed.Length);
            Marshal.WriteByte(keyLength, byte.MaxValue);
            if (getKey(0x7, (byte)seed.Length, buffer, keyLength, key) != 0)
            {
                return null;
            }
            byte[] result = new byte[Marshal.ReadByte(keyLength)];
            Marshal.Copy(key, result, 0, result.Length);
            return result;
        }
        finally
        {
            Marshal.FreeHGlobal(buffer);
            Module1.FreeLibrary(library);
        }
    }

    /// <summary>
    /// Each block starts here, the first after the key and every next one when the check flash
    /// status jumps back: its addresses are taken, the hex file set to its start and its checksum
    /// begun anew.
    /// </summary>
    protected ushort RC_ERASEFLASH_ServiceStart(ref byte[] outToBeSent, byte inputParameter)
    {
        GetReprogBlock(ReprogList[idxRpgLst][idxInRpgLst]);
        currCS_u32 = 0;
        outToBeSent = new byte[13];
        outToBeSent[0] = 0x31;
        outToBeSent[1] = 0x1;
        outToBeSent[2] = 0xFF;
        outToBeSent[3] = 0x00;
        PutBlockAddressAndSize(outToBeSent, 4);
        lstServices[5].idxNextService = 6;
        return 13;
    }

    protected ushort REQDOWNL_ServiceStart(ref byte[] outToBeSent, byte inputParameter)
    {
        outToBeSent = new byte[11];
        outToBeSent[0] = 0x34;
        outToBeSent[1] = 0x00;
        PutBlockAddressAndSize(outToBeSent, 2);
        lstServices[6].idxNextService = 7;
        return 11;
    }

    /// <summary>Starts the check of the block with the checksum of the data sent.</summary>
    protected ushort RC_CHECKFLASH_ServiceStart(ref byte[] outToBeSent, byte inputParameter)
    {
        expectedCS_u32 = currCS_u32;
        outToBeSent = new byte[6];
        outToBeSent[0] = 0x31;
        outToBeSent[1] = 0x1;
        outToBeSent[2] = 0xFF;
        outToBeSent[3] = 0x01;
        outToBeSent[4] = (byte)(expectedCS_u32 >> 8);
        outToBeSent[5] = (byte)expectedCS_u32;
        return 6;
    }

    /// <summary>The format byte, then the current block's start and size (its maximum is inclusive).</summary>
    private void PutBlockAddressAndSize(byte[] frame, int at)
    {
        uint size = addressMaxBlkCurr - addressMinBlkCurr + 1;
        frame[at] = 0x44;
        for (int i = 0; i < 4; i++)
        {
            frame[at + 1 + i] = (byte)(addressMinBlkCurr >> (24 - 8 * i));
            frame[at + 5 + i] = (byte)(size >> (24 - 8 * i));
        }
    }
}
