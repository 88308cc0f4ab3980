/*
 * Maps a container measurement element onto a Container control. SetPropertiesCtrl copies panel
 * colors and title bar settings from the element, and the two set-property methods route named
 * color edits to either the element or the control. Each of these methods first lets the base
 * handle its shared properties. Marking and unmarking are overridden to do nothing, so containers
 * get no highlight.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;

namespace RaceCon.GuiLayer.Measurement
{
    internal sealed class NORREFENContainer : NORREFENCommonContainer
    {
        private Color mBackColorCtrl = Color.Empty;

        public NORREFENContainer(NORREFENMeasurementSheet sheet, MeasurementContainerElement measurementElement, Control norrefenControl)
                : base(sheet, measurementElement, norrefenControl)
        {
            // The element's settings are applied to the control once, on construction.
            TrySetPropertiesCtrl();
        }

        public override void markControl(Color color, bool ensureVisibility)
        {
        }

        public override void unmarkControl()
        {
        }

        protected override void SetPropertiesCtrl()
        {
            base.SetPropertiesCtrl();

            // Both casts use as, so a mismatched control or element leaves the control unchanged
            // instead of throwing.
            Container norrefenCtrlSpecific = mNORREFENControl as Container;
            MeasurementContainerElement norrefenMeElement = mMeasurementElement as MeasurementContainerElement;
            if (norrefenCtrlSpecific == null || norrefenMeElement == null)
            {
                return;
            }

            norrefenCtrlSpecific.PanelBackColor = norrefenMeElement.BackColor;
            norrefenCtrlSpecific.PanelForeColor = norrefenMeElement.ForeColor;

            norrefenCtrlSpecific.TitleVisible = norrefenMeElement.TitleBarVisible;
            norrefenCtrlSpecific.Title = norrefenMeElement.Title;
            norrefenCtrlSpecific.TitleFont = norrefenMeElement.TitleFont;
            norrefenCtrlSpecific.TitleForeColor = norrefenMeElement.ForeColorTitleBar;
            norrefenCtrlSpecific.TitleBackColor = norrefenMeElement.BackColorTitleBar;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
            {
                return true;
            }

            // Without a container element, no name is handled and the method returns false, just
            // as for an unknown name.
            var norrefenMeElement = mMeasurementElement as MeasurementContainerElement;
            if (norrefenMeElement == null)
            {
                return false;
            }

            switch (name)
            {
                //Composite format properties
                case "BackColorContainer":
                // Three names are aliases for the one background color. For example, setting
                // PanelBackColor to red stores the old BackColor in valueOld and sets BackColor to
                // red.
                case "PanelBackColor":
                case "BackColor":
                    valueOld = norrefenMeElement.BackColor;
                    norrefenMeElement.BackColor = (Color)valueNew;
                    return true;

                case "ForeColorContainer":
                case "PanelForeColor":
                case "ForeColor":
                    valueOld = norrefenMeElement.ForeColor;
                    norrefenMeElement.ForeColor = (Color)valueNew;
                    return true;
                default:
                    return false;
            }
        }

        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
            {
                return true;
            }


            // Uses the same aliases as setPropertyMEAS, but writes to the control's panel colors;
            // a control that is not a Container handles no name.
            Container norrefenCtrlSpecific = mNORREFENControl as Container;
            if (norrefenCtrlSpecific == null)
            {
                return false;
            }

            switch (name)
            {
                //Composite format properties
                case "BackColorContainer":
                case "PanelBackColor":
                case "BackColor":
                    valueOld = norrefenCtrlSpecific.PanelBackColor;
                    norrefenCtrlSpecific.PanelBackColor = (Color)valueNew;
                    return true;

                case "ForeColorContainer":
                case "PanelForeColor":
                case "ForeColor":
                    valueOld = norrefenCtrlSpecific.PanelForeColor;
                    norrefenCtrlSpecific.PanelForeColor = (Color)valueNew;
                    return true;

                default:
                    return false;
            }
        }
    }
}
