/*
 * Decides whether an incoming import element may replace an existing element in the destination
 * project. CanReplaceRules is visited with the destination element (the target) and returns a
 * second visitor, which is then run on the incoming replacement. That second visitor is one of
 * three things: a per-type TargetImportRules class, a plain runtime-type comparison, or an
 * outright refusal. Each rules object gets the target through SetTarget and shares this visitor's
 * Data, and a protected box element is refused before any rule runs. The rules visitor is
 * sequenced with a recursive ProcessingVisitor pass, and the two results are joined into one.
 */
using System.Linq;

namespace RaceCon.Model
{
    internal sealed class CanReplaceRules : DelegateImportVisitorWithDataBase<IImportVisitor<ImportReturnType>>
    {
        /// <summary>
        /// The constructor is private, so Data can only be set through this initializer; Wrap later
        /// hands the same Data on to each rules object.
        /// </summary>
        public static IImportVisitorWithData<IImportVisitor<ImportReturnType>> Make(ImportVisitorData data) => new CanReplaceRules{Data = data};

        private CanReplaceRules()
        {
        }

        /// <summary>
        /// The given rules are sequenced with a RecursiveImportVisitor wrapped around a
        /// ProcessingVisitor. The recursive results are folded with Join starting from
        /// ImportReturnType.Default, so a pass that yields no results counts as Default. The
        /// outcome of the rules and the outcome of the processing pass are then joined into a
        /// single result.
        /// </summary>
        private IImportVisitor<ImportReturnType> AppendProcessingRules(IImportVisitor<ImportReturnType> rules)
        {
            var processingRules = ImportVisitor.Select(RecursiveImportVisitor.Make(new ProcessingVisitor()),
                results => results.Aggregate(ImportReturnType.Default, ImportReturnType.Join));
            return ImportVisitor.Select(ImportVisitor.Sequence(rules, processingRules),
                x => x.Aggregate(ImportReturnType.Join));
        }

        private IImportVisitor<ImportReturnType> Wrap(IImportVisitorWithData<ImportReturnType> rules,
            IImportElement target)
        {
            // A protected box target gets a constant Error visitor, so its rules never run and
            // never receive Data.
            if (target is BoxElement box && box.IsProtected())
            {
                return ImportVisitor.Make(ImportReturnType.Error());
            }
            // Rules objects are created fresh on every call and may read Data, for example to
            // build CanInsertRules, so Data has to be assigned before the visitor is used.
            rules.Data = Data;
            return AppendProcessingRules(rules);
        }

        /// <summary>
        /// TTarget must be both an import element and the rules' target type, so a subtype such as
        /// DeviceBT60 can be passed to DeviceReplaceRules. SetTarget has to run before Wrap so the
        /// rules know what they compare against.
        /// </summary>
        private IImportVisitor<ImportReturnType> Custom<TTarget, TRulesTarget>(TargetImportRules<TRulesTarget> rules, TTarget target)
            where TTarget : IImportElement, TRulesTarget
        {
            rules.SetTarget(target);
            return Wrap(rules, target);
        }
        
        /// <summary>
        /// Fallback for target types without an override here. The replacement is accepted only if
        /// its runtime type is exactly the target's, so an instance of a subclass does not match
        /// its base class.
        /// </summary>
        protected override IImportVisitor<ImportReturnType> Delegate(IImportElement target) => Wrap(
            new DelegateImportVisitorWithData<ImportReturnType>((_, replacement) =>
                ImportReturnType.FromBoolean(target.GetType() == replacement.GetType())), target);

