using RaceCon.Model.Signals.Transformations;
using RaceCon.Common;
using RaceCon.Common.ExportAsSDF;
using System.Xml.Schema;
using RaceCon.Common.General;
using RaceCon.Common.Log;
using RaceCon.A2L;
using App.Properties;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.ObjectSetter;
using RaceCon.GuiLayer.Common;
using RaceCon.GuiLayer.Common.UserControls;
using System.Xml.Serialization;
using RaceCon.Model.Devices;
using static RaceCon.Model.ProGrammer;
using static RaceCon.Common.General.LookUpTable;
using RaceCon.GuiLayer.Common.DesignerActions;
using dpa2ldata;
using RaceCon.Model.Signals.Transformations;
using System.Windows.Media.Animation;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Told when the channel of a ChannelRef changes.
    /// </summary>
    public interface IChannelRefObserver
    {
        /// <summary>
        /// logMsg controls whether the change is logged.
        /// </summary>
        void channelRefChannelChanged(ChannelRef channelRef, bool logMsg);
    }
}
