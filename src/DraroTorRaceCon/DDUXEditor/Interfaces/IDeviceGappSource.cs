/*
 * Device contract for the display editor. It adds source directories, a device resolution with a
 * maximum allowed resolution, a settable renderer link and an XML toolbox.
 */
using RaceCon.Model.Signals;
using RaceCon.Model;
using DraroTorRaceCon.DDUXEditor.Communication;
using RaceCon.GuiLayer;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile;
using System.Drawing;

namespace DraroTorRaceCon.DDUXEditor.Interfaces
{
    public interface IDeviceGappSource : IDeviceDynConfig, IDevice
    {
        string GappDirectorySource { get; }
        string PluginsDirectorySource { get; }
        Size DeviceResolution { get; }
        Size MaximumAllowedResolution { get; }

        IRendererCommunication CommunicationRenderer { get; set; }

        XmlDomToolBox GetToolbox();
    }
}