        public override IImportVisitor<ImportReturnType> Visit(Signals.CanBus target) => Custom(new CanBusReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Signals.CanOutChannelContainer target) => Custom(new CanOutChannelContainerReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DisplayAlarmArea target) => Custom(new DisplayAlarmAreaReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DisplayPage target) => Custom(new DisplayPageBaseReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DisplayPageAll target) => Custom(new DisplayPageBaseReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DisplayAlarmPage target) => Custom(new DisplayPageBaseReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.GroupDisplay target) => Custom(new GroupDisplayReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.GroupDisplayDDU10 target) => Custom(new GroupDisplayDDU10ReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DisplayStyle target) => Custom(new DisplayStyleReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Signals.MeasurementSourceBase target) => Custom(new MeasurementSourceBaseReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Signals.CharCurveSource target) => Custom(new MeasurementSourceBaseReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Signals.PWMOutSource target) => Custom(new MeasurementSourceBaseReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Signals.ConditionalSourceFunction target) => Custom(new MeasurementSourceBaseReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Signals.MathSource target) => Custom(new MeasurementSourceBaseReplaceRules(), target);
        /// <summary>
        /// A vehicle measurement source must be replaced by a vehicle measurement source of the
        /// identical runtime type. For example, a FuelConsumption target rejects a LapTrigger
        /// replacement even though both share this base class.
        /// </summary>
        public override IImportVisitor<ImportReturnType> Visit(Signals.VehicleMeasurementSource target) => Wrap(
            new DelegateImportVisitorWithData<ImportReturnType>((_, replacement) =>
            {
                if (!(replacement is Signals.VehicleMeasurementSource) || target.GetType() != replacement.GetType())
                {
                    return ImportReturnType.Error();
                }
                return ImportReturnType.Success();
            }), target);
        /// <summary>
        /// The cast only selects the overload above; target.GetType() still reports
        /// FuelConsumption, LapTrigger or SpeedCalculated, so the exact-type check still applies to
        /// each subtype.
        /// </summary>
        public override IImportVisitor<ImportReturnType> Visit(Signals.FuelConsumption target) => Visit((Signals.VehicleMeasurementSource)target);
        public override IImportVisitor<ImportReturnType> Visit(Signals.LapTrigger target) => Visit((Signals.VehicleMeasurementSource)target);
        public override IImportVisitor<ImportReturnType> Visit(Signals.SpeedCalculated target) => Visit((Signals.VehicleMeasurementSource)target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.LoggingContainer target) => Custom(new LoggingContainerReplaceRules(), target);
        /// <summary>
        /// A page locked in design mode cannot be replaced at all. Otherwise only the exact-type
        /// check applies, and it still passes through Wrap's protection check.
        /// </summary>
        public override IImportVisitor<ImportReturnType> Visit(MeasurementPage target) => target.isDesignModeLocked() ? CanInsertRules.NotAllowed() : Delegate(target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.InputChannelsContainer target) => Custom(new InputChannelsContainerReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Signals.ComputedChannelsContainer target) => Custom(new ComputedChannelsContainerReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Signals.LEDSource target) => Custom(new LEDSourceReplaceRules(), target);

        public override IImportVisitor<ImportReturnType> Visit(Devices.Device target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DeviceBT60 target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.TelemetryFM40 target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.MasterDeviceBase target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.CCPMasterDevice target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.XCPMasterDevice target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.Ecu target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DeviceMS6 target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DeviceED350 target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DeviceMCU4 target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.CustomEcu target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DDU10 target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DDU11 target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.PlatformLogger target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.PlatformLoggerPPM2 target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.PlatformLoggerPPM2Discover target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.Platform target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DevicePBX90OEM target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DeviceCG65 target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.DDU9 target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.CASM3 target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.PlatformLoggerC80 target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.PlatformSensorBox target) => Custom(new DeviceReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.ProtectedLoggingGroup target) => Custom(new ProtectedLoggingGroupReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.LoggingGroupC60 target) => Custom(new LoggingGroupReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.LoggingGroupC60ECU target) => Custom(new LoggingGroupReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.LoggingGroupTelemetry target) => Custom(new LoggingGroupReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.LoggingChannelBase target) => Custom(new LoggingChannelBaseReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.LoggingChannelC60 target) => Custom(new LoggingChannelBaseReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.LoggingChannelC40 target) => Custom(new LoggingChannelBaseReplaceRules(), target);
        public override IImportVisitor<ImportReturnType> Visit(Devices.TelemetryChannel target) => Custom(new LoggingChannelBaseReplaceRules(), target);
        
