using TorleTo;
using RaceCon.Common;
using RaceCon.Model.Signals;
using RaceCon.DeviceLayer;

namespace RaceCon.Model.Devices
{
}
