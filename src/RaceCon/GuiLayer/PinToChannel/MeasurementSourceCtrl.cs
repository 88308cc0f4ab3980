/*
 * Shows one measurement source as a collapsible box with a header, editable name and description
 * fields, and a child control for each direct box element of the source. The constructor builds
 * the fixed fields first, then creates the child controls and wires their moves to a repaint and
 * their focus to the ElementSelected event. Edits in the name and description boxes reach the
 * model only as change commands added to CmdStack, and synchronize pulls the model state back into
 * the fields. Collapsing or expanding hides or shows the fields, moves user channel children to
 * their stored positions and asks a parent PinToChannelSheet to relocate its sources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.PinToChannel
{
    /// <summary>
    /// Measurement signal source control. Encapsulates managing user interaction and visual feedback with UI elements
    /// displaying and manipulating the MeasurementSourceBase and any below classes residing in MeasurementSourceBase.BoxElementList. 
    /// </summary>
    internal sealed class MeasurementSourceCtrl : TransformationItemCtrl
    {
        #region members
        /// <summary>
        /// Inputs returns one of these two single 1x1 input points, chosen by whether the header is
        /// expanded.
        /// </summary>
        private static readonly Rectangle[] mInputsExpanded = { new Rectangle(0, 152, 1, 1) };
        private static readonly Rectangle[] mInputsCollapsed = { new Rectangle(0, 52, 1, 1) };

        /// <summary>
        /// Shared by all instances, and its colour also backs the two labels so they blend with the
        /// band painted in OnPaint.
        /// </summary>
        private static readonly SolidBrush mInputBg = new SolidBrush(Color.FromArgb(229, 237, 250));

        /// <summary>
        /// Set to null in Dispose, and synchronize tolerates that by disabling the box and showing
        /// empty text.
        /// </summary>
        private MeasurementSourceBase mSrc;
        private Label mLblName;
        private MSRTextBox mTxtName;
        private Label mLblDescription;
        private MSRTextBox mTxtDescription;
        private MSRCollapseHeaderControl mChControl;
        #endregion

        #region eventHandling
        /// <summary>
        /// Raised with the hosted box element of whichever child got focus, or of this control
        /// itself on mouse down.
        /// </summary>
        internal event ElementSelectedEventHandler ElementSelected;
        #endregion

        #region constructors
        public MeasurementSourceCtrl(MeasurementSourceBase src)
            : base(src)
        {
            mSrc = src;
            // Size and InitialSize must be set before AddNecessaryControls, which reads
            // InitialSize for the header sizes and Width for the text box widths.
            Size = mSrc.ExpandedSize;
            InitialSize = Size;

            Moveable = false;
            AddNecessaryControls();

            // Only direct box elements get a control here; create returns null for elements
            // without one, and those are skipped.
            List<BoxElement> boxElementList = mSrc.getDirectBoxElementList<BoxElement>();

            for (int i = 0; i < boxElementList.Count; i++)
            {
                TransformationItemCtrl iCtrl = create(boxElementList[i]);
                if (iCtrl != null)
                {
                    Controls.Add(iCtrl);
                    // A moved child changes the connection lines, so the whole box is repainted.
                    iCtrl.LocationChanged += ctrl_LocationChanged;
                    iCtrl.GotFocus += ctrl_GotFocus;
                    iCtrl.synchronize();
                }
            }
        }
        #endregion

        #region properties
        public override Rectangle[] Inputs
        {
            get { return mChControl.ControlState != MSRCollapseHeaderControl.ControlStatus.Expanded ? mInputsCollapsed : mInputsExpanded; }
        }
        #endregion

        #region methods
        public override void synchronize()
        {
            // A protected source disables the whole control, while the name box follows its own
            // rule through isNameEditable.
            Enabled = mSrc != null && !mSrc.IsProtected();
            mTxtName.Enabled = (mSrc != null && mSrc.isNameEditable());
            mTxtDescription.Enabled = mSrc != null && !mSrc.IsProtected();

            mChControl.Text = mSrc != null ? mSrc.Name : string.Empty;
            mTxtName.Text = mSrc != null ? mSrc.Name : string.Empty;
            mTxtDescription.Text = ControlsHelper.GetMultilineText(mSrc != null ? mSrc.Description : null);

            // The children are invalidated after the base call so they repaint with the refreshed
            // state.
            base.synchronize();
            foreach (Control control in Controls)
            {
                control.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The light band runs from the top down to 8 pixels below the description box and is
            // painted only while expanded, when the fields are visible.
            if (mChControl != null && mChControl.ControlState == MSRCollapseHeaderControl.ControlStatus.Expanded)
                e.Graphics.FillRectangle(mInputBg, new Rectangle(0, 0, Width, mTxtDescription.Bottom + 8));

            // Connections are drawn last so the background fill does not cover them.
            drawConnections(e.Graphics);
        }
        #endregion

        #region eventHandling
        /// <summary>
        /// Gap below the header in unscaled pixels.
        /// </summary>
        private const int offset_y = 5;
        private void AddNecessaryControls()
        {
            // Layout is suspended while all child controls are created and added, then resumed
            // once at the end.
            SuspendLayout();

            // The header takes the full initial height as its expanded size, and without a source
            // the collapsed height falls back to that same height.
            mChControl = new MSRCollapseHeaderControl
            {
                BackColor = IxdalinColors.getDefaultBackgroundColor(),
                CollapsedSize = mSrc != null ? mSrc.CollapsedSize.Height : InitialSize.Height,
                Dock = DockStyle.Top,
                ExpandSize = InitialSize.Height,
                HeaderBackgroundColor = IxdalinColors.getHeaderBackgroundColor(),
                Text = mSrc != null ? mSrc.Name : string.Empty,
                HeaderForegroundColor = Color.White,
                Location = new Point(0, 0),
                Name = "MSRCollapseHeaderControl"
            };
            mChControl.Size = new Size(InitialSize.Width, mChControl.Size.Height);
            mChControl.TransparentHeaderColor = IxdalinColors.getDefaultBackgroundColor();
            mChControl.HideControlsIfCollapsed = true;
            mChControl.IsCollapsible = true;
            mChControl.UseAnimation = false;
            mChControl.UseRoundCorners = true;
            // Both start events share one handler and both end events share another.
            mChControl.OnCollapsing += mCHControl_EventRaised;
            mChControl.Collapsed += mCHControl_EventFinished;
            mChControl.Expanded += mCHControl_EventFinished;
            mChControl.OnExpanding += mCHControl_EventRaised;
            Controls.Add(mChControl);

            // The name row sits at header height plus offset_y and the description row 26 pixels
            // lower, each converted with RescaleByDpiY.
            mLblName = new Label
            {
                AutoSize = true,
                Name = "lblName",
                Text = "Name:",
                Location = new Point(4, (int)GraphicLib.RescaleByDpiY(mChControl.HeaderHeight + offset_y)),
                Size = new Size(37, 13),
                TabIndex = 1,
                Anchor = AnchorStyles.Top | AnchorStyles.Left,
                BackColor = mInputBg.Color
            };

            // The width leaves 80 scaled pixels for the label column and margin, and the right
            // anchor stretches the box when the control is resized.
            mTxtName = new MSRTextBox
            {
                Name = "txtName",
                Text = mSrc != null ? mSrc.Name : string.Empty,
                Location = new Point((int)GraphicLib.RescaleByDpiX(75), (int)GraphicLib.RescaleByDpiY(mChControl.HeaderHeight + offset_y - 2)),
                Size = new Size(Width - (int)GraphicLib.RescaleByDpiX(80), 18),
                TabIndex = 2,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Enabled = mSrc != null && mSrc.isNameEditable()
            };

            mLblDescription = new Label
            {
                AutoSize = true,
                Location = new Point(3, (int)GraphicLib.RescaleByDpiY(mChControl.HeaderHeight + offset_y + 26)),
                Name = "lblDescription",
                Size = new Size(62, 13),
                TabIndex = 3,
                Text = "Description:",
                Anchor = AnchorStyles.Top | AnchorStyles.Left,
                BackColor = mInputBg.Color
            };

            mTxtDescription = new MSRTextBox
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Location = new Point((int)GraphicLib.RescaleByDpiX(75), (int)GraphicLib.RescaleByDpiY(mChControl.HeaderHeight + offset_y + 24)),
                Multiline = true,
                Name = "txtDescription",
                ScrollBars = ScrollBars.Vertical,
                Size = new Size(Width - (int)GraphicLib.RescaleByDpiX(80), 60),
                TabIndex = 4,
                Enabled = mSrc != null && !mSrc.IsProtected()
            };

            mTxtName.Validated += TxtNameValidated;
            mTxtName.KeyDown += TxtNameKeyDown;

            // The multiline description has no key handler, so Return adds a line instead of
            // committing.
            mTxtDescription.Validated += mTxtDescription_Validated;

            Controls.AddRange(new Control[] {
                mLblName,
                mTxtName,
                mLblDescription,
                mTxtDescription
            });

            ResumeLayout(true);
            PerformLayout();
        }

        private void TxtNameKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Return commits through the same path as losing focus, then keeps the text
                // selected for further editing.
                case Keys.Return:
                    TxtNameValidated(sender, EventArgs.Empty);
                    mTxtName.SelectAll();
                    mTxtName.Focus();
                    break;
                // Escape discards the typed text and restores the name from the model.
                case Keys.Escape:
                    mTxtName.Text = mSrc.Name;
                    mTxtName.SelectAll();
                    mTxtName.Focus();
                    break;
            }
        }

        private void mTxtDescription_Validated(object sender, EventArgs e)
        {
            if (mSrc != null && !mSrc.IsProtected())
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // An unchanged description returns early, and the finally block still restores
                    // the cursor.
                    if (mSrc.Description.Equals(mTxtDescription.Text))
                        return;

                    // The model is not changed directly: a change command carrying the old and new
                    // value is added to CmdStack.
                    CmdStack.add(new CmdValueChanged(mSrc, "Description", mSrc.Description, mTxtDescription.Text, null), true);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }

        }

        private void TxtNameValidated(object sender, EventArgs e)
        {
            if (mSrc != null && mSrc.isNameEditable())
            {
                // Checked before the wait cursor is set, so an unchanged name does nothing.
                if (mSrc.Name.Equals(mTxtName.Text))
                    return;

                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        mSrc.ValidateName(mTxtName.Text, mSrc.Parent);
                    }
                    catch (NameValidationException exc)
                    {
                        // A rejected name is reported and the box is reset to the current name,
                        // which makes the comparison below skip the command.
                        TaskDialog.MessageBox(this, Application.ProductName, exc.Title, exc.Description, TaskDialogButtons.OK,
                                              SysIcons.Warning, false);
                        mTxtName.Text = mSrc.Name;
                        mTxtName.SelectAll();
                        mTxtName.Focus();
                    }

                    // Reached both after a passed validation and after the reset above, so only a
                    // differing, validated name is committed.
                    if (!mSrc.Name.Equals(mTxtName.Text))
                    {
                        CmdStack.add(new CmdValueChanged(mSrc, "Name", mSrc.Name, mTxtName.Text, null), true);
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private void mCHControl_EventRaised()
        {
            // Runs when collapsing or expanding starts, and again from mCHControl_EventFinished
            // once it has ended.
            UpdateUiOnCollapseExpand(mChControl.ControlState);

            if (Parent is PinToChannelSheet)
                ((PinToChannelSheet)Parent).relocateMeasurementSources();
        }

        private void mCHControl_EventFinished()
        {
            // Only children that are SubChannelCtrl hosting a UserChannel are moved, and every
            // other control is left alone.
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                SubChannelCtrl ctrl = Controls[i] as SubChannelCtrl;
                if (ctrl == null || !(ctrl.HostedBoxElement is UserChannel))
                    continue;

                switch (mChControl.ControlState)
                {
                    case MSRCollapseHeaderControl.ControlStatus.Expanded: //fired when UserCH is expanded
                        ctrl.Location = ((UserChannel)ctrl.HostedBoxElement).ExpandedPosition;
                        break;
                    case MSRCollapseHeaderControl.ControlStatus.Collapsed: //fired when UserCH is collapsed
                        ctrl.Location = ((UserChannel)ctrl.HostedBoxElement).CollapsedPosition;
                        break;
                }

                // Made visible in either state once placed.
                ctrl.Visible = true;
            }

            // Re-applies field visibility and sheet relocation for the final state.
            mCHControl_EventRaised();
        }
        #endregion

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Clicking the box itself selects the measurement source, since this control is a
            // TransformationItemCtrl too.
            ctrl_GotFocus(this, EventArgs.Empty);
        }

        internal void ctrl_LocationChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        public void ctrl_GotFocus(object sender, EventArgs e)
        {
            // Senders that are not TransformationItemCtrl, or a missing subscriber, raise nothing.
            if (sender is TransformationItemCtrl && ElementSelected != null)
            {
                ElementSelected(((TransformationItemCtrl) sender).HostedBoxElement);
            }
        }

        private void UpdateUiOnCollapseExpand(MSRCollapseHeaderControl.ControlStatus newState)
        {
            bool isExpanded = (newState == MSRCollapseHeaderControl.ControlStatus.Expanded);

            // Connection lines are drawn only while expanded.
            setConnectionLineDrawingState(isExpanded);

            mLblName.Visible = isExpanded;
            mLblDescription.Visible = isExpanded;
            mTxtName.Visible = isExpanded;
            mTxtDescription.Visible = isExpanded;

            if (Parent is PinToChannelSheet)
                ((PinToChannelSheet)Parent).relocateMeasurementSources();
        }

        protected override void Dispose(bool disposing)
        {
            mSrc = null;
            base.Dispose(disposing);
        }
    }
}
