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
    }

}
