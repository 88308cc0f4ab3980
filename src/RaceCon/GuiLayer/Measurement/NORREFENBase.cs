using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using App.Properties;
using RaceCon.GuiLayer.DataView;
using Common.Logging;
using GardeVik;
using RaceCon.Common;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using ToolStripMenuItem = System.Windows.Forms.ToolStripMenuItem;
using DeviceConfiguration = RaceCon.A2L.DeviceConfiguration;

namespace RaceCon.GuiLayer.Measurement
{
    internal abstract class NORREFENBase : IRibbonContentProvider 
    {
        protected MeasurementElement mMeasurementElement;
        protected IDragDropType      mCurrentlyLinkedSource;
        protected string mLastStringSet;
        protected Control             mNORREFENControl;
        protected MeasurementBaseSheet mSheet;
        protected MouseButtons mMouseButtonDrop;

        private bool mStateSet;
        private MeasurementStateTypes mCurrentMeasState = MeasurementStateTypes.Invalid;

        /// <summary>
        ///  Get the instance of <see cref="NORREFENBase"/> that matches with <see cref="norrefenObj"></see>. If unsuccesfull <c>NULL</c> is returned.
        /// </summary>
        /// <param name="norrefenObj"></param>
        /// <returns></returns>
        public static NORREFENBase getMatching(object norrefenObj)
        {
            // Controls carry their NORREFENBase in Tag. Characteristic and channel items are looked up
            // through the DesignerUserControl that is their parent. Any other object yields null.
            var ctrl = norrefenObj as Control;
            if (ctrl != null)
            {
                return ctrl.Tag as NORREFENBase;
            }

            var ci = norrefenObj as CharacteristicInfo;
            if (ci?.Parent != null)
            {
                return (((DesignerUserControl)ci.Parent).Tag as NORREFENBase);
            }

            var channel = norrefenObj as NORREFEN.Ixdalin.XamlControls.Channel;
            if (channel?.Parent != null)
            {
                return (((DesignerUserControl)channel.Parent).Tag as NORREFENBase);
            }
            return null;
        }

        /// <summary> find instance of <see cref="NORREFENBase"/> that matches to the <see cref="norrefenControl"/>.
        /// 
        /// Check the tag of the control and if it is a <see cref="NORREFENBase"/> return it. Otherwise call this method on the parent control.
        /// <para/> if no matching instance is found <c>Null</c> is returned.
        /// </summary>
        public static NORREFENBase findMatching(Control norrefenControl)
        {
            var match = default(NORREFENBase);
            if (norrefenControl == null)
                return match;
            
            match = getMatching(norrefenControl);
            if (match != null)
            {
                return match;
            }

            // Walks up the parent chain until a tagged control is found. A null parent at the top
            // ends the search with null.
            return findMatching(norrefenControl.Parent);
        }

        protected static ValueObjectTypes getNORREFENDisplayFormat(ValueObjectType format)
        {
            switch (format)
            {
                case ValueObjectType.Binary:
                    return ValueObjectTypes.BIT;
                case ValueObjectType.Physical:
                    return ValueObjectTypes.PHYS;
                case ValueObjectType.Decimal:
                    return ValueObjectTypes.RAW;
                case ValueObjectType.Ascii:
                    return ValueObjectTypes.UNDEFINED;
                // HEX has no counterpart in ValueObjectTypes and throws just like unknown values.
                case ValueObjectType.Hex:
                default:
                    throw new NotSupportedException($"type {format}");
            }
        }

        internal static ValueObjectType getDisplayFormat(ValueObjectTypes format)
        {
            switch (format)
            {
                case ValueObjectTypes.BIT:
                    return ValueObjectType.Binary;
                case ValueObjectTypes.PHYS:
                    return ValueObjectType.Physical;
                case ValueObjectTypes.RAW:
                    return ValueObjectType.Decimal;
                case ValueObjectTypes.UNDEFINED:
                    return ValueObjectType.Ascii;
                default:
                    throw new NotSupportedException($"type {format}");
            }
        }

        #region Overlap marking

        private readonly ControlInfo mMarkedControl = new ControlInfo();
        private sealed class ControlInfo
        {
            public Color Backcolor = Color.Empty;
            public int Index = -1;
            public Point Location = Point.Empty;
        }
        #endregion

        public NORREFENBase(MeasurementBaseSheet sheet, MeasurementElement measurementElement, Control norrefenControl)
        {
            mSheet = sheet;
            mMeasurementElement = measurementElement;

            // Control.Tag is the only link from a control back to its wrapper (see getMatching),
            // so a tag already in use is refused and not overwritten.
            if (norrefenControl == null || (norrefenControl.Tag != null)) throw new ApplicationException("Property tag on norrefen control already used");
            mNORREFENControl = norrefenControl;
            norrefenControl.Tag = this;

            mNORREFENControl.DragEnter += Control_DragEnter;
            mNORREFENControl.DragLeave += Control_DragLeave;
            mNORREFENControl.DragDrop += Control_DragDrop;

            mNORREFENControl.ParentChanged += Control_ParentChanged;
            mNORREFENControl.Disposed += Control_Disposed;

            // generate a context menu strip if none exists
            if(mNORREFENControl.ContextMenuStrip == null)
            {
                mNORREFENControl.ContextMenuStrip = new ContextMenuStrip();
            }
            // attach the event because even if we create the menu strip and opened must not be handled
            mNORREFENControl.ContextMenuStrip.Opened += Control_ContextMenuStrip_Opened;
        }

        /// <summary>
        /// Retrieve the command for ribbon well.              
        /// </summary>
        /// <returns>The <see cref="RibbonContent"/> to be shown.</returns>
        public RibbonContent GetContent()
        {
            return RibbonContentManager.Instance.GetContent(this);
        }

        /// <summary>
        /// The content created here will be cached for all elements of this type.
        /// </summary>
        /// <param name="resources">The <see cref="RibbonResource"/> containing all commands associated with ribbon.</param>
        public virtual RibbonContent BuildRibbonContent(RibbonResource resources)
        {
            var result = new RibbonContent();

            return result;
        }

        /// <summary>
        /// Perform any update of the given <paramref name="resources"/> each time the ribbon should be refreshed.
        /// </summary>
        /// <param name="resources">The <see cref="RibbonResource"/> containing all commands associated with ribbon.</param>
        public virtual void RefreshRibbonContent(RibbonResource resources)
        {
            // Change-to links are rebuilt on each refresh, so they are cleared and disabled first.
            // Subclasses add items and enable the entry again.
            resources.btnCMArrangementChangeTo.ClearLinks();
            resources.btnCMArrangementChangeTo.Enabled = false;
        }

        /// <summary>
        /// Register the handler of each command.
        /// </summary>
        /// <param name="resources">The <see cref="RibbonResource"/> containing all commands associated with ribbon.</param>
        public virtual void RegisterRibbonHandler(RibbonResource resources)
        {
            // Handlers are unregistered before registering so that a repeated call cannot attach
            // the same handler twice.
            UnregisterRibbonHandler(resources);
        }

        /// <summary>
        /// Unregister the handler of each command.
        /// </summary>
        /// <param name="resources">The <see cref="RibbonResource"/> containing all commands associated with ribbon.</param>
        public virtual void UnregisterRibbonHandler(RibbonResource resources)
        {
        }

        internal MeasurementElement MeasurementElement
        {
            get { return mMeasurementElement; }
        }

        internal Control NORREFENControl
        {
            get { return mNORREFENControl; }
        }

        #region Parsing protected

