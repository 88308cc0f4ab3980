/*
 * Wraps the NORREFEN panel container for a measurement container element. It copies the element's
 * panel colors and title settings into the control at construction and routes color edits to both
 * the stored element and the live control. Three property names each, such as BackColor,
 * PanelBackColor and BackColorContainer, are accepted as aliases for the same color in both
 * places.
 */
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.Measurement
{
    internal sealed class NORREFENContainer : NORREFENCommonContainer
    {
        private Color mBackColorCtrl = Color.Empty;
        public NORREFENContainer(MeasurementBaseSheet sheet, MeasurementContainerElement measurementElement, Control norrefenControl) : base(sheet, measurementElement, norrefenControl)
        {
            TrySetPropertiesCtrl();
        }

        /// <summary>
        /// Marking is overridden with empty bodies, so highlighting requests have no visible effect
        /// on a container.
        /// </summary>
        public override void markControl(Color color, bool ensureVisibility)
        {

        }

        public override void unmarkControl()
        {
        }

        /// <summary>
        /// Copies the panel colors and the title's visibility, text, font and colors from the
        /// element. It returns without changes when the control or the element has another type.
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            base.SetPropertiesCtrl();

            var container = mNORREFENControl as NORREFEN.Ixdalin.Controls.Container;
            var ec        = mMeasurementElement as MeasurementContainerElement;

            if(container == null || ec == null)
            {
                return;
            }

            container.PanelBackColor        = ec.BackColor;
            container.PanelForeColor        = ec.ForeColor;
            container.TitleVisible          = ec.TitleVisible;
            container.Title                 = ec.Title;
            container.TitleFont             = ec.TitleFont;
            container.TitleForeColor        = ec.TitleForeColor;
            container.TitleBackColor        = ec.TitleBackColor;
        }

        /// <summary>
        /// Each color alias updates the element's BackColor or ForeColor and reports the old value
        /// through valueOld. Other names return false after the base class has declined them.
        /// </summary>
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            if(base.setPropertyMEAS(element, name, valueNew, ref valueOld))
                return true;

            var ec = mMeasurementElement as MeasurementContainerElement;
            if(ec == null)
                return false;

            switch(name)
            {
                case "BackColorContainer":
                case "PanelBackColor":
                case "BackColor":
                    valueOld                                 = ec.BackColor;
                    ec.BackColor                             = (System.Drawing.Color)valueNew;
                    break;
                case "ForeColorContainer":
                case "PanelForeColor":
                case "ForeColor":
                    valueOld                                 = ec.ForeColor;
                    ec.ForeColor                             = (System.Drawing.Color)valueNew;
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the same alias mapping to the live control's panel colors, so element and
        /// control stay in step when an edit is sent through both methods.
        /// </summary>
        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if(base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
                return true;

            var ctrlCont = mNORREFENControl as NORREFEN.Ixdalin.Controls.Container;
            if(ctrlCont == null)
                return false;

            switch(name)
            {
                case "BackColorContainer":
                case "PanelBackColor":
                case "BackColor":
                    valueOld                                 = ctrlCont.PanelBackColor;
                    ctrlCont.PanelBackColor                  = (System.Drawing.Color)valueNew;
                    break;
                case "ForeColorContainer":
                case "PanelForeColor":
                case "ForeColor":
                    valueOld                                 = ctrlCont.PanelForeColor;
                    ctrlCont.PanelForeColor                  = (System.Drawing.Color)valueNew;
                    break;
                default:
                    return false;
            }

            return true;
        }
    }
} //end namespace
