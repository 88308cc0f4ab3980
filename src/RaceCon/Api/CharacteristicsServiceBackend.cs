/*
 * Exposes ECU calibration characteristics to an external API by reading from and writing to the
 * devices held in mBox. Every async method first awaits GlobalSyncHandler.SwitchToMainThread, so
 * all access to devices and characteristics happens on the main thread. Reads turn each visible
 * characteristic into a Characteristic record whose flag and value arrays depend on its A2L type.
 * Page switching, page copying, and parameter file import and export are passed to the matching
 * Device or Ecu, with the outcome wrapped in a Result. Writes happen in two phases:
 * PrepareSetCharacteristics returns a SetOperation that queues changes as closures, and nothing
 * reaches an ECU until Run executes them grouped by device.
 */
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using static RaceCon.Model.BoxElement;
using static RaceCon.Model.MessageModel;
using Characteristic = RaceCon.Model.Signals.Characteristic;
using DevicePage = RaceCon.Api.CharacteristicService.ICharacteristicClient.DevicePage;

namespace RaceCon.Api;

/// <summary>
/// This is the main API service. It currently offers full control over all characteristics in all ECUs.
/// </summary>
public class CharacteristicsServiceBackend : CharacteristicService.ICharacteristicClient
{
   
    /// <summary>
    /// The whole list is built eagerly with ToList while still on the main thread, so the lazy
    /// iterator below never runs after the method returns. Only characteristics visible in the data
    /// view are included, device by device in mBox order.
    /// </summary>
    public async Task<IEnumerable<CharacteristicService.ICharacteristic>> GetCharacteristics()
    {
        await GlobalSyncHandler.SwitchToMainThread();
        var devices = mBox.getBoxElementList<Device>();
        var characteristics = devices.SelectMany(d => EnumerateCharacteristics(d.Name, d.getBoxElementList<CharacteristicECUBase>().Where(c => IsVisibleObjectsForGUI(c, VisibilityType.DataView)))).ToList();
        return characteristics;

        // Yields one record per characteristic it can convert. A characteristic whose values or
        // axes don't come back in the expected shape is skipped with continue rather than failing
        // the whole list. Types outside the five handled cases yield nothing.
        static IEnumerable<CharacteristicService.ICharacteristic> EnumerateCharacteristics(string deviceName, IEnumerable<CharacteristicECUBase> characteristics)
        {
            foreach (var characteristic in characteristics)
            {
                var characteristicType = characteristic.Type;
                var result = new Characteristic(deviceName, characteristic);
                var value = characteristic.CurrentValue;
                // ASCII characteristics are returned as the string form of the current value and
                // bypass the numeric conversion below.
                if (characteristicType == A2LCharacteristicType.ASCII)
                {
                    result.IsAscii = true;
                    result.Ascii = value.ToString();
                    yield return result;
                    continue;
                }
                // The type checks below expect a double or string for VALUE and a double[] for
                // blocks, maps and curves.
                object data = value.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
                // Multi-dimensional arrays are flattened to double[] in row-major order so that
                // the as double[] checks below accept them. For example, a [2,3] array becomes six
                // values with element [1,0] at index 3. Cast throws if the elements are not
                // doubles.
                if (data is Array dataArray && dataArray.Rank > 1)
                {
                    data = dataArray.Cast<double>().ToArray();
                }
                switch (characteristicType)
                {
                    case A2LCharacteristicType.VALUE:
                        result.IsValue = true;
                        // A VALUE whose data is neither a double nor a string is not yielded.
                        if (data is not double doubleValue)
                        {
                            if (data is string stringValue)
                            {
                                result.Values = new([stringValue]);
                                yield return result;
                                continue;
                            }
                            continue;
                        }
                        result.Values = new([doubleValue]);
                        yield return result;
                        continue;
                    case A2LCharacteristicType.VAL_BLK:
                        // Null means the block did not come back as a flat double array, so the
                        // block is left out of the result.
                        var valBlk = data as double[];
                        if (valBlk is null)
                        {
                            continue;
                        }
                        result.IsValBlk = true;
                        // With a verbal compu method, each value is truncated to long and passed
                        // through ToPhysical; for example, 2.9 becomes 2 first. Without one, the
                        // physical doubles are passed through unchanged.
                        var blkVerbal = new { verbal = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal };
                        result.Values = blkVerbal.verbal is not null
                            ? new(valBlk.Select(x => blkVerbal.verbal.ToPhysical((long)x)).ToArray())
                            : new(valBlk);
                        yield return result;
                        continue;
                    case A2LCharacteristicType.MAP:
                        var fncValues = data as double[];
                        if (fncValues is null)
                        {
                            continue;
                        }
                        // Both axes must come back as double[]. A map missing either axis is
                        // skipped.
                        var xAxis = value.getValues(ValueObjectFormat.Physical, ValueRequestType.XAxis) as double[];
                        if (xAxis is null)
                        {
                            continue;
                        }
                        var yAxis = value.getValues(ValueObjectFormat.Physical, ValueRequestType.YAxis) as double[];
                        if (yAxis is null)
                        {
                            continue;
                        }
                        result.IsMap = true;
                        var fncverbal = new { functionVerbal = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal };
                        result.Values = fncverbal.functionVerbal is not null
                            ? new(fncValues.Select(x => fncverbal.functionVerbal.ToPhysical((long)x)).ToArray())
                            : new(fncValues);
                        // Axis 0 is the X axis and axis 1 is the Y axis. Each axis uses its own
                        // referenced compu method, so the function values and either axis can be
                        // verbal independently of each other.
                        var xAxisVerbal = new { xAxisVerbal = characteristic.getAxisDescription(0).RefCompuMethod as A2LCompuMethodVerbal };
                        result.XAxis = xAxisVerbal.xAxisVerbal is not null
                            ? new(xAxis.Select(x => xAxisVerbal.xAxisVerbal.ToPhysical((long)x)).ToArray())
                            : new(xAxis);
                        var yAxisVerbal = new { yAxisVerbal = characteristic.getAxisDescription(1).RefCompuMethod as A2LCompuMethodVerbal };
                        result.YAxis = yAxisVerbal.yAxisVerbal is not null
                            ? new(yAxis.Select(x => yAxisVerbal.yAxisVerbal.ToPhysical((long)x)).ToArray())
                            : new(yAxis);
                        yield return result;
                        continue;
                    case A2LCharacteristicType.CURVE:
                        var curveFncValues = data as double[];
                        if (curveFncValues is null)
                        {
                            continue;
                        }
                        // A curve has only an X axis, so YAxis stays null on its record.
                        var curveXAxis = value.getValues(ValueObjectFormat.Physical, ValueRequestType.XAxis) as double[];
                        if (curveXAxis is null)
                        {
                            continue;
                        }
                        result.IsCurve = true;
                        var curveFncVerbal = new { functionVerbal = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal };
                        result.Values = curveFncVerbal.functionVerbal is not null
                            ? new(curveFncValues.Select(x => curveFncVerbal.functionVerbal.ToPhysical((long)x)).ToArray())
                            : new(curveFncValues);
                        var curveXAxisVerbal = new { xAxisVerbal = characteristic.getAxisDescription(0).RefCompuMethod as A2LCompuMethodVerbal };
                        result.XAxis = curveXAxisVerbal.xAxisVerbal is not null
                            ? new(curveXAxis.Select(x => curveXAxisVerbal.xAxisVerbal.ToPhysical((long)x)).ToArray())
                            : new(curveXAxis);
                        yield return result;
                        continue;
                }
            }
        }
    }