        /// <summary>
        ///  Execute the request in the <see cref="LimitEventArgs"/> and return <c>true</c> if the user opt so.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected bool ApplyLimitViolationConstraints(LimitEventArgs e)
        {
            var title = App.Properties.Resources.StrHardLimitViolation;
            // The hard-limit text is the default. Soft and both-limit violations replace the title
            // and message. Only the hard and both cases show the value to be set.
            var message = App.Properties.Resources.StrHardLimitViolationMessage +
                          string.Format(App.Properties.Resources.StrValueSet, e.ConstraintValue);
            if (e.ViolatedType == ViolationType.SoftLimits)
            {
                title = App.Properties.Resources.strSoftLimitViolationTitle;
                message = App.Properties.Resources.strSoftLimitViolationMessage;
            }
            else if (e.ViolatedType == ViolationType.Both)
            {
                title = App.Properties.Resources.strMultipleLimitViolationTitle;
                message = App.Properties.Resources.strMultipleLimitViolationMessage +
                          Environment.NewLine +
                          string.Format(App.Properties.Resources.strMultipleLimitViolationValueToSet, e.ConstraintValue);
            }

            var dialogRes = TaskDialog.MessageBox(
                                                      TaskDialog.TopmostFormHandle,
                                                      Application.ProductName,
                                                      title, message, TaskDialogButtons.YesNo, SysIcons.Warning);
            return dialogRes == DialogResult.Yes;
        }

        protected virtual void AddChangeToItem(Type changeToType, DevExpress.XtraBars.BarButtonItem itemToAdd)
        {
            var changeTo = RibbonContentManager.Instance.RibbonResources.btnCMArrangementChangeTo;
            // The change-to entry is skipped for the element's current type, and the same item is
            // never added twice.
            if (mMeasurementElement.GetType() != changeToType && !changeTo.ContainsItem(itemToAdd))
                changeTo.AddItem(itemToAdd);
        }

        /// <summary>
        ///  Solve channel dependent string and raw value
        /// </summary>
        /// <param name="currentCharacteristic"></param>
        /// <param name="e"></param>
        /// <param name="decimalPlaces"></param>
        protected void ParseEditedText(Characteristic currentCharacteristic, EditTextEventArgs e, int decimalPlaces)
        {
            double   d1, d2, d3;

            // ParseEditedString gives three outputs: the value in the requested format, the
            // physical value and the raw value. The target string is then formatted from the raw
            // value.
            Characteristic.CharacteristicValue.ParseEditedString(e.EditedText, currentCharacteristic.DataType, currentCharacteristic.getA2LCompuMethod(), getDisplayFormat(e.RequestFormat), decimalPlaces, out d1, out d2, out d3);
            e.ParsedValue               = d1;
            e.ParsedPhysicalValue = d2;
            e.ParsedRawValue      = d3;

            if (e.TargetFormat != ValueObjectTypes.UNDEFINED)
            {
                double d;
                string formatted = null;
                Characteristic.CharacteristicValue.toRoundedFormattedString(d3, currentCharacteristic.DataType, currentCharacteristic.getA2LCompuMethod(), getDisplayFormat(e.TargetFormat), decimalPlaces, out d, out formatted);
                e.ParsedTargetStringValue = formatted;
            }
            else
            {
                // With no target format the physical value is shown with default ToString
                // formatting and no rounding to decimalPlaces.
                e.ParsedTargetStringValue = d2.ToString();
            }
            e.ParseSuccessful = true;
        }

        #endregion

        /// <summary>
        /// Check if the <see cref="MeasurementElement"></see> will Accept the given dragged element.
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        internal bool isValid(BoxElementSet elements)
        {
            return mMeasurementElement.isValid(elements);
        }

        #region overlapp marking

        /// <summary>
        /// Mark the control/measurement element as ovelappegg or current marked control with specific color.
        /// </summary>
        public virtual void markControl(Color color, bool ensureVisibility)
        {
            // Remember whether InEvents was already set so that only the outermost caller clears
            // it. Otherwise the back-colour and location changes below would be seen as user
            // edits.
            var tmp = NORREFENMeasurementSheet.InEvents;
            if (!tmp) NORREFENMeasurementSheet.InEvents = true;

            // Display highlight instead of changing the backcolor
            if (mNORREFENControl is Container)
            {
                var ctrl = mNORREFENControl as Container;
                ctrl.ShowHighlightLayer(color);
            }
            else // Change backcolor of non-container-controls
            {
                mMarkedControl.Backcolor = NORREFENControl.BackColor;
                mNORREFENControl.BackColor = color;
            }

            if (ensureVisibility)
            {
                if (mNORREFENControl.Parent != null)
                {
                    // The z-order index is saved before BringToFront so that unmarkControl can put
                    // the control back in its old place.
                    mMarkedControl.Index = mNORREFENControl.Parent.Controls.GetChildIndex(mNORREFENControl);
                    mNORREFENControl.BringToFront();
                }

                var visibleArea = (mSheet as NORREFENMeasurementSheet).Designer.ClientRectangle;
                // Negative values mean the control sticks out past the designer's right or bottom
                // edge. Example: right edge at 1020 in a 1000-wide area gives -20, so the control
                // moves 20 px left.
                var right = visibleArea.Right - mNORREFENControl.Right;
                var bottom = visibleArea.Bottom - mNORREFENControl.Bottom;
                if (right < 0 || bottom < 0)
                {
                    // The original location is saved only when the control is moved, and
                    // unmarkControl restores it. A control placed at 0,0 is taken as not moved.
                    mMarkedControl.Location = mNORREFENControl.Location;

                    var pt = mNORREFENControl.Location;
                    pt.Offset(right < 0 ? right : 0, bottom < 0 ? bottom : 0);
                    mNORREFENControl.Location = pt;
                }
            }

            if (!tmp) NORREFENMeasurementSheet.InEvents = false;
        }

        public virtual void unmarkControl()
        {
            var tmp = NORREFENMeasurementSheet.InEvents;
            if (!tmp) NORREFENMeasurementSheet.InEvents = true;

            if (mNORREFENControl is Container)
            {
                var ctrl = mNORREFENControl as Container;
                ctrl.HideHighlightLayer();
            }
            else
            {
                // The index is not reset after restoring, so a later unmark without
                // ensureVisibility restores the same stored index again.
                mNORREFENControl.BackColor = mMarkedControl.Backcolor;
            }

            if (mNORREFENControl.Parent != null && mMarkedControl.Index != -1)
                mNORREFENControl.Parent.Controls.SetChildIndex(mNORREFENControl, mMarkedControl.Index);

            // Restore original position of control when z-level changed
            if (mMarkedControl.Location != Point.Empty)
            {
                mNORREFENControl.Location = mMarkedControl.Location;
                mMarkedControl.Location = Point.Empty;
            }
            if (!tmp) NORREFENMeasurementSheet.InEvents = false;
        }

        #endregion

        #region ContextMenuStrip handling

        /// <summary>
        ///  Get reset measurement name context menu item.
        /// </summary>
        /// <param name="handlerResetName"></param>
        /// <returns></returns>
        protected internal ToolStripMenuItem GetResetMeasurementNameMenu(EventHandler handlerResetName)
        {
            // check if protected, if so do not display the item
            var page = this.mMeasurementElement.getParent<MeasurementPage>();
            if (page != null && page.IsProtected())
            {
                return null;
            }

            var resetNameMenu = new ToolStripMenuItem(App.Properties.Resources.strCmsResetMeasurementName, null, handlerResetName);
            // The title comparison is only made for headered controls while a source is linked.
            // Other controls compare their Description instead. The entry is enabled only when the
            // name differs from the source's title.
            var norrefenDescribed = (mCurrentlyLinkedSource != null) ? this.mNORREFENControl as NORREFEN.Ixdalin.Controls.HeaderedRaceConControl : null;
            if (norrefenDescribed != null)
                resetNameMenu.Enabled = !norrefenDescribed.Title.Equals(MeasurementElement.GetTitle(mCurrentlyLinkedSource));
            else
            {
                var editable = mNORREFENControl as NORREFEN.Ixdalin.Controls.DescribedEditableBase;
                resetNameMenu.Enabled = (editable != null && !editable.Description.Equals(MeasurementElement.GetTitle(mCurrentlyLinkedSource)));
            }

            return resetNameMenu;
        }