        /// <summary>
        /// CASM3 group displays use the base class behaviour instead of GroupDisplayReplaceRules.
        /// </summary>
        public override IImportVisitor<ImportReturnType> Visit(Devices.GroupDisplayCASM3 target) => base.Visit(target);
        /// <summary>
        /// These refusals return CanInsertRules.NotAllowed directly without going through Wrap, so
        /// neither the protection check nor the processing pass is added.
        /// </summary>
        public override IImportVisitor<ImportReturnType> Visit(Devices.DisplayAlarmContainer target) => CanInsertRules.NotAllowed();
        public override IImportVisitor<ImportReturnType> Visit(Signals.Pin target) => CanInsertRules.NotAllowed();
        public override IImportVisitor<ImportReturnType> Visit(Signals.PinLVDT target) => CanInsertRules.NotAllowed();
        public override IImportVisitor<ImportReturnType> Visit(Signals.PinFrequency target) => CanInsertRules.NotAllowed();
        public override IImportVisitor<ImportReturnType> Visit(Signals.PinPWMOut target) => CanInsertRules.NotAllowed();
    }

    internal class CanBusReplaceRules : TargetImportRules<Signals.CanBus>
    {
        /// <summary>
        /// Succeeds when both buses use the same interface index and sit on devices of the same
        /// runtime type. It fails if the target's device is not a BoxElement or if the replacement
        /// has no device.
        /// </summary>
        public override ImportReturnType Visit(Signals.CanBus element) => ImportReturnType.FromBoolean(
            Target.InterfaceIndex == element.InterfaceIndex &&
            Target.getDevice() is BoxElement device &&
            device.GetType() == element.getDevice()?.GetType());
    }

    internal class CanOutChannelContainerReplaceRules : TargetImportRules<Signals.CanOutChannelContainer>
    {
        /// <summary>
        /// Both containers must sit somewhere under a Platform; the check does not require it to be
        /// the same platform.
        /// </summary>
        public override ImportReturnType Visit(Signals.CanOutChannelContainer element) => ImportReturnType.FromBoolean(
            Target.getParent<Devices.Platform>() != null && element.getParent<Devices.Platform>() != null);
    }

    internal sealed class DisplayAlarmAreaReplaceRules : TargetImportRules<Devices.DisplayAlarmArea>
    {
        public override ImportReturnType Visit(Devices.DisplayAlarmArea element)
        {
            // This check changes the replacement: in both branches the incoming area takes the
            // target's bounds, so it fills the existing slot.
            if (element.AreaIndex == Target.AreaIndex)
            {
                element.Bounds = Target.Bounds;
                return ImportReturnType.Success();
            }
            // When the indices differ, the incoming area is renamed and re-indexed to match the
            // target, and the result still succeeds but carries the strAlarmSame message. Example:
            // a target at index 2 and an incoming area at index 0 leave the incoming area at index
            // 2 with the target's name and bounds.
            element.Name = Target.Name;
            element.AreaIndex = Target.AreaIndex;
            element.Bounds = Target.Bounds;
            return ImportReturnType.Default
                    .WithIsSuccess(true)
                    .WithMessage(App.Properties.Resources.strAlarmSame);
        }
    }

    internal sealed class DisplayPageBaseReplaceRules : TargetImportRules<Devices.DisplayPageBase>
    {
        /// <summary>
        /// Both pages must have the same runtime type, and neither may be a CASM3 page. Their
        /// display page types must also match, unless the replacement's type is Unknown, which is
        /// accepted for any non-CASM3 target. Example: a replacement of type Unknown passes against
        /// any non-CASM3 target, while a CASM3 page on either side fails.
        /// </summary>
        private ImportReturnType VisitBase(Devices.DisplayPageBase page)
        {
            var sourceType = Target.GetDisplayPageType();
            var replacementType = page.GetDisplayPageType();

            return ImportReturnType.FromBoolean(Target.GetType() == page.GetType() && 
                                                sourceType != Devices.DisplayPageBase.DisplayPageType.CASM3 &&
                                                replacementType != Devices.DisplayPageBase.DisplayPageType.CASM3 && 
                                                (sourceType == replacementType || replacementType == Devices.DisplayPageBase.DisplayPageType.Unknown));
        }
        /// <summary>
        /// Each page kind attaches a pre-processing step that locates and sizes the replacement's
        /// display elements against the target page.
        /// </summary>
        public override ImportReturnType Visit(Devices.DisplayPage element) => VisitBase(element)
            .WithPreProcessing(() => CanInsertRules.LocateAndSizeDisplayElements(Target, element));

