using RaceCon.FunctionLayer.BoxModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Device set up from A2L data, together with its flash configuration file names.
    /// </summary>
    public interface IDeviceA2LBased
    {
        string[] FlashConfigFileNames
        {
            get;
            set;
        }

        /// <summary>The device's description (A2L) file.</summary>
        string A2LFile { get; }

        /// <summary>Sets the imported device up from the files the import brought along.</summary>
        bool initializeFromImport(string eccFile, string[] binFiles, string errorTextFile, bool copyFromImport);
    }

}
