/*
 * Switches the Ecu that owns this macro action to its reference page and logs the switch as a
 * message.
 */
using System;
using System.Xml.Serialization;
using RaceCon.DeviceLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Common;
using App.Properties;
using System.Threading;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Action for switching a device to ref page.
    /// </summary>
    public class ActionSwitchDeviceToRp : MacroAction
    {
        public override Boolean HasEditor
        {
            get
            {
                return false; // we have no editor in GUI.
            }
        }

        [XmlIgnore]
        public override string Name { get { return Resources.strMASwitchDevice2RP; } }

        [CoverageExcludeAttribute]
        internal override MacroExecState Run(ManualResetEvent cancelEvent)
        {
            // SwitchToRefPage returns no result here, so the step logs and reports success
            // whenever the call returns without throwing.
            Ecu parentEcu = getParent<Ecu>();
            parentEcu.SwitchToRefPage();

            MessageModel.AddLogMessage(
                LogLevel.Message, string.Format(Resources.strActionSwitchPage, "RP"), Parent, false);
            return MacroExecState.Success();
        }
    }
}
