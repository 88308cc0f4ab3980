/*
 * Records the pixel bounds of measurement elements before they are moved or aligned. When
 * disposed, it pushes one undoable command list covering the elements whose bounds changed. It
 * must be created before the bounds change and disposed after; the captured dictionary is its only
 * state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Common;

namespace RaceCon.GuiLayer.Measurement
{
    internal sealed class NorrefenCmdStackWrapper : IDisposable
    {
        private readonly Dictionary<NORREFENBase, Rectangle> mOldBounds = new Dictionary<NORREFENBase, Rectangle>();
        private readonly string mActionDescription = App.Properties.Resources.strUnknown;

        public NorrefenCmdStackWrapper(IEnumerable<Control> controls, string action)
        {
            foreach (Control ctrl in controls)
            {
                NORREFENBase norrefenElement = ctrl.Tag as NORREFENBase;
                if (norrefenElement != null)
                {
                    // Add throws when two controls share the same NORREFENBase tag; controls without an
                    // NORREFENBase tag are skipped.
                    mOldBounds.Add(norrefenElement, norrefenElement.MeasurementElement.BoundsPixel);
                }
            }
            // The action text becomes part of the description of the pushed command list.
            mActionDescription = action;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Builds one CmdValueChanged, holding the old and new bounds, for each element whose
            // BoundsPixel differs from the snapshot. If none changed, nothing is added to
            // CmdStack.
            List<ICmd> cmdList = new List<ICmd>();
            foreach (NORREFENBase norrefenElement in mOldBounds.Keys)
            {
                if(norrefenElement != null && mOldBounds.ContainsKey(norrefenElement) && !Object.Equals(norrefenElement.MeasurementElement.BoundsPixel, mOldBounds[norrefenElement]))
                {
                    cmdList.Add(new Model.CmdValueChanged(norrefenElement.MeasurementElement, @"BoundsPixel", mOldBounds[norrefenElement], norrefenElement.MeasurementElement.BoundsPixel));
                }
            }

        if(cmdList.Count > 0)
            {
                CmdStack.add(new CmdActionList(cmdList, String.Format(App.Properties.Resources.strMeasurementElementAlignmentChanged, mActionDescription)), false);
            }
        }

        #endregion
    }
}