    /// <summary>
    /// Each call returns a fresh SetOperation with its own queue, so separate batches never share
    /// queued changes. No thread switch is needed here because nothing is touched until Run.
    /// </summary>
    public CharacteristicService.ISetCharacteristicsOperation PrepareSetCharacteristics()
    {
        return new SetOperation();
    }

    public async Task<List<string>> GetDeviceNames()
    {
        await GlobalSyncHandler.SwitchToMainThread();
        // The names returned here are the values the other methods expect as deviceName.
        return mBox.getBoxElementList<Device>().Select(d => d.Name).ToList();
    }

    public async Task<Result<DevicePage, string>> GetCurrentDevicePage(string deviceName)
    {
        await GlobalSyncHandler.SwitchToMainThread();
        // A missing device is reported as an error result rather than an exception. The same check
        // opens every per-device method below.
        var device = mBox.GetByName<Device>(deviceName);
        if (device == null)
        {
            return Result<DevicePage, string>.Error($"Device '{deviceName}' not found");
        }
        // Maps the internal page enum onto the API's DevicePage. Any other internal value becomes
        // an error that names that value.
        return device.ActivePage switch
        {
            FunctionLayer.BoxModel.DevicePage.WorkPage => Result<DevicePage, string>.Success(DevicePage.WorkPage),
            FunctionLayer.BoxModel.DevicePage.RefPage => Result<DevicePage, string>.Success(DevicePage.RefPage),
            FunctionLayer.BoxModel.DevicePage.CalibPage => Result<DevicePage, string>.Success(DevicePage.CalibPage),
            _ => Result<DevicePage, string>.Error($"Unknown device page {device.ActivePage} for device '{deviceName}'"),
        };
    }

