/*
 * Moves a pasted channel element to the display's top-left corner when its bottom-right corner
 * lies outside the display. Non-channel elements and channels that fit are left alone, and so is
 * the caller's target position.
 */
using System.Drawing;

using RaceCon.Model;
using RaceCon.Model.DisplayElements;

using DraroTorRaceCon.DDUXEditor.Model;
using DraroTorRaceCon.DDUXEditor.Model.Types;

namespace RaceCon.GuiLayer
{
    internal static class PasteAlgorithmOfChannel
    {
        public static void Paste(BoxElement element, Size gridSize, Size displaySize, ref Point targetPos)
        {
            if (element is DDUXElement channel)
            {
                // Example: on a 100x50 display, a channel whose right edge is 120 and bottom is 40
                // fails the width test, so its origin is reset.
                if (!IsWithinDisplaySizeLimits(GetElementPoint(channel), displaySize))
                {
                    RectangleType channelBounds = ((ElementProperty<RectangleType>)channel.Properties["bounds"]).Value;

                    ((ElementProperty<RectangleType>)channel.Properties["bounds"]).Value =
                        new RectangleType(new Number(0, true), new Number(0, true),
                            channelBounds.Width, channelBounds.Height, channelBounds.Minimum, channelBounds.Maximum);
                    // The caller's paste position is changed to match the reset bounds.
                    targetPos = new Point(0, 0);
                    return;
                }
            }
        }
        private static bool IsWithinDisplaySizeLimits(Point position,Size displaySize)
        {
            // The test uses <=, so an edge that lands exactly on the display border still counts
            // as inside.
            bool isWithinWidth = position.X <= displaySize.Width;
            bool isWithinHeight = position.Y <= displaySize.Height;

            return isWithinWidth && isWithinHeight;
        }
        private static Point GetElementPoint(DDUXElement element)
        {
            // Uses the bottom-right corner, so a channel only partly off the display is also
            // caught.
            return new Point(element.Bounds.Right, element.Bounds.Bottom);
        }
    }
}
