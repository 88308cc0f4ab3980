using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using RaceCon.Common;

namespace RaceCon.Api.CharacteristicService
{
    /// <summary>
    /// Serves the characteristic calls of characteristic_service.proto from an ICharacteristicClient;
    /// page and file errors travel back as error text, as the client reports them.
    /// </summary>
    public class CharacteristicServiceImpl : CharacteristicService.CharacteristicServiceBase
    {
        private readonly ICharacteristicClient be;

        /// <summary>
        /// Every call is passed on to this backend unchanged.
        /// </summary>
        public CharacteristicServiceImpl(ICharacteristicClient Backend)
        {
            this.be = Backend;
        }

        public override async Task<GetDeviceNamesResult> GetDeviceNames(Empty request, ServerCallContext context)
        {
            return new GetDeviceNamesResult { DeviceNames = { await be.GetDeviceNames() } };
        }

        public override async Task<GetCharacteristicsResult> GetCharacteristics(Empty request, ServerCallContext context)
        {
            var characteristics = await be.GetCharacteristics();
            return new GetCharacteristicsResult { Characteristics = { characteristics.Select(ToMessage) } };
        }

        public override async Task<Empty> SetCharacteristics(SetCharacteristicsRequest request, ServerCallContext context)
        {
            var operation = be.PrepareSetCharacteristics();
            // All entries go into one backend operation, in request order, and it runs once after
            // the loop.
            foreach (var c in request.Characteristics)
            {
                var parameters = new SetParameters(c.DeviceName, c.CharacteristicName);
                // Kinds not listed here are skipped without an error.
                switch (c.Kind)
                {
                    case CharacteristicKind.Value:
                        // Values must be present and hold at least one entry; only the first is
                        // used.
                        if (c.Values.IsEnum)
                            operation.SetValue(parameters, c.Values.EnumValues.First());
                        else
                            operation.SetValue(parameters, c.Values.PhysicalValues.First());
                        break;
                    case CharacteristicKind.Ascii:
                        operation.SetAscii(parameters, c.Ascii);
                        break;
                    case CharacteristicKind.ValBlk:
                        operation.SetValBlk(parameters, FromMessage(c.Values));
                        break;
                    case CharacteristicKind.Curve:
                        // Curve and Map need their axis fields set, because FromMessage does not
                        // accept null.
                        operation.SetCurve(parameters, FromMessage(c.Values), FromMessage(c.XAxis));
                        break;
                    case CharacteristicKind.Map:
                        operation.SetMap(parameters, FromMessage(c.Values), FromMessage(c.XAxis), FromMessage(c.YAxis));
                        break;
                }
            }
            // Nothing is applied on the backend until Run.
            await operation.Run();
            return new Empty();
        }

        public override async Task<GetCurrentDevicePageResult> GetCurrentDevicePage(DeviceRequest request, ServerCallContext context)
        {
            var result = await be.GetCurrentDevicePage(request.DeviceName);
            // The page is cast through int, so both page enums must keep the same numbering.
            return result.Either(
                page => new GetCurrentDevicePageResult { Page = (DevicePage)(int)page },
                error => new GetCurrentDevicePageResult { Error = error });
        }

        public override async Task<OperationResult> SwitchToRefPage(DeviceRequest request, ServerCallContext context)
            => ToMessage(await be.SwitchToRefPage(request.DeviceName));

        public override async Task<OperationResult> SwitchToWorkPage(DeviceRequest request, ServerCallContext context)
            => ToMessage(await be.SwitchToWorkPage(request.DeviceName));

        public override async Task<OperationResult> CopyWorkPageToRefPage(DeviceRequest request, ServerCallContext context)
            => ToMessage(await be.CopyWorkPageToRefPage(request.DeviceName));

        public override async Task<OperationResult> CopyRefPageToWorkPage(DeviceRequest request, ServerCallContext context)
            => ToMessage(await be.CopyRefPageToWorkPage(request.DeviceName));

        public override async Task<OperationResult> ExportParameterFile(ExportParameterFileRequest request, ServerCallContext context)
            => ToMessage(await be.ExportParameterFile(request.DeviceName, request.FileName, request.Characteristics));

        public override async Task<OperationResult> ImportParameterFile(ImportParameterFileRequest request, ServerCallContext context)
            => ToMessage(await be.ImportParameterFile(request.DeviceName, request.FileName));

        private static OperationResult ToMessage(Result<Unit, string> result)
            => result.Either(_ => new OperationResult(), error => new OperationResult { Error = error });

        private static Characteristic ToMessage(ICharacteristic c)
        {
            // The first true flag decides the kind; a characteristic with no flag set is sent as
            // Value.
            var kind = c.IsAscii ? CharacteristicKind.Ascii
                : c.IsValBlk ? CharacteristicKind.ValBlk
                : c.IsCurve ? CharacteristicKind.Curve
                : c.IsMap ? CharacteristicKind.Map
                : CharacteristicKind.Value;
            var message = new Characteristic
            {
                DeviceName = c.DeviceName,
                CharacteristicName = c.CharacteristicName,
                Kind = kind,
                DecimalPlaces = c.DecimalPlaces,
                DecimalPlacesXAxis = c.DecimalPlacesXAxis,
                DecimalPlacesYAxis = c.DecimalPlacesYAxis,
                Ascii = c.Ascii ?? string.Empty,
                Values = ToMessage(c.Values),
            };
            // Axes are sent only for kinds that have them, so a client reads null axes for every
            // other kind.
            if (c.IsCurve || c.IsMap) message.XAxis = ToMessage(c.XAxis);
            if (c.IsMap) message.YAxis = ToMessage(c.YAxis);
            return message;
        }

        internal static Values ToMessage(CharacteristicValues values)
        {
            // Null in gives null out, which leaves the message field unset.
            if (values == null) return null;
            return values.IsEnum
                ? new Values { IsEnum = true, EnumValues = { values.EnumValues } }
                : new Values { PhysicalValues = { values.PhysicalValues } };
        }

        /// <summary>
        /// values must not be null; the enum flag picks which of the two lists is read.
        /// </summary>
        internal static CharacteristicValues FromMessage(Values values)
            => values.IsEnum
                ? new CharacteristicValues(values.EnumValues.ToList())
                : new CharacteristicValues(values.PhysicalValues.ToList());
    }
}