        public override ImportReturnType Visit(Devices.DisplayPageAll element) => VisitBase(element)
            .WithPreProcessing(() => CanInsertRules.LocateAndSizeDisplayElements(Target, element));

        public override ImportReturnType Visit(Devices.DisplayAlarmPage element) => VisitBase(element)
            .WithPreProcessing(() => CanInsertRules.LocateAndSizeDisplayElements(Target, element));
    }

    internal class GroupDisplayReplaceRules : TargetImportRules<Devices.GroupDisplay>
    {
        public override ImportReturnType Visit(Devices.GroupDisplay element)
        {
            // Sizes come from the mDisplayDefinition table, indexed by DisplayType. The target
            // must be at least as large as the source in both dimensions. For example, a 128×64
            // target accepts a 128×32 source, but a 128×32 target rejects a 128×64 source.
            var targetSize = Devices.GroupDisplay.mDisplayDefinition[(int)Target.DisplayType].size;
            var sourceSize = Devices.GroupDisplay.mDisplayDefinition[(int)element.DisplayType].size;
            return ImportReturnType.FromBoolean(targetSize.Width >= sourceSize.Width && targetSize.Height >= sourceSize.Height);
        }

        /// <summary>
        /// DDU10 and CASM3 group displays cannot replace a plain group display.
        /// </summary>
        public override ImportReturnType Visit(Devices.GroupDisplayDDU10 element) => ImportReturnType.Error();
        public override ImportReturnType Visit(Devices.GroupDisplayCASM3 element) => ImportReturnType.Error();
    }

    internal sealed class GroupDisplayDDU10ReplaceRules : TargetImportRules<Devices.GroupDisplayDDU10>
    {
        /// <summary>
        /// Succeeds when both displays belong to devices of the same runtime type, which includes
        /// both having no device. The strReplaceDisplayFail message is attached whether the check
        /// passes or fails.
        /// </summary>
        public override ImportReturnType Visit(Devices.GroupDisplayDDU10 element) => ImportReturnType
            .FromBoolean(Target.getDevice()?.GetType() == element.getDevice()?.GetType())
            .WithMessage(App.Properties.Resources.strReplaceDisplayFail);

        public override ImportReturnType Visit(Devices.GroupDisplayCASM3 element) => ImportReturnType.Error();
    }

    internal sealed class DisplayStyleReplaceRules : TargetImportRules<Devices.DisplayStyle>
    {
        /// <summary>
        /// No compatibility check is made here; the default result only gains a pre-processing step
        /// that lays out the replacement's elements against the target style.
        /// </summary>
        public override ImportReturnType Visit(Devices.DisplayStyle element) => ImportReturnType.Default
            .WithPreProcessing(() => CanInsertRules.LocateAndSizeDisplayElements(Target, element));
    }

    internal class MeasurementSourceBaseReplaceRules : TargetImportRules<Signals.MeasurementSourceBase>
    {
        /// <summary>
        /// Requires the same runtime type and a replacement whose Parent is an import element. The
        /// CanInsertRules built for that parent channel are then applied to Target, so the result
        /// says whether the destination source could be inserted under the incoming source's
        /// channel. A replacement without such a parent fails.
        /// </summary>
        private ImportReturnType VisitMeasurementSourceBase(Signals.MeasurementSourceBase replacement)
        {
            if (replacement.GetType() == Target.GetType() && replacement.Parent is IImportElement channel)
            {
                var rules = channel.Accept(CanInsertRules.Make(Data));
                return Target.Accept(rules);
            }
            else
            {
                return ImportReturnType.Error();
            }
        }

        public override ImportReturnType Visit(Signals.MeasurementSourceBase element) => VisitMeasurementSourceBase(element);
        public override ImportReturnType Visit(Signals.CharCurveSource element) => VisitMeasurementSourceBase(element);

        public override ImportReturnType Visit(Signals.PWMOutSource element)
        {
            // PWM out sources are checked against the destination's pin, using the pin insert rules,
            // instead of the channel path.
            if (element.GetType() != Target.GetType() || !(Target.Parent is Signals.Pin pin))
            {
                return ImportReturnType.Error();
            }
            var rules = new PinInsertRules();
            rules.SetTarget(pin);
            return element.Accept(rules);
        }

        public override ImportReturnType Visit(Signals.ConditionalSourceFunction element) => VisitMeasurementSourceBase(element);
        public override ImportReturnType Visit(Signals.MathSource element) => VisitMeasurementSourceBase(element);