        /// <summary>
        ///  Get the remove linked source menu item.
        /// </summary>
        /// <param name="handlerRemoveSource"></param>
        /// <returns></returns>
        protected internal ToolStripMenuItem getRemoveSourceMenu(EventHandler handlerRemoveSource)
        {
            ToolStripMenuItem removeSourceItem = null;

            // check if in design creator mode or locked or protected, if so do not display the item
            var page = this.mMeasurementElement.getParent<MeasurementPage>();
            // No entry is shown when nothing is linked, the page is design-locked or the element
            // is protected. Returning null means the caller adds nothing.
            if (mCurrentlyLinkedSource == null || 
                (page != null && page.isDesignModeLocked()) ||
                (mMeasurementElement != null) && mMeasurementElement.IsProtected())
            {
                return null;
            }

            // check type of dragd drop type
            if (mCurrentlyLinkedSource is IDragDropCharacteristicType)
            {
                removeSourceItem = new ToolStripMenuItem("Remove characteristic", null, handlerRemoveSource);
            }else if (mCurrentlyLinkedSource is IDragDropMacroType)
            {
                removeSourceItem = new ToolStripMenuItem("Remove macro", null, handlerRemoveSource);
            }
            else
            {
                removeSourceItem = new ToolStripMenuItem("Remove channel", null, handlerRemoveSource);
            }
            return removeSourceItem;
        }

        /// <summary>
        ///  Handle the MessageBox events triggered by NORREFEN.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void MessageBoxEvent(object sender, MessageBoxEventArgs args)
        {
            args.Result = TaskDialog.MessageBox(TaskDialog.TopmostFormHandle,
                                                Application.ProductName, args.MainInstruction, args.Content,
                                                GetTaskDialogButtons(args.Buttons), GetSysIcons(args.Icon));
        }

        // Handle Resetting of Measurement Name (or title)
        private void OnResetMeasurementName(object sender, EventArgs e)
        {
            // With no linked source the reset title equals the current title, so no command is
            // added.
            string resetTitle = (mCurrentlyLinkedSource != null) ? MeasurementElement.GetTitle(mCurrentlyLinkedSource) : mMeasurementElement.Title;
            if (mMeasurementElement != null && !mMeasurementElement.Title.Equals(resetTitle))
            {
                // Goes through CmdStack so the rename can be undone.
                CmdStack.add(new CmdValueChanged(mMeasurementElement, "Title", mMeasurementElement.Title, resetTitle), true);
            }
        }

        /// <summary>
        ///  Handle the action for removal of linked source.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void onRemoveSource(object sender, EventArgs e)
        {
            if (mCurrentlyLinkedSource != null)
            {
                // The linked source is assumed to be a BoxElement, and the cast throws if it is
                // not. With no source, a button element's macro link is removed instead.
                BoxElement src = (BoxElement) mCurrentlyLinkedSource;
                CmdStack.add(new CmdRemoveLink(mMeasurementElement, src), true);
            }
            else
            {
                if (mMeasurementElement is MeasurementButtonElement)
                {
                    BoxElement macro = (mMeasurementElement as MeasurementButtonElement).LinkedMacro;
                    CmdStack.add(new CmdRemoveLink(mMeasurementElement, macro), true);
                }
            }
        }

        #region Change to

        private void ChangeType(Type type)
        {
            // The type change and the removal of parents left empty are grouped into one undoable
            // action named after the type-change command. The type change stays first because its
            // Description labels the whole group.
            var parentsToRemove = BoxElement.GetParentsToRemove(new[] { mMeasurementElement });
            var removedSeed = new BoxElement.BoxElementList();
            var cmdList = new List<ICmd> { new CmdChangeMeasurementElementType(mMeasurementElement, type) };
            foreach (var curr in parentsToRemove) curr.addCommandsOnDelete(cmdList, removedSeed);

            CmdStack.add(new CmdActionList(cmdList.ToArray(), cmdList.First().Description), true);
        }

        /// <summary>
        /// Change the type of the measurementelement to a type unsing teh sender tag.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void onMeasurementElementChange(object sender, EventArgs e)
        {
            var tag = ((ToolStripMenuItem)sender).Tag as Type;
            if (tag != null) ChangeType(tag);
        }

        /// <summary>
        /// Change the type of the measurementelement to a type unsing teh sender tag.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void onChangeTo(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (mMeasurementElement == null) return;

            Type changeTo = null;
            // Items that match none of these buttons leave changeTo null and nothing happens.
            if (e.Item == RibbonContentManager.Instance.RibbonResources.btnCMChangeToCircular) changeTo = typeof(MeasurementGaugeElement);
            if (e.Item == RibbonContentManager.Instance.RibbonResources.btnCMChangeToHorzBarGraph) changeTo = typeof(MeasurementHorizBargraphElement);
            if (e.Item == RibbonContentManager.Instance.RibbonResources.btnCMChangeToTemperatur) changeTo = typeof(MeasurementTempElement);
            if (e.Item == RibbonContentManager.Instance.RibbonResources.btnCMChangeToVertBarGraph) changeTo = typeof(MeasurementVertBargraphElement);
            if (e.Item == RibbonContentManager.Instance.RibbonResources.btnCMChangeToChannel) changeTo = typeof(MeasurementChannelElement);
            if (e.Item == RibbonContentManager.Instance.RibbonResources.btnCMChangeToNumeric) changeTo = typeof(MeasurementNumericElement);
            if (e.Item == RibbonContentManager.Instance.RibbonResources.btnCMChangeToChart) changeTo = typeof(MeasurementZGChartElement);
            if (e.Item == RibbonContentManager.Instance.RibbonResources.btnCMChangeToBit) changeTo = typeof(MeasurementBitElement);
            if (e.Item == RibbonContentManager.Instance.RibbonResources.btnCMChangeToKnob) changeTo = typeof(MeasurementKnobElement);
            if (e.Item == RibbonContentManager.Instance.RibbonResources.btnCMChangeToValue) changeTo = typeof(MeasurementNumericUpDownElement);

            if (changeTo != null)
                ChangeType(changeTo);
          
        }
        #endregion

        #endregion

        internal virtual void updateFromCharacteristicValue(IDragDropCharacteristicType characteristic, bool forceUpdate)
        {}

