using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using RaceCon.Common;

namespace RaceCon.Api.CharacteristicService
{
    public static partial class CharacteristicService
    {
        /// <summary>
        /// The client generated from characteristic_service.proto as an ICharacteristicClient: each call is
        /// the service's RPC of the same name, read as CharacteristicServiceImpl answers it (an error text is
        /// the Result's error); the values set on PrepareSetCharacteristics' batch go as one SetCharacteristics.
        /// </summary>
        public partial class CharacteristicServiceClient : ICharacteristicClient
        {
            public async Task<List<string>> GetDeviceNames()
                => (await GetDeviceNamesAsync(new Empty())).DeviceNames.ToList();

            public async Task<IEnumerable<ICharacteristic>> GetCharacteristics()
                => (await GetCharacteristicsAsync(new Empty())).Characteristics.Select(c => (ICharacteristic)new ServiceCharacteristic(c)).ToList();

            public ISetCharacteristicsOperation PrepareSetCharacteristics() => new SetOperation(this);

            public async Task<Result<ICharacteristicClient.DevicePage, string>> GetCurrentDevicePage(string deviceName)
            {
                var result = await GetCurrentDevicePageAsync(new DeviceRequest { DeviceName = deviceName });
                // A null or empty error text means success. The page goes through int, so both
                // page enums must keep the same numbering.
                return string.IsNullOrEmpty(result.Error)
                    ? Result<ICharacteristicClient.DevicePage, string>.Success((ICharacteristicClient.DevicePage)(int)result.Page)
                    : Result<ICharacteristicClient.DevicePage, string>.Error(result.Error);
            }

            public async Task<Result<Unit, string>> SwitchToRefPage(string deviceName)
                => FromMessage(await SwitchToRefPageAsync(new DeviceRequest { DeviceName = deviceName }));

            public async Task<Result<Unit, string>> SwitchToWorkPage(string deviceName)
                => FromMessage(await SwitchToWorkPageAsync(new DeviceRequest { DeviceName = deviceName }));

            public async Task<Result<Unit, string>> CopyWorkPageToRefPage(string deviceName)
                => FromMessage(await CopyWorkPageToRefPageAsync(new DeviceRequest { DeviceName = deviceName }));

            public async Task<Result<Unit, string>> CopyRefPageToWorkPage(string deviceName)
                => FromMessage(await CopyRefPageToWorkPageAsync(new DeviceRequest { DeviceName = deviceName }));

            public async Task<Result<Unit, string>> ExportParameterFile(string deviceName, string fileName, IEnumerable<string> characteristics)
                => FromMessage(await ExportParameterFileAsync(new ExportParameterFileRequest { DeviceName = deviceName, FileName = fileName, Characteristics = { characteristics ?? Enumerable.Empty<string>() } }));

            public async Task<Result<Unit, string>> ImportParameterFile(string deviceName, string fileName)
                => FromMessage(await ImportParameterFileAsync(new ImportParameterFileRequest { DeviceName = deviceName, FileName = fileName }));

            /// <summary>
            /// An empty error text is success; the Unit converts implicitly to a successful Result.
            /// </summary>
            private static Result<Unit, string> FromMessage(OperationResult result)
                => string.IsNullOrEmpty(result.Error) ? new Unit() : Result<Unit, string>.Error(result.Error);

            /// <summary>
            /// An unset message field stays null here, for example the axes of a Value
            /// characteristic, because CharacteristicServiceImpl.FromMessage does not accept null.
            /// </summary>
            private static CharacteristicValues FromMessage(Values values)
                => values == null ? null : CharacteristicServiceImpl.FromMessage(values);

