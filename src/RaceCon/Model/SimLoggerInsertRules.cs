/*
 * Insert rules for logging and telemetry containers that all funnel into
 * CheckLoggingChannelUniqueness. Each visitor makes its own structural check, then passes the
 * incoming channels and the enclosing container to that helper. The helper rejects the import if a
 * channel already exists in the container's final tree, either as the same object or under the
 * same name-and-device key. Containers receive whole groups, while groups forward single channels
 * and check them against their parent container.
 */
namespace RaceCon.Model
{
    using System.Collections.Generic;
    using System.Linq;

    internal sealed class LoggingContainerInsertRules : TargetImportRules<Devices.LoggingContainer>
    {
        /// <summary>
        /// replaceElement is an element being replaced, so its own channels are left out of the
        /// comparison.
        /// </summary>
        internal static ImportReturnType CheckLoggingChannelUniqueness(ImportVisitorData data, BoxElement container, IEnumerable<Devices.LoggingChannelBase> channels, BoxElement replaceElement = null)
        {
            IEnumerable<Devices.LoggingChannelBase> replaceElementChildren =
                replaceElement?.getDirectBoxElementList<Devices.LoggingChannelBase>() ?? Enumerable.Empty<Devices.LoggingChannelBase>();

            // Channels under a ProtectedLoggingGroup are ignored, so duplicates of them are
            // allowed.
            HashSet<Devices.LoggingChannelBase> currentChannels = data.EnumerateFinalTree(container).OfType<Devices.LoggingChannelBase>()
                                .Where(x => !(x.Parent is Devices.ProtectedLoggingGroup))
                                .Except(replaceElementChildren).ToHashSet();

            {
                // The first pass matches by identity, and the first incoming channel already in
                // the tree is named in the error.
                Devices.LoggingChannelBase existing = channels.FirstOrDefault(currentChannels.Contains);

                if (existing != null)
                {
                    return ImportReturnType.Error().WithMessage(string.Format(App.Properties.Resources.strImportAlreadyImported, existing.getLogMessageName()));
                }
            }

            // Builds the key for the second pass. A channel with a missing link uses the link name
            // plus the resolved element's device name, or the link's own device name when no
            // resolution is recorded. Otherwise it uses the referenced channel's name and device,
            // falling back to the logging channel's own name.
            string GetKey(Devices.LoggingChannelBase lc)
            {
                MissingLink? missingLink = lc.MissingLinks?.FirstOrDefault();

                if (missingLink.HasValue)
                {
                    BoxElement resolution =
                        data.LinkResolutions?.FirstOrDefault(x => x.Key.Item1 == lc).Value;

                    // For example, a link named Speed to device Engine with no recorded resolution
                    // gives the key Speed_Engine.
                    return (resolution == null) ? (missingLink.Value.Name + "_" + missingLink.Value.DeviceName) : (missingLink.Value.Name + "_" + resolution.getDevice()?.Name);
                }

                Signals.Channel c = lc.getRefElement<Signals.Channel>();

                return (c == null) ? lc.Name : (c.Name + "_" + c.getDevice()?.Name);
            }

            // Keys of existing channels are built once into a set, so each incoming channel needs
            // only one lookup.
            HashSet<string> currentKeys = currentChannels.Select(GetKey).ToHashSet();

            {
                Devices.LoggingChannelBase existing = channels.FirstOrDefault(c => currentKeys.Contains(GetKey(c)));

                if (existing != null)
                {
                    return ImportReturnType.Error().WithMessage(string.Format(App.Properties.Resources.strImportAlreadyImported, existing.getLogMessageName()));
                }
            }

            return ImportReturnType.Success();
        }

        /// <summary>
        /// Whole C60 groups are accepted only by containers under a PlatformLogger.
        /// </summary>
        public override ImportReturnType Visit(Devices.LoggingGroupC60 element)
        {
            if (Target.getParent<Devices.PlatformLogger>() == null)
            {
                return ImportReturnType.Error();
            }

            return CheckLoggingChannelUniqueness(Data, Target, element.getDirectBoxElementList<Devices.LoggingChannelBase>());
        }
    }

    internal sealed class LoggingGroupC60InsertRules : TargetImportRules<Devices.LoggingContainer>
    {
        public override ImportReturnType Visit(Devices.LoggingChannelC60 element)
        {
            // A single channel is checked against the enclosing logging container, not just this
            // group, so duplicates in sibling groups are caught.
            return LoggingContainerInsertRules.CheckLoggingChannelUniqueness(Data, Target.getParent<Devices.LoggingContainer>(), new Devices.LoggingChannelBase[] { element });
        }
    }

    internal sealed class LoggingGroupC60ECUInsertRules : TargetImportRules<Devices.LoggingContainer>
    {
        public override ImportReturnType Visit(Devices.LoggingChannelC40 element)
        {
            // C40 channels are accepted only when they come from a LoggingGroupC60ECU.
            if (!(element.Parent is Devices.LoggingGroupC60ECU))
            {
                return ImportReturnType.Error();
            }

            return LoggingContainerInsertRules.CheckLoggingChannelUniqueness(Data, Target.getParent<Devices.LoggingContainer>(), new Devices.LoggingChannelBase[] { element });
        }
    }

    internal sealed class LoggingGroupTelemetryInsertRules : TargetImportRules<Devices.TelemetryFM40>
    {
        public override ImportReturnType Visit(Devices.TelemetryChannel element)
        {
            // Special telemetry channels are never imported.
            if (element.IsSpecialChannel)
            {
                return ImportReturnType.Error();
            }

            return LoggingContainerInsertRules.CheckLoggingChannelUniqueness(Data, Target.getParent<Devices.TelemetryFM40>(), new Devices.LoggingChannelBase[] { element });
        }
    }

    internal sealed class TelemetryFM40InsertRules : TargetImportRules<Devices.TelemetryFM40>
    {
        public override ImportReturnType Visit(Devices.LoggingGroupTelemetry element)
        {
            return LoggingContainerInsertRules.CheckLoggingChannelUniqueness(Data, Target, element.getDirectBoxElementList<Devices.LoggingChannelBase>());
        }
    }
}
