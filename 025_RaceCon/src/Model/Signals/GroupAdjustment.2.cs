using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer;
using App.Properties;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals
{
}