            private sealed class ServiceCharacteristic : ICharacteristic
            {
                public ServiceCharacteristic(Characteristic c)
                {
                    DeviceName = c.DeviceName;
                    CharacteristicName = c.CharacteristicName;
                    DecimalPlaces = c.DecimalPlaces;
                    DecimalPlacesXAxis = c.DecimalPlacesXAxis;
                    DecimalPlacesYAxis = c.DecimalPlacesYAxis;
                    // At most one flag is set from Kind, and none is set for a kind not listed
                    // here.
                    IsValue = c.Kind == CharacteristicKind.Value;
                    IsAscii = c.Kind == CharacteristicKind.Ascii;
                    IsValBlk = c.Kind == CharacteristicKind.ValBlk;
                    IsMap = c.Kind == CharacteristicKind.Map;
                    IsCurve = c.Kind == CharacteristicKind.Curve;
                    Ascii = c.Ascii;
                    // Values passes through the same null check as the axes.
                    Values = FromMessage(c.Values);
                    XAxis = FromMessage(c.XAxis);
                    YAxis = FromMessage(c.YAxis);
                }

                public string DeviceName { get; }
                public string CharacteristicName { get; }
                public uint DecimalPlaces { get; }
                public uint DecimalPlacesXAxis { get; }
                public uint DecimalPlacesYAxis { get; }
                public bool IsValue { get; }
                public bool IsAscii { get; }
                public bool IsValBlk { get; }
                public bool IsMap { get; }
                public bool IsCurve { get; }
                public string Ascii { get; }
                public CharacteristicValues Values { get; }
                public CharacteristicValues XAxis { get; }
                public CharacteristicValues YAxis { get; }
            }

            /// <summary>
            /// Collects one Characteristic message per set call, in the kind SetCharacteristics reads it.
            /// </summary>
            private sealed class SetOperation : ISetCharacteristicsOperation
            {
                private readonly CharacteristicServiceClient mClient;
                private readonly SetCharacteristicsRequest mRequest = new SetCharacteristicsRequest();

                public SetOperation(CharacteristicServiceClient client)
                {
                    mClient = client;
                }

                /// <summary>
                /// Nothing reaches the service before Run. The request is never cleared, so a
                /// second Run sends every collected entry again.
                /// </summary>
                public async Task Run() => await mClient.SetCharacteristicsAsync(mRequest);

                public void SetValue(SetParameters setParameters, double value)
                    => Add(setParameters, CharacteristicKind.Value).Values = new Values { PhysicalValues = { value } };

                public void SetValue(SetParameters setParameters, string value)
                    => Add(setParameters, CharacteristicKind.Value).Values = new Values { IsEnum = true, EnumValues = { value } };

                public void SetAscii(SetParameters setParameters, string value)
                    => Add(setParameters, CharacteristicKind.Ascii).Ascii = value ?? string.Empty;

                public void SetValBlk(SetParameters setParameters, CharacteristicValues values)
                    => Add(setParameters, CharacteristicKind.ValBlk).Values = CharacteristicServiceImpl.ToMessage(values);

                public void SetMap(SetParameters setParameters, CharacteristicValues fncValues, CharacteristicValues xAxis, CharacteristicValues yAxis)
                {
                    var characteristic = Add(setParameters, CharacteristicKind.Map);
                    characteristic.Values = CharacteristicServiceImpl.ToMessage(fncValues);
                    characteristic.XAxis = CharacteristicServiceImpl.ToMessage(xAxis);
                    characteristic.YAxis = CharacteristicServiceImpl.ToMessage(yAxis);
                }

                public void SetCurve(SetParameters setParameters, CharacteristicValues fncValues, CharacteristicValues xAxis)
                {
                    var characteristic = Add(setParameters, CharacteristicKind.Curve);
                    characteristic.Values = CharacteristicServiceImpl.ToMessage(fncValues);
                    characteristic.XAxis = CharacteristicServiceImpl.ToMessage(xAxis);
                }

                /// <summary>
                /// Entries keep the order of the set calls. Setting the same characteristic twice
                /// adds two entries, and the service applies both in that order.
                /// </summary>
                private Characteristic Add(SetParameters setParameters, CharacteristicKind kind)
                {
                    var characteristic = new Characteristic { DeviceName = setParameters.DeviceName, CharacteristicName = setParameters.CharacteristicName, Kind = kind };
                    mRequest.Characteristics.Add(characteristic);
                    return characteristic;
                }
            }
        }
    }
}
