using RaceCon.Model.Signals.Transformations;
using RaceCon.Common;
using System.Xml.Schema;
using RaceCon.A2L;
using App.Properties;
using RaceCon.GuiLayer;
using System.Xml.Serialization;
using RaceCon.Model.Devices;
using static RaceCon.Model.ProGrammer;
using static RaceCon.Common.General.LookUpTable;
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