    public async Task<Result<Unit, string>> SwitchToRefPage(string deviceName)
    {
        await GlobalSyncHandler.SwitchToMainThread();
        var device = mBox.GetByName<Device>(deviceName);
        if (device == null)
        {
            return Result<Unit, string>.Error($"Device '{deviceName}' not found");
        }
        // SwitchToRefPage returns nothing that is checked here, so once the device exists this
        // reports success unless the call throws. The Unit converts implicitly into a success
        // Result.
        device.SwitchToRefPage();
        return new Unit();
    }

    public async Task<Result<Unit, string>> SwitchToWorkPage(string deviceName)
    {
        await GlobalSyncHandler.SwitchToMainThread();
        var device = mBox.GetByName<Device>(deviceName);
        if (device == null)
        {
            return Result<Unit, string>.Error($"Device '{deviceName}' not found");
        }
        // Unlike the ref page switch, the device's own result is kept, and only its success value
        // is mapped to Unit by Select.
        return device.SwitchToWorkPage().Select(_ => new Unit());
    }

    public async Task<Result<Unit, string>> CopyWorkPageToRefPage(string deviceName)
    {
        await GlobalSyncHandler.SwitchToMainThread();
        var device = mBox.GetByName<Device>(deviceName);
        if (device == null)
        {
            return Result<Unit, string>.Error($"Device '{deviceName}' not found");
        }
        // The copy is refused up front while AllowCopyWP2RP is false, which the message ties to
        // the device page not being synchronized.
        if (!device.AllowCopyWP2RP)
        {
            return Result<Unit, string>.Error($"Copying '{deviceName}' work page is not allowed as long as the device page is not synchronized.");
        }
        // Exceptions thrown by the copy become error results, so callers get the same Result shape
        // for a refusal, a reported failure or a thrown error.
        try
        {
            var result = device.CopyWP2RP();
            return result.IsSuccess ? Result<Unit, string>.Success(new Unit()) : Result<Unit, string>.Error(result.ErrorMessage);
        }
        catch (Exception exception)
        {
            return Result<Unit, string>.Error(exception.Message);
        }
    }

    public async Task<Result<Unit, string>> CopyRefPageToWorkPage(string deviceName)
    {
        await GlobalSyncHandler.SwitchToMainThread();
        var device = mBox.GetByName<Device>(deviceName);
        if (device == null)
        {
            return Result<Unit, string>.Error($"Device '{deviceName}' not found");
        }
        // Same gate as the work-to-ref copy, checked against AllowCopyRP2WP for the opposite
        // direction.
        if (!device.AllowCopyRP2WP)
        {
            return Result<Unit, string>.Error($"Copying '{deviceName}' ref page is not allowed as long as the device page is not synchronized.");
        }
        try
        {
            var result = device.CopyRP2WP();
            return result.IsSuccess ? Result<Unit, string>.Success(new Unit()) : Result<Unit, string>.Error(result.ErrorMessage);
        }
        catch (Exception exception)
        {
            return Result<Unit, string>.Error(exception.Message);
        }
    }

