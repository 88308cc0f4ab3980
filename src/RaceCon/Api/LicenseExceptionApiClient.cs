/*
 * Stands in for both a characteristic client and a measurement client: every member throws
 * LicenseException instead of doing work. Code holding either interface gets the exception on its
 * first call or property read, so it must catch LicenseException rather than expect an error
 * Result. Characteristic members pass the characteristic client interface type to the exception,
 * and measurement members pass the measurement client interface type, so a handler can tell which
 * feature was refused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using RaceCon.Common;

namespace RaceCon.Api
{
    public class LicenseExceptionApiClient : CharacteristicService.ICharacteristicClient, MeasurementService.IMeasurementClient
    {
        /// <summary>
        /// None of these methods is async, so the exception is thrown at the call itself and is
        /// never stored in a returned Task. A caller that keeps the Task to await later still gets
        /// the exception at the call site.
        /// </summary>
        public Task<List<string>> GetDeviceNames()
        {
            throw new LicenseException(typeof(CharacteristicService.ICharacteristicClient));
        }

        public Task<IEnumerable<CharacteristicService.ICharacteristic>> GetCharacteristics()
        {
            throw new LicenseException(typeof(CharacteristicService.ICharacteristicClient));
        }

        /// <summary>
        /// Each explicit implementation forwards to the public method of the same name, so calls
        /// through the interface and calls on the class reach the same throwing body. The two
        /// signatures must stay matched, or the forwarding call stops compiling.
        /// </summary>
        Task<Result<CharacteristicService.ICharacteristicClient.DevicePage, string>> CharacteristicService.ICharacteristicClient.GetCurrentDevicePage(string deviceName) => GetCurrentDevicePage(deviceName);

        Task<Result<Unit, string>> CharacteristicService.ICharacteristicClient.SwitchToRefPage(string deviceName) => SwitchToRefPage(deviceName);

        Task<Result<Unit, string>> CharacteristicService.ICharacteristicClient.SwitchToWorkPage(string deviceName) => SwitchToWorkPage(deviceName);

        Task<Result<Unit, string>> CharacteristicService.ICharacteristicClient.CopyWorkPageToRefPage(string deviceName) => CopyWorkPageToRefPage(deviceName);

        Task<Result<Unit, string>> CharacteristicService.ICharacteristicClient.CopyRefPageToWorkPage(string deviceName) => CopyRefPageToWorkPage(deviceName);

        Task<Result<Unit, string>> CharacteristicService.ICharacteristicClient.ExportParameterFile(string deviceName, string fileName, IEnumerable<string> characteristics) => ExportParameterFile(deviceName, fileName, characteristics);

        Task<Result<Unit, string>> CharacteristicService.ICharacteristicClient.ImportParameterFile(string deviceName, string fileName) => ImportParameterFile(deviceName, fileName);

        public Task<Result<CharacteristicService.ICharacteristicClient.DevicePage, string>> GetCurrentDevicePage(string deviceName)
        {
            throw new LicenseException(typeof(CharacteristicService.ICharacteristicClient));
        }

        public Task<Result<Unit, string>> SwitchToRefPage(string deviceName)
        {
            throw new LicenseException(typeof(CharacteristicService.ICharacteristicClient));
        }

        public Task<Result<Unit, string>> SwitchToWorkPage(string deviceName)
        {
            throw new LicenseException(typeof(CharacteristicService.ICharacteristicClient));
        }

        public Task<Result<Unit, string>> CopyWorkPageToRefPage(string deviceName)
        {
            throw new LicenseException(typeof(CharacteristicService.ICharacteristicClient));
        }

        public Task<Result<Unit, string>> CopyRefPageToWorkPage(string deviceName)
        {
            throw new LicenseException(typeof(CharacteristicService.ICharacteristicClient));
        }

        public Task<Result<Unit, string>> ExportParameterFile(string deviceName, string fileName, IEnumerable<string> characteristics)
        {
            throw new LicenseException(typeof(CharacteristicService.ICharacteristicClient));
        }

        public Task<Result<Unit, string>> ImportParameterFile(string deviceName, string fileName)
        {
            throw new LicenseException(typeof(CharacteristicService.ICharacteristicClient));
        }

        /// <summary>
        /// Throws before any operation object exists, so no later step of a set operation can be
        /// reached through this client.
        /// </summary>
        public CharacteristicService.ISetCharacteristicsOperation PrepareSetCharacteristics()
        {
            throw new LicenseException(typeof(CharacteristicService.ICharacteristicClient));
        }

        /// <summary>
        /// The getter itself throws, so even reading the property in order to subscribe fails. No
        /// observable exists that could report the error through OnError.
        /// </summary>
        public IObservable<MeasurementService.IMeasurementsUpdate> Measurements
        {
            get { throw new LicenseException(typeof(MeasurementService.IMeasurementClient)); }
        }

        /// <summary>
        /// The channel sequence is never enumerated, so a null or lazily built argument is not
        /// touched before the exception.
        /// </summary>
        public Task TrySetMeasurementRate(IEnumerable<(string deviceName, string channelName, uint measurementCycle)> channels)
        {
            throw new LicenseException(typeof(MeasurementService.IMeasurementClient));
        }

        public Task<IEnumerable<(MeasurementService.IChannel, uint)>> GetMeasuredChannelsOnCurrentSheet()
        {
            throw new LicenseException(typeof(MeasurementService.IMeasurementClient));
        }

        public Task<IEnumerable<MeasurementService.IChannel>> GetChannels()
        {
            throw new LicenseException(typeof(MeasurementService.IMeasurementClient));
        }
    }
}
