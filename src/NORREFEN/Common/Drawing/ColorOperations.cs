/*
 * Blends two colours by linear interpolation of each RGB channel, with amount running from 0 (all
 * back colour) to 1 (all blend colour).
 */
using System;
using System.Drawing;

namespace NORREFEN.Common.Drawing
{
    public static class ColorOperations
    {
        public static Color Blend(Color backColor, Color blendColor, double amount)
        {
            if (amount < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(amount));
            }

            Color resultantColor;

            // The end points return the input colour unchanged, alpha included.
            if (amount == 0)
            {
                resultantColor = backColor;
            }
            else if (amount > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(amount));
            }
            else if (amount == 1)
            {
                resultantColor = blendColor;
            }
            else
            {
                // Example: back R 200, blend R 100, amount 0.25 gives 25 + 150 = 175. The cast
                // truncates, and the sum always stays within 0–255.
                var r = (byte)(blendColor.R * amount + backColor.R * (1 - amount)); // Red channel.
                var g = (byte)(blendColor.G * amount + backColor.G * (1 - amount)); // Green channel.
                var b = (byte)(blendColor.B * amount + backColor.B * (1 - amount)); // Blue channel.

                // The three-argument FromArgb makes the blended result fully opaque.
                resultantColor = Color.FromArgb(r, g, b);
            }

            return resultantColor;
        }
    }
}
