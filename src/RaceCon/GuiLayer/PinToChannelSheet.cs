/*
 * Shows one pin on a WinForms sheet: the pin control at the top left, an optional range monitoring
 * control under it, and one measurement source control per source, stacked in a column to its
 * right. ElementUpdate turns model changes into adding, removing or resynchronising controls, then
 * always passes the change on to the base sheet. addMeasurementSource places each new source below
 * the lowest one already there, and Delete closes the gap left by a removed source. OnPaint draws
 * a line from the pin to every source. Dropping a tool item on the pin runs that source type's
 * wizard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GardeVik;

using RaceCon.Common;
using RaceCon.GuiLayer.PinToChannel;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;


namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Expects BoxElement to be a Pin: init casts it without a check and throws if it is anything
    /// else.
    /// </summary>
    public sealed class PinToChannelSheet : ChannelToChannelSheet
    {
        #region members
        /// <summary>
        /// One connector instance draws every pin-to-source line on each paint pass.
        /// </summary>
        private readonly PinToChannelConnector mConnector = new PinToChannelConnector();
        /// <summary>
        /// Set only in init; addMeasurementSource and OnPaint read its location and outputs, so
        /// they depend on init having run.
        /// </summary>
        private PinCtrl mPinCtrl;
        #endregion


        #region overrides
        #region update methods
        /// <summary>
        /// Each case acts only on elements below the hosted pin; whatever the action,
        /// base.ElementUpdate runs last.
        /// </summary>
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            BoxElement hostBoxElement = BoxElement;
            switch (action)
            {
                #region new, new child, generic update
                case BoxElementAction.GenericUpdate:
                case BoxElementAction.New:
                case BoxElementAction.NewChild:
                    // A new source gets its own control on the sheet, while any other new
                    // descendant is nested inside the control of the source that owns it.
                    if (element.isChild(hostBoxElement) && element is MeasurementSourceBase)
                    {
                        addMeasurementSource(element as MeasurementSourceBase);
                    }
                    else if (element.isChild(hostBoxElement))
                    {
                        MeasurementSourceBase measSource = element.getParent<MeasurementSourceBase>();
                        if (measSource != null)
                        {
                            MeasurementSourceCtrl measSourceCtrl = getTransformationItemControl(measSource, this) as MeasurementSourceCtrl;
                            // Nothing is added if the owning source has no control yet or create
                            // returns null for this element type.
                            TransformationItemCtrl itemCtrl = TransformationItemCtrl.create(element);
                            if (measSourceCtrl != null && itemCtrl != null)
                            {
                                measSourceCtrl.Controls.Add(itemCtrl);
                                // Hooking the parent's handlers lets the source control react when
                                // a nested item moves or gains focus.
                                itemCtrl.LocationChanged += measSourceCtrl.ctrl_LocationChanged;
                                itemCtrl.GotFocus += measSourceCtrl.ctrl_GotFocus;
                                itemCtrl.synchronize();
                                measSourceCtrl.Invalidate();
                            }
                        }
                    }
                    break;
                #endregion
                #region delete
                case BoxElementAction.Delete:
                    if (element.isChild(hostBoxElement))
                    {
                        TransformationItemCtrl removedCtrl = getTransformationItemControl(element, this);
                        // Read before removal, because taking a control out of its container
                        // clears its Parent.
                        bool removedFromSheet = removedCtrl != null && removedCtrl.Parent == this;
                        if (removedCtrl != null && removedCtrl.Parent != null)
                        {
                            Control removedControlParent = removedCtrl.Parent;
                            removedControlParent.Controls.Remove(removedCtrl);
                        }

                        // realign
                        if (removedFromSheet)
                        {
                            // Only sources below the removed one move up by its height plus the 20
                            // pixel gap. Example: removed at Y=100 with height 60, a source at
                            // Y=180 moves to 100.
                            foreach (Control ctrl in Controls)
                            {
                                if (ctrl is MeasurementSourceCtrl)
                                {
                                    if (ctrl.Location.Y > removedCtrl.Location.Y)
                                    {
                                        // InitialLocation is kept in step with the new position.
                                        ctrl.Location = new Point(ctrl.Location.X, (int)(ctrl.Location.Y - 20 - removedCtrl.Height + 0.5f));
                                        ((MeasurementSourceCtrl)ctrl).InitialLocation = new Point((int)(ctrl.Location.X + 0.5f), (int)(ctrl.Location.Y + 0.5f));
                                    }
                                }
                            }
                        }

                        // Repaints even if nothing moved, so the deleted control's connection line
                        // disappears.
                        Invalidate();
                    }
                    break;
                #endregion
                #region initialized, initialized child
                case BoxElementAction.Initialized:
                case BoxElementAction.InitializedChild:
                    // When the pin itself is initialized every item control is resynchronised;
                    // otherwise only the control of that one source.
                    if (object.Equals(element, hostBoxElement))
                    {
                        for (int i = Controls.Count - 1; i >= 0; i--)
                        {
                            TransformationItemCtrl itemCtrl = Controls[i] as TransformationItemCtrl;
                            if (itemCtrl != null)
                            {
                                itemCtrl.synchronize();
                            }
                        }
                    }
                    else if (element.isChild(hostBoxElement) && element is MeasurementSourceBase)
                    {
                        TransformationItemCtrl itemCtrl = getTransformationItemControl(element, this);
                        if (itemCtrl != null)
                        {
                            itemCtrl.synchronize();
                        }
                    }
                    break;
                    #endregion
            }

            base.ElementUpdate(element, action);
        }
        #endregion

        #region drag n drop
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);

            // The drop is handled in a callback given to ControlsHelper.BeginInvoke; any exception
            // from it is logged through RcLogger rather than passed on.
            ControlsHelper.BeginInvoke(this, drgevent, (o, e) =>
            {
                try
                {
                    elementDropped(BoxElement, e.Data);
                    Invalidate();
                }
                catch (Exception ex)
                {
                    RcLogger.Error(this, ex);
                }
            });
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            // The cursor shows the allowed effect only if the hosted element accepts the dragged
            // data; otherwise it shows None.
            drgevent.Effect = BoxElement.canDropFromGui(drgevent.AllowedEffect, drgevent.Data)
                ? drgevent.AllowedEffect
                : DragDropEffects.None;
        }
        #endregion

        #region other overrides
        protected override void init()
        {
            Pin pin = (Pin)BoxElement;
            mPinCtrl = new PinCtrl(pin);
            mPinCtrl.BackColor = System.Drawing.Color.White;
            mPinCtrl.ElementSelected += ctrl_ElementSelected;
            // The pin sits at (10,10); its right edge sets the X of every source column.
            mPinCtrl.Location = new Point(10, 10);
            mPinCtrl.InitialLocation = mPinCtrl.Location;
            mPinCtrl.Font = Font;
            base.Controls.Add(mPinCtrl);

            // 'Range monitoring diagnosis' is only supported by some platforms
            Platform pfm = this.BoxElement.getDevice() as Platform;
            // pfm is null when the device is not a Platform, so the ?. comparison gives false and
            // no control is added.
            if (pin is PinAnalogBase && (pfm?.supportsDiagRangeMonitoring() == true))
            {
                var rangeMonDiagCtrl = new RangeMonDiagCtrl((PinAnalogBase)pin);
                rangeMonDiagCtrl.SuspendLayout();
                // Placed 20 pixels below the pin and given the same width.
                rangeMonDiagCtrl.Location = new Point(mPinCtrl.Left, mPinCtrl.Bottom + 20);
                rangeMonDiagCtrl.Width = mPinCtrl.Width;
                rangeMonDiagCtrl.BackColor = SystemColors.Window;
                rangeMonDiagCtrl.ResumeLayout();
                base.Controls.Add(rangeMonDiagCtrl);
            }

            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                TransformationItemCtrl itemCtrl = Controls[i] as TransformationItemCtrl;
                if (itemCtrl != null)
                {
                    itemCtrl.synchronize();
                }
            }

            // Controls are built and synchronised before base.init runs.
            base.init();
        }

        /// <summary>
        /// Adds nothing if a control for this source is already on the sheet, so repeated New or
        /// GenericUpdate calls do not duplicate it.
        /// </summary>
        protected override void addMeasurementSource(MeasurementSourceBase measSource)
        {
            foreach (TransformationItemCtrl ctrl in Controls)
            {
                if (Equals(ctrl.HostedBoxElement, measSource))
                {
                    return;
                }
            }

            MeasurementSourceCtrl measSourceCtrl = new MeasurementSourceCtrl(measSource);
            if (measSourceCtrl == null)
            {
                return;
            }

            #region layout
            AutoScroll = false;

            // y location
            int yLoc = mPinCtrl.Location.Y;
            // Finds the lowest bottom edge among the source controls, skipping the pin and range
            // controls, so the first source lines up with the pin. Example: pin at Y=10; a source
            // at Y=10 with height 80 gives Y=110 for the next one.
            foreach (Control ctrl in Controls)
            {
                if (ctrl.Location.Y + ctrl.Height > yLoc && !(ctrl is PinCtrl) && !(ctrl is RangeMonDiagCtrl))
                {
                    yLoc = ctrl.Location.Y + ctrl.Height + 20;
                }
            }

            measSourceCtrl.Font = Font;
            // X is the pin's right edge plus 20; a pin at X=10 that is 150 wide puts sources at
            // X=180.
            measSourceCtrl.Location = new Point((int)(mPinCtrl.Location.X + mPinCtrl.Width + 20 + 0.5), yLoc);
            measSourceCtrl.InitialLocation = new Point((int)(measSourceCtrl.Location.X + 0.5), (int)(measSourceCtrl.Location.Y + 0.5));
            measSourceCtrl.BackColor = Color.White;
            Controls.Add(measSourceCtrl);
            #endregion

            measSourceCtrl.ElementSelected += ctrl_ElementSelected;

            // Synchronised only after being added, so it starts with the current model state.
            measSourceCtrl.synchronize();

            // AutoScroll is turned off while the control is placed and turned back on afterwards.
            AutoScroll = true;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            foreach (Control ctrl in Controls)
            {
                MeasurementSourceCtrl measSourceCtrl = ctrl as MeasurementSourceCtrl;
                if (measSourceCtrl != null)
                {
                    // Outputs and Inputs are relative to their own controls, so each control's
                    // Location is added to give sheet coordinates. The line always runs from the
                    // pin's second output to the source's first input.
                    mConnector.drawConnectionLine(
                        e.Graphics,
                        new Point(mPinCtrl.Outputs[1].X + mPinCtrl.Location.X, mPinCtrl.Outputs[1].Y + mPinCtrl.Location.Y),
                        new Point(measSourceCtrl.Inputs[0].X + measSourceCtrl.Location.X, measSourceCtrl.Inputs[0].Y + measSourceCtrl.Location.Y),
                        false,
                        true,
                        PinToChannelConnector.LineStyle.Line,
                        0);
                }
            }
        }
        #endregion
        #endregion

        #region private methods
        /// <summary>
        /// Selects the pin or source itself; for any other element, its nearest source ancestor or,
        /// if there is none, its pin ancestor. Nothing is selected if neither is found.
        /// </summary>
        private void ctrl_ElementSelected(BoxElement element)
        {
            BoxElement selectedElement = null;
            if (element is Pin || element is MeasurementSourceBase)
            {
                selectedElement = element;
            }
            else
            {
                selectedElement = element.getParent<MeasurementSourceBase>();
                if (selectedElement == null)
                {
                    selectedElement = element.getParent<Pin>();
                }
            }

            if (selectedElement != null)
            {
                BoxElement.selectedBoxElement(this, selectedElement);
            }
        }

        private void elementDropped(BoxElement element, IDataObject data)
        {
            // Acts only when the drop carries a ToolDataItem and the hosted element is a pin;
            // other drops are ignored.
            if (data.GetDataPresent(typeof(ToolDataItem)) && element is Pin)
            {
                ToolDataItem toolDataItem = data.GetData(typeof(ToolDataItem)) as ToolDataItem;
                // The dropped item serves only as a template that supplies a wizard bound to this
                // pin; a null wizard means nothing is added.
                WizardMeasurementSourceBase wizard = (toolDataItem.Item as MeasurementSourceBase).getWizard(element);
                if (wizard == null)
                {
                    return;
                }

                wizard.runWizard();
                // The wizard is disposed right after runWizard returns.
                wizard.Dispose();
            }
        }
        #endregion
    }
}
