/*
 * Extension helpers for the GUI: counting how many decimal places a float shows, and rebuilding a
 * DevExpress SuperToolTip from a title, body text and footer.
 */
using System;
using System.Globalization;
using DevExpress.Utils;

namespace RaceCon.GuiLayer {
    /// <summary>Collection of usefull extension functions for various RaceCon types.</summary>
    internal static class Extensions {
        /// <summary>The number of decimal places the value has when written out, e.g. 2 for 1.25.</summary>
        internal static int GetDecimalsCount(this float value) {
            // NaN, infinity and values beyond the decimal range report 0, since the decimal cast
            // could not hold them.
            if (float.IsNaN(value) || float.IsInfinity(value) || Math.Abs(value) > (float)decimal.MaxValue)
                return 0;
            string text = ((decimal)value).ToString(CultureInfo.InvariantCulture);
            int dot = text.IndexOf('.');
            // Trailing zeros are ignored, and a whole number has no dot, so it returns 0 before
            // any trimming; "1.25" gives 4 - 1 - 1 = 2.
            return dot < 0 ? 0 : text.TrimEnd('0').Length - dot - 1;
        }

        internal static void RecreateToolTip(this SuperToolTip toolTip, string title, string text = "", string footer = "") {
            if (toolTip == null)
                toolTip = new SuperToolTip();

            // Clearing first makes repeated calls replace the items instead of appending to them.
            toolTip.Items.Clear();

            if (!string.IsNullOrEmpty(title)) {
                toolTip.Items.Add(new ToolTipTitleItem { Text = title });
            }

            if (!string.IsNullOrEmpty(text)) {
                toolTip.Items.Add(new ToolTipItem {
                    Text = text,
                });
            }

            if (!string.IsNullOrEmpty(footer)) {
                // Empty parts are skipped, and the separator appears only when a footer is
                // present.
                toolTip.Items.Add(new ToolTipSeparatorItem());
                toolTip.Items.Add(new ToolTipItem {
                    Text = footer,
                });
            }
        }
    }
}