        /// <summary>
        /// Vehicle-derived sources and LED sources cannot replace a measurement source through
        /// these rules.
        /// </summary>
        public override ImportReturnType Visit(Signals.VehicleMeasurementSource element) => ImportReturnType.Error();
        public override ImportReturnType Visit(Signals.FuelConsumption element) => ImportReturnType.Error();
        public override ImportReturnType Visit(Signals.LapTrigger element) => ImportReturnType.Error();
        public override ImportReturnType Visit(Signals.SpeedCalculated element) => ImportReturnType.Error();
        public override ImportReturnType Visit(Signals.LEDSource element) => ImportReturnType.Error();
    }

    internal class LoggingContainerReplaceRules : TargetImportRules<Devices.LoggingContainer>
    {
        /// <summary>
        /// Both containers need the same number of direct LoggingGroupC60ECU children and equal
        /// DatFile values. For example, two ECU groups on each side with the same DatFile pass,
        /// while three against two fails.
        /// </summary>
        public override ImportReturnType Visit(Devices.LoggingContainer element) => ImportReturnType.FromBoolean(
            element.getDirectBoxElementList<Devices.LoggingGroupC60ECU>().Count == Target.getDirectBoxElementList<Devices.LoggingGroupC60ECU>().Count &&
            element.DatFile == Target.DatFile);
    }

    internal class InputChannelsContainerReplaceRules : TargetImportRules<Devices.InputChannelsContainer>
    {
        public override ImportReturnType Visit(Devices.InputChannelsContainer element)
        {
            // A target without a device fails here, even if the replacement also has no device.
            var device = Target.getDevice();
            return ImportReturnType.FromBoolean(device != null && device.GetType() == element.getDevice()?.GetType());
        }
    }

    internal sealed class ComputedChannelsContainerReplaceRules : TargetImportRules<Signals.ComputedChannelsContainer>
    {
        public override ImportReturnType Visit(Signals.ComputedChannelsContainer element)
        {
            var targetDevice = Target.getDevice();
            var sourceDevice = element.getDevice();
            // Device types are compared through null propagation, so two containers that both have
            // no device compare equal and succeed.
            var result = ImportReturnType.FromBoolean(targetDevice?.GetType() == sourceDevice?.GetType());

            if (result.IsSuccess)
            {
                if ((targetDevice is Devices.DeviceCG3 && !(sourceDevice is Devices.DeviceCG3)) ||
                    (!(targetDevice is Devices.DeviceCG3) && sourceDevice is Devices.DeviceCG3))
                {
                    result = ImportReturnType.FromBoolean(false);
                }
            }

            return result;
        }
    }

    internal class LEDSourceReplaceRules : TargetImportRules<Signals.LEDSource>
    {
        public override ImportReturnType Visit(Signals.LEDSource element)
        {
            // The reversal flag is read at check time, so the post-processing step can tell
            // whether the flag changed between this check and post-processing.
            var sourceReversed = element.LEDsAreReversed;
            // Success needs the same LED position, the same LED count and the same shift-LED flag;
            // the names may differ.
            var result = ImportReturnType.Default
                .WithIsSuccess(Target.LedPos == element.LedPos && Target.NumLeds == element.NumLeds && Target.HasShiftLeds == element.HasShiftLeds)
                .WithPostProcessing(() =>
                {
                    var sourceReversedNow = element.LEDsAreReversed;
                    // If the flag did not change, the patterns are left as they are.
                    if (sourceReversedNow == sourceReversed)
                    {
                        return;
                    }

                    // If the flag flipped, each pattern's colour index list is replaced by its
                    // reversed form from GetReversedLEDs.
                    foreach (var pattern in element.LedPattern)
                    {
                        pattern.LEDColorIndizes = Signals.LEDSource.GetReversedLEDs(pattern.LEDColorIndizes);
                    }
                });

            // When the names differ, the result gains a message and a pre-processing step that
            // gives the incoming element the target's name; with equal names the result is
            // returned unchanged.
            return Target.Name != element.Name
                ? result.WithMessage("LED configuration name will remain the same in destination project.").WithPreProcessing(() => element.Name = Target.Name)
                : result;
        }
    }
}
