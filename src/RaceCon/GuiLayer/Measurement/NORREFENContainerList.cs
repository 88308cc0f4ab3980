/*
 * Connects a measurement container list element in the model to a MeasurementList control on a
 * measurement sheet. When the object is built, the control gets the element's display settings and
 * subscribes the container's MessageBoxEvent handler. Dispose removes that handler before the base
 * disposal runs. Property edits go through setPropertyMEAS and setPropertyCTRL: each lets the base
 * try the name first, then applies five list-specific settings to the model or the control and
 * reports the old value. A right-button drop creates a nested context manager whose add and
 * replace menu items check the sheet's control limit before creating child elements from the
 * dropped labels.
 */
namespace RaceCon.GuiLayer.Measurement
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using NORREFEN.Ixdalin.Controls;
    using NORREFEN.Ixdalin.Controls.Configurations;
    using NORREFEN.Ixdalin.Designer;
    using Common;
    using DevExpress.XtraEditors;
    using Model;
    using Model.MeasurementElements;
    using Model.Signals;
    using GuiLayer.Ribbon;
    using NORREFEN.Ixdalin.Designer.Common;

    /// <summary>
    /// Verwendung für NORREFEN Container Liste -> <see cref="NORREFENCommonContainer"/>
    /// </summary>
    internal sealed class NORREFENContainerList : NORREFENCommonContainer
    {
        #region ctor, dtor, other public and private methods

        /// <summary>
        /// Konstruktor von <see cref="NORREFENContainerList"/>.
        /// </summary>
        public NORREFENContainerList(MeasurementBaseSheet sheet, MeasurementContainerListElement measurementElement, Control norrefenControl)
            : base(sheet, measurementElement, norrefenControl)
        {
            // Copies the element's settings to the control once the base constructor has run.
            this.TrySetPropertiesCtrl();

            // Subscribes only when the control is a MeasurementList; Dispose uses the same type
            // test to unsubscribe.
            if (this.mNORREFENControl is MeasurementList measurementList)
                measurementList.MessageBoxEvent += this.MessageBoxEvent;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Adds nothing beyond the base ribbon refresh.
        /// </summary>
        public override void RefreshRibbonContent(RibbonResource resources)
        {
            base.RefreshRibbonContent(resources);
        }

        /// <summary>
        /// <see cref="NORREFENBase.addElementLABL(BoxElementSet)"/>
        /// </summary>
        public override void addElementLABL(BoxElementSet labels)
        {
            // Rechtsklick ausserhalb der Control Bounds, dann bezieht sich das Kontextmenü auf das Container Element
            if (this.mMouseButtonDrop == MouseButtons.Right)
            {
                // Disposes any previous context manager so only the newest one stays alive; the
                // return skips the base label handling for right-button drops.
                this.MenuContextManager?.Dispose();
                this.MenuContextManager = new ContextManagerML(this, labels);
                return;
            }
            // Drops made with any other button keep the base behaviour.
            base.addElementLABL(labels);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// <see cref="NORREFENBase.SetPropertiesCtrl"/>
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            // Base settings are applied first; the list settings below are copied only when the
            // control is a MeasurementList and the element is a MeasurementContainerListElement,
            // otherwise the method stops here.
            base.SetPropertiesCtrl();

            if (!(this.NORREFENControl is MeasurementList ctrl) || !(this.mMeasurementElement is MeasurementContainerListElement measurementElement))
                return;
            ctrl.FontAutoSize = measurementElement.FontAutoSize;
            ctrl.Font = measurementElement.Font;
            ctrl.DescriptionTextAlignment = measurementElement.DescriptionTextAlignment;
            ctrl.UnitTextAlignment = measurementElement.UnitTextAlignment;
            ctrl.TextAlignment = measurementElement.TextAlignment;
            // Title, TitleFont, TitleForeColor and TitleBackColor have no case in setPropertyMEAS
            // or setPropertyCTRL, so they are set only from this method.
            ctrl.Title = measurementElement.Title;
            ctrl.TitleFont = measurementElement.TitleFont;
            ctrl.TitleForeColor = measurementElement.TitleForeColor;
            ctrl.TitleBackColor = measurementElement.TitleBackColor;
        }

        /// <summary>
        /// <see cref="NORREFENBase.setPropertyMEAS(MeasurementElement, string, object, ref object)"/>
        /// </summary>
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            // Base names take precedence: once the base reports a name as handled, this override
            // changes nothing.
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
                return true;

            // Returns false for any other element type, so the caller treats the name as
            // unhandled.
            if (!(this.mMeasurementElement is MeasurementContainerListElement measurementElement))
                return false;

            // Each case stores the current model value in valueOld before casting valueNew; a
            // valueNew of another type makes the cast throw. Example: "TextAlignment" with
            // HorizontalAlignment.Center puts the old alignment in valueOld, sets Center and
            // returns true. Unknown names return false.
            switch (name)
            {
                case "FontAutoSize":
                    valueOld = measurementElement.FontAutoSize;
                    measurementElement.FontAutoSize = (bool)valueNew;
                    return true;
                case "Font":
                    valueOld = measurementElement.Font;
                    measurementElement.Font = (Font)valueNew;
                    return true;
                case "DescriptionTextAlignment":
                    valueOld = measurementElement.DescriptionTextAlignment;
                    measurementElement.DescriptionTextAlignment = (ContentAlignment)valueNew;
                    return true;
                case "UnitTextAlignment":
                    valueOld = measurementElement.UnitTextAlignment;
                    measurementElement.UnitTextAlignment = (ContentAlignment)valueNew;
                    return true;
                case "TextAlignment":
                    valueOld = measurementElement.TextAlignment;
                    measurementElement.TextAlignment = (HorizontalAlignment)valueNew;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// <see cref="NORREFENBase.setPropertyCTRL(Control, string, object, ref object)"/>
        /// </summary>
        protected override bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            // Same base-first rule as setPropertyMEAS, applied to the live control instead of the
            // model.
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
                return true;

            if (!(this.NORREFENControl is MeasurementList measurementList))
                return false;

            // The names match those in setPropertyMEAS, so one edit can be applied to both model
            // and control with the same name and value.
            switch (name)
            {
                case "FontAutoSize":
                    valueOld = measurementList.FontAutoSize;
                    measurementList.FontAutoSize = (bool)valueNew;
                    return true;
                case "Font":
                    valueOld = measurementList.Font;
                    measurementList.Font = (Font)valueNew;
                    return true;
                case "DescriptionTextAlignment":
                    valueOld = measurementList.DescriptionTextAlignment;
                    measurementList.DescriptionTextAlignment = (ContentAlignment)valueNew;
                    return true;
                case "UnitTextAlignment":
                    valueOld = measurementList.UnitTextAlignment;
                    measurementList.UnitTextAlignment = (ContentAlignment)valueNew;
                    return true;
                case "TextAlignment":
                    valueOld = measurementList.TextAlignment;
                    measurementList.TextAlignment = (HorizontalAlignment)valueNew;
                    return true;
                default:
                    return false;
            }
        }

        protected override void Dispose()
        {
            // Detaches the handler before the base disposes, using the same type test as the
            // constructor.
            if (this.mNORREFENControl is MeasurementList measurementList)
                measurementList.MessageBoxEvent -= MessageBoxEvent;
            base.Dispose();
        }
        #endregion

        /// <summary>
        /// Context menu for right-button drops on the list container, working on the dropped
        /// labels.
        /// </summary>
        private sealed class ContextManagerML : ContextManager
        {
            #region ctor
            internal ContextManagerML(NORREFENBase norrefenBase, BoxElementSet labels) : base(norrefenBase, labels)
            {
            }
            #endregion

            #region Event Methods
            protected override void mnuItemAdd(object sender, EventArgs e)
            {
                // Counts every measurement element in the enclosing MeasurementFolderContainer and
                // adds the label count. For example, 40 existing elements and 5 labels are checked
                // as 45; if the check fails, nothing is added.
                int elementCountMeasurementFolder = NorrefenBase.MeasurementElement.getParent<MeasurementFolderContainer>().getBoxElementList<MeasurementElement>().Count;
                if (!NORREFENMeasurementSheet.checkAddControlToSheetPossible(elementCountMeasurementFolder + this.Labels.Count))
                    return;
                this.addElement();
            }

            protected override void mnuItemReplace(object sender, EventArgs e)
            {
                // Nachfrage wenn Anzahl Labels größer als Anzahl vorhandener Kind-Elemente
                if (this.Labels.Count > this.NorrefenBase.MeasurementElement.ChildElements.Count)
                {
                    // Runs only when there are more labels than children. The count still includes
                    // the children that will be removed, so 8 labels over 5 children in a folder
                    // of 40 are checked as 48.
                    int elementCountMeasurementFolder = NorrefenBase.MeasurementElement.getParent<MeasurementFolderContainer>().getBoxElementList<MeasurementElement>().Count;
                    if (!NORREFENMeasurementSheet.checkAddControlToSheetPossible(elementCountMeasurementFolder + this.Labels.Count))
                        return;
                }
                this.replaceElement();
            }
            #endregion

            #region private Methods

            private void addElement()
            {
                // Passes the labels, Point.Empty and the MeasurementContainerListElement type to
                // createElements on this element.
                NorrefenBase.MeasurementElement.createElements(this.Labels, Point.Empty, typeof(MeasurementContainerListElement));
            }
            private void clearML(List<ICmd> commandList)
            {
                // Only collects commands and runs none. For each child, a CmdRemoveLink comes
                // first when its linked drag-drop element implements IDragDropChannelType, then a
                // CmdRemoveNode for the child itself.
                foreach (BoxElement element in NorrefenBase.MeasurementElement.ChildElements)
                {
                    MeasurementElement measurementElement = element as MeasurementElement;

                    if (measurementElement.LinkedDragDropElement is IDragDropChannelType linkedDragDropElement)
                        commandList.Add(new CmdRemoveLink(element, linkedDragDropElement as BoxElement));

                    commandList.Add(new CmdRemoveNode(element, NorrefenBase.MeasurementElement, false));
                }
            }

            private void replaceElement()
            {
                List<ICmd> commands = new List<ICmd>();
                // The removals are collected before addElement runs, so they cover only the
                // children that existed before the new elements.
                this.clearML(commands);
                this.addElement();
                // With no prior children there is nothing to remove and nothing is pushed.
                if (0 == commands.Count)
                    return;
                // The message count includes link removals: two children, one of them linked, give
                // three commands and a message formatted with 3.
                CmdStack.add(new CmdActionList(commands.ToArray(), string.Format(App.Properties.Resources.strAddedMeasurementElement, commands.Count)), true);
            }
            #endregion

        }
    }
}
