/*
 * Draws a header bar that can fold its parent container. When the bar is collapsible, a click on
 * the plus/minus box sets the parent's height to CollapsedSize or ExpandSize, plus the enhanced
 * image height when that image is used, and hides or shows the parent's other children.
 * collapseNow and expandNow either resize the parent at once or set an Animate state and start
 * mAnimationTimer. The timer's Tick handler then steps the parent's height and stores the final
 * ControlState, which painting and clicking also read. A right click fills a reused context menu
 * from one of two item providers, chosen by whether the enhanced image was hit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace GardeVik
{
    /// <summary>
    /// Represents a collapsable control container with a header and collapse image at the top of the control.
    /// </summary>
	[ToolboxBitmap(typeof(Panel))]
	public class MSRCollapseHeaderControl : UserControl
	{
		#region Public Classes and Enums
		/// <summary>
		/// The two Animate values exist only while mAnimationTimer runs. collapseNow or expandNow
		/// sets them, and AnimationTimer_Tick replaces them with Collapsed or Expanded once the
		/// target height is reached.
		/// </summary>
		public enum ControlStatus
		{
			Expanded,
			Collapsed,
			AnimateToExpand,
			AnimateToCollapse
		}
		#endregion
		#region Public Delegates and Events
		public delegate void ControlStateEventArgs();
		/// <summary>
		/// OnCollapsing and OnExpanding fire on every animation tick, the last one included, and
		/// never when UseAnimation is off.
		/// </summary>
		public event ControlStateEventArgs OnCollapsing;
		public event ControlStateEventArgs OnExpanding;
		/// <summary>
		/// collapseNow and expandNow raise Collapsed and Expanded as soon as they run, even when
		/// they have only started an animation, and the timer raises them again when an animation
		/// finishes.
		/// </summary>
		public event ControlStateEventArgs Collapsed;
		public event ControlStateEventArgs Expanded;

        /// <summary>
        /// Handlers return the items for a right-click menu: getContextMenuItems supplies them when
        /// the enhanced image is hit, and getContextMenuItems2 for any other point of the control.
        /// </summary>
        public delegate List<ToolStripItem> GetContextMenuItemsEventHandler();
		public event GetContextMenuItemsEventHandler getContextMenuItems;

        public delegate List<ToolStripItem> GetContextMenuItemsEventHandler2();
        public event GetContextMenuItemsEventHandler2 getContextMenuItems2;
        #endregion

		#region Private Type Fields
		/// <summary>
		/// OnClick reads this flag instead of hit-testing the click point, so it reflects the last
		/// mouse move; OnMouseLeave clears it.
		/// </summary>
		private bool mControlIsClickAble = false;	// Set to true if the mouse is over the collapse/expand image.
		private bool mIsCollapsible = false;		// Set to true if the control can be collapsed in the first place.
		private bool mUseRoundedHeader = true;      // Set to true to enable round corners.
		private bool mHideControlsIfCollapsed = true;
		/// <summary>
		/// Hides the parent's other children while the height is animated. They are shown again
		/// when the animation ends, except after a collapse with mHideControlsIfCollapsed set.
		/// </summary>
		private bool mHideControlsDuringAnimation = true;
		/// <summary>
		/// Height of the caption band. The control's own Height is this value plus the enhanced
		/// image height when that image is in use.
		/// </summary>
		private int mHeaderHeight;
		private Color mHeaderBackgroundColor = Color.FromArgb(32, 95, 139);
		private Color mHeaderForegroundColor = SystemColors.Window;
		/// <summary>
		/// Painted over the strip above the caption when an enhanced image is shown, and used for
		/// the few pixels that fake rounded corners.
		/// </summary>
		private Color mTransparentHeaderColor = Color.White;
        private bool mUseEnhancedHeader = false;
        private Image mEnhancedHeaderImage;
        /// <summary>
        /// Created on the first qualifying right click and reused, with its items cleared each
        /// time; Dispose releases it.
        /// </summary>
        private DynamicContextMenuStrip mContextMenu;
        #endregion
        #region Public Type Fields
        /// <summary>
        /// Target height of the parent, not of this control, after an expand; the enhanced image
        /// height is added to it when that image is in use.
        /// </summary>
        private int mExpandSize = 400;	// Set the control to the size when expanded.
		private int mCollapsedSize = 100;	// Set the control to the size when collapsed.
		#endregion

		#region Constructors
		public MSRCollapseHeaderControl() : base()
		{ 
            
			// User painting with double buffering lets OnPaint draw the whole header without
			// flicker, and ResizeRedraw repaints it whenever the size changes.
			this.SetStyle(
			    ControlStyles.ContainerControl |
				ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer,
				true
				);

			if (Parent != null)
				BackColor = Parent.BackColor;
			else BackColor = SystemColors.Control;

			mHeaderHeight = Height = 21;

			InitializeComponent();
		}
		#endregion

		#region Public Properties

		public ControlStatus ControlState { get; private set; } = ControlStatus.Expanded;

		[Category("DORROVIK Gui Appearance")]
		[Description("Enables or disables the drawing of round corners.")]
		[DefaultValue(true)]
		public bool UseRoundCorners
		{
			get { return mUseRoundedHeader; }
			set
			{
				if (mUseRoundedHeader != value)
				{
					mUseRoundedHeader = value;
					Invalidate();
				}
			}
		}

		[Category("DORROVIK Gui Appearance")]
		[Description("Enables or disables control animations on expand or collapse.")]
		[DefaultValue(false)]
		public bool UseAnimation { get; set; } = false;

		[Category("DORROVIK Gui Appearance")]
		[Description("Enables or disables the visiblility of child controls during an animation.")]
		[DefaultValue(true)]
		public bool HideControlsDuringAnimation
		{
			get { return mHideControlsDuringAnimation; }
			set
			{
				if (mHideControlsDuringAnimation != value)
				{
					mHideControlsDuringAnimation = value;
					Invalidate();
				}
			}
		}

		[Category("DORROVIK Gui Appearance")]
		[Description("Enables or disables the visiblility of child controls if control is collapsed.")]
		[DefaultValue(true)]
		public bool HideControlsIfCollapsed
		{
			get { return mHideControlsIfCollapsed; }
			set
			{
				if (mHideControlsIfCollapsed != value)
				{
					mHideControlsIfCollapsed = value;
					// Turning the option off while collapsed shows the hidden siblings at once;
					// turning it on hides nothing until the next collapse.
					if (!value && ControlState == ControlStatus.Collapsed && Parent != null)
						foreach (Control child in Parent.Controls)
							if (child != this) child.Visible = true;
				}
			}
		}

		[Category("DORROVIK Gui Appearance")]
		[Description("Gets or sets the collpsable state of the control.")]
		[DefaultValue(false)]
		public bool IsCollapsible
		{
			get { return mIsCollapsible; }
			set
			{
				if (mIsCollapsible != value)
				{
					mIsCollapsible = value;
					Invalidate();
				}
			}
		}

		[Category("DORROVIK Gui Appearance")]
		[Description("Enables or disables the drawing of an enhanced header image.")]
		[DefaultValue(false)]
		public bool UseEnhancedHeader
		{
			get { return mUseEnhancedHeader; }
			set
			{
				if (mUseEnhancedHeader != value)
				{
					mUseEnhancedHeader = value;
					// The control grows by the image height only when the flag is on and an image
					// exists; for example, a 21-pixel header with a 32-pixel image gives Height
					// 53.
					if (value && mEnhancedHeaderImage != null)
					{
                        Height = mHeaderHeight + mEnhancedHeaderImage.Height;
                    }
					else
					{
						Height = mHeaderHeight;
                    }
					Invalidate();
				}
			}
		}

		[Category("DORROVIK Gui Appearance")]
		[Description("Gets or sets the background color of the header text area.")]
		public Color HeaderBackgroundColor
		{
			get { return mHeaderBackgroundColor; }
			set
			{
				if (mHeaderBackgroundColor != value)
				{
					mHeaderBackgroundColor = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The attributes make the caption show and serialize in the designer, and a change
		/// repaints because OnPaint draws Text itself.
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("DORROVIK Gui Appearance")]
		[Description("Gets and sets the header caption of the control.")]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				if (base.Text != value)
				{
					base.Text = value;
					Invalidate();
				}
			}
		}

		[Category("DORROVIK Gui Appearance")]
		[Description("Gets or sets the text color of the control.")]
		public Color HeaderForegroundColor
		{
			get { return mHeaderForegroundColor; }
			set
			{
				if (mHeaderForegroundColor != value)
				{
					mHeaderForegroundColor = value;
					Invalidate();
				}
			}
		}

		[Category("DORROVIK Gui Appearance")]
		[Description("Gets or sets the default background color for round corners.")]
		public Color TransparentHeaderColor
		{
			get { return mTransparentHeaderColor; }
			set 
			{
				if (mTransparentHeaderColor != value)
				{
					mTransparentHeaderColor = value;
					Invalidate();
				}
			}
		}

		///<summary>
		/// The expanded size of the control.
		/// </summary>
		[Category("DORROVIK Gui Appearance")]
		[Description("Gets or sets the expanded size of the control.")]
		[DefaultValue(400)]
		public int ExpandSize
		{
			get { return mExpandSize; }
			set
			{
				// Changing the target height does not resize the parent, and Invalidate only
				// repaints the header. The value takes effect at the next expand.
				if (mExpandSize != value)
				{
					mExpandSize = value;
					Invalidate();
				}
			}
		}

		///<summary>
		/// The collapsed size of the control.
		/// </summary>
		[Category("DORROVIK Gui Appearance")]
		[Description("Gets or sets the collapsed size of the control.")]
		[DefaultValue(100)]
		public int CollapsedSize
		{
			get { return mCollapsedSize; }
			set
			{
				if (mCollapsedSize != value)
				{
					mCollapsedSize = value;
					Invalidate();
				}
			}
		}

		///<summary>
		/// The header height of the control.
		/// </summary>
		[Category("DORROVIK Gui Appearance")]
		[Description("Gets or sets the height of the header text area.")]
		[DefaultValue(21)]
		public int HeaderHeight
		{
			get { return mHeaderHeight; }
			set
			{
				if (mHeaderHeight != value)
				{
					mHeaderHeight = value;
					if (!mUseEnhancedHeader || mEnhancedHeaderImage == null)
						Height = value;
                    else
                        Height = value + mEnhancedHeaderImage.Height;
                    Invalidate();
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("DORROVIK Gui Appearance")]
        [Description("Gets or sets the enhanced header image.")]
        [DefaultValue(null)]
        public Image EnhancedHeaderImage
        {
            get { return mEnhancedHeaderImage; }
            set
            {
                // The previous image is disposed, so an image passed in becomes owned by the
                // control and must not be disposed by the caller. Setting the image does not
                // recompute Height; only UseEnhancedHeader and HeaderHeight do.
                if (mEnhancedHeaderImage != value)
                {
                    mEnhancedHeaderImage?.Dispose();
                    mEnhancedHeaderImage = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Reading returns the combined delegate, and invoking a multicast delegate yields only the
        /// last handler's list.
        /// </summary>
        public GetContextMenuItemsEventHandler GetContextMenuItems
        {
            get { return getContextMenuItems; }
            set {
                // Assignment adds the handler with += instead of replacing it, and a null value is
                // ignored, so a handler cannot be removed through this property.
                if(value != null)
                    getContextMenuItems += value;
            }
        }

        public GetContextMenuItemsEventHandler2 GetContextMenuItems2
        {
            get { return getContextMenuItems2; }
            set
            {
                if (value != null)
                    getContextMenuItems2 += value;
            }
        }
        #endregion

        #region Public Type Functions
        /***************************************************************************/
        // TYPE FUNCTIONS
        /***************************************************************************/
        /// <summary>
		/// Collapses the control immediately.
		/// </summary>
		public void collapseNow()
		{
			// imageSize is added to every parent target height below; for example, CollapsedSize
			// 100 with a 32-pixel image gives a parent height of 132.
			int imageSize = 0;
            if (mUseEnhancedHeader && mEnhancedHeaderImage != null)
            {
                imageSize = mEnhancedHeaderImage.Height;
            }

			// Siblings are hidden before the animation choice, so with mHideControlsIfCollapsed
			// set they disappear at the start of an animated collapse too.
			if (Parent != null && mHideControlsIfCollapsed)
				foreach (Control child in Parent.Controls)
					if (child != this) child.Visible = false;

			if (UseAnimation) 
			{
				// An animation starts only if the parent is taller than the target; otherwise
				// ControlState and the parent height stay as they are.
				if (Parent.Height + imageSize > mCollapsedSize)
				{
					if (Parent != null && mHideControlsDuringAnimation)
						foreach (Control child in Parent.Controls)
							if (child != this) child.Visible = false;

					// From here the timer does the resizing, and AnimationTimer_Tick reads this
					// state to pick the collapse branch.
					ControlState = ControlStatus.AnimateToCollapse;
					mAnimationTimer.Enabled = true;
				}
			}
			else
			{
				ControlState = ControlStatus.Collapsed;
				if (Parent != null) Parent.Height = mCollapsedSize + imageSize;
			}

			if (Collapsed != null)
				Collapsed();

			Invalidate();
		}

		/// <summary>
		/// Expands the control immediately.
		/// </summary>
		public void expandNow()
		{
			int imageSize = 0;
            if (mUseEnhancedHeader && mEnhancedHeaderImage != null)
            {
                imageSize = mEnhancedHeaderImage.Height;
            }

			// Unlike collapseNow, this method does not show siblings when animating; the timer
			// shows them once the parent reaches ExpandSize.
			if (UseAnimation)
			{
				// As in collapseNow, nothing starts when the parent is already at or above the
				// target.
				if (Parent.Height + imageSize < mExpandSize)
				{
					if (Parent != null && mHideControlsDuringAnimation)
						foreach (Control child in Parent.Controls)
							if (child != this) child.Visible = false;

					ControlState = ControlStatus.AnimateToExpand;
					mAnimationTimer.Enabled = true;
				}
			}
			else
			{
				ControlState = ControlStatus.Expanded;
				// All siblings are made visible only when mHideControlsIfCollapsed is set; if the
				// option was turned off while collapsed, its setter already showed them.
				if (Parent != null && mHideControlsIfCollapsed)
					foreach(Control child in Parent.Controls)
						if(child != this) child.Visible = true;

				{
					if (Parent != null) Parent.Height = mExpandSize + imageSize;
				}
			}

			if (Expanded != null) Expanded();

			Invalidate();
		}
		#endregion

		#region Private Class Functions
		/***************************************************************************/
		// CLASS FUNCTIONS
		/***************************************************************************/
		/// <summary>
		/// Draws the plus or minus symbol on the header based on the state of the control.
		/// </summary>
		/// <param name="grfx"></param>
		private void drawPlusMinus(Graphics grfx)
		{
			using (Pen p = new Pen(mHeaderForegroundColor))
			{
                int imageSize = 0;
                if (mUseEnhancedHeader && mEnhancedHeaderImage != null)
                {
                    imageSize = mEnhancedHeaderImage.Height;
                }

                // The box spans (4, imageSize + 4) to (16, imageSize + 16). A one-pixel pen covers
                // 13 pixels per side, which matches the 13 by 13 hit area in OnMouseMove.
                grfx.DrawRectangle(p, new Rectangle(0 + 4, imageSize + 4, 12, 12));
                grfx.DrawLine(p, new Point(0 + 6, imageSize + 10), new Point(0 + 14, imageSize + 10));

                // The vertical bar turns the minus into a plus for Collapsed and
                // AnimateToCollapse, so the sign shows that a click will expand.
                if (ControlState == ControlStatus.Collapsed || ControlState == ControlStatus.AnimateToCollapse)
                    grfx.DrawLine(p, new Point(0 + 10, imageSize + 6), new Point(0 + 10, imageSize + 14));
            }
		}

		/// <summary>
		/// Called when the animation timer ticks.
		/// Animates the expanding or collapsing of the control
		/// </summary>
		private void AnimationTimer_Tick(object sender, EventArgs e)
		{
			if (!mAnimationTimer.Enabled)
				return;

			int imageSize = 0;

            if (mUseEnhancedHeader && EnhancedHeaderImage != null)
            {
                imageSize = mEnhancedHeaderImage.Height;
            }

			// A control that is not collapsible cannot animate: the timer stops and the parent is
			// set to the expanded height.
			if (!mIsCollapsible)
			{
				mAnimationTimer.Enabled = false;
				if(Parent != null) Parent.Height = mExpandSize + imageSize;
				return;
			}

			switch (ControlState)
			{
				// The Interval of 20 set in InitializeComponent serves both as the tick period in
				// milliseconds and as the pixel step per tick.
				case ControlStatus.Collapsed:
				case ControlStatus.AnimateToExpand:
					
						if (OnExpanding != null) OnExpanding();

						// The step is taken only if the result stays below the target. Example
						// with ExpandSize 400, no image and the parent at 100: heights go 120,
						// 140, up to 380 over 14 ticks. Then 380 + 20 is not below 400, so the
						// 15th tick sets 400 and ends the animation.
						if (Parent != null && Parent.Height - imageSize + mAnimationTimer.Interval < mExpandSize)
						{
							Parent.Height += mAnimationTimer.Interval;
						}
						else 
						{
							if (Parent != null)
							{
								Parent.Height = mExpandSize + imageSize;
								if (mHideControlsIfCollapsed)
									foreach (Control child in Parent.Controls)
										if (child != this) child.Visible = true;
							}

							mAnimationTimer.Enabled = false;
							ControlState = ControlStatus.Expanded;

							if (Parent != null && mHideControlsDuringAnimation)
								foreach (Control child in Parent.Controls)
									if (child != this) child.Visible = true;

							if (Expanded != null) Expanded();
						}
						break;

				case ControlStatus.Expanded:
				case ControlStatus.AnimateToCollapse:
					
						if (OnCollapsing != null) OnCollapsing();

						// Mirror of the expand step. Example with CollapsedSize 100, no image and
						// the parent at 400: heights go 380, 360, down to 120 over 14 ticks. Then
						// 120 - 20 is not above 100, so the next tick sets 100.
						if (Parent != null && Parent.Height - mAnimationTimer.Interval - imageSize > mCollapsedSize)
							Parent.Height -= mAnimationTimer.Interval;
						else 
						{
							if (Parent != null) Parent.Height = mCollapsedSize + imageSize;
							
							mAnimationTimer.Enabled = false;
							ControlState = ControlStatus.Collapsed;

							// Siblings hidden only for the animation are shown again; when
							// mHideControlsIfCollapsed is set they stay hidden while collapsed.
							if (Parent != null && mHideControlsDuringAnimation && !mHideControlsIfCollapsed)
								foreach (Control child in Parent.Controls)
									if (child != this) child.Visible = true;

							if (Collapsed != null) Collapsed();
						}
						break;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// topOffset is the height of the strip reserved above the caption for the enhanced
			// image, and every caption drawing is shifted down by it.
			int topOffset = 0;

			if (mUseEnhancedHeader && mEnhancedHeaderImage != null)
				topOffset += mEnhancedHeaderImage.Height;

			int xOffset = 0;

			using (Brush bkgndBrush = new SolidBrush(mHeaderBackgroundColor))
				e.Graphics.FillRectangle(bkgndBrush, ClientRectangle);

            if (mUseEnhancedHeader && mEnhancedHeaderImage != null)
                using (Brush bkgndBrush = new SolidBrush(mTransparentHeaderColor))
                    e.Graphics.FillRectangle(bkgndBrush, new Rectangle(0, 0, this.Width, mEnhancedHeaderImage.Height));

            // Rounded corners are faked by painting a few pixels at each top corner of the caption
            // band in TransparentHeaderColor. If both colors are equal nothing would show, so the
            // step is skipped.
            if (mUseRoundedHeader && mTransparentHeaderColor != mHeaderBackgroundColor)
			{
				using (Pen p = new Pen(mTransparentHeaderColor))
				{
                    e.Graphics.DrawLine(p, new Point(0, topOffset), new Point(3, topOffset));
                    e.Graphics.DrawLine(p, new Point(0, topOffset + 1), new Point(1, topOffset + 1));
                    e.Graphics.DrawLine(p, new Point(0, topOffset), new Point(0, topOffset + 3));

                    e.Graphics.DrawLine(p, new Point(Width - 4, topOffset), new Point(Width, topOffset));
                    e.Graphics.DrawLine(p, new Point(Width - 2, topOffset + 1), new Point(Width, topOffset + 1));
                    e.Graphics.DrawLine(p, new Point(Width - 1, topOffset), new Point(Width - 1, topOffset + 3));
                }
			}

			// Draw the plus or minus symbol
			if (mIsCollapsible)
			{
				xOffset = 20;
				drawPlusMinus(e.Graphics);
			}

			using (Brush fgBrush = new SolidBrush(mHeaderForegroundColor))
			{
				SizeF strSize = e.Graphics.MeasureString(Text, this.Font);
                // The caption is centered vertically in the band. Example: HeaderHeight 21 and a
                // text height of 13 give 21/2 = 10 by integer division, then 10 - 6.5 + 1 = 4.5,
                // plus topOffset.
                e.Graphics.DrawString(Text, Font, fgBrush, new PointF(xOffset, (mHeaderHeight / 2) - (strSize.Height / 2) + 1 + topOffset));			
			}

            if (mUseEnhancedHeader && mEnhancedHeaderImage != null)
			{
				// The image is right-aligned and its top is placed at mHeaderHeight - 2;
				// isImageHit tests exactly this rectangle.
				Rectangle imageBounds = new Rectangle(
					new Point(Width - mEnhancedHeaderImage.Width, mHeaderHeight - 2), new Size(mEnhancedHeaderImage.Width, mEnhancedHeaderImage.Height));
				e.Graphics.DrawImage(mEnhancedHeaderImage, imageBounds);
			}
		}
		#endregion

		#region Overridden Control Functions
		/***************************************************************************/
		// OVERRIDDEN CONTROL FUNCTIONS
		/***************************************************************************/
		/// <summary>
		/// Checks if mouse has entered the Image to expand/collapse control.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// The image hit decides the cursor only for a control that is not collapsible;
			// otherwise the box test below replaces it.
			Cursor cursor = isImageHit(e) ? Cursors.Hand : Cursors.Default;

			if (!mIsCollapsible)
			{
				Cursor = cursor;
				return;
			}

			int imageSize = 0;
            if (mUseEnhancedHeader && mEnhancedHeaderImage != null)
            {
                imageSize = mEnhancedHeaderImage.Height;
            }

			Rectangle imageBounds = new Rectangle(
                new Point(0 + 4, imageSize+4), new Size(13, 13));

            if (imageBounds.Contains(e.Location))
			{
				cursor = Cursors.Hand;
				mControlIsClickAble = true;
				Invalidate();
			}
			else 
			{
				cursor = Cursors.Default;
				mControlIsClickAble = false;
				Invalidate();
			}
			Cursor = cursor;
		}

		/// <summary>
		/// Rests the cursor to default when mouse is no longer over Image position.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			Cursor = Cursors.Default;
			mControlIsClickAble = false;
		}

		/// <summary>
		/// Handles Image to expand/collapse control upon clicking of the Image.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);

			if (mControlIsClickAble && mIsCollapsible)
			{
				// AnimateToCollapse counts as collapsed, so a click during a collapse animation
				// reverses it into an expand.
				if (ControlState == ControlStatus.Collapsed || ControlState == ControlStatus.AnimateToCollapse)
					expandNow();
				else 
					collapseNow();
			}
		}

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Only non-left buttons open the menu, and only when an enhanced image exists and at
            // least one provider is attached.
            if(e.Button == MouseButtons.Left)
            {
                return;
            }

            if(mEnhancedHeaderImage == null)
            {
                return;
            }

            if(getContextMenuItems == null && getContextMenuItems2 == null)
            {
                return;
            }

            if(mContextMenu == null)
            {
                mContextMenu = new DynamicContextMenuStrip();
            }

            // Clear the menu first
            mContextMenu.Items.Clear();

            // The image area asks getContextMenuItems and every other point asks
            // getContextMenuItems2; a missing provider or an empty list shows no menu.
            List<ToolStripItem> menuItems = null;
            // Enhanced header image
            if(isImageHit(e))
            {
                if(getContextMenuItems != null)
                {
                    menuItems = getContextMenuItems();
                }
            }
            // Header text area
            else
            {
                if(getContextMenuItems2 != null)
                {
                    menuItems = getContextMenuItems2();
                }
            }

            if (menuItems != null && menuItems.Count > 0)
            {
                mContextMenu.Items.AddRange(menuItems.ToArray());
                mContextMenu.removeDuplicateSeparators();
                mContextMenu.Show(this, new Point(e.X, e.Y));
            }
        }

        bool isImageHit(MouseEventArgs e)
        {
            if(mEnhancedHeaderImage == null)
            {
                return false;
            }

            // Mirrors the image rectangle of OnPaint and returns false when no image is set,
            // whatever UseEnhancedHeader says.
            PointF pnt = new Point(e.X, e.Y);
            // create rectangle far right of the header text area
            RectangleF imgBounds = new RectangleF(Width - mEnhancedHeaderImage.Width, mHeaderHeight - 2,
                mEnhancedHeaderImage.Width, mEnhancedHeaderImage.Height);
            return imgBounds.Contains(pnt);
        }
        #endregion

        #region Class Destructor
        protected override void Dispose(bool disposing)
        {
            // The menu and image are released whatever the value of disposing, so an image
            // assigned to EnhancedHeaderImage is disposed with the control.
            if (mContextMenu != null)
            {
                mContextMenu.Dispose();
                mContextMenu = null;
            }
            if(mEnhancedHeaderImage != null)
            {
                mEnhancedHeaderImage.Dispose();
                mEnhancedHeaderImage = null;
            }
            if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mAnimationTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // mAnimationTimer
            // 
            this.mAnimationTimer.Interval = 20;
            this.mAnimationTimer.Tick += new System.EventHandler(this.AnimationTimer_Tick);
            // 
            // MSRCollapseHeaderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MSRCollapseHeaderControl";
            this.ResumeLayout(false);

        }
        #endregion

        #region Animation Timer

        private System.ComponentModel.IContainer components;
        private Timer mAnimationTimer;

        #endregion
    }
}
