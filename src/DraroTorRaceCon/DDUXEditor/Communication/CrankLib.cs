/*
 * Declares managed bindings to a native application engine. The static extern calls create, run,
 * quit and free an application handle, read and write its data, log, and send and receive events
 * through callbacks. A separate I/O channel API opens a named channel, serializes events into a
 * native buffer, and sends or receives them. Most entry points come from libgre.dll; redraw
 * callback registration and window handle lookup come from libsbwrapper.dll. Every binding and
 * delegate uses Cdecl, and the nested enums, delegates and structs give the shapes those calls
 * marshal.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace DraroTorRaceCon.DDUXEditor.Communication
{
  /// <summary>
  /// Has no instance members, only static externs and nested types. Each extern binds on its first
  /// call, so a missing DLL or export shows up as DllNotFoundException or
  /// EntryPointNotFoundException at that call, not when the type loads.
  /// </summary>
  public sealed class CrankLib
  {
    /// <summary>
    /// Passes options as a native array of ANSI string pointers, and optionCount travels
    /// separately. A two-element array is sent with optionCount 2. The returned pointer is the
    /// handle that the other application calls and GrApplicationFree take.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gr_application_create_args", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern System.IntPtr GrApplicationCreateArgs([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string bundle, int flags, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.LPStr)] string[] options, int optionCount);

    /// <summary>
    /// Same as the call above but with no option list. The bundle path goes across as a
    /// null-terminated ANSI string.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gr_application_create", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern System.IntPtr GrApplicationCreate([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string bundle);

    /// <summary>
    /// Once the handle is passed here, its value must not be handed to any later call.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gr_application_free", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void GrApplicationFree(System.IntPtr handle);

    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gr_application_run", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GrApplicationRun(System.IntPtr handle);

    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gr_application_quit", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GrApplicationQuit(System.IntPtr handle);

    /// <summary>
    /// Both enums travel as their underlying integers, so CmdVerbosity with Info sends 0 and 2.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gr_application_debug", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GrApplicationDebug(System.IntPtr handle, SBEngineDebugCmd command, SBEngineLogLevel parameter);

    /// <summary>
    /// Binds the same gr_application_debug export as GrApplicationDebug under a different managed
    /// signature. It carries a type string and a target pointer where that call has the log level.
    /// The native function reads whatever is pushed, so this signature must match what it expects
    /// for the command given.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gr_application_debug", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GrSetGraphicHandle(System.IntPtr handle, SBEngineDebugCmd command, string type, IntPtr target);

    /// <summary>
    /// value has no MarshalAs, so the default ANSI string marshalling applies here and for the
    /// other unattributed string parameters.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_app_log", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void GreAppLog(System.IntPtr handle, SBEngineLogLevel level, string value);

    /// <summary>
    /// Only the address in data crosses the boundary, and format describes its layout. The memory
    /// must stay valid and fixed for the whole call, for example natively allocated or pinned.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gr_application_set_data", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GreApplicationSetData(System.IntPtr handle, string key, string format, System.IntPtr data);

    /// <summary>
    /// Resolves from the relative path SBEngine\libgre.dll instead of the bare name used by the
    /// other entry points. It therefore depends on that folder being reachable from the DLL search
    /// location.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("SBEngine\\libgre.dll", EntryPoint = "gr_application_set_data_static", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GreApplicationSetDataStatic(System.IntPtr handle, string key, string format, System.IntPtr data);

    /// <summary>
    /// The parameter order differs from the set calls: the data pointer comes before the format
    /// string.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gr_application_get_data", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GrApplicationGetData(System.IntPtr handle, string key, System.IntPtr data, string format);

    /// <summary>
    /// cb is turned into a native function pointer. The caller must keep the delegate referenced
    /// while it is registered, because the garbage collector cannot see the native copy.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libsbwrapper.dll", EntryPoint = "register_redraw_cb", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GrRegisterRedrawCb(System.IntPtr handle, GrPaintCb cb, IntPtr data);

    /// <summary>
    /// Returns the window handle as a raw pointer for the given application handle.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libsbwrapper.dll", EntryPoint = "get_hwnd", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern System.IntPtr GrGetHWND(System.IntPtr handle);

    /// <summary>
    /// The same lifetime rule applies: the delegate must stay referenced for as long as the
    /// listener is registered.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gr_application_add_event_listener", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GrApplicationAddEventListener(System.IntPtr handle, string eventType, GrEventListener eventListener, System.IntPtr data);

    /// <summary>
    /// Pass the same delegate instance that was added, so the marshaller produces the same function
    /// pointer for removal.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gr_application_rem_event_listener", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GrApplicationRemEventListener(System.IntPtr handle, GrEventListener eventListener);

    /// <summary>
    /// eventBytes is the byte count stored at eventData, and eventFormat describes how to read it.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gr_application_send_event", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GrApplicationSendEvent(System.IntPtr handle, string eventTarget, string eventName, string eventFormat, System.IntPtr eventData, int eventBytes);

    /// <summary>
    /// The returned pointer is the channel handle that the send, receive, grow, max-message, error
    /// and close calls take.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_open", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern System.IntPtr GreIoOpen([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string ioName, int flag);

    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_close", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void GreIoClose(System.IntPtr handle);

    /// <summary>
    /// Passed by ref so the native side can update the buffer fields in place.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_send", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GreIoSend(System.IntPtr handle, ref GreIoSerializedData buffer);

    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_receive", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GreIoReceive(System.IntPtr handle, ref GreIoSerializedData buffer);

    /// <summary>
    /// Returns a GreIoSerializedData by value in addition to taking the buffer by ref, so callers
    /// get both the updated argument and the returned copy.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_size_buffer", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern GreIoSerializedData GreIoSizeBuffer(ref GreIoSerializedData buffer, int length);

    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_zero_buffer", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void GreIoZeroBuffer(ref GreIoSerializedData buffer);

    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_free_buffer", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void GreIoFreeBuffer(ref GreIoSerializedData buffer);

    /// <summary>
    /// Takes the target, name and format as ANSI strings, plus eventLength bytes read from
    /// eventData, along with the buffer.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_serialize", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern GreIoSerializedData GreIoSerialize(ref GreIoSerializedData buffer, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string eventTarget, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string eventName, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string eventFormat, System.IntPtr eventData, int eventLength);

    /// <summary>
    /// Each ref string is sent in as a char* and converted back into a new managed string from what
    /// the native side leaves. eventData comes back as a raw pointer to the payload.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_unserialize", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GreIoUnSerialize(ref GreIoSerializedData buffer, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.OutAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] ref string eventTarget, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.OutAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] ref string eventName, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.OutAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] ref string eventFormat, ref System.IntPtr eventData);

    /// <summary>
    /// Adds one keyed entry of dataLength bytes to the buffer. Entries are accumulated with
    /// repeated calls and then sent with the multi-data send.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_add_mdata", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GreIoAddMultipleData(ref GreIoSerializedData buffer, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string keyName, [System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string dataFormat, System.IntPtr data, int dataLength);

    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_send_mdata", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GreIoSendMultipleData(System.IntPtr handle, ref GreIoSerializedData buffer);

    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_grow_buffer", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GreIoGrowBuffer(System.IntPtr handle, ref GreIoSerializedData buffer);

    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_max_message", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int GreIoMaxMessage(System.IntPtr handle);

    /// <summary>
    /// Fills the two integer codes of errorCodes for the given channel handle.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_get_error_codes", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void GreIoGetErrorCodes(System.IntPtr handle, ref GreIoError errorCodes);

    /// <summary>
    /// Takes only the error struct, so it works from codes filled by the call above.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "gre_io_get_error_message", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void GreIoGetErrorMessage(ref GreIoError errorCodes);

    /// <summary>
    /// argc is sent separately from argv and should equal argv.Length. eventData is passed by ref
    /// so the native side can return a pointer through it.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "greio_array_to_event_data", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern string GreIoArrayToEventData([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.LPStr)] string[] argv, int argc, ref System.IntPtr eventData, int eventDataLength);

    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "greio_string_to_event_data", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern string GreIoStringToEventData([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string data, ref System.IntPtr eventData, int eventDataLength);

    /// <summary>
    /// Interprets eventDataLength bytes at eventData according to eventFormat.
    /// </summary>
    [System.Runtime.InteropServices.DllImportAttribute("libgre.dll", EntryPoint = "greio_event_data_to_string", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern string GreIoEventDataToString([System.Runtime.InteropServices.InAttribute()][System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.LPStr)] string eventFormat, System.IntPtr eventData, int eventDataLength);

    /// <summary>
    /// The members take the implicit values 0 through 5 and travel as uint.
    /// </summary>
    public enum SBEngineDebugCmd : uint
    {
      CmdVerbosity,
      CmdDumpModel,
      CmdSelfTestPre,
      CmdSelfTestPost,
      CmdSystemInfo,
      MapSharedData
    }

    /// <summary>
    /// The members take the implicit values 0 (Error) through 9 (Trace2) and travel as int.
    /// </summary>
    public enum SBEngineLogLevel : int
    {
      Error,
      Warning,
      Info,
      Event1,
      Action,
      Diag1,
      Diag2,
      Event2,
      Trace1,
      Trace2
    }

    /// <summary>
    /// All three arguments arrive as raw pointers, and the listener must dereference them itself.
    /// </summary>
    [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public delegate void GrEventListener(System.IntPtr /* GrEvent* */ handle, System.IntPtr /* void* */ eventType, System.IntPtr /* void* */ data);

    /// <summary>
    /// Receives four integers and the data pointer supplied at registration.
    /// </summary>
    [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public delegate void GrPaintCb(int x, int y, int width, int height, System.IntPtr data);

    /// <summary>
    /// Uses default sequential layout, with three ANSI string pointers followed by an int, a uint
    /// and the payload pointer. The field order therefore fixes the native layout and must not
    /// change.
    /// </summary>
    public struct GrEvent
    {
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
      public string Name;
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
      public string Target;
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
      public string Format;
      public int Timestamp;
      public uint DataLength;
      public System.IntPtr Data;

      /// <summary>
      /// Builds a single diagnostic line. It decodes the payload as UTF-8 and also prints it as
      /// hyphen-separated hex bytes.
      /// </summary>
      public override string ToString()
      {
        string tmpStr = string.Empty;
        // The array is allocated even when DataLength is 0. In that case both the decoded text and
        // the hex form come out empty.
        byte[] tmpArray = new byte[DataLength];

        if (DataLength > 0)
        {
          // Copies DataLength bytes starting at Data, so Data must point to at least that many
          // readable bytes. For bytes 0x41 0x42 the text is "AB" and the raw form is "41-42".
          Marshal.Copy(Data, tmpArray, 0, (int)DataLength);
          tmpStr = Encoding.UTF8.GetString(tmpArray);
        }

        // Null name, target or format strings print as empty text instead of causing an exception.
        return (string.Format("Name: {0}, Target: {1}, Format: {2}, Datalength: {3}, Timestamp: {4}, Data: {5} (Raw: {6})",
          Name != null ? Name : string.Empty,
          Target != null ? Target : string.Empty,
          Format != null ? Format : string.Empty,
          DataLength,
          Timestamp,
          tmpStr,
          BitConverter.ToString(tmpArray)));
      }
    }

    /// <summary>
    /// Mirrors the native serialized buffer. Buffer is the pointer to the native-owned binary
    /// buffer; it is passed as is, neither copied nor freed by the marshaller.
    /// </summary>
    public struct GreIoSerializedData
    {
      /// <summary>
      /// Field order and types fix the layout that every ref parameter of this type passes, so
      /// fields must not be reordered or resized.
      /// </summary>
      public System.IntPtr Buffer;
      public int BufferCapacity;
      public int bufferSize;
    }

    /// <summary>
    /// Uses sequential layout: two 16-bit fields, one 32-bit field, then an ANSI string pointer.
    /// </summary>
    public struct GreIoMultiDataSet
    {
      public ushort Size;
      public ushort DataOffset;
      public uint DataSize;
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
      public string Format;
    }

    /// <summary>
    /// Both ints are filled by GreIoGetErrorCodes, and GreIoGetErrorMessage then takes the same
    /// struct.
    /// </summary>
    public struct GreIoError
    {
      public int ErrorCode;
      public int SystemCode;
    }
  }
}
