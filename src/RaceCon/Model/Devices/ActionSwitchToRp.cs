/*
 * Asks the box holding this action to force its devices to the reference page as a macro step. On
 * failure the step returns the box's error text; otherwise the switch is logged as a message.
 */
using System;
using System.Xml.Serialization;
using RaceCon.DeviceLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using App.Properties;
using RaceCon.Common;
using System.Threading;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Action for switching all ECUs to ref page.
    /// </summary>
    public class ActionSwitchToRp : MacroAction
    {
        public override Boolean HasEditor
        {
            get
            {
                return false; // we have no editor in GUI.
            }
        }

        [XmlIgnore]
        public override string Name { get { return Resources.strMASwitchAll2RP; } }

        [CoverageExcludeAttribute]
        internal override MacroExecState Run(ManualResetEvent cancelEvent)
        {
            // mBox is cast to Box directly, so it must hold a Box when Run is called. A null
            // result is treated as success.
            Result<Unit, string> result = ((Box)mBox).forceDevicesToPage(DevicePage.Ref);
            if (result != null && !result.IsSuccess)
            {
                return MacroExecState.Fail(result.ForceError());
            }

            MessageModel.AddLogMessage(
                LogLevel.Message, string.Format(Resources.strActionSwitchPage, "RP"), Parent, false);
            return MacroExecState.Success();
        }
    }
}
