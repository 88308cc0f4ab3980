/*
 * Drives a measurement list control from a container-list element. A drop with the right mouse
 * button adds nothing directly; instead it opens ContextManagerML. That menu's Add entry creates
 * list elements from the dropped labels. Its Replace entry first collects remove commands for
 * every existing child and then creates the new elements. Drops with other buttons go to the base
 * class. Whenever the list's controls change, the control's size is written back into the element;
 * that handler and the message-box handler are hooked in the constructor and unhooked in Dispose.
 */
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// NORREFEN-container list.
    /// </summary>
    internal sealed class NORREFENContainerList : NORREFENBase
    {
        #region Class ContextManagerML
        /// <summary>
        /// Context menu shown after a right-button drop; Labels holds the dropped items that Add or
        /// Replace turns into elements.
        /// </summary>
        private sealed class ContextManagerML : ContextManager
        {
            internal ContextManagerML(NORREFENBase norrefenBase, BoxElementSet labels) : base(norrefenBase, labels)
            {
            }

            private protected override void mnuItemAdd(object sender, EventArgs e)
            {
                // Each dropped label becomes one new control, so the sheet must have room for
                // Labels.Count more before anything is created.
                if (!this.NorrefenBase.Sheet.checkAddControlToSheetPossible(this.Labels.Count))
                {
                    return;
                }

                this.addElement();
            }

            private protected override void mnuItemReplace(object sender, EventArgs e)
            {
                // Replacing removes the current children, so room is checked only when the drop
                // brings more labels than there are children; for example, 5 labels over 3
                // children needs the check, while 2 labels over 3 children does not.
                if ((this.Labels.Count > this.NorrefenBase.MeasurementElement.ChildElements.Count) &&
                    !this.NorrefenBase.Sheet.checkAddControlToSheetPossible(this.Labels.Count))
                {
                    return;
                }

                this.replaceElement();
            }

            private void addElement()
            {
                // Creates one element per label at Point.Empty, typed as a container-list element.
                this.NorrefenBase.MeasurementElement.createElements(this.Labels, Point.Empty, typeof(MeasurementContainerListElement), new List<ICmd>(), null, true);
            }

            private void replaceElement()
            {
                // The remove commands are collected from the children before addElement runs, so
                // the newly created elements are not among them.
                List<ICmd> commandList = new List<ICmd>();

                this.clearML(commandList);

                this.addElement();

                // With no previous children there is nothing to record.
                if (commandList.Count == 0)
                {
                    return;
                }

                // All removals go onto CmdStack as one action list whose description carries the
                // command count; for example, 3 children of which 2 are linked give 5 commands.
                CmdStack.add(new CmdActionList(commandList, String.Format(App.Properties.Resources.strAddedMeasurementElement, commandList.Count)), true);
            }
            
            private void clearML(List<ICmd> commandList)
            {
                var childElements = this.NorrefenBase.MeasurementElement.ChildElements;

                foreach (BoxElement childElement in childElements)
                {
                    var element = childElement as MeasurementElement;
                    // A child linked to a channel gets a link-removal command ahead of the command
                    // that removes the child node itself.
                    var linkedElement = element.LinkedDragDropElement as IDragDropChannelType;

                    if (linkedElement != null)
                    {
                        commandList.Add(new CmdRemoveLink(childElement, linkedElement as BoxElement));
                    }

                    commandList.Add(new CmdRemoveNode(childElement, this.NorrefenBase.MeasurementElement, false));
                }
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="NORREFENContainerList"/> class.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="measurementElement">The container list element.</param>
        /// <param name="norrefenControl">The NORREFEN control.</param>
        public NORREFENContainerList(NORREFENMeasurementSheet sheet, MeasurementContainerListElement measurementElement, System.Windows.Forms.Control norrefenControl)
          : base(sheet, measurementElement, norrefenControl)
        {
            this.SetPropertiesCtrl();
            var container = (MeasurementList)this.NORREFENControl;
            container.ControlsChanged += new System.EventHandler(this.Controls_Changed);
            container.MessageBoxEvent += this.MessageBoxEvent;
        }

        /// <summary>
        /// Adds the dropped elements.
        /// </summary>
        internal override void AddElements(BoxElementSet labels)
        {
            // A right-button drop disposes any earlier context manager, creates a new one for
            // these labels and stops; the menu choices do the adding.
            if (this.mMouseButtonDrop == MouseButtons.Right)
            {
                this.MenuContextManager?.Dispose();
                this.MenuContextManager = new ContextManagerML(this, labels);
                return;
            }

            base.AddElements(labels);
        }

        /// <summary>
        /// Sets the properties to the better version of the control.
        /// </summary>
        private protected override void SetPropertiesCtrl()
        {
            var ctrl = (MeasurementList)this.NORREFENControl;
            var elementL = (MeasurementContainerListElement)this.MeasurementElement;

            ctrl.FontAutoSize = elementL.FontAutoSize;
            ctrl.Font = elementL.Font;
            ctrl.DescriptionTextAlignment = elementL.DescriptionTextAlignment;
            ctrl.UnitTextAlignment = elementL.UnitTextAlignment;
            ctrl.TextAlignment = elementL.TextAlignment;
            ctrl.Title = elementL.Title;
            ctrl.TitleFont = elementL.TitleFont;
            ctrl.TitleForeColor = elementL.TitleForeColor;
            ctrl.TitleBackColor = elementL.TitleBackColor;

            base.SetPropertiesCtrl();
        }

        /// <summary>
        /// Control changed event handling.
        /// </summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Event parameters.</param>
        private void Controls_Changed(object sender, EventArgs e)
        {
            // Keeps the stored element size equal to the list control's size after its set of
            // controls changes.
            var mec = (MeasurementContainerListElement)this.MeasurementElement;
            var norrefenMe = (MeasurementList)this.NORREFENControl;
            mec.SetSize(norrefenMe.Size);
        }

        /// <summary>
        /// Disposes.
        /// </summary>
        private protected override void Dispose()
        {
            var ctrl = (MeasurementList)this.NORREFENControl;
            // A new delegate for the same instance and method compares equal, so this removes the
            // handler added in the constructor.
            ctrl.ControlsChanged -= new System.EventHandler(this.Controls_Changed);
            ctrl.MessageBoxEvent -= this.MessageBoxEvent;

            base.Dispose();
        }
    }
}
