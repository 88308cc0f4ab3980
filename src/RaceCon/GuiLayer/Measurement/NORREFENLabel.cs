/*
 * Shows a label element's Text on a measurement sheet, independent of the element's name.
 * Construction applies the element to the Label control. Later edits go through setPropertyMEAS
 * for the model and setPropertyCTRL for the control; each lets the base class try first and then
 * handles FontAutoSize, Font, Text and TextAlign.
 */
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// class to draw simple text on the sheet, the text is content of the control and the underlaying box, not the name
    /// </summary>
    internal sealed class NORREFENLabel : NORREFENBase
    {
        #region constructors
        /// <summary>
        /// Accepts any MeasurementElement; the label-specific settings apply only when it is a
        /// MeasurementLabelElement and the control is a Label.
        /// </summary>
        public NORREFENLabel(MeasurementBaseSheet sheet, MeasurementElement measurementElement, Control norrefenControl)
          : base(sheet, measurementElement, norrefenControl)
        {
            //set the current values to the new created ctrls
            this.TrySetPropertiesCtrl();
        }
        #endregion

        #region methodes
        #region public
        #endregion


        #region internal
        #endregion

        #region protected
        /// <summary>
        /// applies the properties of the model element to the control
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            base.SetPropertiesCtrl();

            // The type name is written in full because that namespace is not imported here; an
            // unqualified Label would resolve to System.Windows.Forms.Label.
            NORREFEN.Ixdalin.Controls.Label label = mNORREFENControl as NORREFEN.Ixdalin.Controls.Label;
            MeasurementLabelElement me = mMeasurementElement as MeasurementLabelElement;
            if (label == null || me == null)
            {
                return;
            }

            label.FontAutoSize = me.FontAutoSize;
            label.Font = me.Font;
            label.Text = me.Text;
            label.TextAlign = me.TextAlign;
        }

        /// <summary>
        /// sets the changed property to the model
        /// to may does some checks the model triggers back
        /// the final news
        /// </summary>
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
            {
                return true;
            }

            MeasurementLabelElement me = mMeasurementElement as MeasurementLabelElement;

            if (me == null)
            {
                return false;
            }

            // Returns the previous model value through valueOld. Names not listed return false and
            // leave valueOld as it was given.
            switch (name)
            {
                case "FontAutoSize":
                    valueOld = me.FontAutoSize;
                    me.FontAutoSize = ((bool)valueNew);
                    break;
                case "Font":
                    valueOld = me.Font;
                    me.Font = ((System.Drawing.Font)valueNew);
                    break;
                case "Text":
                    valueOld = me.Text;
                    me.Text = ((string)valueNew);
                    break;
                case "TextAlign":
                    valueOld = me.TextAlign;
                    me.TextAlign = ((System.Drawing.ContentAlignment)valueNew);
                    break;
                default:
                    return false;
            }

            return true;
        }

        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
            {
                return true;
            }

            NORREFEN.Ixdalin.Controls.Label label = mNORREFENControl as NORREFEN.Ixdalin.Controls.Label;
            if (label == null)
            {
                return false;
            }

            // Handles the same four names as the model side, applied to the Label control. A value
            // of the wrong type fails the cast with InvalidCastException.
            switch (name)
            {
                case "FontAutoSize":
                    valueOld = label.FontAutoSize;
                    label.FontAutoSize = ((bool)valueNew);
                    break;
                case "Font":
                    valueOld = label.Font;
                    label.Font = ((System.Drawing.Font)valueNew);
                    break;
                case "Text":
                    valueOld = label.Text;
                    label.Text = ((string)valueNew);
                    break;
                case "TextAlign":
                    valueOld = label.TextAlign;
                    label.TextAlign = ((System.Drawing.ContentAlignment)valueNew);
                    break;
                default:
                    return false;
            }

            return true;
        }
        #endregion
        #endregion
    }
}
