/*
 * Declares a client for reading device names and characteristics and for starting a set operation.
 * It also queries, switches and copies a device's work and reference pages, and exports or imports
 * parameter files. Page and file calls return a Result, with Unit or the page on success and a
 * string on failure.
 */
using RaceCon.Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using static RaceCon.Api.CharacteristicService.ICharacteristicClient;

namespace RaceCon.Api.CharacteristicService
{
    public interface ICharacteristicClient
    {
        Task<List<string>> GetDeviceNames();
        Task<IEnumerable<ICharacteristic>> GetCharacteristics();
        ISetCharacteristicsOperation PrepareSetCharacteristics();
        Task<Result<DevicePage, string>> GetCurrentDevicePage(string deviceName);
        Task<Result<Unit, string>> SwitchToRefPage(string deviceName);
        Task<Result<Unit, string>> SwitchToWorkPage(string deviceName);
        Task<Result<Unit, string>> CopyWorkPageToRefPage(string deviceName);
        Task<Result<Unit, string>> CopyRefPageToWorkPage(string deviceName);
        Task<Result<Unit, string>> ExportParameterFile(string deviceName, string fileName, IEnumerable<string> characteristics);
        Task<Result<Unit, string>> ImportParameterFile(string deviceName, string fileName);

        /// <summary>
        /// The explicit numbers fix each page's value regardless of declaration order.
        /// </summary>
        public enum DevicePage
        {
            WorkPage = 0,
            RefPage = 1,
            CalibPage = 2
        }
    }
}
