/*
 * Encodes editor commands as named events, each with a field-format string and a packed byte
 * payload, and passes them to a native renderer instance through CrankLib.GrApplicationSendEvent.
 * Every command builds its buffer with BitConverter and Buffer.BlockCopy in the host byte order,
 * laying fields out in the order the format string lists them, and then calls SendEvent. SendEvent
 * needs a handle set through SetInstanceHandle first. Until then, or if the native call raises an
 * access violation, commands report success without reaching the renderer. Per-control commands
 * take an optional control name; when one is given, its bytes follow the fixed fields and a
 * matching field is added to the format.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using RaceCon.Common;

namespace DraroTorRaceCon.DDUXEditor.Communication
{

    /// <summary>
    /// Implements IRendererCommunication for the first API level. SetVisible is virtual so that a
    /// later level can supply it.
    /// </summary>
    public class CrankApiV1 : IRendererCommunication
    {
        /// <summary>
        /// Native engine handle passed to every GrApplicationSendEvent call. It is IntPtr.Zero
        /// until SetInstanceHandle is called, and while it is zero SendEvent skips sending.
        /// </summary>
        private IntPtr mSbEngineInstance;

        public CrankApiV1(IDeviceGappSource device)
        {
            Device = device;
        }

        public IDeviceGappSource Device { get; }

        /// <summary>
        /// Sends one event and maps the native return code to ApiReturnType: zero gives Success,
        /// and any other value gives an Error whose message holds the code in hex, so a return of
        /// 26 reads "returned 0x1A". eventFormat and eventData default to empty for events with no
        /// payload.
        /// </summary>
        public ApiReturnType SendEvent(string eventName, string eventFormat = "", byte[] eventData = null)
        {
            if (mSbEngineInstance == IntPtr.Zero)
            {
                RcLogger.Warn(this, "No SBEngine instance to communicate with. This is OK if an undo action is done from other tab (e.g. System).");
                // As there is no DDU fitted, all commands are successful
                return ApiReturnType.Success;
            }

            // Declared outside the try so the finally block can free the handle after either
            // return path.
            var gch = new GCHandle();
            try
            {
                // A null payload becomes an empty array, so it can still be pinned and a Length of
                // zero passed on.
                if (eventData == null)
                {
                    eventData = new byte[0];
                }

                // Pinning keeps the garbage collector from moving the array while native code
                // reads from the address passed below.
                gch = GCHandle.Alloc(eventData, GCHandleType.Pinned);

                try
                {
                    var ret = CrankLib.GrApplicationSendEvent(mSbEngineInstance, "none", eventName, eventFormat, gch.AddrOfPinnedObject(), eventData.Length);

                    if (ret != 0)
                    {
                        // The payload is logged as dash-separated hex bytes, for example 01-00-0A,
                        // together with its length.
                        RcLogger.ErrorFormat(this, "Send command 'GrApplicationSendEvent' could not be realized. SBEngine returned: {0}. Sent process data: Name: {1}, Format: {2}, Data: {3}, Length: {4}",ret, eventName, eventFormat, BitConverter.ToString(eventData), eventData.Length);
                        return ApiReturnType.Error($"The command {eventName} returned 0x{ret:X}.");
                    }

                    return ApiReturnType.Success;
                }
                catch (AccessViolationException ex)
                {
                    RcLogger.Warn(this, $"The SBEngine instance is not accessible anymore.", ex);
                    // As there is no DDU fitted, all commands are successful
                    return ApiReturnType.Success;
                }

            }
            finally
            {
                // Releases the pin on every exit path, including the early Success and Error
                // returns inside the try.
                gch.Free();
            }

           
        }

        /// <summary>
        /// Sets or replaces the engine handle used by later SendEvent calls. Passing IntPtr.Zero
        /// turns sending off again.
        /// </summary>
        public void SetInstanceHandle(IntPtr instance)
        {
            mSbEngineInstance = instance;
        }

        public ApiReturnType PaintOn()
        {
            return SendEvent("paint_on");
        }

        public ApiReturnType PaintOff()
        {
            return SendEvent("paint_off");
        }

        /// <summary>
        /// Packs the rectangle as four 4-byte ints in X, Y, Width, Height order to match the four
        /// 4s1 fields. Bounds (10, 20, 300, 200) put 10 at bytes 0-3, 20 at 4-7, 300 at 8-11 and
        /// 200 at 12-15.
        /// </summary>
        public ApiReturnType Redraw(System.Drawing.Rectangle bounds)
        {
            var buffer = new byte[16];
            Buffer.BlockCopy(BitConverter.GetBytes(bounds.X), 0, buffer, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(bounds.Y), 0, buffer, 4, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(bounds.Width), 0, buffer, 8, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(bounds.Height), 0, buffer, 12, 4);
            return SendEvent("gre.redraw", "4s1 x 4s1 y 4s1 width 4s1 height", buffer);
        }

        /// <summary>
        /// The index goes as a 2-byte unsigned field, matching the 2-byte array that BitConverter
        /// produces for a ushort.
        /// </summary>
        public ApiReturnType ShowScreen(ushort index)
        {
            return SendEvent("scrn_show", "2u1 idx", BitConverter.GetBytes(index));
        }

        /// <summary>
        /// src occupies bytes 0-1 and dst bytes 2-3, in the order the format lists them.
        /// </summary>
        public ApiReturnType MovePage(ushort src, ushort dst)
        {
            var buffer = new byte[4];
            Buffer.BlockCopy(BitConverter.GetBytes(src), 0, buffer, 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(dst), 0, buffer, 2, 2);
            return SendEvent("scrn_move", "2u1 src 2u1 dst", buffer);
        }

        /// <summary>
        /// Shares the scrn_show event with the index overload but sends a string name field instead
        /// of a numeric index.
        /// </summary>
        public ApiReturnType ShowScreen(string name)
        {
            return SendEvent("scrn_show", "1s0 name", Encoding.UTF8.GetBytes(name.WithTerminator("\0")));
        }

        public ApiReturnType ScreenDump(string filename)
        {
            return SendEvent("scrn_dump", "1s0 path", Encoding.UTF8.GetBytes(filename.WithTerminator("\0")));
        }

        public ApiReturnType Reset()
        {
            return SendEvent("glob_reset");
        }

        /// <summary>
        /// The Show/Hide pairs of global flags send the same variable with a single byte, 1 to set
        /// and 0 to clear.
        /// </summary>
        public ApiReturnType ShowAllPage()
        {
            return SendEvent("glob_setvar", "1u1 ALL", new byte[] { 1 });
        }

        public ApiReturnType HideAllPage()
        {
            return SendEvent("glob_setvar", "1u1 ALL", new byte[] { 0 });
        }

        public ApiReturnType ShowAlarms()
        {
            return SendEvent("glob_setvar", "1u1 ALARM", new byte[] { 1 });
        }

        public ApiReturnType HideAlarms()
        {
            return SendEvent("glob_setvar", "1u1 ALARM", new byte[] { 0 });
        }

        /// <summary>
        /// The encoded name is copied into a fresh buffer of the same length, so the payload is
        /// just the name bytes.
        /// </summary>
        public ApiReturnType ShowAlarm(string name)
        {
            var ctrl = Encoding.UTF8.GetBytes(name.WithTerminator("\0"));
            var ctrlLength = ctrl.Length;
            var buffer = new byte[ctrlLength];
            Buffer.BlockCopy(ctrl, 0, buffer, 0, ctrlLength);
            return SendEvent("alarm_show", "1s0 ctrl", buffer);
        }

        public ApiReturnType HideAlarm(string name)
        {
            var ctrl = Encoding.UTF8.GetBytes(name.WithTerminator("\0"));
            var ctrlLength = ctrl.Length;
            var buffer = new byte[ctrlLength];
            Buffer.BlockCopy(ctrl, 0, buffer, 0, ctrlLength);
            return SendEvent("alarm_hide", "1s0 ctrl", buffer);
        }

        /// <summary>
        /// Colour bytes go in B, G, R order with a zero fourth byte, and alpha is dropped. A colour
        /// with R=0x12, G=0x34 and B=0x56 is sent as 56-34-12-00.
        /// </summary>
        public ApiReturnType SetPageBackground(System.Drawing.Color hexColor)
        {
            var colorBuffer = new[]
            {
                (byte) hexColor.B,
                (byte) hexColor.G,
                (byte) hexColor.R,
                (byte) 0x00
            };

            return SendEvent("glob_setvar", "4u1 BG_COLOR", colorBuffer);
        }

        /// <summary>
        /// Concatenates the tab name and default value strings. If the encoded name is 5 bytes and
        /// the default 2, the buffer is 7 bytes with the default starting at offset 5.
        /// </summary>
        public ApiReturnType CreateVerbalTab(string vTabName, string defaulValue = "")
        {
            var tab = Encoding.UTF8.GetBytes(vTabName.WithTerminator("\0"));
            var tabLength = tab.Length;

            var def = Encoding.UTF8.GetBytes(defaulValue.WithTerminator("\0"));
            var defLength = def.Length;

            var buffer = new byte[tabLength + defLength];
            Buffer.BlockCopy(tab, 0, buffer, 0, tabLength);
            Buffer.BlockCopy(def, 0, buffer, tabLength, defLength);
            return SendEvent("vtab_create", "1s0 name 1s0 default", buffer);
        }

        /// <summary>
        /// The layout is a 4-byte key at offset 0, the value string from offset 4, and then the tab
        /// name only when one is given, in which case the format also gains a name field.
        /// </summary>
        public ApiReturnType UpdateVerbalTab(int key, string value, string vTabName = "")
        {
            var val = Encoding.UTF8.GetBytes(value.WithTerminator("\0"));
            var valLength = val.Length;

            var tab = Encoding.UTF8.GetBytes(vTabName.WithTerminator("\0"));

            var buffer = new byte[4 + valLength + tab.Length];
            Buffer.BlockCopy(BitConverter.GetBytes(key), 0, buffer, 0, 4);
            Buffer.BlockCopy(val, 0, buffer, 4, valLength);
            if (!string.IsNullOrEmpty(vTabName))
            {
                Buffer.BlockCopy(tab, 0, buffer, 4 + valLength, tab.Length);
                return SendEvent("vtab_set", "4s1 key 1s0 val 1s0 name", buffer);
            }
            return SendEvent("vtab_set", "4s1 key 1s0 val", buffer);
        }

        /// <summary>
        /// Delegates to SetVariable, so with a control name the format becomes "1s0 vtab 1s0 ctrl"
        /// and the name bytes follow the tab name.
        /// </summary>
        public ApiReturnType SetVerbalTab(string vTabName, string ctrl = "")
        {
            var tab = Encoding.UTF8.GetBytes(vTabName.WithTerminator("\0"));
            return SetVariable("vtab", tab, "1s0 vtab", ctrl);
        }

        /// <summary>
        /// Fields are packed as min, max, the decimals byte, the channel string and, when ctrlId is
        /// given, its raw bytes. ctrlId is copied unchanged rather than encoded here, so the caller
        /// supplies it in its final form.
        /// </summary>
        public ApiReturnType SetChannelProperties(double min, double max, byte decimals, string channel, byte[] ctrlId = null)
        {
            var genMin = BitConverter.GetBytes(min.ToSingle());
            var genMax = BitConverter.GetBytes(max.ToSingle());
            var decimalBuffer = new[] { decimals };
            var chan = Encoding.UTF8.GetBytes(channel.WithTerminator("\0"));
            // The total length adds ctrlId only when it is present, so otherwise the buffer ends
            // at the channel string.
            var bufferLength = ctrlId != null ? genMin.Length + genMax.Length + decimalBuffer.Length + chan.Length + ctrlId.Length : genMin.Length + genMax.Length + decimalBuffer.Length + chan.Length;
            var buffer = new byte[bufferLength];
            Buffer.BlockCopy(genMin, 0, buffer, 0, genMin.Length);
            Buffer.BlockCopy(genMax, 0, buffer, genMin.Length, genMax.Length);
            Buffer.BlockCopy(decimalBuffer, 0, buffer, genMin.Length + genMax.Length, decimalBuffer.Length);
            // The channel offset is the sum of the previous field lengths, which is 9 when the
            // converted min and max are 4 bytes each.
            Buffer.BlockCopy(chan, 0, buffer, genMin.Length + genMax.Length + decimalBuffer.Length, chan.Length);
            if (ctrlId != null)
            {
                Buffer.BlockCopy(ctrlId, 0, buffer, genMin.Length + genMax.Length + decimalBuffer.Length + chan.Length, ctrlId.Length);
                return SendEvent("ctrl_setvar", "4f1 value_min 4f1 value_max 1u1 decimals 1s0 channel 1s0 ctrl", buffer);
            }
            return SendEvent("ctrl_setvar", "4f1 value_min 4f1 value_max 1u1 decimals 1s0 channel", buffer);
        }

        public ApiReturnType EnableDebugMessages()
        {
            return SendEvent("glob_setvar", "1u1 DEBUG", new byte[] { 1 });
        }

        public ApiReturnType DisableDebugMessages()
        {
            return SendEvent("glob_setvar", "1u1 DEBUG", new byte[] { 0 });
        }

        public ApiReturnType ShowGrid()
        {
            return SendEvent("glob_setvar", "1u1 GRID", new byte[] { 1 });
        }

        public ApiReturnType HideGrid()
        {
            return SendEvent("glob_setvar", "1u1 GRID", new byte[] { 0 });
        }

        /// <summary>
        /// x and y take 2 bytes each at offsets 0 and 2, followed by the template and name strings.
        /// With a 6-byte template and a 5-byte name, the buffer is 15 bytes and the name starts at
        /// offset 10.
        /// </summary>
        public ApiReturnType CreateControl(short x, short y, string template, string name)
        {
            var tmpl = Encoding.UTF8.GetBytes(template.WithTerminator("\0"));
            var ctrl = Encoding.UTF8.GetBytes(name.WithTerminator("\0"));
            var buffer = new byte[4 + tmpl.Length + ctrl.Length];
            Buffer.BlockCopy(BitConverter.GetBytes(x), 0, buffer, 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(y), 0, buffer, 2, 2);
            Buffer.BlockCopy(tmpl, 0, buffer, 4, tmpl.Length);
            Buffer.BlockCopy(ctrl, 0, buffer, 4 + tmpl.Length, ctrl.Length);
            return SendEvent("ctrl_create", "2s1 x 2s1 y 1s0 src 1s0 dest", buffer);
        }

        /// <summary>
        /// area occupies one byte at offset 0, and then the template and name follow as in
        /// CreateControl.
        /// </summary>
        public ApiReturnType CreateAlarmControl(byte area, string template, string name)
        {
            var tmpl = Encoding.UTF8.GetBytes(template.WithTerminator("\0"));
            var ctrl = Encoding.UTF8.GetBytes(name.WithTerminator("\0"));
            var buffer = new byte[1 + tmpl.Length + ctrl.Length];
            // Copies only the first byte of the 16-bit conversion, which on a little-endian host
            // is the area value.
            Buffer.BlockCopy(BitConverter.GetBytes((short)area), 0, buffer, 0, 1);
            Buffer.BlockCopy(tmpl, 0, buffer, 1, tmpl.Length);
            Buffer.BlockCopy(ctrl, 0, buffer, 1 + tmpl.Length, ctrl.Length);
            return SendEvent("ctrl_create", "1u1 area 1s0 src 1s0 dest", buffer);
        }

        /// <summary>
        /// With no name, ctrl_delete is sent with no format and no payload.
        /// </summary>
        public ApiReturnType DeleteControl(string ctrl = "")
        {
            if (!string.IsNullOrEmpty(ctrl))
            {
                var ctrlName = Encoding.UTF8.GetBytes(ctrl.WithTerminator("\0"));
                return SendEvent("ctrl_delete", "1s0 ctrl", ctrlName);
            }
            return SendEvent("ctrl_delete");
        }

        public ApiReturnType Select(string name)
        {
            var ctrl = Encoding.UTF8.GetBytes(name.WithTerminator("\0"));
            return SendEvent("ctrl_select", "1s0 ctrl", ctrl);
        }

        /// <summary>
        /// With a name, the index is written at offset 0 and the name from offset 2. Without one,
        /// only the 2-byte index is sent.
        /// </summary>
        public ApiReturnType SetZIndex(ushort index, string ctrl = "")
        {
            if (!string.IsNullOrEmpty(ctrl))
            {
                var ctrlName = Encoding.UTF8.GetBytes(ctrl.WithTerminator("\0"));
                var buffer = new byte[4 + ctrlName.Length];
                Buffer.BlockCopy(BitConverter.GetBytes(index), 0, buffer, 0, 2);
                Buffer.BlockCopy(ctrlName, 0, buffer, 2, ctrlName.Length);
                return SendEvent("ctrl_zindex", "2u1 index 1s0 ctrl", buffer);
            }
            return SendEvent("ctrl_zindex", "2u1 index", BitConverter.GetBytes(index));
        }

        /// <summary>
        /// Always returns an Error at this level without sending anything. CrankApiV1_2 overrides
        /// it with a ctrl_visible event.
        /// </summary>
        public virtual ApiReturnType SetVisible(bool value, string ctrl = "")
        {
            return ApiReturnType.Error("Not Implemented in version 1.0 of the API.");
        }

        /// <summary>
        /// Both branches put x at offset 0 and y at offset 2 as signed 16-bit values. The control
        /// name, when given, follows at offset 4.
        /// </summary>
        public ApiReturnType SetLocation(short x, short y, string ctrl = "")
        {
            if (!string.IsNullOrEmpty(ctrl))
            {
                var ctrlName = Encoding.UTF8.GetBytes(ctrl.WithTerminator("\0"));
                var buffer = new byte[4 + ctrlName.Length];
                Buffer.BlockCopy(BitConverter.GetBytes(x), 0, buffer, 0, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(y), 0, buffer, 2, 2);
                Buffer.BlockCopy(ctrlName, 0, buffer, 4, ctrlName.Length);
                return SendEvent("ctrl_setpos", "2s1 x 2s1 y 1s0 ctrl", buffer);
            }
            else
            {
                var buffer = new byte[4];
                Buffer.BlockCopy(BitConverter.GetBytes(x), 0, buffer, 0, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(y), 0, buffer, 2, 2);
                return SendEvent("ctrl_setpos", "2s1 x 2s1 y", buffer);
            }
        }

        /// <summary>
        /// Uses the same ctrl_setpos event as SetLocation, told apart by the width and height field
        /// names in the format.
        /// </summary>
        public ApiReturnType SetSize(ushort width, ushort heigth, string ctrl = "")
        {
            if (!string.IsNullOrEmpty(ctrl))
            {
                var ctrlName = Encoding.UTF8.GetBytes(ctrl.WithTerminator("\0"));
                var buffer = new byte[4 + ctrlName.Length];
                Buffer.BlockCopy(BitConverter.GetBytes(width), 0, buffer, 0, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(heigth), 0, buffer, 2, 2);
                Buffer.BlockCopy(ctrlName, 0, buffer, 4, ctrlName.Length);
                return SendEvent("ctrl_setpos", "2u1 width 2u1 height 1s0 ctrl", buffer);
            }
            else
            {
                var buffer = new byte[4];
                Buffer.BlockCopy(BitConverter.GetBytes(width), 0, buffer, 0, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(heigth), 0, buffer, 2, 2);
                return SendEvent("ctrl_setpos", "2u1 width 2u1 height", buffer);
            }
        }

        /// <summary>
        /// Fields are written as x, width, y, height rather than x, y, width, height, and the
        /// format lists them in that same order. ctrl must be non-null because its Length is read.
        /// An empty array sends just the eight numeric bytes.
        /// </summary>
        public ApiReturnType SetBounds(ushort x, ushort y, ushort width, ushort heigth, byte[] ctrl)
        {
            var buffer = new byte[8 + ctrl.Length];
            Buffer.BlockCopy(BitConverter.GetBytes(x), 0, buffer, 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(width), 0, buffer, 2, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(y), 0, buffer, 4, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(heigth), 0, buffer, 6, 2);
            if (ctrl.Length != 0)
                Buffer.BlockCopy(ctrl, 0, buffer, 8, ctrl.Length);
            return SendEvent("ctrl_setpos", "2u1 x 2u1 width 2u1 y 2u1 height 1s0 ctrl", buffer);
        }

        /// <summary>
        /// The double is narrowed with ToSingle before conversion to match the 4f1 field. The
        /// control name, when given, follows the value bytes.
        /// </summary>
        public ApiReturnType SetValue(double value, string ctrl = "")
        {
            if (!string.IsNullOrEmpty(ctrl))
            {
                var gVal = BitConverter.GetBytes(value.ToSingle());
                var ctrlBuffer = Encoding.UTF8.GetBytes(ctrl.WithTerminator("\0"));
                var buffer = new byte[gVal.Length + ctrlBuffer.Length];
                Buffer.BlockCopy(gVal, 0, buffer, 0, gVal.Length);
                Buffer.BlockCopy(ctrlBuffer, 0, buffer, gVal.Length, ctrlBuffer.Length);
                return SendEvent("ctrl_value", "4f1 value 1s0 ctrl", buffer);
            }
            return SendEvent("ctrl_value", "4f1 value", BitConverter.GetBytes(value.ToSingle()));
        }

        /// <summary>
        /// General setter whose value bytes must already match valueFormat. A non-empty ctrl
        /// appends its encoded name after the value and " 1s0 ctrl" to the format, while an empty
        /// ctrl sends value and valueFormat unchanged.
        /// </summary>
        public ApiReturnType SetVariable(string variable, byte[] value, string valueFormat, string ctrl = "")
        {

            if (!string.IsNullOrEmpty(ctrl))
            {
                var ctrlBuffer = Encoding.UTF8.GetBytes(ctrl.WithTerminator("\0"));
                var buffer = new byte[value.Length + ctrlBuffer.Length];
                Buffer.BlockCopy(value, 0, buffer, 0, value.Length);
                Buffer.BlockCopy(ctrlBuffer, 0, buffer, value.Length, ctrlBuffer.Length);
                return SendEvent("ctrl_setvar", valueFormat + " 1s0 ctrl", buffer);
            }

            return SendEvent("ctrl_setvar", valueFormat, value);
        }
    }
}
