/*
 * Command contract for talking to a display renderer, where every call returns an ApiReturnType.
 * The calls fall into system functions, display elements, alarm elements and virtual channels. An
 * implementation exposes the device it serves through Device and takes an instance handle through
 * SetInstanceHandle. SendEvent is the general path, taking an event name, a format string and raw
 * bytes.
 */
using RaceCon.Model.Signals;
using RaceCon.Model;
using System;
using DraroTorRaceCon.DDUXEditor.Communication;
using System.Drawing;

namespace DraroTorRaceCon.DDUXEditor.Interfaces
{
    public interface IRendererCommunication
    {
        IDeviceGappSource Device { get; }

        ApiReturnType SendEvent(string eventName, string eventFormat = "", byte[] eventData = null);

        void SetInstanceHandle(IntPtr instance);


        /*
        *  System Functions
        *
       */
        ApiReturnType PaintOn();

        ApiReturnType PaintOff();

        ApiReturnType Redraw(Rectangle bounds);


        ApiReturnType ShowScreen(ushort index);

        ApiReturnType ShowScreen(string name);

        ApiReturnType MovePage(ushort src, ushort dst);

        ApiReturnType ScreenDump(string filename);

        ApiReturnType Reset();

        ApiReturnType ShowAllPage();

        ApiReturnType HideAllPage();

        ApiReturnType ShowAlarms();

        ApiReturnType HideAlarms();

        ApiReturnType EnableDebugMessages();

        ApiReturnType DisableDebugMessages();

        ApiReturnType ShowGrid();

        ApiReturnType HideGrid();


        /*
        *  Display Elements
        *
       */
        ApiReturnType CreateControl(short x, short y, string template, string name);

        /// <summary>
        /// Many element calls take ctrl with an empty-string default, which leaves the meaning of
        /// an omitted control to the implementation.
        /// </summary>
        ApiReturnType DeleteControl(string ctrl = "");

        ApiReturnType Select(string name);

        ApiReturnType SetZIndex(UInt16 index, string ctrl = "");

        ApiReturnType SetVisible(bool value, string ctrl = "");

        ApiReturnType SetLocation(short x, short y, string ctrl = "");

        ApiReturnType SetSize(ushort width, ushort heigth, string ctrl = "");

        /// <summary>
        /// SetBounds takes its control as a byte array rather than a string, and unsigned
        /// coordinates where SetLocation takes signed ones.
        /// </summary>
        ApiReturnType SetBounds(ushort x, ushort y, ushort width, ushort heigth, byte[] ctrl);

        ApiReturnType SetValue(double value, string ctrl = "");

        ApiReturnType SetVariable(string variable, byte[] value, string valueFormat, string ctrl = "");


        /*
        *  Alarms Element
        *
       */
        ApiReturnType CreateAlarmControl(byte index, string template, string name);

        ApiReturnType HideAlarm(string name);

        ApiReturnType ShowAlarm(string name);

        /*
        *  Virtual Channels
        *
       */
        ApiReturnType SetPageBackground(Color hexColor);

        ApiReturnType CreateVerbalTab(string vTabName, string defaulValue = "");

        ApiReturnType UpdateVerbalTab(int key, string value, string vTabName = "");

        ApiReturnType SetVerbalTab(string vTabName, string ctrl = "");

        /// <summary>
        /// SetChannelProperties takes a range, a decimal count and a channel name, and its ctrl
        /// defaults to null rather than an empty string.
        /// </summary>
        ApiReturnType SetChannelProperties(double min, double max, byte decimals, string channel, byte[] ctrl = null);
    }
}
