/*
 * Decides, for each kind of target element, which elements may be inserted into it, and returns a
 * visitor that yields an ImportReturnType for each inserted element. Each Visit overload takes one
 * of three paths: a plain type test through AllowType, a dedicated rule object through Custom, or
 * a fixed refusal through NotAllowed. AllowType and Custom both end in Wrap, which refuses
 * protected box targets, copies the shared Data into the rule visitor and, while
 * DoAppendProcessingRules is true, chains a recursive ProcessingVisitor pass whose result is
 * joined with the rule's result. LocateAndSizeDisplayElements is a separate static helper that
 * fits source display pages and alarm areas into a narrower target group display.
 */
using System.Drawing;
using System.Linq;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile;
using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model
{
    /// <summary>
    /// Visiting a target does not judge anything yet; it returns another visitor, and that visitor
    /// is later applied to the elements being inserted to get one verdict per element.
    /// </summary>
    internal sealed class CanInsertRules : IImportVisitorWithData<IImportVisitor<ImportReturnType>>
    {
        /// <summary>
        /// Builds a visitor from a fixed Error result; it skips Wrap, so no protection check, Data
        /// or processing pass is attached.
        /// </summary>
        public static IImportVisitor<ImportReturnType> NotAllowed() => ImportVisitor.Make(ImportReturnType.Error());

        /// <summary>
        /// Private so that instances come only from Make, which sets Data at construction.
        /// </summary>
        private CanInsertRules()
        {
        }

        /// <summary>
        /// Data given here is what Wrap later copies into every rule visitor this instance creates.
        /// </summary>
        public static CanInsertRules Make(ImportVisitorData data) => new CanInsertRules {Data = data};

        /// <summary>
        /// Locate and size display elements. If source group display width is greater than target group display
        /// width, then the location and size of the display page elements are updated and alarm areas are resized.
        /// </summary>
        /// <param name="target">Target element to be checked from hierarchy root.</param>
        /// <param name="source">Source element to be checked from hierarchy root.</param>
        internal static void LocateAndSizeDisplayElements(BoxElement target, BoxElement source)
        {
            // The target can be the group display itself or an element below one; in the second
            // case the GroupDisplay is looked up through getParent.
            GroupDisplay targetTypedItem = target as GroupDisplay ?? target.getParent<GroupDisplay>();
            GroupDisplay sourceTypedItem = source as GroupDisplay ?? source.getParent<GroupDisplay>();

            // Skip if have parent null reference or if the target is at least as large as the source group display width
            if (targetTypedItem == null || sourceTypedItem == null || targetTypedItem.Size.Width >= sourceTypedItem.Size.Width) return;

            // Layout needs the toolbox of the DDU10 that holds the target; if there is no such
            // ancestor or it has no toolbox, nothing is changed, even when the widths differ.
            XmlDomToolBox toolbox = target.getParent<DDU10>()?.GetToolbox();
            if (toolbox != null)
            {
                // Locate and size display pages
                foreach (DisplayPageBase displayPage in source.getBoxElementList<DisplayPageBase>())
                {
                    // Source pages are laid out with the target's toolbox, and each page passes
                    // only its direct DDUXElement children.
                    displayPage.LocateAndSizeElements(toolbox, displayPage.getDirectBoxElementList<DDUXElement>());
                }

                // All alarm areas of the source are resized to the target width
                foreach (DisplayAlarmArea displayAlarmArea in source.getBoxElementList<DisplayAlarmArea>())
                {
                    // Rectangle is a value type, so the bounds are read, rebuilt and assigned back
                    // as a whole instead of being changed in place.
                    var alarmAreaBounds = displayAlarmArea.Bounds;
                    // Location and height are kept and only the width changes, e.g. a 480 by 40
                    // area at (0, 10) under a 320-wide target becomes 320 by 40 at (0, 10).
                    displayAlarmArea.Bounds = new Rectangle(alarmAreaBounds.Location,
                        new Size(targetTypedItem.Size.Width, alarmAreaBounds.Height));
                }
            }
        }

        /// <summary>
        /// Data used during an insertion.
        /// </summary>
        public ImportVisitorData Data { private get; set; }

        /// <summary>
        /// Defaults to true; when false, Wrap hands back the bare rule visitor and no
        /// ProcessingVisitor pass runs.
        /// </summary>
        public bool DoAppendProcessingRules { get; set; } = true;

        private IImportVisitor<ImportReturnType> AppendProcessingRules(IImportVisitor<ImportReturnType> rules)
        {
            // Applies ProcessingVisitor recursively over the inserted element and its content,
            // then folds every per-element result into one value, starting from Default and
            // combining with Join.
            IImportVisitor<ImportReturnType> processing = RecursiveImportVisitor.Make(new ProcessingVisitor()).Select(results => results.Aggregate(ImportReturnType.Default, ImportReturnType.Join));
            // Runs the rule visitor first and the processing visitor after it, then joins their
            // results, so a single value carries both the verdict and the collected processing
            // steps.
            return ImportVisitor.Sequence(rules, processing).Select(x => x.Aggregate(ImportReturnType.Join));
        }

        /// <summary>
        /// Single funnel for AllowType and Custom, so the protection check, the Data hand-off and
        /// the optional processing pass apply the same way to every rule visitor.
        /// </summary>
        private IImportVisitor<ImportReturnType> Wrap(IImportVisitorWithData<ImportReturnType> rules, IImportElement target)
        {
            // A protected BoxElement target refuses everything before the rules are consulted, and
            // the rule object given in is then unused.
            if (target is BoxElement box && box.IsProtected())
            {
                return ImportVisitor.Make(ImportReturnType.Error());
            }

            // The rule visitor reads insertion data through its own Data, so this copy must happen
            // before the visitor is returned and run.
            rules.Data = Data;
            if (!DoAppendProcessingRules)
                return rules;
            return AppendProcessingRules(rules);
        }

        /// <summary>
        /// The constraint requires the concrete target to be a TRulesTarget, so a rule object can
        /// only be paired with a target kind it was written for.
        /// </summary>
        private IImportVisitor<ImportReturnType> Custom<TTarget, TRulesTarget>(TargetImportRules<TRulesTarget> rules, TTarget target)
            where TTarget : TRulesTarget, IImportElement
        {
            // The target is set before Wrap, so the rule object knows its target when it later
            // judges elements.
            rules.SetTarget(target);
            return Wrap(rules, target);
        }

        public IImportVisitor<ImportReturnType> AllowType<T>(IImportElement target) where T : IImportElement
        {
            // The verdict depends only on the runtime type of the inserted element; data is
            // ignored, e.g. a MacroContainer accepts a Macro and refuses anything else.
            return Wrap(ImportVisitorWithData.Make((data, element) => ImportReturnType.FromBoolean(element is T)), target);
        }

        public IImportVisitor<ImportReturnType> AllowType<T1, T2>(IImportElement target) where T1 : IImportElement where T2 : IImportElement
        {
            // Either type passes; subclasses of T1 or T2 pass as well, because an "is" test
            // matches derived types.
            return Wrap(ImportVisitorWithData.Make((data, element) => ImportReturnType.FromBoolean(element is T1 || element is T2)), target);
        }

        public IImportVisitor<ImportReturnType> Visit(MacroContainer target)
        {
            return AllowType<Macro>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(PLGroupAdjustmentContainer target)
        {
            return AllowType<PLGroupAdjustmentSource>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(MeasurementPage target)
        {
            return AllowType<MeasurementElement>(target);
        }

        /// <summary>
        /// This and the four device targets below share one rule, accepting only ChannelECUUser and
        /// CharacteristicECUUser elements.
        /// </summary>
        public IImportVisitor<ImportReturnType> Visit(CalibrationItemsContainer target)
        {
            return AllowType<ChannelECUUser, CharacteristicECUUser>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(Ecu target)
        {
            return AllowType<ChannelECUUser, CharacteristicECUUser>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(CustomEcu target)
        {
            return AllowType<ChannelECUUser, CharacteristicECUUser>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(DeviceMS6 target)
        {
            return AllowType<ChannelECUUser, CharacteristicECUUser>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(DeviceED350 target)
        {
            return AllowType<ChannelECUUser, CharacteristicECUUser>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(DeviceMCU4 target)
        {
            return AllowType<ChannelECUUser, CharacteristicECUUser>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(MathSourceContainer target)
        {
            // Accepts MathSource and ConditionalSourceFunction, while both of those kinds refuse
            // inserts when they are themselves the target.
            return AllowType<MathSource, ConditionalSourceFunction>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(ConditionSourceContainer target)
        {
            return AllowType<ConditionSourceBase>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(VariableContainer target)
        {
            return AllowType<ChannelVariable>(target);
        }

        /// <summary>
        /// An alarm area takes only DDUXAlarmElement items, and an alarm element as a target
        /// refuses everything.
        /// </summary>
        public IImportVisitor<ImportReturnType> Visit(DisplayAlarmArea target)
        {
            return AllowType<DDUXAlarmElement>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(LoggingContainer target)
        {
            // Each Custom call builds a fresh rule object, so no target or Data is shared between
            // two Visit calls.
            return Custom(new LoggingContainerInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(ChannelContainer target)
        {
            return Custom(new ChannelContainerInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(CanOutChannelContainer target)
        {
            return Custom(new CanOutChannelContainerInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(GroupDisplay target)
        {
            // The plain group display and the DDU10 variant use different rule classes, and
            // GroupDisplayCASM3 refuses all inserts further down.
            return Custom(new GroupDisplayInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(GroupDisplayDDU10 target)
        {
            return Custom(new GroupDisplayDDU10InsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(MeasurementFolderContainer target)
        {
            // Without the measurement-folder license flag, a folder container and a folder both
            // refuse everything, and this check runs before the protection check in Wrap.
            if (!RaceCon.Common.LicenseVerifier.LicenseProperties.AddMeasurementFolders) return NotAllowed();
            return AllowType<MeasurementFolder>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(MeasurementFolder target)
        {
            if (!RaceCon.Common.LicenseVerifier.LicenseProperties.AddMeasurementFolders) return NotAllowed();
            return AllowType<MeasurementPage>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(GroupLogger target)
        {
            return Custom(new GroupLoggerInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(DisplayPage target)
        {
            // DisplayPage and DisplayPageAll share the same DisplayPageBase rules.
            return Custom(new DisplayPageBaseInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(DisplayPageAll target)
        {
            return Custom(new DisplayPageBaseInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(ComputedChannelsContainer target)
        {
            return Custom(new ComputedChannelsContainerInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(DisplayStyle target)
        {
            return Custom(new DisplayStyleInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(Devices.Events.EventContainer target)
        {
            return Custom(new EventContainerInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(LoggingGroupC60ECU target)
        {
            // The rules are bound to the enclosing LoggingContainer and not to the group; a
            // protected group, or one with no LoggingContainer ancestor, refuses all inserts.
            LoggingContainer container = target.IsProtected() ? null : target.getParent<LoggingContainer>();
            if (container == null) return NotAllowed();
            // Wrap checks protection on the container, so a protected container also refuses even
            // when the group itself is not protected.
            return Custom(new LoggingGroupC60ECUInsertRules(), container);
        }

        public IImportVisitor<ImportReturnType> Visit(MasterDeviceGroup target)
        {
            return Custom(new MasterDeviceGroupInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(Vehicle target)
        {
            return Custom(new VehicleInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(MeasurementContainerElement target)
        {
            // Uses the same rule as MeasurementPage: only MeasurementElement items are accepted.
            return AllowType<MeasurementElement>(target);
        }

        public IImportVisitor<ImportReturnType> Visit(MeasurementContainerListElement target)
        {
            return Custom(new MeasurementContainerListElementInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(Platform target)
        {
            // This and the following platform, logger, display and device targets all share
            // PlatformInsertRules, each call with its own instance.
            return Custom(new PlatformInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(PlatformSensorBox target)
        {
            return Custom(new PlatformInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(DevicePBX90OEM target)
        {
            return Custom(new PlatformInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(PlatformLogger target)
        {
            return Custom(new PlatformInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(PlatformLoggerPPM2 target)
        {
            return Custom(new PlatformInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(PlatformLoggerPPM2Discover target)
        {
            return Custom(new PlatformInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(DDU10 target)
        {
            return Custom(new PlatformInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(DDU11 target)
        {
            return Custom(new PlatformInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(DDU9 target)
        {
            return Custom(new PlatformInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(CASM3 target)
        {
            return Custom(new PlatformInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(PlatformLoggerC80 target)
        {
            return Custom(new PlatformInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(DeviceCG65 target)
        {
            return Custom(new PlatformInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(Pin target)
        {
            // Each pin kind has its own rule class, unlike the platform targets above, which share
            // one.
            return Custom(new PinInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(PinPWMOut target)
        {
            return Custom(new PinPWMOutRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(PinFrequency target)
        {
            return Custom(new PinFrequencyInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(PinLVDT target)
        {
            return Custom(new PinLVDTInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(LoggingGroupC60 target)
        {
            // Follows the same pattern as the C60 ECU logging group: rules are applied to the
            // parent LoggingContainer, and a missing or protected parent means refusal.
            LoggingContainer container = target.IsProtected() ? null : target.getParent<LoggingContainer>();
            if (container == null) return NotAllowed();
            return Custom(new LoggingGroupC60InsertRules(), container);
        }

        public IImportVisitor<ImportReturnType> Visit(LoggingGroupTelemetry target)
        {
            // A telemetry logging group is judged by its enclosing TelemetryFM40 container, and
            // nothing is inserted when that container is missing or the group is protected.
            TelemetryFM40 container = target.IsProtected() ? null : target.getParent<TelemetryFM40>();
            if (container == null) return NotAllowed();
            return Custom(new LoggingGroupTelemetryInsertRules(), container);
        }

        public IImportVisitor<ImportReturnType> Visit(TelemetryFM40 target)
        {
            return Custom(new TelemetryFM40InsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(ProtectedLoggingGroup target)
        {
            return Custom(new ProtectedLoggingGroupInsertRules(), target);
        }

        public IImportVisitor<ImportReturnType> Visit(DDUXAlarmElement target)
        {
            // From here on every target kind refuses all inserts; since NotAllowed skips Wrap, no
            // processing pass is attached to these refusals.
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(LoggingChannelC60 target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(TelemetryChannel target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(Macro target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(ChannelECUUser target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(CharacteristicECUUser target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(CanMessage target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(ChannelCan target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(MeasurementElement target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(MeasurementStringElement target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(MeasurementNumericUpDownElement target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(MeasurementChannelElement target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(GroupDisplayCASM3 target)
        {
            // The CASM3 group display is refused outright, while the base and DDU10 group displays
            // above have their own rules.
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(DDUXElement target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(XmlDisplayElementBase target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(MeasurementSourceBase target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(PWMOutSource target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(Devices.Events.Event target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(LoggingChannelC40 target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(CCPMasterDevice target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(XCPMasterDevice target)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(Device target)
        {
            // A generic Device refuses everything, while the device kinds listed earlier have
            // their own accept rules.
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(VehicleMeasurementSource element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(FuelConsumption element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(LapTrigger element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(SpeedCalculated element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(DeviceBT60 element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(MasterDeviceBase element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(MeasurementCharsContainer element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(CharCurveSource element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(MenuPage element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(MenuItem element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(MenuABS element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(MacroAction element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(CanBus element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(DisplayAlarmContainer element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(DisplayAlarmPage element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(InputChannelsContainer element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(LEDSource element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(SimpleReference element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(TelemetryFM40.TelemetryLoggerReference element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(LoggingChannelBase element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(SingleChannelReference element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(MathSource element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(ConditionalSourceFunction element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(ChannelRef element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(TransformationItem element)
        {
            return NotAllowed();
        }

        public IImportVisitor<ImportReturnType> Visit(Channel element)
        {
            // Channel is refused as a target, while ChannelContainer above has its own rule class
            // for inserting channels.
            return NotAllowed();
        }
    }
}
