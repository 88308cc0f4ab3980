/*
 * Base user control for the boxes of a pin-to-channel view, plus a static factory that picks the
 * concrete subclass for a model element by its runtime type. The factory returns null when the
 * element is hidden in that view or matches no type. Each instance paints its own background,
 * grayed when disabled. It then draws connector lines between its child controls, following the
 * successors of each child's hosted item. Subclasses supply anchor rectangles through Inputs and
 * Outputs, and only the first entry of each is used for lines. A left-button drag moves a control
 * when Moveable is set: MouseDown records the start point and each MouseMove shifts by the delta.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.GuiLayer.PinToChannel;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer
{
    public class TransformationItemCtrl : UserControl
    {
        /// <summary>
        /// Background used by OnPaint instead of BackColor whenever the control is disabled; shared
        /// by every instance.
        /// </summary>
        protected internal static Color mBackColorDisabled = Color.WhiteSmoke;
        protected static Color mForeColorDisabled = Color.LightGray;

        /// <summary>
        /// Text formats shared by all instances and subclasses, set up once in the static
        /// constructor; the name gives horizontal then vertical alignment.
        /// </summary>
        protected static StringFormat mCenterTextSf = new StringFormat();
        protected static StringFormat mCenterNearTextSf = new StringFormat();
        protected static StringFormat mNearNearTextSf = new StringFormat(StringFormatFlags.NoWrap);
        protected static StringFormat mFarFarTextSf = new StringFormat();
        /// <summary>
        /// One tooltip object serves every instance; the ToolTipText setter registers a text per
        /// control.
        /// </summary>
        private static readonly ToolTip mToolTip = new ToolTip();

        /// <summary>
        /// Reused for every line drawn in drawConnections; its LineColor is changed before each
        /// draw, so it holds no per-line state between calls.
        /// </summary>
        private readonly PinToChannelConnector mConnector = new PinToChannelConnector();
        /// <summary>
        /// True only for controls built with the parameterless constructor; the element constructor
        /// switches it off.
        /// </summary>
        private bool mMovable = true;
        private BoxElement mHostedBoxElement;
        /// <summary>
        /// (-1,-1) is a sentinel for 'not captured yet'; OnSizeChanged replaces it with the first
        /// size seen once an IPin2ChannelItem is hosted.
        /// </summary>
        private Size mInitialSize = new Size(-1, -1);
        private string mToolTipTitle = string.Empty;
        private string mToolTipText = string.Empty;
        /// <summary>
        /// Returned by MayBeRelocated unless a subclass overrides that property.
        /// </summary>
        private readonly bool mMayBeRelocated = true;

        /// <summary>
        /// Last mouse position in screen coordinates during a drag; it is refreshed on every move,
        /// so each move applies only the step since the previous one.
        /// </summary>
        private Point mMoveStart;
        /// <summary>
        /// Set from the element's Bounds in the element constructor and rewritten by every drag
        /// step.
        /// </summary>
        private Point mInitialLocation;
        /// <summary>
        /// Off for the parameterless constructor and on for the element constructor; toggled later
        /// by setConnectionLineDrawingState.
        /// </summary>
        private bool mDrawConnectionLines;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// All four formats trim with an ellipsis and differ only in alignment; the near/near one
        /// also gets NoWrap from its field initializer.
        /// </summary>
        static TransformationItemCtrl()
        {
            mCenterTextSf.Trimming = StringTrimming.EllipsisCharacter;
            mCenterTextSf.Alignment = StringAlignment.Center;
            mCenterTextSf.LineAlignment = StringAlignment.Center;

            mCenterNearTextSf.Trimming = StringTrimming.EllipsisCharacter;
            mCenterNearTextSf.Alignment = StringAlignment.Center;
            mCenterNearTextSf.LineAlignment = StringAlignment.Near;

            mNearNearTextSf.Trimming = StringTrimming.EllipsisCharacter;
            mNearNearTextSf.Alignment = StringAlignment.Near;
            mNearNearTextSf.LineAlignment = StringAlignment.Near;

            mFarFarTextSf.Trimming = StringTrimming.EllipsisCharacter;
            mFarFarTextSf.Alignment = StringAlignment.Far;
            mFarFarTextSf.LineAlignment = StringAlignment.Far;
        }

        /// <summary>
        /// Gibt für ein Transformationselement einen passenden Controlwrapper in der PinToChannel-Ansicht zurück (Factory).
        /// </summary>
        /// <param name="transformationItem">Das Transformationselement, für das ein Wrapper benötigt wird.</param>
        /// <returns>Ein passender Control-Wrapper für die Spur-Zu-Messgröße-Ansicht.</returns>
        public static TransformationItemCtrl create(BoxElement transformationItem)
        {
            TransformationItemCtrl ctrlWrapper = null;

            // Elements that do not implement IPin2ChannelItem skip the visibility filter and go
            // straight to the type checks.
            IPin2ChannelItem p2cItem = transformationItem as IPin2ChannelItem;

            if (p2cItem != null && !p2cItem.VisibleInPinToChannel)
            {
                return null;
            }

            // Checks run top to bottom and the first type the element satisfies wins, so an
            // element matching several listed types gets the control of the earliest one.
            if (transformationItem is OutputDataType)
            {
                ctrlWrapper = new OutputDataTypeCtrl(transformationItem as OutputDataType);
            }
            else if (transformationItem is PinPullUp)
            {
                ctrlWrapper = new PinPullUpCtrl(transformationItem as PinPullUp);
            }
            else if (transformationItem is Curve)
            {
                ctrlWrapper = new CurveCtrl(transformationItem as Curve);
            }
            else if (transformationItem is Saturation)
            {
                ctrlWrapper = new SaturationCtrl(transformationItem as Saturation);
            }
            else if (transformationItem is Sensitivity)
            {
                ctrlWrapper = new SensitivityCtrl(transformationItem as Sensitivity);
            }
            else if (transformationItem is AdjustmentOffset)
            {
                ctrlWrapper = new AdjustmentOffsetCtrl(transformationItem as AdjustmentOffset);
            }
            else if (transformationItem is Offset)
            {
                ctrlWrapper = new OffsetCtrl(transformationItem as Offset);
            }
            else if (transformationItem is Concentrator)
            {
                ctrlWrapper = new ConcentratorCtrl(transformationItem as Concentrator);
            }
            else if (transformationItem is Filter)
            {
                ctrlWrapper = new FilterControl(transformationItem as Filter);
            }
            else if (transformationItem is Channel)
            {
                // The Channel is passed on through its IPin2ChannelItem cast, not as Channel.
                ctrlWrapper = new SubChannelCtrl(transformationItem as IPin2ChannelItem);
            }
            else if (transformationItem is AdjustmentOffsetSwitch)
            {
                ctrlWrapper = new AdjustmentOffsetSwitchCtrl(transformationItem as AdjustmentOffsetSwitch);
            }
            else if (transformationItem is HardwareInterface)
            {
                ctrlWrapper = new HardwareInterfaceCtrl(transformationItem as HardwareInterface);
            }
            else if (transformationItem is Input)
            {
                ctrlWrapper = new SingleEndedPinCtrl(transformationItem as Input);
            }
            else if (transformationItem is AdjustmentCurve)
            {
                ctrlWrapper = new AdjustmentCurveCtrl(transformationItem as AdjustmentCurve);
            }
            else if (transformationItem is Increments)
            {
                ctrlWrapper = new NumberOfIncrementsCtrl(transformationItem as Increments);
            }
            else if (transformationItem is Product)
            {
                ctrlWrapper = new ProductCtrl(transformationItem as Product);
            }
            else if (transformationItem is InputDigital)
            {
                ctrlWrapper = new DigitalInputCtrl(transformationItem as InputDigital);
            }
            else if (transformationItem is WheelCircumference)
            {
                ctrlWrapper = new WheelCircumferenceCtrl(transformationItem as WheelCircumference);
            }
            else if (transformationItem is PwmOutFrequency)
            {
                ctrlWrapper = new PwmOutFrequencyCtrl(transformationItem as PwmOutFrequency);
            }
            else if (transformationItem is ThresholdLevel)
            {
                ctrlWrapper = new ThresholdLevelCtrl(transformationItem as ThresholdLevel);
            }
            else if (transformationItem is MaxPagesChannelRef)
            {
                ctrlWrapper = new MaxPageCountChannelRefCtrl(transformationItem as MaxPagesChannelRef);
            }
            else if (transformationItem is ChannelRef)
            {
                ctrlWrapper = new ChannelRefCtrl(transformationItem as ChannelRef);
            }
            else if (transformationItem is DetectionTime)
            {
                ctrlWrapper = new DetectionTimeCtrl(transformationItem as DetectionTime);
            }
            else if (transformationItem is RetriggerLockTime)
            {
                ctrlWrapper = new RetriggerLockTimeCtrl(transformationItem as RetriggerLockTime);
            }
            else if (transformationItem is Multiplier)
            {
                ctrlWrapper = new MultiplierCtrl(transformationItem as Multiplier);
            }
            else if (transformationItem is GearLookupTable)
            {
                ctrlWrapper = new GearLookupTableCtrl(transformationItem as GearLookupTable);
            }
            else if (transformationItem is HysteresisInput)
            {
                ctrlWrapper = new HysteresisInCtrl(transformationItem as HysteresisInput);
            }
            else if (transformationItem is HysteresisOutput)
            {
                ctrlWrapper = new HysteresisOutCtrl(transformationItem as HysteresisOutput);
            }
            else if (transformationItem is TimerMain)
            {
                ctrlWrapper = new TimerMainCtrl(transformationItem as TimerMain);
            }
            else if (transformationItem is GpsTriggerMain)
            {
                ctrlWrapper = new GpsTriggerMainCtrl(transformationItem as GpsTriggerMain);
            }
            else if (transformationItem is LVDTProps)
            {
                ctrlWrapper = new LVDTPropsCtrl(transformationItem as LVDTProps);
            }
            else if (transformationItem is WrapAround)
            {
                ctrlWrapper = new WrapAroundCtrl(transformationItem as WrapAround);
            }
            else if (transformationItem is MaxPagesCount)
            {
                ctrlWrapper = new MaxPagesCtrl(transformationItem as MaxPagesCount);
            }
            else if (transformationItem is PageUpSignalEdge)
            {
                ctrlWrapper = new PageUpSignalEdgeCtrl(transformationItem as PageUpSignalEdge);
            }
            else if (transformationItem is PageDownSignalEdge)
            {
                ctrlWrapper = new PageDownSignalEdgeCtrl(transformationItem as PageDownSignalEdge);
            }

            // Null here means no branch matched, so callers get null both for hidden and for
            // unsupported elements.
            return ctrlWrapper;
        }

        /// <summary>
        /// Only applies the designer layout; no element is hosted, connection lines stay off and
        /// the control stays movable.
        /// </summary>
        protected TransformationItemCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes only the position from the element's Bounds; the size comes from
        /// InitializeComponent or the subclass.
        /// </summary>
        protected TransformationItemCtrl(BoxElement element)
            : this()
        {
            mHostedBoxElement = element;
            BackColor = IxdalinColors.getDefaultBackgroundColor();

            // Background fill and lines in OnPaint are composed in a back buffer before being
            // shown.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            mDrawConnectionLines = true;
            mMovable = false;
            IPin2ChannelItem p2cItem = element as IPin2ChannelItem;
            if (p2cItem != null)
            {
                ToolTipText = p2cItem.GetNameInPinToChannelView();
                // The same point is stored as InitialLocation, so a fresh control reports its
                // model position there.
                Location = mInitialLocation = new Point(p2cItem.Bounds.X, p2cItem.Bounds.Y);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // InitializeComponent already resizes to 152x152 inside the base constructor, but
            // mHostedBoxElement is still null then, so that size is not captured; the first resize
            // after hosting is kept.
            if (mInitialSize == new Size(-1, -1) && mHostedBoxElement is IPin2ChannelItem)
            {
                mInitialSize = Size;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The whole client area is filled here, so a disabled control shows WhiteSmoke
            // whatever its BackColor is.
            Color backcolor = Enabled ? BackColor : mBackColorDisabled;
            using (Brush b = new SolidBrush(backcolor))
            {
                e.Graphics.FillRectangle(b, 0, 0, Width, Height);
            }
            // Lines are drawn after the fill so they lie on top of this control's background;
            // child controls still paint over the part they cover.
            drawConnections(e.Graphics);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Clears the text, so the name set in the element constructor no longer shows after
            // the first mouse leave unless it is set again.
            ToolTipText = null;
        }

        /// <summary>
        /// Formats with two decimals in the current culture, then strips trailing zeros and then
        /// one trailing separator: 10.9 gives "10.90" then "10.9"; 10 gives "10.00", "10." and
        /// "10"; with a comma culture "10,90" becomes "10,9".
        /// </summary>
        protected static string doubleToString(double value)
        {
            string s = value.ToString("f2");// kann Format "10,90" und "10" liefern
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            s = s.TrimEnd('0');
            // Only the first character of the culture's decimal separator is removed.
            s = s.TrimEnd(decimalSeparator[0]);
            return s;
        }

        public string ToolTipText
        {
            get
            {
                return mToolTipText;
            }
            set
            {
                // The text is also handed to the shared tooltip, so changing the property changes
                // what hovering shows.
                mToolTipText = value;
                mToolTip.SetToolTip(this, value);
            }
        }

        /// <summary>
        /// Base always reports the readonly field, which is true.
        /// </summary>
        public virtual bool MayBeRelocated
        {
            get { return mMayBeRelocated; }
        }

        /// <summary>
        /// Written on each drag step and set from Bounds at construction.
        /// </summary>
        public Point InitialLocation
        {
            get
            {
                return mInitialLocation;
            }
            set
            {
                mInitialLocation = value;
            }
        }

        /// <summary>
        /// Holds the sentinel (-1,-1) until OnSizeChanged captures a size or a caller sets one.
        /// </summary>
        public Size InitialSize
        {
            get
            {
                return mInitialSize;
            }
            set
            {
                mInitialSize = value;
            }
        }

        public BoxElement HostedBoxElement
        {
            get
            {
                return mHostedBoxElement;
            }
        }

        /// <summary>
        /// Returns the second box element. Only needed for showing the VariantChannelRef with two TimeGrids.
        /// </summary>
        public virtual BoxElement HostedBoxElement2
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Base returns null; a subclass that hosts a third element overrides this.
        /// </summary>
        public virtual BoxElement HostedBoxElement3
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gibt an, ob dieser Wrapper verschoben werden kann.
        /// </summary>
        public bool Moveable
        {
            get
            {
                return mMovable;
            }
            set
            {
                mMovable = value;
            }
        }

        /// <summary>
        /// Default is one 1x1 rectangle at the centre in client coordinates: a 152x152 control
        /// gives (76,76). drawConnections reads index 0, so overrides must return at least one
        /// entry.
        /// </summary>
        public virtual Rectangle[] Outputs
        {
            get
            {
                return new Rectangle[] { new Rectangle(Width >> 1, Height >> 1, 1, 1) };
            }
        }

        /// <summary>
        /// Same centre default as Outputs; drawConnections uses index 0 of a child's Inputs as a
        /// line end and this control's own Inputs[0] as the target for input items.
        /// </summary>
        public virtual Rectangle[] Inputs
        {
            get
            {
                return new Rectangle[] { new Rectangle(Width >> 1, Height >> 1, 1, 1) };
            }
        }

        /// <summary>
        /// Base only repaints.
        /// </summary>
        public virtual void synchronize()
        {
            Invalidate();
        }

        /// <summary>
        /// Uses screen coordinates because the control moves under the cursor, which would shift
        /// client coordinates. Example: last point (100,100), cursor now at (105,98), so Location
        /// moves by +5 and -2.
        /// </summary>
        private void MoveableControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && mMovable)
            {
                Point coordinates = PointToScreen(e.Location);
                // No motion since the last event, so nothing is moved or recorded.
                if (coordinates.X == mMoveStart.X && coordinates.Y == mMoveStart.Y)
                {
                    return;
                }

                Location = new Point(Location.X - (mMoveStart.X - coordinates.X), Location.Y - (mMoveStart.Y - coordinates.Y));
                // Keeps InitialLocation in step with the dragged position.
                InitialLocation = new Point((int)(Location.X + 0.5), (int)(Location.Y + 0.5));

                mMoveStart = coordinates;
            }
        }

        /// <summary>
        /// Any button records the start point; without it the first move would use a stale point
        /// from an earlier drag.
        /// </summary>
        private void MoveableControl_MouseDown(object sender, MouseEventArgs e)
        {
            mMoveStart = PointToScreen(e.Location);
        }

        /// <summary>
        /// Repaints so that turning lines on or off shows at once.
        /// </summary>
        public void setConnectionLineDrawingState(bool drawConnectionLines)
        {
            mDrawConnectionLines = drawConnectionLines;
            Invalidate();
        }

        /// <summary>
        /// For each child box, two kinds of lines are drawn in this control's coordinates. An input
        /// item that is not a UserChannel gets a line from its input anchor to this control's own
        /// Inputs[0]. Each child also gets a line from its output anchor to the input anchor of
        /// every sibling whose hosted element is one of its successors. Child anchors are offset by
        /// the child's Location to convert them.
        /// </summary>
        public void drawConnections(Graphics g)
        {
            if (!mDrawConnectionLines)
            {
                return;
            }

            foreach (Control c in Controls)
            {
                TransformationItemCtrl tic = c as TransformationItemCtrl;
                if (tic == null)
                {
                    continue;
                }
                Rectangle pos = tic.Inputs[0];
                Rectangle pos3 = tic.Outputs[0];

                IPin2ChannelItem item = tic.HostedBoxElement as IPin2ChannelItem;
                if (item != null)
                {
                    if (item.Input && !(item is UserChannel))
                    {
                        // Gray when the source child is disabled, black otherwise.
                        mConnector.LineColor = tic.Enabled ? Color.Black : Color.LightGray;
                        mConnector.drawConnectionLine(g, new Point(pos.X + tic.Location.X, pos.Y + tic.Location.Y), new Point(Inputs[0].X, Inputs[0].Y), true, true, PinToChannelConnector.LineStyle.Line, 0);
                    }
                    // The color is reset only once per source, so gray set for a disabled target
                    // carries over to that source's later lines.
                    mConnector.LineColor = Color.Black;
                    if (!tic.Enabled)
                    {
                        mConnector.LineColor = Color.LightGray;
                    }

                    // Successors are fetched once per source and matched against every child
                    // control.
                    List<IPin2ChannelItem> successors = item.getSuccessors();
                    foreach (Control c2 in Controls)
                    {
                        TransformationItemCtrl tic2 = c2 as TransformationItemCtrl;
                        if (tic2 != null)
                        {
                            Rectangle pos2 = tic2.Inputs[0];
                            BoxElement he = tic2.HostedBoxElement;
                            foreach (IPin2ChannelItem ipc in successors)
                            {
                                // Compared as object references, so only the very same instance
                                // counts as a match.
                                if ((object)ipc == (object)he)
                                {
                                    // Arrow rules: no arrow into a SubChannelCtrl, and none from a
                                    // ConcentratorCtrl into the listed timing and threshold boxes.
                                    // A NumberOfIncrementsCtrl feeding a ProductCtrl always gets
                                    // one.
                                    bool drawArrow = true;
                                    if (!tic2.Enabled)
                                    {
                                        mConnector.LineColor = Color.LightGray;
                                    }
                                    if (tic2 is SubChannelCtrl)
                                    {
                                        drawArrow = false;
                                    }
                                    //Für den Zeiterkennungsbaustein kein Pfeil am Ein- und Ausgang zeichnen!
                                    if (tic is ConcentratorCtrl)
                                    {
                                        if (tic2 is RetriggerLockTimeCtrl || tic2 is DetectionTimeCtrl || tic2 is ThresholdLevelCtrl || tic2 is SubChannelCtrl)
                                        {
                                            drawArrow = false;
                                        }
                                    }
                                    if (tic2 is ProductCtrl && tic is NumberOfIncrementsCtrl)
                                    {
                                        drawArrow = true;
                                    }
                                    // The break stops after the first matching successor, so each
                                    // target gets at most one line from a given source even if it
                                    // is listed twice.
                                    mConnector.drawConnectionLine(g, new Point(pos3.X + tic.Location.X, pos3.Y + tic.Location.Y), new Point(pos2.X + tic2.Location.X, pos2.Y + tic2.Location.Y), drawArrow, false, PinToChannelConnector.LineStyle.Line, 0);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops the element reference on both the dispose and the finalizer path, before
        /// components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            mHostedBoxElement = null;

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default 152x152 size and a fixed 7pt font, and wires the mouse handlers that
        /// implement dragging.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular);
            Margin = new Padding(2, 3, 2, 3);
            Name = "TransformationItemCtrl";
            Size = new Size(152, 152);
            MouseMove += new MouseEventHandler(MoveableControl_MouseMove);
            MouseDown += new MouseEventHandler(MoveableControl_MouseDown);
            ResumeLayout(false);
        }
    }
}
