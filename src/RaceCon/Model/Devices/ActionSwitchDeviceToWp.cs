/*
 * Switches the Ecu that owns this macro action to its work page. On failure the step fails with
 * the switch's error text; on success the switch is logged as a message.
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
    /// Action for switching a device to work page.
    /// </summary>
    public class ActionSwitchDeviceToWp : MacroAction
    {
        public override Boolean HasEditor
        {
            get
            {
                return false; // we have no editor in GUI.
            }
        }

        [XmlIgnore]
        public override string Name { get { return Resources.strMASwitchDevice2WP; } }

        [CoverageExcludeAttribute]
        internal override MacroExecState Run(ManualResetEvent cancelEvent)
        {
            Ecu parentEcu = getParent<Ecu>();
            Result<bool, string> result = parentEcu.SwitchToWorkPage();
            // A null result counts as success. Only a result that reports failure stops the step,
            // with its error text as the reason.
            if (result != null && !result.IsSuccess)
            {
                return MacroExecState.Fail(result.ForceError());
            }

            MessageModel.AddLogMessage(
                LogLevel.Message, string.Format(Resources.strActionSwitchPage, "WP"), Parent, false);
            return MacroExecState.Success();
        }
    }
}
