/*
 * Shows one measurement source on the pin-to-channel sheet as a collapsible panel. The panel has a
 * header, name and description editors, and a child control for each child element that implements
 * IPin2ChannelItem. The constructor sizes the panel from the source, builds the header and
 * editors, adds the children, and only then synchronizes every TransformationItemCtrl child. A
 * validated edit is pushed to CmdStack as a CmdValueChanged with the old and new value. Collapsing
 * or expanding hides or shows the editors, moves UserChannel sub-channels to their stored
 * positions and asks a PinToChannelSheet parent to relocate its sources.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using Cursors = System.Windows.Forms.Cursors;
using Point = System.Drawing.Point;

namespace RaceCon.GuiLayer.PinToChannel
{
    public sealed class ComputedMeasurementSourceCtrl : TransformationItemCtrl
    {
        private readonly MeasurementSourceBase mSrc;

        #region Controls
        private Label mLblName;
        private MSRTextBox mTxtName;

        private Label mLblDescription;
        private MSRTextBox mTxtDescription;

        private MSRCollapseHeaderControl mChControl;

        /// <summary>
        /// Connection anchor for the expanded state: a single 1x1 point at x 0, y 152. Inputs
        /// returns this static array itself, so it is shared by every instance.
        /// </summary>
        private static readonly Rectangle[] mInputsExpanded = new[]{new Rectangle(0,152,1,1)};
        /// <summary>
        /// Anchor for the collapsed state, at y 52. Inputs returns it for every header state other
        /// than Expanded.
        /// </summary>
        private static readonly Rectangle[] mInputsCollapsed = new[]{new Rectangle(0,52,1,1)};
        /// <summary>
        /// Static brush shared by all instances. OnPaint fills the editor area with it, and its
        /// Color is the label background, so the labels blend into that area.
        /// </summary>
        private static readonly SolidBrush mInputBg = new SolidBrush(Color.FromArgb(229, 237, 250));
        #endregion

        public override Rectangle[] Inputs
        {
            get
            {
                return (mChControl.ControlState == MSRCollapseHeaderControl.ControlStatus.Expanded)
                    ? mInputsExpanded
                    : mInputsCollapsed;
            }
        }

        public ComputedMeasurementSourceCtrl(MeasurementSourceBase src)
            : base(src)
        {
            // mSrc is the source passed to the base class. synchronize and the edit handlers read
            // and update it.
            mSrc = src;

            // The size is set before AddNecessaryControls runs. The header's ExpandSize and the
            // text box widths are computed from InitialSize and Width.
            Size = mSrc.ExpandedSize;
            InitialSize = Size;
            Moveable = false;

            // A mouse press on the panel itself counts as a selection. It passes this as sender,
            // so ElementSelected receives the source element.
            MouseDown += MeasurementSourceCtrl_MouseDown;

            AddNecessaryControls();

            //add new controls, ie. for children
            List<BoxElement> children = src.getBoxElementList<BoxElement>();
            // Children that do not implement IPin2ChannelItem are skipped, and so is any child for
            // which create returns null. Each created child repaints the panel when it moves and
            // reports a selection when it gains focus.
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i] is IPin2ChannelItem)
                {
                    TransformationItemCtrl ctrl = TransformationItemCtrl.create(children[i]);
                    if (ctrl != null)
                    {
                        Controls.Add(ctrl);
                        ctrl.LocationChanged += ctrl_LocationChanged;
                        ctrl.GotFocus += ctrl_GotFocus;
                    }
                }
            }

            //after everything is on board: synchronize children
            for (int i = 0; i < Controls.Count; i++)
            {
                // Controls also holds the header, labels and text boxes. Only
                // TransformationItemCtrl instances are synchronized.
                if (Controls[i] is TransformationItemCtrl)
                {
                    ((TransformationItemCtrl) Controls[i]).synchronize();
                }
            }
        }

        public override void synchronize()
        {
            // A protected source disables the whole panel. The name box instead follows
            // isNameEditable, so the two boxes can differ in enabled state.
            Enabled = (mSrc != null && !mSrc.IsProtected(false));

            mTxtName.Enabled = (mSrc != null && mSrc.isNameEditable());
            mTxtDescription.Enabled = (mSrc != null && !mSrc.IsProtected(false));

            // Without a source, the header and both boxes show empty text.
            mChControl.Text = (mSrc != null) ? mSrc.Name : string.Empty;
            mTxtName.Text = (mSrc != null) ? mSrc.Name : string.Empty;
            mTxtDescription.Text = (mSrc != null) ? mSrc.Description : string.Empty;

            base.synchronize();

            // Every child is invalidated after the base synchronize, so it repaints with its new
            // enabled state and text.
            foreach (Control control in Controls)
            {
                control.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (mChControl != null &&
                mChControl.ControlState == MSRCollapseHeaderControl.ControlStatus.Expanded)
            {
                // The band runs from the top to 8 pixels below the description box and is painted
                // only while expanded. It is drawn before drawConnections, so connection lines lie
                // on top of it.
                e.Graphics.FillRectangle(mInputBg, new Rectangle(0,0,Width, mTxtDescription.Bottom+8));
            }

            //draw measurement-curves, ie.
            drawConnections(e.Graphics);
        }

        private void AddNecessaryControls()
        {
            // Layout is held off while the controls are created and positioned. ResumeLayout(true)
            // and PerformLayout at the end apply it all at once.
            SuspendLayout();

            mChControl = new MSRCollapseHeaderControl();
            mChControl.BackColor = IxdalinColors.getDefaultBackgroundColor();
            // Without a source, the collapsed height falls back to InitialSize, the same height as
            // the expanded state.
            mChControl.CollapsedSize = (mSrc != null) ? mSrc.CollapsedSize.Height : InitialSize.Height;
            mChControl.Dock = DockStyle.Top;
            mChControl.ExpandSize = InitialSize.Height;
            mChControl.HeaderBackgroundColor = IxdalinColors.getHeaderBackgroundColor();
            mChControl.Text = (mSrc != null) ? mSrc.Name : string.Empty;
            mChControl.HeaderForegroundColor = Color.White;
            mChControl.Location = new Point(0, 0);
            mChControl.Name = "MSRCollapseHeaderControl";
            mChControl.Size = new Size(InitialSize.Width, mChControl.Height);
            mChControl.TransparentHeaderColor = IxdalinColors.getDefaultBackgroundColor();
            mChControl.HideControlsIfCollapsed = true;
            mChControl.IsCollapsible = true;
            mChControl.UseAnimation = false;
            mChControl.UseRoundCorners = true;
            // The start of a collapse or expand is routed to EventRaised, and its completion to
            // EventFinished.
            mChControl.OnCollapsing += mCHControl_EventRaised;
            mChControl.Collapsed += mCHControl_EventFinished;
            mChControl.Expanded += mCHControl_EventFinished;
            mChControl.OnExpanding += mCHControl_EventRaised;
            Controls.Add(mChControl);

            //Name
            mLblName = new Label();
            mLblName.AutoSize = true;
            mLblName.Name = "lblName";
            mLblName.Text = "Name:";
            // Vertical positions are the header height plus an offset, scaled by DPI. With a
            // header height of 20 and a scale factor of 1, the name label sits at y 25 and its box
            // at y 23. The description pair sits at 51 and 49, so each label is 2 pixels below its
            // box.
            mLblName.Location = new Point(4, (int) GraphicLib.RescaleByDpiY(mChControl.HeaderHeight + 5));
            mLblName.Size = new Size(37, 13);
            mLblName.TabIndex = 1;
            mLblName.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
            mLblName.BackColor = mInputBg.Color;

            mTxtName = new MSRTextBox();
            mTxtName.Name = "txtName";
            mTxtName.Text = (mSrc != null) ? mSrc.Name : string.Empty;
            mTxtName.Location = new Point((int)GraphicLib.RescaleByDpiX(75), (int)GraphicLib.RescaleByDpiY(mChControl.HeaderHeight + 3));
            // Boxes start at x 75 (scaled) and leave 80 scaled pixels of the width unused. For a
            // 300 pixel wide panel and a factor of 1, this gives 220 pixels. The right anchor then
            // stretches them as the panel resizes.
            mTxtName.Size = new Size((Width - (int)GraphicLib.RescaleByDpiX(80)), 18);
            mTxtName.TabIndex = 2;
            mTxtName.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            mTxtName.Enabled = (mSrc != null && mSrc.isNameEditable());

            //Description
            mLblDescription = new Label();
            mLblDescription.AutoSize = true;
            mLblDescription.Location = new Point(3, (int) GraphicLib.RescaleByDpiY(mChControl.HeaderHeight + 31));
            mLblDescription.Name = "lblDescription";
            mLblDescription.Size = new Size(62, 13);
            mLblDescription.TabIndex = 3;
            mLblDescription.Text = "Description:";
            mLblDescription.Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
            mLblDescription.BackColor = mInputBg.Color;
            mTxtDescription = new MSRTextBox();
            mTxtDescription.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            mTxtDescription.Location = new Point((int) GraphicLib.RescaleByDpiX(75), (int) GraphicLib.RescaleByDpiY(mChControl.HeaderHeight + 29));
            mTxtDescription.Multiline = true;
            mTxtDescription.Name = "txtDescription";
            mTxtDescription.ScrollBars = ScrollBars.Vertical;
            mTxtDescription.Size = new Size((Width - (int) GraphicLib.RescaleByDpiX(80)), 60);
            mTxtDescription.TabIndex = 4;
            mTxtDescription.Enabled = (mSrc != null && !mSrc.IsProtected(false));

            //events bubbling
            mTxtName.Validated += TxtNameValidated;
            mTxtName.KeyDown += TxtNameKeyDown;

            mTxtDescription.Validated += mTxtDescription_Validated;

            Controls.AddRange(new Control[] {
                mLblName,
                mTxtName,
                mLblDescription,
                mTxtDescription
            }
            );

            ResumeLayout(true);
            PerformLayout();
        }

        /// <summary>
        /// Return commits the name as validation would and reselects the text. Escape discards the
        /// edit by restoring the source name. All other keys pass through untouched.
        /// </summary>
        private void TxtNameKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    TxtNameValidated(sender, EventArgs.Empty);
                    mTxtName.SelectAll();
                    mTxtName.Focus();
                    break;
                case Keys.Escape:
                    mTxtName.Text = mSrc.Name;
                    mTxtName.SelectAll();
                    mTxtName.Focus();
                    break;
            }
        }
        
        /// <summary>
        /// The description is written only for an unprotected source and only when the text
        /// differs. The wait cursor is reset in finally, even on the early return.
        /// </summary>
        private void mTxtDescription_Validated(object sender, EventArgs e)
        {
            if ((mSrc != null &&
                !mSrc.IsProtected(false))
                )
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    if (mSrc.Description.Equals(mTxtDescription.Text))
                        return;

                    CmdStack.add(new CmdValueChanged(mSrc, "Description", mSrc.Description, mTxtDescription.Text));
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }
        
        /// <summary>
        /// Rejected names never reach the model. ValidateName checks the text against the source's
        /// parent. A NameValidationException shows its title and description, then resets the text
        /// to the current name, so the inequality test that follows finds no change and pushes no
        /// command. For example, a rejected entry is replaced by the old name and nothing is
        /// recorded. Exceptions of other types propagate after the cursor is reset.
        /// </summary>
        private void TxtNameValidated(object sender, EventArgs e)
        {
            if (mSrc != null &&
                mSrc.isNameEditable())
            {
                if (mSrc.Name.Equals(mTxtName.Text)) return;

                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    try
                    {
                        mSrc.ValidateName(mTxtName.Text, mSrc.Parent);
                    }
                    catch (NameValidationException exception)
                    {
                        TaskDialog.MessageBox(
                            owner: this
                            , applicationName: Application.ProductName
                            , title: exception.Title
                            , mainInstruction: exception.Description
                            , commonButtons: TaskDialogButtons.OK
                            , mainIcon: SysIcons.Error
                            , isMultiLine: false
                        );

                        mTxtName.Text = mSrc.Name;
                        mTxtName.SelectAll();
                        mTxtName.Focus();
                    }
                    
                    if (!mSrc.Name.Equals(mTxtName.Text))
                    {
                        CmdStack.add(new CmdValueChanged(mSrc, "Name", mSrc.Name, mTxtName.Text));
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Runs when a collapse or expand starts, and again from EventFinished. It applies the
        /// header's current state to the editors, then has a PinToChannelSheet parent relocate the
        /// measurement sources.
        /// </summary>
        private void mCHControl_EventRaised()
        {
            UpdateUiOnCollapseExpand(mChControl.ControlState);

            if (Parent is PinToChannelSheet)
                (Parent as PinToChannelSheet).relocateMeasurementSources();
        }
        
        private void mCHControl_EventFinished()
        {
            // The loop runs backwards over Controls. Only SubChannelCtrl children hosting a
            // UserChannel are moved, to the position that channel stores for the new state. They
            // are made visible whatever the state.
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                SubChannelCtrl ctrl = Controls[i] as SubChannelCtrl;
                if (ctrl != null && ctrl.HostedBoxElement is UserChannel)
                {
                    MSRCollapseHeaderControl.ControlStatus status = mChControl.ControlState;
                    if (status == MSRCollapseHeaderControl.ControlStatus.Expanded)
                    {
                        ctrl.Location = ((UserChannel) ctrl.HostedBoxElement).ExpandedPosition;
                    }
                    else if (status == MSRCollapseHeaderControl.ControlStatus.Collapsed)
                    {
                        ctrl.Location = ((UserChannel) ctrl.HostedBoxElement).CollapsedPosition;
                    }

                    ctrl.Visible = true;
                }
            }

            // EventRaised is rerun so the editors and the sheet layout reflect the finished state.
            mCHControl_EventRaised();
        }

        private void UpdateUiOnCollapseExpand(MSRCollapseHeaderControl.ControlStatus newState)
        {
            bool isExpanded = (newState == MSRCollapseHeaderControl.ControlStatus.Expanded);
            // Connection lines are drawn only while expanded, matching the editor visibility set
            // below.
            setConnectionLineDrawingState(isExpanded);
            mLblName.Visible = isExpanded;
            mLblDescription.Visible = isExpanded;
            mTxtName.Visible = isExpanded;
            mTxtDescription.Visible = isExpanded;

            if (Parent is PinToChannelSheet)
                (Parent as PinToChannelSheet).relocateMeasurementSources();
        }

        /// <summary>
        /// Raised with the BoxElement of the control that was clicked or focused.
        /// </summary>
        internal event ElementSelectedEventHandler ElementSelected;

        void MeasurementSourceCtrl_MouseDown(object sender, MouseEventArgs e)
        {
            ctrl_GotFocus(this, EventArgs.Empty);
        }

        internal void ctrl_LocationChanged(object sender, EventArgs e)
        {
            // A moved child changes where connection lines end, so the panel repaints to redraw
            // them.
            Invalidate();
        }

        public void ctrl_GotFocus(object sender, EventArgs e)
        {
            // Only TransformationItemCtrl senders raise the event, and only when a handler is
            // attached.
            if ((sender is TransformationItemCtrl) &&
                (ElementSelected != null)
                )
            {
                ElementSelected(((TransformationItemCtrl) sender).HostedBoxElement);
            }
        }
    }
}
