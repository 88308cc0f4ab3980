/*
 * Builds a device from an A2L description kept in the A2LPool folder under the box's expanded
 * files path, plus a data file. It creates an A2L proxy, lays out device memory from the proxy's
 * memory segments, fills that memory from the data file, and then adds one CharacteristicECU child
 * for each characteristic name.
 */
using RaceCon.A2L;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using System.IO;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Used to create device from hex file or internal project
    /// </summary>
    [CoverageExclude]
    public sealed class InternalDevice : Device
    {
        public InternalDevice(string a2lRef, string binFile, string deviceName, bool isPPM1) : base(true)
        {
            try
            {
                // The deserializing flag stays set for the whole build, and the finally block
                // clears it even when a step throws.
                BoxElement.setDeserializingState(true);
                mName = deviceName;
                string a2lFile = Path.Combine("A2LPool", a2lRef);
                string fullA2lFileName = Path.Combine(((Box)mBox).ExpandedFilesPath, a2lFile);
                mA2LDataProvider = CreateA2LProxy(fullA2lFileName, A2L.DeviceConfigurationType.XCP, deviceName, A2LContent.All);
                mDeviceMemory.synchronizeFromMemSegs(mA2LDataProvider.MemorySegments, 0, isPPM1);
                mDeviceMemory.initializeFromData(binFile);
                foreach (string carName in mA2LDataProvider.Characteristics.Keys)
                {
                    ChildElements.Add(new CharacteristicECU() { A2LName = carName, Parent = this });
                }
            }
            finally
            {
                BoxElement.setDeserializingState(false);
            }
        }
    }
}
