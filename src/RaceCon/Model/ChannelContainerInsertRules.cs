/*
 * Decides whether a CAN channel may be inserted into a channel container. Only multiplexed signals
 * are checked, against the multiplexer settings of channels that already share their raw CAN id.
 */
namespace RaceCon.Model
{
    using System;
    using System.Collections.Generic;

    using RaceCon.Model.Signals;

    internal class ChannelContainerInsertRules : TargetImportRules<ChannelContainer>
    {
        public override ImportReturnType Visit(ChannelCan element)
        {
            if (element.SignalType == RaceCon.Model.Signals.CanBus.CanSignalTypes.MultiplexedSignal)
            {
                RaceCon.Model.Signals.ChannelCan muxElement = Target.getDirectBoxElement<RaceCon.Model.Signals.ChannelCan>();

                if (muxElement != null)
                {
                    IList<ChannelCan> muxChannels = muxElement.getMultiplexedCanChannelsByRawCanId(element.getRawCANId());

                    if (muxChannels.Count > 0)
                    {
                        // Only the first existing channel with the same raw id is compared. If
                        // there are none, or the target has no direct ChannelCan, the insert is
                        // allowed.
                        return ImportReturnType.FromBoolean(element.MultiplexerConfig.Equals(muxChannels[0].MultiplexerConfig));
                    }
                }
            }

            return ImportReturnType.Success();
        }
    }
}
