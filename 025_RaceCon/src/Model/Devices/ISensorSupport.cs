using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer.Common;
using RaceCon.GuiLayer.CustomConfigControl;
using System;
using System.Windows.Forms;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Gives the name of a sensor.
    /// </summary>
    public interface ISensorSupport
    {
        String Name { get; }
    }
}