    /// <summary>
    /// Export works on an Ecu rather than on any Device. The file extension decides between a
    /// parameter file for selected characteristics and a full data export.
    /// </summary>
    public async Task<Result<Unit, string>> ExportParameterFile(string deviceName, string fileName, IEnumerable<string> characteristics)
    {
        await GlobalSyncHandler.SwitchToMainThread();
        var device = mBox.GetByName<Ecu>(deviceName);
        if (device == null)
        {
            return Result<Unit, string>.Error($"Ecu '{deviceName}' not found");
        }
        if (string.IsNullOrWhiteSpace(fileName))
        {
            return Result<Unit, string>.Error("Export file name is required");
        }

        try
        {
            // A null list is treated as empty, and an empty set means no filter, so every
            // characteristic is exported. Duplicate names collapse in the HashSet, and matching is
            // case-sensitive because the default string comparer is used.
            var characteristicNames = new HashSet<string>(characteristics ?? Enumerable.Empty<string>());
            Func<CharacteristicECUBase, bool> characteristicFilter = characteristicNames.Count > 0
                ? characteristic => characteristicNames.Contains(characteristic.Name)
                : _ => true;
            var extension = Path.GetExtension(fileName);
            // Extensions beginning with .pa or .dc, in any case, count as parameter files, for
            // example settings.PAR or a.dcm. Anything else, including a name without an extension,
            // takes the full export path below.
            var isParameterFile = extension.StartsWith(".pa", StringComparison.OrdinalIgnoreCase) || extension.StartsWith(".dc", StringComparison.OrdinalIgnoreCase);
            // A name filter cannot be applied to a full data export, so a non-empty name list with
            // such a file is rejected before anything is read from the ECU.
            if (!isParameterFile && characteristicNames.Count > 0)
            {
                return Result<Unit, string>.Error("Filtering characteristics is only supported for parameter files, not full data exports");
            }

            // The comparison relies on ConnectionState ordering, so states ordered after Connected
            // also trigger the upload.
            if (device.ConnectionState >= ConnectionState.Connected)
            {
                // Device is connected, so fresh calibration data is uploaded before exporting to ensure that the exported file contains the latest values.
                device.uploadCalibrationPagesToLocalMemory();
            }

            if (isParameterFile)
            {
                // The third argument is true for any state other than exactly Connected, including
                // states ordered above it. The name filter is applied after the full list has been
                // fetched.
                var characteristicsToExport = device.getAllCharacteristicsECU(out var _, true, device.ConnectionState != ConnectionState.Connected).Where(characteristicFilter).ToList();
                // An empty or whitespace error from the export is replaced by a generic message
                // that names the device.
                return device.export2CharFile(fileName, characteristicsToExport, null, false, out var exportError) ? Result<Unit, string>.Success(new Unit()) : Result<Unit, string>.Error(string.IsNullOrWhiteSpace(exportError) ? $"Failed to export '{deviceName}' parameter file" : exportError);
            }

            // No characteristic list is passed on this path, which is why filtering was rejected
            // earlier. A blank error is replaced by a message that names the file.
            return device.onReadDataFromECU(fileName, out string error) ? Result<Unit, string>.Success(new Unit()) : Result<Unit, string>.Error(string.IsNullOrWhiteSpace(error) ? $"Failed to save device data to '{fileName}'" : error);
        }
        catch (Exception exception)
        {
            return Result<Unit, string>.Error(exception.Message);
        }
    }

