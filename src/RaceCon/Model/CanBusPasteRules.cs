using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.Model
{
    /// <summary>This class is used to describe the RaceCon rules for pasting CAN-elements.</summary>
    internal class CanBusPasteRules : TargetImportRules<CanBus>
    {
        /// <summary>
        /// Maps a container onto the rule visitor for that container, so bus-level pastes are
        /// checked by the rules of the sub-container they end up in.
        /// </summary>
        private readonly IImportVisitor<IImportVisitor<ImportReturnType>> redirect;

        public CanBusPasteRules(IImportVisitor<IImportVisitor<ImportReturnType>> redirect)
        {
            this.redirect = redirect;
        }

        /// <summary>Validation rule for testing if the CanMessage is allowed for a CanBus</summary>
        /// <param name="element">Element to test for validity.</param>
        /// <returns>ImportReturnType containing a boolean value indidcating if the element is valid in this context.</returns>
        public override ImportReturnType Visit(CanMessage element)
        {
            // Only a direct CanOutChannelContainer child counts. A bus without one rejects
            // messages.
            var container = Target.getDirectBoxElement<CanOutChannelContainer>();
            // The message goes through the container's own rules, for example the Platform origin
            // check for CAN-OUT containers.
            return container == null ? ImportReturnType.Error() : element.Accept(container.Accept(redirect));
        }

        /// <summary>Validation rule for testing if the ChannelCan is allowed for a CanBus</summary>
        /// <param name="element">Element to test for validity.</param>
        /// <returns>ImportReturnType containing a boolean value indidcating if the element is valid in this context.</returns>
        public override ImportReturnType Visit(ChannelCan element)
        {
            // Channels are checked against the bus's direct ChannelContainer, and a bus without
            // one rejects them.
            var container = Target.getDirectBoxElement<ChannelContainer>();
            return container == null ? ImportReturnType.Error() : element.Accept(container.Accept(redirect));
        }
    }
}
