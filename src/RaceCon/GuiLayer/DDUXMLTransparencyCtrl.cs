/*
 * Edits a picture display element's transparency: a checkbox switches it on, a color editor picks
 * the color key and a 0–100 trackbar sets the tolerance. Intialize loads the element's values into
 * the controls, then wires the change handlers, so each later edit is written straight into the
 * live element by UpdateFromGUI. The clone holds the values from before editing, and
 * SetElementChanges compares against it to either restore them or record one command per changed
 * property.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Model.DisplayElements;
using RaceCon.Model;
using RaceCon.Common;
using App.Properties;

namespace RaceCon.GuiLayer
{
    sealed partial class DDUXMLTransparencyCtrl : UserControl
    {
        #region Fields 

        /// <summary>
        /// Live element that every control edit writes into at once.
        /// </summary>
        XmlDisplayPictureElement mElement;
        /// <summary>
        /// Snapshot of the values from before editing, read only as the baseline in
        /// SetElementChanges.
        /// </summary>
        XmlDisplayPictureElement mClonedElement;

        #endregion

        public DDUXMLTransparencyCtrl()
        {
            InitializeComponent();
        }


        #region Methods

        /// <summary>
        /// Copies each control value into the element only when it differs, then enables the color
        /// and tolerance controls only while transparency is checked; EditValue is unboxed as a
        /// Color.
        /// </summary>
        private void UpdateFromGUI(object sender, System.EventArgs e)
        {
            if (mElement.TransparentColor != (Color) cbxColorKey.EditValue)
            {
                mElement.TransparentColor = (Color) cbxColorKey.EditValue;
            }
            if (mElement.TransTol != trckBarTolerance.Value)
            {
                mElement.TransTol = trckBarTolerance.Value;
            }
            if (mElement.UseTransparency != cbUseTransparency.Checked)
            {
                mElement.UseTransparency = cbUseTransparency.Checked;
            }
            
            lblColorKey.Enabled = cbUseTransparency.Checked;
            cbxColorKey.Enabled = cbUseTransparency.Checked;
            lblToleance.Enabled = cbUseTransparency.Checked;
            trckBarTolerance.Enabled = cbUseTransparency.Checked;
        }

        internal void Intialize(ToolTip toolTip, XmlDisplayPictureElement clonedElement, XmlDisplayPictureElement element)
        {
            mElement = element;
            mClonedElement = clonedElement;

            // Controls are filled before the handlers are attached below, so these assignments do
            // not run UpdateFromGUI. TransTol must lie within the trackbar's 0–100 range, or
            // setting Value throws.
            cbxColorKey.EditValue = mElement.TransparentColor;
            trckBarTolerance.Value = mElement.TransTol;
            cbUseTransparency.Checked = mElement.UseTransparency;

            // Applies the same enable rule as UpdateFromGUI, which has not been wired yet.
            lblColorKey.Enabled = cbUseTransparency.Checked;
            cbxColorKey.Enabled = cbUseTransparency.Checked;
            lblToleance.Enabled = cbUseTransparency.Checked;
            trckBarTolerance.Enabled = cbUseTransparency.Checked;
            
            toolTip.SetToolTip(this.trckBarTolerance, Resources.strToolTipTolerance);
            toolTip.SetToolTip(this.cbxColorKey, Resources.strToolTipColorKey);
            toolTip.SetToolTip(this.cbUseTransparency, Resources.strToolTipUseTransparency);

            trckBarTolerance.ValueChanged += UpdateFromGUI;
            cbxColorKey.EditValueChanged += UpdateFromGUI;
            cbUseTransparency.CheckedChanged += UpdateFromGUI;
        }

        /// <summary>
        /// When reverting, each property that differs from the clone is copied back without
        /// updating the controls. Otherwise a command holding the property name, the clone's value
        /// and the current value is appended. For example, a tolerance of 20 in the clone and 35
        /// now yields one command from 20 to 35. Unchanged properties add nothing.
        /// </summary>
        internal void SetElementChanges(bool revertChanges, List<ICmd> commandList)
        {
            if (mElement.UseTransparency != mClonedElement.UseTransparency)
            {
                if (revertChanges)
                {
                    mElement.UseTransparency = mClonedElement.UseTransparency;
                }
                else
                {
                    commandList.Add(new CmdValueChanged(mElement, "UseTransparency", mClonedElement.UseTransparency, mElement.UseTransparency, null));
                }
            }

            // Color equality also compares the name, so a named color and an unnamed one with the
            // same ARGB count as different.
            if (mElement.TransparentColor != mClonedElement.TransparentColor)
            {
                if (revertChanges)
                {
                    mElement.TransparentColor = mClonedElement.TransparentColor;
                }
                else
                {
                    commandList.Add(new CmdValueChanged(mElement, "TransparentColor", mClonedElement.TransparentColor, mElement.TransparentColor, null));
                }
            }
            
            if (mElement.TransTol != mClonedElement.TransTol)
            {
                if (revertChanges)
                {
                    mElement.TransTol = mClonedElement.TransTol;
                }
                else
                {
                    commandList.Add(new CmdValueChanged(mElement, "TransTol", mClonedElement.TransTol, mElement.TransTol, null));
                }
            }         
        }

        #endregion
    }
}
