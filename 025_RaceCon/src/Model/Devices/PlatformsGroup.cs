using TorleTo;
using RaceCon.Common;
using RaceCon.Model.Devices.DownloadUpload;
using RaceCon.Model.Signals;
using RaceCon.DeviceLayer;
using RaceCon.Common.Logging;

namespace RaceCon.Model.Devices
{
}