    public async Task<Result<Unit, string>> ImportParameterFile(string deviceName, string fileName)
    {
        await GlobalSyncHandler.SwitchToMainThread();
        var device = mBox.GetByName<Ecu>(deviceName);
        if (device == null)
        {
            return Result<Unit, string>.Error($"Ecu '{deviceName}' not found");
        }
        // Blank or whitespace-only names are rejected before the Ecu is asked to read anything.
        if (string.IsNullOrWhiteSpace(fileName))
        {
            return Result<Unit, string>.Error("Import file name is required");
        }

        try
        {
            // Import errors arrive as a list and are joined one per line. A failure with an empty
            // list gets a generic message that names the file.
            return device.onParameterImport(fileName, out var errors) ? Result<Unit, string>.Success(new Unit()) : Result<Unit, string>.Error(errors.Count > 0 ? string.Join(Environment.NewLine, errors) : $"Failed to import parameter file '{fileName}'");
        }
        catch (Exception exception)
        {
            return Result<Unit, string>.Error(exception.Message);
        }
    }

    /// <summary>
    /// API view of one characteristic. The constructor fixes the device name and the underlying
    /// characteristic, and GetCharacteristics sets exactly one Is flag plus the matching value
    /// properties on every record it yields. Decimal counts are read from the characteristic's
    /// formats on each access rather than stored.
    /// </summary>
    private record Characteristic(string DeviceName, CharacteristicECUBase BaseCharacteristic) : CharacteristicService.ICharacteristic
    {
        public string CharacteristicName => BaseCharacteristic.Name;
        public bool IsValue { get; set; }
        public bool IsAscii { get; set; }
        public bool IsValBlk { get; set; }
        public bool IsMap { get; set; }
        public bool IsCurve { get; set; }
        public string? Ascii { get; set; }
        public CharacteristicService.CharacteristicValues? Values { get; set; }
        public CharacteristicService.CharacteristicValues? XAxis { get; set; }
        public CharacteristicService.CharacteristicValues? YAxis { get; set; }
        public uint DecimalPlaces => BaseCharacteristic.getFormatValueDecimalCount();
        /// <summary>
        /// Axis decimals are looked up only for maps and curves, and the Y axis only for maps.
        /// Every other type reports 0 without touching its axis descriptions.
        /// </summary>
        public uint DecimalPlacesXAxis => (IsMap || IsCurve) ? Conversion.getDecimalCountFromFormat(BaseCharacteristic.getA2LAxisDescription(0).Format) : 0;
        public uint DecimalPlacesYAxis => IsMap ? Conversion.getDecimalCountFromFormat(BaseCharacteristic.getA2LAxisDescription(1).Format) : 0;
    }

    /// <summary>
    /// Collects write requests as pairs of parameters and closure, then applies them in Run. Each
    /// closure receives the resolved characteristic and returns whether both its value change and
    /// its ECU write succeeded.
    /// </summary>
    private class SetOperation : CharacteristicService.ISetCharacteristicsOperation
    {
        /// <summary>
        /// GroupBy keeps insertion order inside each device group, so a later change to the same
        /// characteristic is applied after an earlier one.
        /// </summary>
        private readonly List<(CharacteristicService.SetParameters parameters, Func<CharacteristicECUBase, bool> action)> Actions = new();

