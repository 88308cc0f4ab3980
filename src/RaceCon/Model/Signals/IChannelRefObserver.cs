/*
 * Observer called when the channel behind a ChannelRef changes, with a logMsg flag passed along.
 */
using RaceCon.Model.Signals.Transformations;
using RaceCon.Common;
using System.Xml.Schema;
using RaceCon.A2L;
using App.Properties;
using RaceCon.GuiLayer;
using System.Xml.Serialization;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
    public interface IChannelRefObserver
    {
        void channelRefChannelChanged(ChannelRef channelRef, bool logMsg);
    }
}
