/*
 * Supplies a device's REX export as the only configuration file to upload. Nothing is added when
 * only checksums are requested or when the export returns null.
 */
using System.Collections.Generic;
using System.IO;
using RaceCon.DeviceLayer;
using RaceCon.Model.Devices;
using RaceCon.Model;

namespace RaceCon.Core.RemoteFileConfiguration
{
    public class RexFileBuilder : IConfigurationFileBuilder
    {
        Model.Devices.Device device;


        public RexFileBuilder(Model.Devices.Device Device)
        {
            device = Device;
        }


        public void BuildConfiguration(List<IConfigurationFileBuilder.LocationInfo> files, bool onlyForChecksums = true)
        {
            if (onlyForChecksums) return;

            string exportName = device.export2REXFile();
            if (exportName != null)
            {
                // The target is just the file name, so it lands in whichever remote directory the
                // uploader has changed into.
                files.Add(new IConfigurationFileBuilder.LocationInfo(exportName, Path.GetFileName(exportName), true));
            }
        }
    }
}
