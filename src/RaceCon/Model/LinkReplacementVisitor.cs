/*
 * Decides by double dispatch whether a host element's link may point at a target. The host picks a
 * bool visitor and the target answers it. Event hosts accept only channel targets that report
 * IsBoolean; other hosts get the visitor built by Make(true).
 */
using RaceCon.Model;
using RaceCon.Model.Devices.Events;

using static RaceCon.Model.ImportVisitor;

namespace RaceCon.Model
{
    public class LinkReplacementVisitor
        : DelegateImportVisitorBase<IImportVisitor<bool>>
    {
        public static bool Evaluate(BoxElement host, BoxElement target)
        {
            if (host is IImportElement ihost && target is IImportElement itarget)
            {
                var hostVisitor = new LinkReplacementVisitor();
                return itarget.Accept(ihost.Accept(hostVisitor));
            }
            // If either side is not an import element, the check is skipped and the result is
            // true.
            return true;
        }

        protected override IImportVisitor<bool> Delegate(IImportElement element)
            => Make(true);

        public override IImportVisitor<bool> Visit(Event element)
            => new EventLinkReplacementVisitor();
    }

    public class EventLinkReplacementVisitor
        : DelegateImportVisitorBase<bool>
    {
        /// <summary>
        /// Under an Event host, every target that is not one of the three channel types is refused.
        /// </summary>
        protected override bool Delegate(IImportElement element) => false;

        private bool VisitChannel(Signals.Channel element) => element.IsBoolean();

        public override bool Visit(Signals.Channel element) => VisitChannel(element);

        public override bool Visit(Signals.ChannelCan element) => VisitChannel(element);

        public override bool Visit(Signals.ChannelECUUser element) => VisitChannel(element);
    }
}