        public async Task Run()
        {
            await GlobalSyncHandler.SwitchToMainThread();

            var devices = mBox.getBoxElementList<Device>().ToList();
            // Only characteristics that are visible in the data view and not protected can be
            // targeted; anything else is skipped below. ToDictionary throws on duplicate device
            // names, or on duplicate characteristic names within a device, which ends the run
            // before any write.
            var deviceMap = devices.ToDictionary(d => d.Name, d => d.getBoxElementList<CharacteristicECUBase>().Where(c => IsVisibleObjectsForGUI(c, VisibilityType.DataView) && !c.IsProtected(true)).ToDictionary(c => c.Name));

            int changedCount = 0;
            // Grouping by device lets each device be switched to its work page once, before any of
            // its characteristics is written.
            foreach (var group in Actions.GroupBy(a => a.parameters.DeviceName))
            {
                var deviceName = group.Key;
                if (!deviceMap.TryGetValue(deviceName, out var characteristicsMap))
                {
                    continue;
                }
                // The TryGetValue above guarantees that a device with this name exists, so First
                // finds it.
                var device = devices.First(d => d.Name == deviceName);

                // Writes go to ValueWP, so the device is moved to its work page first. If that
                // fails, the whole group for that device is dropped with a warning, while other
                // devices still proceed.
                var switchResult = device.SwitchToWorkPage();
                if (!switchResult.IsSuccess)
                {
                    AddLogMessage(LogLevel.Warning, $"Changes to {device.Name} characteristics will be skipped because the device could not be switched to the work page: {switchResult.ForceError()}");
                    continue;
                }

                foreach (var (parameters, action) in group)
                {
                    var characteristicName = parameters.CharacteristicName;
                    // Unknown, hidden or protected names and read-only characteristics are skipped
                    // without logging, and their actions never run.
                    if (!characteristicsMap.TryGetValue(characteristicName, out var characteristic))
                    {
                        continue;
                    }
                    if (characteristic.ReadOnly)
                    {
                        continue;
                    }
                    // An exception from one action is logged at debug level only. It does not stop
                    // the remaining actions and is not counted as a change.
                    try
                    {
                        var changeResult = action(characteristic);
                        if (changeResult)
                        {
                            changedCount++;
                        }
                    }
                    catch (Exception e)
                    {
                        RcLogger.Debug(typeof(CharacteristicsServiceBackend), "Failed to set characteristic " + characteristicName, e);
                    }
                }
            }
            // One summary message is logged for the whole run, and none when nothing changed. For
            // example, three successful actions and one failed action log "Changed 3".
            if (changedCount > 0)
            {
                AddLogMessage(LogLevel.Message, $"Changed {changedCount} characteristic(s) via API");
            }
        }

        public void SetValue(CharacteristicService.SetParameters parameters, double value)
        {
            // NaN is dropped when the change is queued, so no action is added for it at all.
            if (double.IsNaN(value))
            {
                return;
            }
            Actions.Add((parameters, characteristic =>
            {
                // Limit at boundary
                double lowerLimit = Double.MinValue;
                double upperLimit = Double.MaxValue;
                // The limits start at the full double range, so if getHardLimits leaves them
                // unchanged, no clamping happens. For example, with limits 0 and 100, the value
                // 120 is written as 100 and -5 is written as 0.
                characteristic.getHardLimits(true, ValueRequestType.FncValues, ref lowerLimit, ref upperLimit);
                if (value < lowerLimit)
                {
                    value = lowerLimit;
                }
                if (value > upperLimit)
                {
                    value = upperLimit;
                }
                // Both steps run before their results are combined, so write2ECU is called even
                // when setValues reported false. The non-short-circuit & returns true only if both
                // succeeded.
                var result = characteristic.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, value);
                var writeResult = characteristic.write2ECU();
                return result & writeResult;
            }));
        }

