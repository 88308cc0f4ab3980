/*
 * Node in the pin-to-channel view. It holds a name, bounds, an input flag, visibility, a linked
 * switch and collapsed and expanded positions, and can list its successors.
 */
using RaceCon.Common;
using System.Collections.Generic;
using System.Drawing;

namespace RaceCon.Model.Signals
{
    public interface IPin2ChannelItem
    {
        string Name { get; set; }
        Rectangle Bounds { get; set; }
        bool Input { get; set; }
        bool VisibleInPinToChannel { get; set; }
        ConnectedTo ConnectedToSwitch { get; }
        Point CollapsedPosition { get; }
        Point ExpandedPosition { get; }

        string GetNameInPinToChannelView();

        List<IPin2ChannelItem> getSuccessors();
    }
}
