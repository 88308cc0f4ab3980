using System.Collections.Generic;
using System.Linq;
using App.Properties;
using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    /// <summary>This class is used to describe the RaceCon rules for pasting LoggingChannel into LoggingContainers.</summary>
    internal sealed class LoggingContainerPasteRules : TargetImportRules<LoggingContainer>
    {
        /// <summary>Algorithm for checking a LoggingGroupC60.</summary>
        /// <param name="element">The LoggingGroupC60 to test.</param>
        /// <returns>True, if it is possible to copy this element into the target otherwise false.</returns>
        public override ImportReturnType Visit(LoggingGroupC60 element)
        {
            // C60 groups are only accepted below a PlatformLogger, and then only if none of their
            // direct channels was already pasted there.
            return Target.getParent<PlatformLogger>() != null ? CheckLoggingChannelUniqueness(Data, Target, element.getDirectBoxElementList<LoggingChannel>()) : ImportReturnType.Error();
        }

        /// <summary>Helper method for LoggingGroupPasteRules.ChannelPasteRule to ensure a unique port is set.
        /// Also needed for the LoggingElementPasteRules.ChannelPasteRule, so don't remove!</summary>
        /// <param name="data">The instance of Import visitor data for whom to check whether one of it's element is contained in the target container.</param>
        /// <param name="container">The container where to check for the occurence of the Import visitor data.</param>
        /// <param name="channels">The LoggingChannelBase to test.</param>
        /// <param name="violationsToIgnore">You can specify error message check that should be ingored, since they will be cleared by the user.</param>
        /// <returns>True, if it is possible to copy this element into the target otherwise false.</returns>
        internal static ImportReturnType CheckLoggingChannelUniqueness(ImportVisitorData data, BoxElement container, IEnumerable<LoggingChannelBase> channels, IEnumerable<LoggingChannelBase> violationsToIgnore = null)
        {
            // A null container rejects the paste, which covers a Target that is missing in the
            // callers.
            if (container == null)
            {
                return ImportReturnType.Error();
            }

            // All LoggingChannels anywhere below the container are collected, not only direct
            // children.
            var logger = container.getBoxElementList<LoggingChannel>();
            HashSet<uint> currentElements = new HashSet<uint>();
            foreach (LoggingChannel ch in logger)
            {
                // Only the first copy link of each channel counts. Its source and target ids both
                // mark that copy as already present.
                if (ch.CopyLinkList?.Length > 0)
                {
                    var link = ch.CopyLinkList.First();
                    currentElements.Add(link.Source.Id);
                    currentElements.Add(link.Target.Id);
                }
            }

            // A channel clashes if its first link's source or target id is already in the set. For
            // example, existing link 5 to 9 blocks a pasted channel whose link is 9 to 12. A
            // channel without links is looked up as sId.Empty, so it matches only if an existing
            // link holds that id.
            var linkViolation = channels.FirstOrDefault(c => currentElements.Contains(c.CopyLinkList?.Length > 0 ? c.CopyLinkList[0].Source : sId.Empty) || currentElements.Contains(c.CopyLinkList?.Length > 0 ? c.CopyLinkList[0].Target : sId.Empty));
            if (linkViolation != null)
            {
                // Only the first clashing channel is named in the message, and violationsToIgnore
                // is not applied here.
                return ImportReturnType.Error().WithMessage(string.Format(Resources.strImportAlreadyImported, linkViolation.getLogMessageName()));
            }
            return ImportReturnType.Success();
        }
    }
}