        internal virtual void cyclicUpdateData()
        {
            var charMeas = mCurrentlyLinkedSource as ICharacteristicMeasurement;
            // State rule: no linked source gives Disconnected. The state is Valid when the
            // measured value is valid while the sheet is measuring, or when a characteristic is
            // polling. Otherwise it is Invalid.
            var measState = (mCurrentlyLinkedSource != null) ? ((mCurrentlyLinkedSource.isMeasuredValueValid() && mSheet.MeasurementActive) || (charMeas != null && charMeas.getMode() == MeasurementStartMode.StartAutomatic)  ? MeasurementStateTypes.Valid : MeasurementStateTypes.Invalid) : MeasurementStateTypes.Disconnected;

            // The control is only updated when the state changes. mStateSet forces the first call
            // through, even if the state equals the initial Invalid.
            if (mStateSet && this.mCurrentMeasState == measState)
                return;

            // Set state
            mStateSet = true;
            this.mCurrentMeasState = measState;
            var tagContainer = mNORREFENControl as HeaderedRaceConControl;
            if (tagContainer != null)
            {
                tagContainer.MeasurementStateType = measState;
            }
            else
            {
                var customPainting = mNORREFENControl as CustomPaintingBase;
                if (customPainting != null)
                {
                    customPainting.MeasurementStateType = measState;
                }
            }

            // Display actual value
            try
            {
                if (charMeas != null)
                {
                    // Clearing mLastStringSet makes updateFromCharacteristicValue treat the value
                    // as new, so the text is redrawn after a state change.
                    mLastStringSet = null;
                    updateFromCharacteristicValue((IDragDropCharacteristicType)charMeas, false);
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Returns true when the sheet must change its measurements. Removals go to toRemove,
        /// additions to toAdd, and rate-only changes of a channel already linked go to toChange. It
        /// also takes the model's link as mCurrentlyLinkedSource.
        /// </summary>
        internal virtual bool CheckMeasurements(List<IMeasurement> toRemove, List<MeasChannelAndRate> toAdd, List<MeasChannelAndRate> toChange)
        {
            var currentlyReferencedElement = mMeasurementElement.LinkedDragDropElement;
            var currentlyReferencedMeasurement = mCurrentlyLinkedSource as IMeasurement;

            // for channels we must check only the changes of the rate setting ->
            // if element rate has changed put it in the toAdd list (but not in the toRemove list)
            // accessor will anyway handle this (remove old, add with new rate)

            // check if the measurement/not-null is assigned to this element and if the element rate has changed...
            var updatedDesiredRate = false;
            // Same channel still linked: only the rate can differ. On a mismatch the channel is
            // queued in toChange and the method returns early, leaving the remove/add lists alone.
            if (currentlyReferencedMeasurement == currentlyReferencedElement && currentlyReferencedElement is IChannelMeasurement)
            {
                // element rate has changed...
                var actualElementRate = mSheet.getMeasurementRateFromExistingMeasurementElement((IChannelMeasurement)currentlyReferencedElement);
                if(actualElementRate == mMeasurementElement.DesiredMeasurementRate)
                {
                    // same actual rate... do not handle as element rate has changed
                    mCurrentlyLinkedSource = currentlyReferencedElement;
                }
                else
                {
                    if (toChange != null)
                    {
                        toChange.Add(new MeasChannelAndRate((IMeasurement)currentlyReferencedElement, (int)mMeasurementElement.DesiredMeasurementRate));
                        return toChange.Count > 0;
                    }
                }
            }

            // The link is unchanged and not null, so there is nothing to do. When both are null
            // the code falls through and ends with false unless a list is already filled.
            if (Equals(currentlyReferencedMeasurement, currentlyReferencedElement) &&
                currentlyReferencedElement != null)
            {
                return false;
            }

            // check if "new" channel referenced and measure task has distinct rate, so try to 
            // set desired meas rate silent in this case
            if (currentlyReferencedMeasurement == null && currentlyReferencedElement is IChannelMeasurement)
            {
                var actualElementRate = mSheet.getMeasurementRateFromExistingMeasurementElement((IChannelMeasurement)currentlyReferencedElement);
                
                // only changed if there is a actual rate and task timing...
                if (actualElementRate > -1)
                {
                    mMeasurementElement.setDesiredMeasurementRateSilent((Channel)currentlyReferencedElement, actualElementRate);
                    updatedDesiredRate = true;
                }
            }

            // check in instance is already given
            if (toRemove != null && currentlyReferencedMeasurement != null)
            {
                toRemove.Add(currentlyReferencedMeasurement);
            }

            // check out
            if (toAdd != null && currentlyReferencedElement is IMeasurement)
            {
                toAdd.Add(new MeasChannelAndRate((IMeasurement)currentlyReferencedElement, (int)mMeasurementElement.DesiredMeasurementRate));
            }

            mCurrentlyLinkedSource = currentlyReferencedElement;
            // Also true when the lists were already filled by earlier elements, because the counts
            // are checked on the shared lists and not on what this call added.
            return ((toRemove != null && toRemove.Count > 0) || (toAdd != null && toAdd.Count > 0)) || updatedDesiredRate;
        }

        /// <summary>
        ///  Try to set the property in the measurement element via reflection call, if new value in contrast to old value. In parallel with possible Undo/Redo support.
        ///  <para> If any exception is thrown, it will be catched and nothing happens, no property set at all.</para>
        /// </summary>
        /// <param name="norrefenObj"></param>
        /// <param name="propertyName"></param>
        /// <param name="valueNew"></param>
        internal void tryOnPropertyChangedCTRL(object norrefenObj, string propertyName, object valueNew)
        {
            // InEvents blocks re-entry. A property change caused by code setting the control, or
            // by another handler running, must not feed back into the model. Null names or values
            // are ignored.
            if (NORREFENMeasurementSheet.InEvents || propertyName == null || valueNew == null)
                return;

            try
            {
                NORREFENMeasurementSheet.InEvents = true;

                // During a bulk update (InUpdate) the control is written from the model, so
                // nothing is copied back to the model. The format refresh below still runs.
                if (!NORREFENMeasurementSheet.InUpdate)
                {
                    onPropertyChangedCTRL(norrefenObj, propertyName, valueNew);
                }

                // Changes to format or decimal places alter how the value is printed, so the text
                // is redrawn with forceUpdate set.
                if (propertyName == "Format" ||
                    propertyName == "DecimalPlaces" ||
                    propertyName == "DecimalPlacesX" ||
                    propertyName == "DecimalPlacesY" ||
                    propertyName == "XAxisDecimalPlaces" ||
                    propertyName == "YAxisDecimalPlaces")
                {
                    var charDragDrop = mCurrentlyLinkedSource as IDragDropCharacteristicType;
                    if (charDragDrop != null)
                    {
                        updateFromCharacteristicValue(charDragDrop, true);
                    }
                    else if (this is NORREFENCharsContainer)
                    {
                        var charContainer = (NORREFENCharsContainer)this;
                        var drag = charContainer.getActiveChannel() as IDragDropCharacteristicType;
                        if (drag != null)
                        {
                            charContainer.updateFromCharacteristicValue(drag, true);
                        }
                    }
                }

            }
            finally
            {
                // InEvents is cleared even when it was already set by an outer caller, but the
                // early return above makes sure this code only runs when it was false.
                NORREFENMeasurementSheet.InEvents = false;
            }
        }

        /// <summary>
        ///  Implementation of the property changed action triggered by NORREFEN controls.
        ///  <para>If new value in contrast to the old value, the property in the measurement element is set (with undo/redo support).</para>
        ///  <para>This method may throw Exceptions (catched in caller).</para>
        /// </summary>
        /// <param name="norrefenObj"></param>
        /// <param name="propertyName"></param>
        /// <param name="valueNew"></param>
        protected virtual void onPropertyChangedCTRL(object norrefenObj, string propertyName, object valueNew)
        {
            // Only events from this wrapper's own control are recorded. Events from child controls
            // are handled by their own NORREFENBase.
            if (norrefenObj != mNORREFENControl)
                return;

            object valueOld = null;
            // setProperty returns true only for names it knows. The old value it reports is
            // recorded with the command so the change can be undone.
            if (setProperty(mMeasurementElement, propertyName, valueNew, ref valueOld))
            {
                var norrefenMSheet = ((NORREFENMeasurementSheet) this.mSheet);

                // add to general transaction list - use property setter, as too many implementations available, reflection does fine
                norrefenMSheet.addToTransactionList(new CmdValueChangedByCtrl(this, this.MeasurementElement, propertyName, valueNew, valueOld));
            }
        }

        #region SetSettings SetProperties

        /// <summary>
        /// Try to apply all properties from the specific <see cref="MeasurementElement"/> to the NORREFEN-Control.
        /// </summary>
        public void TrySetPropertiesCtrl()
        {
            // Begin updating (performance)
            NORREFENMeasurementSheet.beginUpdateCtrl(mNORREFENControl);

            try
            {
                // SetPropertiesCtrl is deliberately called twice. Changing the order or removing a
                // call may change how dependent properties settle.
                SetPropertiesCtrl();
                SetPropertiesCtrl();
            }
            catch (Exception ex)
            {
                // Any failure while applying properties is logged and not rethrown, so a broken
                // control does not stop the sheet from loading.
                RcLogger.Error(this, "Caught NORREFEN exception", ex);
            }
            finally
            {
                // Always call so it'll be assured that NORREFEN is back to a working state
                NORREFENMeasurementSheet.endUpdateCtrl(mNORREFENControl);
            }
        }

        /// <summary>
        /// Implement this method to set all properties of the NORREFEN-Control according to the underlying <see cref="MeasurementElement"/>!
        /// <para/>
        /// General implementation of basic NORREFENControl properties.
        /// </summary>
        protected virtual void SetPropertiesCtrl()
        {
            // Only elements marked ToBeRemoved are hidden. All other visibility states show the
            // control.
            mNORREFENControl.Visible = (mMeasurementElement.getVisibilityState() != VisibilityState.ObjectInvisible);

            // If contained in a measurement element group, it's parent container is responsible for positioning and size
            if (!(mNORREFENControl.Parent is NORREFEN.Ixdalin.Controls.MeasurementList))
            {
                (mSheet as NORREFENMeasurementSheet)?.Designer.SetLocation(mNORREFENControl, mMeasurementElement.Location);
                mNORREFENControl.Size = mMeasurementElement.Size;

                if (mNORREFENControl is Container)
                {  
                    var accCntrlContainer = mNORREFENControl as Container;

                    accCntrlContainer.BorderStyle = mMeasurementElement.BorderStyle;
                    accCntrlContainer.MissingDataSourceColor = mMeasurementElement.MissingDataSourceColor;
                    accCntrlContainer.PanelBackColor = mMeasurementElement.BackColor;
                    accCntrlContainer.PanelForeColor = mMeasurementElement.ForeColor;
                }
                else
                {
                    // Buttons keep their own back colour. Only the fore colour comes from the
                    // model.
                    if (!(mNORREFENControl is NORREFEN.Ixdalin.Controls.Button))
                        mNORREFENControl.BackColor = mMeasurementElement.BackColor;

                    mNORREFENControl.ForeColor = mMeasurementElement.ForeColor;
                }
            }
        }

        /// <summary>
        /// Try to set the property value at specific property of the given property target. Return the old and new property value.
        /// </summary>
        /// <param name="target">The target type object to find a property setter for.</param>
        /// <param name="name">The property's name</param>
        /// <param name="valueNew">The new value of the property</param>
        /// <param name="valueOld">The old value of the property, stored on parameter</param>
        /// <returns></returns>
        public virtual bool setProperty(object target, string name, object valueNew, ref object valueOld)
        {
            bool ret = false;
            if (target is MeasurementElement)
                ret = setPropertyMEAS(target as MeasurementElement, name, valueNew, ref valueOld);
            else if (target is Control)
                ret = setPropertyCTRL(target as Control, name, valueNew, ref valueOld);
            return ret;
        }

        /// <summary>
        /// Try to set the property value at specific property of the given measurement element. Return the old and new property value.
        /// <para>If no implementation for specific measurement element type available, the callback to the shared implementation of parameter set is done.</para>
        /// </summary>
        /// <param name="element">The measurement element to find a property setter for.</param>
        /// <param name="name">The property's name</param>
        /// <param name="valueNew">The new value of the property</param>
        /// <param name="valueOld">The old value of the property, stored on parameter</param>
        /// <returns></returns>
        protected virtual bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            if (element == null)
            {
                return false;
            }

            // Panel and title-bar aliases point to the same model properties, so control-side
            // names and model names can both be used. Title cases cast to MeasurementElementTitled
            // and throw for untitled elements. The caller catches that.
            switch (name)
            {
                case "Location":
                    valueOld = element.Location;
                    element.Location = (Point)valueNew;
                    return true;
                case "Size":
                    valueOld = element.Size;
                    element.Size = (Size)valueNew;
                    return true;
                case "BorderStyle":
                    valueOld = element.BorderStyle;
                    element.BorderStyle = (BorderStyle)valueNew;
                    return true;
                case "MissingDataSourceColor":
                    valueOld = element.MissingDataSourceColor;
                    element.MissingDataSourceColor = (Color)valueNew;
                    return true;
                case "PanelBackColor":
                case "BackColor":
                    valueOld = element.BackColor;
                    element.BackColor = (Color)valueNew;
                    return true;
                case "PanelForeColor":
                case "ForeColor":
                    valueOld = element.ForeColor;
                    element.ForeColor = (Color)valueNew;
                    return true;
                // Following may be moved to a general ColorDescribedElement type that contains all as discussed, when it's time.
                case "TitleVisible":
                case "TitleBarVisible":
                    valueOld = ((MeasurementElementTitled)element).TitleVisible;
                    ((MeasurementElementTitled)element).TitleVisible = (bool)valueNew;
                    return true;
                case "Title":
                    valueOld = ((MeasurementElementTitled)element).Title;
                    ((MeasurementElementTitled)element).Title = (string)valueNew;
                    return true;
                case "TitleFont":
                    valueOld = ((MeasurementElementTitled)element).TitleFont;
                    ((MeasurementElementTitled)element).TitleFont = (Font)valueNew;
                    return true;
                case "TitleForeColor":
                case "ForeColorTitleBar":
                    valueOld = ((MeasurementElementTitled)element).TitleForeColor;
                    ((MeasurementElementTitled)element).TitleForeColor = (Color)valueNew;
                    return true;
                case "TitleBackColor":
                case "BackColorTitleBar":
                    valueOld = ((MeasurementElementTitled)element).TitleBackColor;
                    ((MeasurementElementTitled)element).TitleBackColor = (Color)valueNew;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Try to set the property value at specific property of the given NORREFEN control. Return the old and new property value.
        /// </summary>
        /// <param name="ctrl">The norrefen control to find a property setter for.</param>
        /// <param name="name">The property's name</param>
        /// <param name="valueNew">The new value of the property</param>
        /// <param name="valueOld">The old value of the property, stored on parameter</param>
        /// <returns></returns>
        protected virtual bool setPropertyCTRL(Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if (ctrl == null)
            {
                return false;
            }

            switch (name)
            {
                case "Visibility":
                case "Visible":
                    valueOld = ctrl.Visible;
                    // valueNew here is a VisibilityState, but the old value is stored as a bool
                    // from ctrl.Visible.
                    ctrl.Visible = ((VisibilityState)valueNew != VisibilityState.ObjectInvisible);
                    return true;
                case "Location":
                    valueOld = ctrl.Location;
                    ctrl.Location = (Point)valueNew;
                    return true;
                case "Size":
                    valueOld = ctrl.Size;
                    ctrl.Size = (Size)valueNew;
                    return true;
                case "BorderStyle":
                    var designerCtrl = ctrl as DesignerUserControl;
                    if (designerCtrl != null)
                    {
                        valueOld = designerCtrl.BorderStyle;
                        designerCtrl.BorderStyle = (BorderStyle)valueNew;
                        return true;
                    }
                    // A non-designer control falls through to the second switch, where
                    // "BorderStyle" matches no case and false is returned.
                    break;
                case "BackColor":
                case "PanelBackColor":
                    valueOld = ctrl.BackColor;
                    ctrl.BackColor = (Color)valueNew;
                    var ctrlDesignedClr = ctrl as HeaderedRaceConControl;
                    if (ctrlDesignedClr != null)
                    {
                        ctrlDesignedClr.PanelBackColor = (Color)valueNew;
                    }
                    return true;
                case "ForeColor":
                case "PanelForeColor":
                    valueOld = ctrl.ForeColor;
                    ctrl.ForeColor = (Color)valueNew;
                    var tagCtrlDesignClr = ctrl as HeaderedRaceConControl;
                    if (tagCtrlDesignClr != null)
                    {
                        tagCtrlDesignClr.PanelForeColor = (Color)valueNew;
                    }
                    return true;
            }

            // Title and missing-data properties exist only on HeaderedRaceConControl. Other
            // controls report false.
            var tagCtrlClr = ctrl as HeaderedRaceConControl;
            if (tagCtrlClr == null)
            {
                return false;
            }

            switch (name)
            {
                case "MissingDataSourceColor":
                    valueOld = tagCtrlClr.MissingDataSourceColor;
                    tagCtrlClr.MissingDataSourceColor = (Color)valueNew;
                    return true;
                case "TitleBarVisible":
                    valueOld = tagCtrlClr.TitleVisible;
                    tagCtrlClr.TitleVisible = (bool)valueNew;
                    return true;
                case "TitleVisible":
                    valueOld = tagCtrlClr.TitleVisible;
                    tagCtrlClr.TitleVisible = (bool)valueNew;
                    return true;
                case "Title":
                    valueOld = tagCtrlClr.Title;
                    tagCtrlClr.Title = (string)valueNew;
                    return true;
                case "TitleFont":
                    valueOld = tagCtrlClr.TitleFont;
                    tagCtrlClr.TitleFont = (Font)valueNew;
                    return true;
                case "ForeColorTitleBar":
                case "TitleForeColor":
                    valueOld = tagCtrlClr.TitleForeColor;
                    tagCtrlClr.TitleForeColor = (Color)valueNew;
                    return true;
                case "BackColorTitleBar":
                case "TitleBackColor":
                    valueOld = tagCtrlClr.TitleBackColor;
                    tagCtrlClr.TitleBackColor = (Color)valueNew;
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region drag and drop

        /// <summary>
        /// Add label to the measurementelement.
        /// </summary>
        /// <param name="labels">The labels to be added.</param>
        public virtual void addElementLABL(BoxElementSet labels)
        {
            mMeasurementElement.createElements(labels, Point.Empty, null);
        }

        /// <summary>
        ///  Assign a label to the element to an existsing group.
        /// </summary>
        /// <param name="labels"></param>
        public void AddElementLABLWithGroup(BoxElementSet labels, object groupTag)
        {
            mMeasurementElement.createElements(labels, Point.Empty, null, groupTag);
        }

        private void Control_DragDrop(object sender, DragEventArgs dragArgs)
        {
            if (mMeasurementElement == null) return;
            // The drop is handled later through BeginInvoke, so the drag source's DoDragDrop
            // returns first. Exceptions are logged because nothing above this code would catch
            // them.
            ControlsHelper.BeginInvoke((Control)sender, dragArgs, (o, e) =>
            {
                try
                {
                    // Remove highlight
                    (mNORREFENControl as IRaceConControl).HideHighlightLayer();

                    // get dragged sources
                    BoxElementSet sources = null;
                    if (NORREFENMeasurementSheet.IsFromNorrefen(e))
                    {
                        sources = new BoxElementSet(NORREFENMeasurementSheet.GetControlTagFromNorrefen(e));
                    }
                    else
                    {
                        sources = (BoxElementSet)e.Data.GetData(typeof(BoxElementSet));
                    }
                    if (sources == null || sources.Count == 0) return;

                    // col is the number of measurement elements already in the folder. It is used
                    // to check that adding the dragged sources does not go over the sheet limit.
                    int col = ((BaseSheet)mSheet).BoxElement.getParent<MeasurementFolderContainer>().getBoxElementList<MeasurementElement>().Count;

                    // The limit check is made only for left-button drops onto lists or containers.
                    if (mMouseButtonDrop == MouseButtons.Left)
                    {
                        if (sender is NORREFEN.Ixdalin.Controls.MeasurementList || sender is Container)
                        {
                            if (!NORREFENMeasurementSheet.checkAddControlToSheetPossible(col + sources.Count))
                            {
                                return;
                            }
                        }
                    }

                    // check if drag drop action should be handled as move or copy
                    object result = e.Data.GetData(typeof(DragResult));
                    // If the source set a DragResult, this is a move between controls. The new
                    // elements are grouped under a fresh id, and that id plus Move are sent back
                    // so the source can remove its originals.
                    if (result != null)
                    {
                        if ((DragResult)result != DragResult.None)
                        {
                            object groupId = new Object();
                            this.AddElementLABLWithGroup(sources, groupId);
                            e.Data.SetData(groupId);
                            e.Data.SetData(DragResult.Move);
                        }
                    }
                    else
                    {
                        // add element to box element
                        this.addElementLABL(sources);
                    }
                }
                catch(Exception ex)
                {
                    RcLogger.Error(this, ex);
                }
            });
        }

        private void Control_DragLeave(object sender, EventArgs e)
        {
            if (mMeasurementElement == null) return;

            RcLogger.Debug(this, "Control_DragLeave");
            (mNORREFENControl as IRaceConControl).HideHighlightLayer();
        }

        private void Control_DragEnter(object sender, DragEventArgs e)
        {
            if (mMeasurementElement == null) return;

            RcLogger.Debug(this, "Control_DragEnter");

            // Check if maybe the page is locked
            var page = this.mMeasurementElement.getParent<MeasurementPage>();
            if (page != null)
            {
                if (page.isDesignModeLocked() || page.IsProtected())
                {
                    return;
                }
            }

            // Control.MouseButtons is read now, while the button is still down. At drop time it
            // has already been released.
            mMouseButtonDrop = Control.MouseButtons;

            // get dragged sources
            BoxElementSet sources = null;
            if (NORREFENMeasurementSheet.IsFromNorrefen(e))
            {
                sources = new BoxElementSet(NORREFENMeasurementSheet.GetControlTagFromNorrefen(e));
            }
            else
            {
                sources = (BoxElementSet)e.Data.GetData(typeof(BoxElementSet));
            }

            // Green allows a copy and red refuses the drop. The Effect chosen here decides whether
            // DragDrop fires at all. A locked or protected page returns earlier, leaving Effect
            // unset.
            if (sources != null && mMeasurementElement.isValid(sources))
            {
                // Highlight this control
                (mNORREFENControl as IRaceConControl).ShowHighlightLayer(Color.FromArgb(80, Color.LightGreen));

                // Give visual feedback: Copy!
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                // Highlight this control
                (mNORREFENControl as IRaceConControl).ShowHighlightLayer(Color.FromArgb(80, Color.Red));

                // Give visual feedback: not allowed
                e.Effect = DragDropEffects.None;
            }
        }
        #endregion

        /// <summary>
        /// Fires on every open and rebuilds the strip, replacing the items of the last open. Build
        /// order: change-to, rate menu, remove source, reset name, separator, standard items, then
        /// channel info inserted at the top.
        /// </summary>
        private void Control_ContextMenuStrip_Opened(object sender, EventArgs e)
        {
            mNORREFENControl.ContextMenuStrip.Items.Clear();
            var bHadMenuItems = false;

            // init
            // check if in design mode
            bool isDesignModeLocked = false;
            if (mMeasurementElement != null)
            {
                var page = this.mMeasurementElement.getParent<MeasurementPage>();
                // check for protection
                isDesignModeLocked = mMeasurementElement.IsProtected() || page.isDesignModeLocked();
            }


            // if NORREFEN based type, add change to item with appropriate source element types - hide this item if is has no entrie or page or norrefenPanel is protected
            if ((this is ISupportsElementChanging) && !isDesignModeLocked)
            {
                // The change-to submenu is only added when the element is not protected, the page
                // is not design-locked, and at least one alternative exists.
                var items = ((ISupportsElementChanging)this).getElementAlternatives();
                if (items != null && items.Length > 0)
                {
                    var changeToMenu = new ToolStripMenuItem("Change to");
                    changeToMenu.DropDownItems.AddRange(items);

                    mNORREFENControl.ContextMenuStrip.Items.Add(changeToMenu);
                    bHadMenuItems = true;
                }
            }

            // if one of the characteristic based controls, add option to handle measurement rate
            // add measurement rate menu on osci, and all controls, except for chars container, chars container sets rate automatically
            ToolStripMenuItem measRateMenu = null;
            
            // on osci
            if (this is NORREFENOscilloscope)
            {
                measRateMenu = new ToolStripMenuItem(App.Properties.Resources.strMnuMeasRate + App.Properties.Resources.str3Dots, null, desiredRateOsci_Click);
                measRateMenu.Tag = this;
                measRateMenu.Enabled = mMeasurementElement.LinkedElements.Count > 0;
            }else if(!(this is NORREFENCharsContainer))
            {
                // The rate list is only built when the first linked element is a channel
                // measurement. Other links leave measRateMenu null and no rate entry appears.
                if (mMeasurementElement.LinkedElements.Count > 0 && mMeasurementElement.LinkedElements[0] is RaceCon.Model.IChannelMeasurement)
                {
                    measRateMenu = new ToolStripMenuItem(App.Properties.Resources.strMnuMeasRate);
                    var rateNames = MeasuredSource.getAvailableMeasurementRates((mMeasurementElement.LinkedElements).ToArray());

                    int actRate = ((IChannelMeasurement)mMeasurementElement.LinkedElements[0]).ActualMeasurementRate;
                    // An actual rate of -1 means no rate is known, so the "Actual" header and its
                    // separator are left out.
                    if (actRate > -1)
                    {
                        // get actual, used measurement rate, make shure that rate has content
                        string actRateName = String.Empty;
                        DeviceConfiguration devMeasConfig = mMeasurementElement.LinkedElements[0].GetDeviceConfiguration();
                        if (devMeasConfig != null)
                        {
                            actRateName = devMeasConfig.GetDesiredMeasurementRateName(actRate);
                        }

                        // add actual menu item
                        ToolStripMenuItem actRateMenu = new ToolStripMenuItem(string.Format("Actual: {0}", actRateName));
                        measRateMenu.DropDownItems.Add(actRateMenu);
                        measRateMenu.DropDownItems.Add(new ToolStripSeparator());
                    }

                    for (var i = 0; i < rateNames.Count; i++)
                    {
                        var menuItem = new ToolStripMenuItem(rateNames[i], null, desiredRate_Click);
                        // The tag holds the rate index, which desiredRate_Click reads back. It is
                        // compared with DesiredMeasurementRate cast to int, so the index and that
                        // value must use the same numbering.
                        menuItem.Tag = i;
                        menuItem.CheckState = ((i == (int)mMeasurementElement.DesiredMeasurementRate) ? CheckState.Checked : CheckState.Unchecked);
                        measRateMenu.DropDownItems.Add(menuItem);
                    }
                    // The menu stays disabled only when there are no rate names and no actual-rate
                    // header.
                    measRateMenu.Enabled = measRateMenu.DropDownItems.Count > 0;
                }
            }



            if (measRateMenu != null)
            {
                mNORREFENControl.ContextMenuStrip.Items.Add(measRateMenu);
                bHadMenuItems = true;
            }

            // add option to remove linked element source
            var removeSourceItem = getRemoveSourceMenu(onRemoveSource);
            if (removeSourceItem!=null)
            {
                mNORREFENControl.ContextMenuStrip.Items.Add(removeSourceItem);
                bHadMenuItems = true;
            }

            // add reset name item if a valid link is given
            if (mCurrentlyLinkedSource != null)
            {
                var resetNameMenu = this.GetResetMeasurementNameMenu(OnResetMeasurementName);
                if (resetNameMenu != null)
                {
                    mNORREFENControl.ContextMenuStrip.Items.Add(resetNameMenu);
                    bHadMenuItems = true;
                }
           }

            // if at least on item, add separator
            if(bHadMenuItems)
            {
                mNORREFENControl.ContextMenuStrip.Items.Add(new ToolStripSeparator());
            }
            
            // add standard cm-items
            var cmItems = mMeasurementElement.getCMItems(RibbonPageType.Measurement);
            // remove last item if it is a seperator to prevent doubled in case a page is the parent
            if(typeof(ToolStripSeparator) == cmItems[cmItems.Count-1].GetType())
            {
                cmItems.RemoveAt(cmItems.Count - 1);
            }

            for(var i=0; i < cmItems.Count; i++)
            {
                mNORREFENControl.ContextMenuStrip.Items.Add(cmItems[i]);
            }


            // Channel info goes at index 0, with a separator below it. A single link uses the
            // fixed label, while several links get one submenu entry per element name.
            var bInfoToShow = mMeasurementElement.LinkedElements.Count > 0;
            if (bInfoToShow)
            {
                ToolStripMenuItem menu;

                if (mMeasurementElement.LinkedElements.Count > 1)
                {
                    menu = new ToolStripMenuItem(Resources.strChannelInformation);
                    foreach (var be in mMeasurementElement.LinkedElements)
                    {
                        var menuItem = this.GetChannelInfoItem(be.Name, be);
                        if (menuItem != null)
                        {
                            menu.DropDownItems.Add(menuItem);
                        }
                    }
                }
                else
                {
                    menu = this.GetChannelInfoItem(Resources.strChannelInformation, mMeasurementElement.LinkedElements[0]);
                }

                // GetChannelInfoItem returns null when InfoCollector has nothing, and a multi-link
                // menu may end up empty. Both cases add nothing.
                if (menu != null && menu.DropDownItems.Count > 0)
                {
                    mNORREFENControl.ContextMenuStrip.Items.Insert(0, new ToolStripSeparator());
                    mNORREFENControl.ContextMenuStrip.Items.Insert(0, menu);
                }
            }
        }

        /// <summary>
        /// Conversion of <see cref="MessageBoxButtons"/> to <see cref="TaskDialogButtons"/>
        /// </summary>
        /// <param name="buttons"></param>
        /// <returns></returns>
        private TaskDialogButtons GetTaskDialogButtons(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    return TaskDialogButtons.OK;
                case MessageBoxButtons.OKCancel:
                    return TaskDialogButtons.OKCancel;
                case MessageBoxButtons.AbortRetryIgnore:
                    return TaskDialogButtons.RetryCancel;
                case MessageBoxButtons.YesNoCancel:
                    return TaskDialogButtons.YesNoCancel;
                case MessageBoxButtons.YesNo:
                    return TaskDialogButtons.YesNo;
                case MessageBoxButtons.RetryCancel:
                    return TaskDialogButtons.RetryCancel;
                default:
                    throw new ArgumentOutOfRangeException("buttons", buttons, null);
            }
        }

        /// <summary>
        /// Conversion of <see cref="MessageBoxIcon"/> to <see cref="SysIcons"/>
        /// </summary>
        /// <param name="icon"></param>
        /// <returns></returns>
        private SysIcons GetSysIcons(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.None:
                    return SysIcons.None;
                case MessageBoxIcon.Hand:
                    return SysIcons.Error;
                case MessageBoxIcon.Question:
                    return SysIcons.Question;
                case MessageBoxIcon.Exclamation:
                    return SysIcons.Warning;
                case MessageBoxIcon.Asterisk:
                    return SysIcons.None;
                default:
                    throw new ArgumentOutOfRangeException("icon", icon, null);
            }
        }

        /// <summary>
        /// Get a <see cref="ToolStripMenuItem"/> containing a <see cref="ChannelInfoCtrl"/> using specific items of <see cref="InfoCollector"/>.
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="infoProvider">The be driving the infoCollector.</param>
        /// <returns></returns>
        private ToolStripMenuItem GetChannelInfoItem(string itemName, BoxElement infoProvider)
        {
            if (infoProvider == null) return null;

            var item = new ToolStripMenuItem(itemName ?? string.Empty);

            var channelInfoCtrl = new ChannelInfoCtrl();
            channelInfoCtrl.BackColor = ProfessionalColors.ToolStripDropDownBackground;
            channelInfoCtrl.AutoSize = true;

            var info = InfoCollector.getInfos(infoProvider);
            if (info == null)
                return null;

            channelInfoCtrl.UpdateChannelInfo(info);

            item.DropDownItems.Add(new ToolStripControlHost(channelInfoCtrl));
            return item;
        }

        private void Control_ParentChanged(object sender, EventArgs e)
        {
            if (NORREFENMeasurementSheet.InEvents)
                return;

            try
            {
                NORREFENMeasurementSheet.InEvents = true;

                // Drop is allowed again each time the control moves. It is only turned off inside
                // an NORREFENContainerList.
                mNORREFENControl.AllowDrop = true;
                NORREFENBase parentNorrefenBase = findMatching(mNORREFENControl.Parent);
                if (parentNorrefenBase != null)
                {
                    if(parentNorrefenBase is NORREFENContainerList)
                    {
                        // Disable drag&drop for controls already added to a container
                        mNORREFENControl.AllowDrop = false;
                    }                    
                    ((NORREFENMeasurementSheet)mSheet).addToTransactionList(new CmdMoveNode((BoxElement)parentNorrefenBase.MeasurementElement, mMeasurementElement));
                }
                else
                {
                    ((NORREFENMeasurementSheet)mSheet).addToTransactionList(new CmdMoveNode(((BaseSheet)mSheet).BoxElement, mMeasurementElement));
                }

                // Reture: do NOT call TrySetPropertiesCtrl() because this will be
                // called by MeasurementElement-event when tree hierarchy changed.
            }
            finally
            {
                NORREFENMeasurementSheet.InEvents = false;
            }
        }

        /// <summary>
        /// Show the desired measurement rate dialog for a specific OSCI; triggered from the osci context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void desiredRateOsci_Click(object sender, EventArgs e)
        {
            var norrefenOsci = (NORREFENOscilloscope)((ToolStripItem)sender).Tag;
            var meChart = (MeasurementZGChartElement)norrefenOsci.MeasurementElement;

            // show measurement rate
            using (MeasurementRateDlg dlg = new MeasurementRateDlg(meChart))
            {
                if (dlg.ShowDialog(mSheet) != DialogResult.OK)
                    return;

                // A cancelled dialog returns early, so the element update and flag reset below
                // only happen after OK.
                mSheet.CheckAndProcessRateAvailability(dlg.SelectedChannels);
            }

            var norrefenSheet = mSheet as NORREFENMeasurementSheet;
            norrefenSheet?.ElementUpdate(meChart, BoxElementAction.ValueChanged);

            // Modification of rate is done!
            meChart.IsDesiredMeasurementRateChanged = false;
        }

        /// <summary>
        /// Show the desired measurement rate for specific controls; triggered from control context menu, except from osci.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void desiredRate_Click(object sender, EventArgs e)
        {
            int iRate = (int)((ToolStripItem)sender).Tag;

            // Collect measurement elements
            var pageElements = new HashSet<MeasurementElement>();
            var norrefenSheet = (NORREFENMeasurementSheet)mSheet;
            foreach (Control ctrl in norrefenSheet.Designer.SelectedControls)
            {
                var norrefenBase = ctrl.Tag as NORREFENBase;
                if (norrefenBase == null)
                    continue;

                var me = norrefenBase.MeasurementElement;
                if (me == null)
                    continue;

                // Parent container
                pageElements.Add(me);

                var childCtrls = new List<Control>();
                ControlsHelper.getChilds<Control>(ctrl, childCtrls);
                foreach (var childCtrl in childCtrls)
                {
                    norrefenBase = childCtrl.Tag as NORREFENBase;
                    if (norrefenBase == null)
                        continue;

                    me = norrefenBase.MeasurementElement;
                    if (me == null)
                        continue;

                    // Child control
                    pageElements.Add(me);
                }
            }
            
            var newMeasurementRates = new Dictionary<IChannelMeasurement, int>();
            foreach (var me in pageElements)
            {
                var channels = me.getLinkedElements<Channel>();
                foreach (var channel in channels)
                {
                    // Every linked channel gets the same rate index. A channel shared by several
                    // elements is stored once in the dictionary.
                    newMeasurementRates[channel] = iRate;
                }
            }

            mSheet.CheckAndProcessRateAvailability(newMeasurementRates);
        }

        /// <summary>
        ///  Handle the disposing of the control, where this element is parent of.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Control_Disposed(object sender, EventArgs e)
        {
            // Runs when the control is disposed. Handlers are removed and the tag cleared so the
            // control no longer points to this wrapper.
            Dispose();

            RcLogger.Debug(this, $"NORREFEN-Control \"{sender}\" disposed. Removing event handler.");
        }

        /// <summary>
        ///  Dispose implementation of the <see cref="NORREFENBase"/>.
        /// </summary>
        protected virtual void Dispose()
        {
            RibbonContentManager.Instance.RemoveContent(this);
            // Ribbon content may be cached both for this wrapper and for its model element, so
            // both entries are removed.
            RibbonContentManager.Instance.RemoveContent(mMeasurementElement);

            if (mNORREFENControl != null)
            {
                mNORREFENControl.DragEnter -= Control_DragEnter;
                mNORREFENControl.DragLeave -= Control_DragLeave;
                mNORREFENControl.DragDrop -= Control_DragDrop;

                mNORREFENControl.ParentChanged -= Control_ParentChanged;
                mNORREFENControl.Disposed -= Control_Disposed;

                // remove context menu and event handler (specific in childs!)
                if (mNORREFENControl.ContextMenuStrip != null)
                {
                    mNORREFENControl.ContextMenuStrip.Opened -= Control_ContextMenuStrip_Opened;
                    // The strip is disposed together with the items added to it, including the
                    // channel-info hosts.
                    mNORREFENControl.ContextMenuStrip.Dispose();
                    mNORREFENControl.ContextMenuStrip = null;
                }

                mNORREFENControl.Tag = null;
                mNORREFENControl = null;
            }

            if (MenuContextManager != null)
            {
                MenuContextManager.Dispose();
                MenuContextManager = null;
            }
        }

        protected ContextManager MenuContextManager;
        /// <summary>
        ///  Base class of all classes which provide add or replace handling on rmb click for <see cref="LABL"/> existing in <see cref="BoxElementSet"></see>.
        /// </summary>
        protected internal abstract class ContextManager : IDisposable
        {
            // ReSharper disable InconsistentNaming
            // ReSharper disable MemberCanBePrivate.Global
            // ReSharper disable MemberCanBeProtected.Global

            protected const string ReplaceMenuName = "tsiReplace";
            protected const string AddMenuName = "tsiAdd";

            /// <summary>
            /// Gets the <see cref="LABL"/> instances involved in context menu handling.
            /// </summary>
            protected readonly BoxElementSet Labels;
            protected readonly NORREFENBase NorrefenBase;
            private ContextMenuStrip ContextMenuStrip;

            /// <summary>
            /// Building a manager shows its menu right away at the cursor. Subclasses must be ready
            /// for BuildMenu before their own constructor body runs.
            /// </summary>
            protected ContextManager(NORREFENBase norrefenBase, BoxElementSet labels)
            {
                this.Labels = labels;
                this.NorrefenBase = norrefenBase;

                this.showMenuRMB();
            }
            #region context menu (change to)
            /// <summary>
            /// Add label from linked channel(s) or box element(s).
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            protected abstract void mnuItemAdd(object sender, EventArgs e);
            
            /// <summary>
            /// Replace label provide by dragging and dropping via context menu strip.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            protected abstract void mnuItemReplace(object sender, EventArgs e);
            #endregion

            private void showMenuRMB()
            {
                var menu = BuildMenu();
                menu.Show(Cursor.Position);
            }

            /// <summary>
            ///  Builds the rmb menu.
            /// </summary>
            /// <returns></returns>
            protected virtual ContextMenuStrip BuildMenu()
            {
                // Any earlier strip is disposed first so that repeated builds do not leak menus.
                ContextMenuStrip?.Dispose();

                ContextMenuStrip = new ContextMenuStrip();
                ToolStripItem addItem = new ToolStripMenuItem("Add", null, this.mnuItemAdd);
                addItem.Name = AddMenuName;

                ToolStripItem replaceItem = new ToolStripMenuItem("Replace", null, this.mnuItemReplace);
                replaceItem.Name = ReplaceMenuName;

                ContextMenuStrip.Items.AddRange(new[] { addItem, replaceItem });
                return ContextMenuStrip;
            }

            /// <summary>
            /// Dispose implementation.
            /// </summary>
            public void Dispose()
            {
                ContextMenuStrip?.Dispose();
            }
        }
    }
}
