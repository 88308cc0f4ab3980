/*
 * Records moves and resizes of sheet controls as one command. Construction snapshots the pixel
 * bounds of each control whose Tag is a NORREFENBase. Dispose compares those snapshots with the
 * current bounds and creates one BoundsPixel change per changed element. It adds all of them to
 * CmdStack as a single action list named after the given action text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using Resources = App.Properties.Resources;

namespace RaceCon.GuiLayer.Measurement
{
    public sealed class NorrefenCmdStackWrapper : IDisposable
    {
        private readonly Dictionary<NORREFENBase, Rectangle> mOldBounds = new Dictionary<NORREFENBase, Rectangle>();
        private readonly string mActionDescription = Resources.strUnknown;

        public NorrefenCmdStackWrapper(IEnumerable<Control> controls, string action)
        {
            foreach (var control in controls)
            {
                var norrefenBase = control.Tag as NORREFENBase;
                // Controls whose Tag is not an NORREFENBase are not tracked.
                if (norrefenBase != null)
                {
                    // Each NORREFENBase may appear only once, since Dictionary.Add throws on a
                    // repeated key.
                    this.mOldBounds.Add(norrefenBase, norrefenBase.MeasurementElement.BoundsPixel);
                }
            }

            this.mActionDescription = action;
        }

        public void Dispose()
        {
            List<ICmd> commands = new List<ICmd>();
            foreach (var element in this.mOldBounds.Keys)
            {
                Rectangle oldBounds;
                if (this.mOldBounds.TryGetValue(element, out oldBounds) && !Equals(element.MeasurementElement.BoundsPixel, oldBounds))
                {
                    commands.Add(new CmdValueChanged(element.MeasurementElement, "BoundsPixel", oldBounds, element.MeasurementElement.BoundsPixel));
                }
            }
            if (commands.Count > 0)
            {
                // Nothing is pushed when no bounds changed, so a move that ends where it began
                // leaves no entry.
                CmdStack.add(new CmdActionList(commands, String.Format(Resources.strActionChanged, this.mActionDescription)));
            }
        }
    }
}