        public void SetValue(CharacteristicService.SetParameters parameters, string value)
        {
            // Text values are accepted only for characteristics with a verbal compu method. The
            // text is converted with ToRaw and written in raw format.
            Actions.Add((parameters, characteristic =>
            {
                // Verbal formulas in API must be specified as text and will be converted to raw value
                var verbal = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal;
                long intValue;
                // A return of Int64.MinValue from ToRaw is treated as no match. The action then
                // reports false without touching the work page.
                if (verbal is null || (intValue = verbal.ToRaw(value)) == Int64.MinValue)
                {
                    return false; // Could not be written
                }
                var result = characteristic.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)intValue);
                var writeResult = characteristic.write2ECU();
                return result & writeResult;
            }));
        }

        public void SetAscii(CharacteristicService.SetParameters parameters, string value)
        {
            Actions.Add((parameters, characteristic =>
            {
                
                // The string is passed to setValues unchanged in physical format, with no length
                // or limit check here.
                var result = characteristic.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, value);
                var writeResult = characteristic.write2ECU();
                return result & writeResult;
            }));
        }

        /// <summary>
        /// Convert physical or verbal values to raw values and clamp the values to hardlimits. Non-monotonous values are not allowed in axes.
        /// This is all safety to reduce bugs in external API consumer code.
        /// </summary>
        private Tuple<ValueObjectFormat, double[]>? PrepareSetValues(ValueRequestType valueRequestType, CharacteristicECUBase characteristic, CharacteristicService.CharacteristicValues values)
        {
            // Enum input selects the compu method of the part being written. Function values use
            // the characteristic's own method, while the X and Y axes use those of axis 0 and axis
            // 1.
            if (values.IsEnum)
            {
                var compuMethod = valueRequestType switch
                {
                    ValueRequestType.FncValues => characteristic.getA2LCompuMethod(),
                    ValueRequestType.XAxis => characteristic.getAxisDescription(0).RefCompuMethod,
                    ValueRequestType.YAxis => characteristic.getAxisDescription(1).RefCompuMethod,
                    _ => throw new ArgumentException("Invalid ValueRequestType for PrepareSetValues", nameof(valueRequestType))
                };
                // Enum input for a part without a verbal compu method cannot be converted, so the
                // whole set is rejected.
                if (compuMethod is not A2LCompuMethodVerbal verbal)
                {
                    return null;
                }
                var rawValues = new double[values.EnumValues.Count];
                int index = 0;
                foreach (var enumValue in values.EnumValues)
                {
                    // One unmatched text fails the whole array rather than producing a partial
                    // one.
                    var intValue = verbal.ToRaw(enumValue);
                    if (intValue == Int64.MinValue)
                    {
                        return null;
                    }
                    rawValues[index] = intValue;
                    index++;
                }
                // Enum input is returned in raw format and skips the hard-limit clamp and the
                // monotony check below.
                return Tuple.Create(ValueObjectFormat.Raw, rawValues);
            }
            var array = values.PhysicalValues.ToArray();
            // Any NaN rejects the whole array, whereas the scalar SetValue drops NaN when queuing.
            if (array.Any(double.IsNaN))
            {
                return null;
            }
            // Limit at boundary to keep devctrl and calctrl happy
            double lowerLimit = Double.MinValue;
            double upperLimit = Double.MaxValue;
            // Limits are fetched for the requested part, so each axis is clamped to its own
            // limits. For example, limits 0 and 100 turn [-5, 50, 120] into [0, 50, 100].
            characteristic.getHardLimits(true, valueRequestType, ref lowerLimit, ref upperLimit);
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] < lowerLimit)
                {
                    array[i] = lowerLimit;
                }
                if (array[i] > upperLimit)
                {
                    array[i] = upperLimit;
                }
            }
            // Only axes must be monotonous. The check sees the clamped values, so clamping can
            // change whether an axis passes.
            if (valueRequestType is ValueRequestType.XAxis or ValueRequestType.YAxis)
            {
                if (!characteristic.IsMonotonous(valueRequestType, array, ValueObjectFormat.Physical))
                {
                    return null;
                }
            }
            return Tuple.Create(ValueObjectFormat.Physical, array);
        }

        public void SetValBlk(CharacteristicService.SetParameters parameters, CharacteristicService.CharacteristicValues values)
        {
            Actions.Add((parameters, characteristic =>
            {
                // A rejected block returns false before setValues, which leaves the work page
                // unchanged.
                var preparedValues = PrepareSetValues(ValueRequestType.FncValues, characteristic, values);
                if (preparedValues is null)
                {
                    return false;
                }
                var result = characteristic.ValueWP.setValues(preparedValues.Item1, ValueRequestType.FncValues, preparedValues.Item2);
                var writeResult = characteristic.write2ECU();
                return result & writeResult;
            }));
        }

        public void SetMap(CharacteristicService.SetParameters parameters, CharacteristicService.CharacteristicValues fncValues, CharacteristicService.CharacteristicValues xAxis, CharacteristicService.CharacteristicValues yAxis)
        {
            Actions.Add((parameters, characteristic =>
            {
                // All three parts are prepared before anything is written. Invalid input in any
                // part leaves the map untouched and logs a warning.
                var preparedFncValues = PrepareSetValues(ValueRequestType.FncValues, characteristic, fncValues);
                var preparedXAxis = PrepareSetValues(ValueRequestType.XAxis, characteristic, xAxis);
                var preparedYAxis = PrepareSetValues(ValueRequestType.YAxis, characteristic, yAxis);
                if (preparedFncValues is null || preparedXAxis is null || preparedYAxis is null)
                {
                    AddLogMessage(LogLevel.Warning, $"{parameters.CharacteristicName} will remain unchanged because the values passed to the API are invalid");
                    return false;
                }
                var preparedFncArray = preparedFncValues.Item2;
                var preparedXAxisArray = preparedXAxis.Item2;
                var preparedYAxisArray = preparedYAxis.Item2;

                // The map's dimensions come from the current work page axes, and their lengths are
                // read before the new axes are set below.
                var x = (double[])characteristic.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.XAxis, true);
                var y = (double[])characteristic.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.YAxis, true);
                bool fncResult;
                // A function array whose length is not the X length times the Y length is not
                // written, and the action reports false. The axes below are still set and the ECU
                // write still runs.
                if (preparedFncArray.Length != x.Length * y.Length)
                {
                    fncResult = false;
                }
                else
                {
                    // Flat values are laid out with Y varying fastest, at index i times the Y
                    // length plus j, which matches the row-major flattening on read. For example,
                    // with 2 X points and 3 Y points, flat index 4 goes to data[1,1,0].
                    var data = new double[x.Length, y.Length, 1];
                    for (int i = 0; i < x.Length; i++)
                    {
                        for (int j = 0; j < y.Length; j++)
                        {
                            data[i, j, 0] = preparedFncArray[i * y.Length + j];
                        }
                    }
                    fncResult = characteristic.ValueWP.setValues(preparedFncValues.Item1, ValueRequestType.FncValues, data);
                }
                var xResult = characteristic.ValueWP.setValues(preparedXAxis.Item1, ValueRequestType.XAxis, preparedXAxisArray);
                var yResult = characteristic.ValueWP.setValues(preparedYAxis.Item1, ValueRequestType.YAxis, preparedYAxisArray);
                var writeResult = characteristic.write2ECU();
                // Every part is attempted and the ECU write runs regardless. The result is true
                // only if all four steps succeeded.
                return fncResult & xResult & yResult & writeResult;
            }));
        }

        public void SetCurve(CharacteristicService.SetParameters parameters, CharacteristicService.CharacteristicValues fncValues, CharacteristicService.CharacteristicValues xAxis)
        {
            Actions.Add((parameters, characteristic =>
            {
                // Both parts are validated before any write. A curve has no Y axis, so only the
                // function values and X are prepared.
                var preparedFncValues = PrepareSetValues(ValueRequestType.FncValues, characteristic, fncValues);
                var preparedXAxis = PrepareSetValues(ValueRequestType.XAxis, characteristic, xAxis);
                if (preparedFncValues is null || preparedXAxis is null)
                {
                    AddLogMessage(LogLevel.Warning, $"{parameters.CharacteristicName} will remain unchanged because the values passed to the API are invalid");
                    return false;
                }
                var preparedFncArray = preparedFncValues.Item2;
                var preparedXAxisArray = preparedXAxis.Item2;

                // The values go into an [n,1,1] array, the same three-dimensional shape that
                // SetMap hands to setValues. Here n is taken from the supplied values, not from
                // the current X axis.
                var data = new double[preparedFncArray.Length, 1, 1];
                for (int i = 0; i < preparedFncArray.Length; i++)
                {
                    data[i, 0, 0] = preparedFncArray[i];
                }
                var fncResult = characteristic.ValueWP.setValues(preparedFncValues.Item1, ValueRequestType.FncValues, data);
                var xResult = characteristic.ValueWP.setValues(preparedXAxis.Item1, ValueRequestType.XAxis, preparedXAxisArray);
                var writeResult = characteristic.write2ECU();
                // Combines the results the same way SetMap does, without a Y part.
                return fncResult & xResult & writeResult;
            }));
        }

    }
}
