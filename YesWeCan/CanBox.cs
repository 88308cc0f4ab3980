using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using RaceCon.DeviceLayer.Cpal;

/// <summary>
/// The CAN box as RaceCon's ELRONEXBox reaches it: installed when the registry names its driver
/// library, opened as a native CAN client of the Cpal driver, its speed set when not 1 Mbit/s.
/// Requests go out on the tool's id and answers come in on the unit's id, cut into eight-byte
/// frames and joined again as ISO 15765-2 transport does (single, first, consecutive and flow
/// control frames; unused bytes are 0).
/// </summary>
internal sealed class CanBox : IDisposable
{
    private static readonly string DllRegKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\" + (Environment.Is64BitOperatingSystem ? "WOW6432Node\\" : string.Empty) + "Ixdalin Motorsport\\LevelX\\Interfaces\\LXN4atxs";

    private delegate void CanCallback(ref T_CAN_DATA pCANData);

    [DllImport("Cpal.dll")]
    private static extern int CanApi_SetCANDataCallback(IntPtr pProtInst, CanCallback canCallback);

    [DllImport("Cpal.dll")]
    private static extern bool CpalApi_WriteMessage(IntPtr pProtInst, ref T_CAN_DATA canMessage);

    private readonly uint mTx, mRx;
    private readonly IntPtr mInstance;
    private tPcalClient mClient;
    /// <summary>Kept in a field while the driver holds its pointer.</summary>
    private readonly CanCallback mCallback;
    private readonly BlockingCollection<byte[]> mFrames = new BlockingCollection<byte[]>();

    private CanBox(uint tx, uint rx, IntPtr instance, tPcalClient client)
    {
        mTx = tx;
        mRx = rx;
        mInstance = instance;
        mClient = client;
        mCallback = Receive;
        CanApi_SetCANDataCallback(mInstance, mCallback);
    }

    /// <summary>The opened box, or null with the reason in error.</summary>
    public static CanBox Open(uint tx, uint rx, uint baudRate, out string error)
    {
        error = null;
        string driver = null;
        try
        {
            driver = Registry.GetValue(DllRegKey, "Dll", null) as string;
        }
        catch { }
        if (!File.Exists(driver))
        {
            error = "The CAN box is not installed.";
            return null;
        }
        var client = new tPcalClient { eInterface = EBmsComIntType.ELRONEX_BOX, eProtocol = EBmsProtType.NATIVECAN };
        IntPtr instance = Wrapper.CpalApi_RegisterClient(ref client);
        var text = new StringBuilder(81);
        if (instance == IntPtr.Zero || !Wrapper.CpalApi_OpenDriver(instance, text))
        {
            error = "The CAN box could not be opened. " + text;
            return null;
        }
        if (baudRate != 1000000 && !Wrapper.CpalApi_SetTransferSpeed(instance, baudRate))
        {
            Wrapper.CpalApi_CloseDriver(instance);
            error = $"The CAN box could not be set to {baudRate} bit/s.";
            return null;
        }
        return new CanBox(tx, rx, instance, client);
    }

    private void Receive(ref T_CAN_DATA data)
    {
        if ((data.Kind & T_CANKIND.RX) != 0 && data.Id == mRx)
        {
            mFrames.Add(data.Bytes);
        }
    }

    /// <summary>One frame: the transport header, then as many of data's bytes from from as fit.</summary>
    private bool Send(byte[] head, byte[] data, int from)
    {
        var frame = new byte[8];
        head.CopyTo(frame, 0);
        Array.Copy(data, from, frame, head.Length, Math.Min(8 - head.Length, data.Length - from));
        var message = new T_CAN_DATA(T_CANKIND.TX, mTx, BitConverter.ToUInt64(frame, 0), 8);
        return CpalApi_WriteMessage(mInstance, ref message);
    }

    /// <summary>Sends a request given as hex string; false when the box refuses a frame or the unit's flow control stops it.</summary>
    public bool Write(string request)
    {
        var data = new byte[request.Length / 2];
        SrvLib.StringToVal(data, request);
        while (mFrames.TryTake(out _)) { }
        if (data.Length <= 7)
        {
            return Send(new[] { (byte)data.Length }, data, 0);
        }
        // a first frame carries the length in twelve bits and six bytes; the rest follow in
        // consecutive frames of seven, as many at a time and as far apart as the flow control says
        if (!Send(new[] { (byte)(0x10 | data.Length >> 8), (byte)data.Length }, data, 0))
        {
            return false;
        }
        byte sequence = 1;
        for (int pos = 6; pos < data.Length;)
        {
            if (!mFrames.TryTake(out byte[] flow, 1000) || (flow[0] & 0xF0) != 0x30 || (flow[0] & 0x0F) == 2)
            {
                return false;
            }
            if ((flow[0] & 0x0F) == 1)
            {
                continue;
            }
            for (int n = 0; pos < data.Length && (flow[1] == 0 || n < flow[1]); n++, pos += 7)
            {
                if (!Send(new[] { (byte)(0x20 | sequence++ & 0x0F) }, data, pos))
                {
                    return false;
                }
                Thread.Sleep(flow[2] <= 0x7F ? flow[2] : 1);
            }
        }
        return true;
    }

    /// <summary>
    /// The unit's next answer as hex string, null when none begins within timeout milliseconds or
    /// its consecutive frames stop coming.
    /// </summary>
    public string Read(int timeout)
    {
        byte[] first;
        do
        {
            if (!mFrames.TryTake(out first, timeout))
            {
                return null;
            }
        } while (first[0] >> 4 > 1);
        bool single = first[0] >> 4 == 0;
        var data = new byte[single ? first[0] & 0x0F : (first[0] & 0x0F) << 8 | first[1]];
        int pos = Math.Min(data.Length, single ? 7 : 6);
        Array.Copy(first, single ? 1 : 2, data, 0, pos);
        if (!single && !Send(new byte[] { 0x30, 0, 0 }, data, data.Length))
        {
            return null;
        }
        for (; pos < data.Length; pos += 7)
        {
            if (!mFrames.TryTake(out byte[] next, 1000))
            {
                return null;
            }
            Array.Copy(next, 1, data, pos, Math.Min(7, data.Length - pos));
        }
        string answer = null;
        SrvLib.ValToString(ref answer, data, (ushort)data.Length);
        return answer;
    }

    public void Dispose()
    {
        CanApi_SetCANDataCallback(mInstance, null);
        Wrapper.CpalApi_CloseDriver(mInstance);
        Wrapper.CpalApi_DeregisterClient(ref mClient, mInstance);
    }
}
