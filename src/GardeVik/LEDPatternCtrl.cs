/*
 * A Windows Forms user control that draws a row or column of pill-shaped LEDs, each filled from a
 * fixed color palette, and lets the user select LEDs and recolor them. The LED array holds two
 * patterns of equal length, 'on' and 'off'. Paint shows one half of it, chosen by the style and
 * the display state, or in demo mode by a timer that switches halves on each tick. Mouse, keyboard
 * and menu handlers change the selection and the state. Each state change goes through
 * updateFromGUI, which keeps the timer, the menu checks and the display in step. Each SingleLED
 * keeps the outline built when it was last drawn, so hit testing only finds LEDs that have been
 * painted at least once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Drawing.Drawing2D;

using log4net;

namespace GardeVik
{
    /// <summary>
    /// These attributes make the control appear in the designer toolbox and at design time;
    /// DesignMode checks below turn off all interaction there.
    /// </summary>
    [ToolboxItem(true)]
    [DesignTimeVisible(true)]
    public class LEDPatternCtrl : UserControl
    {
        #region Fields

        /// <summary>
        /// Counts timer ticks, and only its parity is read: even shows the 'on' half and odd shows
        /// the 'off' half in demo mode. Being a uint, it wraps from 4294967295 (odd) to 0 (even),
        /// so the alternation keeps going past the wrap.
        /// </summary>
        private uint mLEDTimeCounter;
        /// <summary>
        /// Holds both patterns in one array. For Length 2N, entries 0..N-1 are the 'on' pattern and
        /// N..2N-1 the 'off' pattern, and entries i and i+N stand for the same physical LED.
        /// Selection is kept equal on each pair, while color indices are set per half. The field
        /// stays null until LEDs is assigned.
        /// </summary>
        private SingleLED[] mLEDs;
        private LEDPatternStyle mStyle;
        private DisplayState mDisplayState;
        private bool mDemoEnabled;
        private bool mReadOnly;
        /// <summary>
        /// Drag anchor: Location is where the left button went down and Size is the absolute
        /// distance to the pointer, so this rectangle is not normalized.
        /// </summary>
        private Rectangle mSelectionRect;
        /// <summary>
        /// Normalized copy of mSelectionRect with its location moved to the top-left corner.
        /// OnPaint draws it as the selection frame, and OnMouseUp hit-tests it against the LED
        /// cells.
        /// </summary>
        private Rectangle mSelectionDrawRect;
        /// <summary>
        /// Set once a left drag without Ctrl or Shift moves, and cleared on mouse up. OnPaint draws
        /// the frame only while it is set.
        /// </summary>
        private bool mSelecting;

        /// <summary>
        /// Shared by every SingleLED through the ref parameter of draw, which creates, replaces and
        /// disposes it.
        /// </summary>
        private Font mTextFont;

        /// <summary>
        /// Slow and fast blink intervals in milliseconds. The property setters reject values under
        /// 50, and updateFromGUI copies the one that matches the style into the timer.
        /// </summary>
        private int mSlowBlinkRate = 400;
        private int mFastBlinkRate = 200;

        /// <summary>
        /// Allows the pattern menu on right clicks in empty space. OnMouseDown also checks
        /// mContextMenuHidden before showing it.
        /// </summary>
        private bool mPatternContextMenu = true;

        private bool mContextMenuHidden;

        private IContainer components;
        private ContextMenuStrip cmsLEDMenu;
        private Timer tmrLEDs;
        private ContextMenuStrip cmsLEDPatternMenu;
        private ToolStripMenuItem tsmiLEDPatternModeSolid;
        private ToolStripMenuItem tsmiLEDPatternModeSlow;
        private ToolStripMenuItem tsmiLEDPatternModeFast;
        private ToolStripMenuItem tsmiLEDPatternShowOff;
        private ToolStripMenuItem tsmiLEDPatternShowOn;
        private ToolStripMenuItem tsmiLEDPatternDemo;

        /// <summary>
        /// Raised after a color chosen from the LED menu has been written to the selected LEDs.
        /// </summary>
        public event EventHandler OnColorChanged;

        /// <summary>
        /// Uses the same 16 names in the same order as mDefinedColors, but with explicit RGB
        /// values. The order matters because LED color indices and menu item tags are positions in
        /// these tables.
        /// </summary>
        public static DefinedColors[] mDefinedColorsDDU8 = new DefinedColors[]
        {
            new DefinedColors( "Black (off)", Color.Black  ),
            new DefinedColors( "Red",         Color.FromArgb(255, 0, 0)),
            new DefinedColors( "Yellow",      Color.FromArgb(240, 240, 0)),
            new DefinedColors( "Green",       Color.FromArgb(0, 255, 0)),
            new DefinedColors(  "Cyan",       Color.FromArgb(0, 240, 240)),
            new DefinedColors(  "Blue",       Color.FromArgb(0, 0, 255)),
            new DefinedColors(  "Magenta",    Color.FromArgb(252, 0, 63)),
            new DefinedColors(  "Orange",     Color.FromArgb(255, 128, 0)),
            new DefinedColors(  "LightGreen", Color.FromArgb(63, 252, 0)),
            new DefinedColors(  "MediumGreen",Color.FromArgb(0, 255, 112)),
            new DefinedColors(  "LightBlue",  Color.FromArgb(0, 64, 247)),
            new DefinedColors(  "LightMagenta", Color.FromArgb(240, 0, 255)),
            new DefinedColors(  "LightRed",   Color.FromArgb(255, 0, 15)),
            new DefinedColors(  "White",      Color.FromArgb(255, 255, 255)),
            new DefinedColors(  "",           Color.Empty),
            new DefinedColors(  "Transparent", Color.Transparent)
        };

        /// <summary>
        /// Palette indexed by SingleLED color index. Entry 0 is black (off), entry 14 holds
        /// Color.Empty and is left out of the color menu, and entry 15 is Transparent, which gets a
        /// hatched look in both the menu and the LED.
        /// </summary>
        public static DefinedColors[] mDefinedColors = new DefinedColors[]
        {
            new DefinedColors( "Black (off)", Color.Black  ),
            new DefinedColors( "Red",         Color.Red ), 
            new DefinedColors( "Yellow",      Color.Yellow ), 
            new DefinedColors( "Green",       Color.Green ),
            new DefinedColors(  "Cyan",       Color.Cyan ), 
            new DefinedColors(  "Blue",       Color.Blue ), 
            new DefinedColors(  "Magenta",    Color.Magenta ), 
            new DefinedColors(  "Orange",     Color.Orange ), 
            new DefinedColors(  "LightGreen", Color.LightGreen ), 
            new DefinedColors(  "MediumGreen",Color.MediumSeaGreen ),
            new DefinedColors(  "LightBlue",  Color.LightSkyBlue ), 
            new DefinedColors(  "LightMagenta", Color.FromArgb(255, 112, 255) ),
            new DefinedColors(  "LightRed",   Color.FromArgb(255, 85, 30) ),
            new DefinedColors(  "White",      Color.White ),
            new DefinedColors(  "",           Color.Empty),
            new DefinedColors(  "Transparent", Color.Transparent)
        };

        #endregion

        #region Constructor

        public LEDPatternCtrl() : base()
        {
            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer does all drawing in
            // OnPaint into a back buffer, which avoids flicker from the repeated timer repaints.
            // ResizeRedraw repaints on each resize so the LED cells are laid out again.
            SetStyle(ControlStyles.UserPaint
                   | ControlStyles.ResizeRedraw
                   | ControlStyles.AllPaintingInWmPaint
                   | ControlStyles.OptimizedDoubleBuffer, true);

            // Creates the menus and the timer. updateFromGUI and the blink rate setters touch
            // these objects, so those members can only run after this call.
            InitializeComponent();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Menu item used for the Transparent palette entry; it paints a hatched background before
        /// the normal item drawing.
        /// </summary>
        public class ToolStripMenuItemEx : ToolStripMenuItem
        {
            public ToolStripMenuItemEx(string text, Image image, EventHandler onClick)
                : base(text, image, onClick) { }

            /// <summary>
            /// Custom drawing of the menu item background
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                GraphicsPath gp = new GraphicsPath();
                // Shrinks the clip rectangle by one pixel on each side, then fills it with a
                // backward-diagonal hatch of palette entry 15 over the system control color.
                // base.OnPaint then draws the item text on top.
                Rectangle paddingfill = e.ClipRectangle;
                paddingfill.Inflate(-1, -1);
                gp.AddLine(new Point(paddingfill.X, paddingfill.Y), new Point(paddingfill.Width, paddingfill.Height));
                using (Brush background = new HatchBrush(HatchStyle.BackwardDiagonal, mDefinedColors[15].Color, SystemColors.Control))
                {
                    e.Graphics.FillRectangle(background, paddingfill);
                }
                base.OnPaint(e);
            }

        }
        /// <summary>
        /// Paints LEDs
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Draws at no offset: background, the visible LED half and the focus rectangle. The
            // selection frame is drawn after this call so the LEDs do not cover it.
            paint(mDisplayState, Point.Empty, e);

            if (!mReadOnly && !DesignMode)
            {
                if (mSelecting && mSelectionDrawRect.Size != Size.Empty)
                {
                    ControlPaint.DrawSelectionFrame(e.Graphics, true, mSelectionDrawRect, Rectangle.Empty, Color.Gray);
                }
            }
        }


        /// <summary>
        /// Handles shortcuts only when the control is interactive. Returning true keeps arrow keys
        /// from moving focus to another control, even in Solid style where they change nothing.
        /// Ctrl+A marks every entry in both halves as selected. Read-only and design mode fall
        /// through to base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!mReadOnly && !DesignMode)
            {
                switch (keyData)
                {
                    case Keys.Left:
                    case Keys.Up:
                        // PerformClick goes through tsmiLEDPatternShow_Click, so the state, the
                        // menu checks and the repaint stay in step just as for a menu click.
                        if (mStyle != LEDPatternStyle.Solid)
                            tsmiLEDPatternShowOn.PerformClick();
                        return true;
                    case Keys.Right:
                    case Keys.Down:
                        if (mStyle != LEDPatternStyle.Solid)
                            tsmiLEDPatternShowOff.PerformClick();
                        return true;
                    case Keys.Control | Keys.A:
                        if (mLEDs != null)
                        {
                            for (int i = mLEDs.Length - 1; i >= 0; i--)
                            {
                                var led = mLEDs[i];
                                led.State |= LEDState.Selected;
                            }
                        }

                        Refresh();
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Clearing ContextMenuStrip here stops any context menu from opening in read-only or
            // design mode.
            if (mReadOnly || DesignMode)
            {
                ContextMenuStrip = null;
                return;
            }

            switch (e.Button)
            {
                // Handle Ctrl + Left mouse led select/deselect
                case MouseButtons.Left:
                    if (mLEDs == null)
                        return;

                    // Records the anchor for a possible drag selection; OnMouseMove measures from
                    // here.
                    mSelectionRect.Location = e.Location;
                    mSelectionRect.Size = Size.Empty;

                    // Hit-testing uses the half that is shown. Each pair is updated through i + half.
                    int half = mLEDs.Length / 2;
                    int shown = visibleOffset();
                    for (int i = half - 1; i >= 0; i--)
                    {
                        var ledMain = mLEDs[i];
                        // Hits are tested against the visible half, whose outlines were built by
                        // the latest paint. The result is always written to entry i and its
                        // partner i + half. Example: with 16 entries and the 'off' half showing, a
                        // hit on entry 11 updates entries 3 and 11.
                        if (mLEDs[i + shown].contains(e.Location))
                        {
                            // Ctrl or Shift toggles only this LED. Both entries of the pair get
                            // the flipped state of entry i, and other LEDs keep their selection.
                            if ((ModifierKeys & Keys.Control) > 0 || (ModifierKeys & Keys.Shift) > 0)
                            {
                                var ledOffset = mLEDs[i + half];
                                var newState = (ledMain.State & LEDState.Selected) > 0 ? ledMain.State & ~LEDState.Selected : ledMain.State | LEDState.Selected;
                                ledOffset.State = newState;
                                ledMain.State = newState;
                            }
                            else
                            {
                                // A plain click makes this LED the only selected one and clears
                                // Selected on every other pair.
                                ledMain.State = mLEDs[i + half].State = ledMain.State | LEDState.Selected;

                                for (int j = half - 1; j >= 0; j--)
                                {
                                    var ledSingle = mLEDs[j];
                                    if (ledSingle != ledMain)
                                    {
                                        ledSingle.State = mLEDs[j + half].State = ledSingle.State & ~LEDState.Selected;
                                    }
                                }
                            }

                            Refresh();
                            return;
                        }
                    }

                    // A left click outside every LED clears the whole selection.
                    for (int i = half - 1; i >= 0; i--)
                    {
                        var led = mLEDs[i];
                        led.State = mLEDs[i + half].State = led.State & ~LEDState.Selected;
                    }

                    Refresh();
                    break;

                // Select context menus
                case MouseButtons.Right:
                    if (mLEDs != null)
                    {
                        half = mLEDs.Length / 2;
                        shown = visibleOffset();
                        for (int i = half - 1; i >= 0; i--)
                        {
                            var ledMain = mLEDs[i];
                            // A right click over an LED opens the color menu. Assigning
                            // ContextMenuStrip here, while the button is still down, decides which
                            // menu this click opens.
                            if (mLEDs[i + shown].contains(e.Location))
                            {
                                ContextMenuStrip = cmsLEDMenu;
                                return;
                            }
                        }
                    }

                    // Empty space gets the pattern menu only when it is enabled and not hidden;
                    // otherwise no menu opens.
                    ContextMenuStrip = (mPatternContextMenu && !mContextMenuHidden) ? cmsLEDPatternMenu : null;
                    break;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Selection feature only in member and write mode of control allowed
            if (mReadOnly || DesignMode || mDemoEnabled || e.Button != MouseButtons.Left)
                return;

            // Drags with Ctrl or Shift held are ignored, so modifier clicks toggle single LEDs
            // instead of starting a rectangle selection.
            if ((ModifierKeys & Keys.Control) > 0 || (ModifierKeys & Keys.Shift) > 0)
                return;

            mSelecting = true;

            // Calculate new rect
            mSelectionRect.Size = new Size(Math.Abs(e.X - mSelectionRect.X), Math.Abs(e.Y - mSelectionRect.Y));

            if (mSelectionRect.Size != Size.Empty)
            {
                mSelectionDrawRect = mSelectionRect;

                // When the pointer is left of or above the anchor, the drawn rectangle starts at
                // the pointer coordinate so its size stays positive.
                if (e.X < mSelectionDrawRect.X)
                    mSelectionDrawRect.Location = new Point(e.X, mSelectionDrawRect.Top);

                if (e.Y < mSelectionRect.Y)
                    mSelectionDrawRect.Location = new Point(mSelectionDrawRect.Left, e.Y);

                Refresh();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (mReadOnly || DesignMode || mDemoEnabled || e.Button != MouseButtons.Left)
                return;

            if (mSelecting)
            {
                mSelecting = false;

                // Drags under 5 pixels in both directions are ignored, so the selection made by
                // OnMouseDown stays in place. Example: a 3x4 drag changes nothing, while 6x2
                // applies the rectangle.
                if (mLEDs != null && (mSelectionDrawRect.Size.Width >= 5 || mSelectionDrawRect.Size.Height >= 5))
                {
                    int half = mLEDs.Length / 2;
                    int shown = visibleOffset();
                    for (int i = half - 1; i >= 0; i--)
                    {
                        var led = mLEDs[i];
                        // Tests the rectangle against each LED's whole cell (ClientRectangle), not
                        // its pill outline, and any overlap selects it. LEDs outside the rectangle
                        // are deselected, so a drag replaces the selection on both halves of each
                        // pair.
                        if (mSelectionDrawRect.Contains(mLEDs[i + shown].ClientRectangle) || mSelectionDrawRect.IntersectsWith(mLEDs[i + shown].ClientRectangle))
                            led.State = mLEDs[i + half].State = led.State | LEDState.Selected;
                        else
                            led.State = mLEDs[i + half].State = led.State & ~LEDState.Selected;
                    }
                }
            }

            // Resets both rectangles even when no drag happened, so the next drag starts from an
            // empty size.
            mSelectionDrawRect.Size = Size.Empty;
            mSelectionRect.Size = Size.Empty;

            Refresh();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            // Leaving the control clears Selected on every entry of both halves. The repaint then
            // also drops the focus rectangle.
            if (!mReadOnly && !DesignMode)
            {
                if (mLEDs != null)
                {
                    foreach (var led in mLEDs)
                        led.State &= ~LEDState.Selected;
                }

                Refresh();
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            if (!mReadOnly && !DesignMode)
            {
                // Repaints so that paint draws the focus rectangle now that Focused is true.
                Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns both context menus and the timer, because they were created with it
            // in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Members

        /// <summary>
        /// Setting the style goes through updateFromGUI. That call starts or stops the demo timer,
        /// sets the timer interval for the style, updates the menu checks and repaints.
        /// </summary>
        [DefaultValue(LEDPatternStyle.Solid)]
        [Category("DORROVIK Gui Appearance"), Description("Sets a value which mode the pattern is using.")]
        public LEDPatternStyle PatternStyle
        {
            get
            {
                return mStyle;
            }
            set
            {
                mStyle = value;
                updateFromGUI();
            }
        }

        /// <summary>
        /// Only matters for the blinking styles outside demo mode, where it picks the half that
        /// paint shows and the half that color changes apply to.
        /// </summary>
        [DefaultValue(DisplayState.On)]
        [Category("DORROVIK Gui Appearance"), Description("Sets a value which state of the LEDs should be displayed (only valid if BlinkRate is not None).")]
        public DisplayState PatternState
        {
            get
            {
                return mDisplayState;
            }
            set
            {
                mDisplayState = value;
                updateFromGUI();
            }
        }

        /// <summary>
        /// The setter writes the timer interval directly, whichever style is active. updateFromGUI
        /// writes the interval for the current style again each time it runs.
        /// </summary>
        [DefaultValue(400)]
        [Category("DORROVIK Gui Appearance"), Description("Sets the slow blink rate in ms.")]
        public int BlinkRateSlow
        {
            get
            {
                return mSlowBlinkRate;
            }
            set
            {
                if (value < 50)
                {
                    throw new ArgumentException("Value should be at least 50ms");
                }
                mSlowBlinkRate = value;
                tmrLEDs.Interval = mSlowBlinkRate;
            }
        }

        /// <summary>
        /// Same rule as BlinkRateSlow: the minimum is 50 ms, and the value goes straight into the
        /// timer interval.
        /// </summary>
        [DefaultValue(200)]
        [Category("DORROVIK Gui Appearance"), Description("Sets the fast blink rate in ms.")]
        public int BlinkRateFast
        {
            get
            {
                return mFastBlinkRate;
            }
            set
            {
                if (value < 50)
                {
                    throw new ArgumentException("Value should be at least 50ms");
                }
                mFastBlinkRate = value;
                tmrLEDs.Interval = mFastBlinkRate;
            }
        }

        /// <summary>
        /// With a blinking style, enabling demo mode starts the timer that switches halves. It also
        /// disables the show on/off menu items, the drag selection and the drawing of selection
        /// outlines.
        /// </summary>
        [DefaultValue(false)]
        [Category("DORROVIK Gui Appearance"), Description("Enables or disables the demo mode.")]
        public bool DemoMode
        {
            get
            {
                return mDemoEnabled;
            }
            set
            {
                mDemoEnabled = value;
                updateFromGUI();
            }
        }

        /// <summary>
        /// Detaches the pattern menu if it is currently attached. OnMouseDown reads the new value
        /// on the next right click and chooses the menu again.
        /// </summary>
        [DefaultValue(true)]
        [Category("DORROVIK Gui Appearance"), Description("Enables or disables the controls context menu.")]
        public bool EnablePatternContextMenu
        {
            get
            {
                return mPatternContextMenu;
            }
            set
            {
                mPatternContextMenu = value;
                if (ContextMenuStrip == cmsLEDPatternMenu)
                    ContextMenuStrip = null;
            }
        }

        /// <summary>
        /// Read-only mode turns off selection, keyboard shortcuts, both context menus and the focus
        /// rectangle.
        /// </summary>
        [DefaultValue(false)]
        [Category("DORROVIK Gui Appearance"), Description("Enables or disables the readonly mode.")]
        public bool ReadOnly
        {
            get
            {
                return mReadOnly;
            }
            set
            {
                mReadOnly = value;
                updateFromGUI();
            }
        }

        /// <summary>
        /// The getter returns a new array of all 2N color indices in array order: the 'on' half
        /// first, then the 'off' half. Changing that array does not affect the control.
        /// </summary>
        [Category("DORROVIK Gui Appearance"), Description("Defines the LED color indizes (in on/off mode).")]
        public int[] LEDs
        {
            get
            {
                if (mLEDs == null)
                {
                    return null;
                }
                else
                {
                    int[] _colorIndizes = new int[mLEDs.Length];
                    for (int i = _colorIndizes.Length - 1; i >= 0; i--)
                    {
                        _colorIndizes[i] = mLEDs[i].ColorIndex;
                    }
                    return _colorIndizes;
                }
            }
            set
            {
                // Null is treated as an empty array, which leaves zero LEDs; paint then draws only
                // the background.
                value = value ?? new int[0];

                // Check whether we have been initialized
                if (mLEDs == null || value.Length != mLEDs.Length)
                {
                    mLEDs = new SingleLED[value.Length];
                    for (int i = value.Length - 1; i >= 0; i--)
                    {
                        mLEDs[i] = new SingleLED(value[i]);
                    }
                }
                else
                {
                    for (int i = value.Length - 1; i >= 0; i--)
                    {
                        mLEDs[i].ColorIndex = value[i];
                    }
                }

                Refresh();
            }
        }

        /// <summary>
        /// Hides the pattern menu on right clicks in empty space without affecting the per-LED
        /// color menu. It takes effect on the next right click.
        /// </summary>
        public bool ContextMenuHidden
        {
            get
            {
                return mContextMenuHidden;
            }
            set
            {
                mContextMenuHidden = value;
            }
        }

        /// <summary>
        /// Chooses left-to-right or top-to-bottom layout when paint runs. Setting it does not
        /// repaint.
        /// </summary>
        public Orientation Orientation { get; set; }

        #endregion

        #region Patterns

        /// <summary>
        /// Draws into e.Graphics at ClientRectangle moved by offset; OnPaint passes Point.Empty.
        /// The background is filled even when there are no LEDs.
        /// </summary>
        internal void paint(DisplayState state, Point offset, PaintEventArgs e)
        {
            Rectangle _rect = ClientRectangle;
            _rect.Offset(offset);

            using (Brush _clientBrush = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(_clientBrush, _rect);
            }

            if (mLEDs == null)
            {
                return;
            }

            SmoothingMode _oldSmoothingMode = e.Graphics.SmoothingMode;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            int _halfLEDCount = mLEDs.Length / 2; // Length / 2 since ON state and OFF state will be needed

            int _start = 0;
            int _end = 0;

            // Decide which states to draw
            switch (mStyle)
            {
                case LEDPatternStyle.Solid:
                    _start = 0;
                    _end = _halfLEDCount;
                    break;
                case LEDPatternStyle.FastBlinking:
                case LEDPatternStyle.SlowBlinking:
                    // In demo mode the timer parity picks the half; outside demo mode the display
                    // state does. Solid style always shows the 'on' half, whatever the demo flag.
                    if (mDemoEnabled)
                    {
                        if (mLEDTimeCounter % 2 == 0)
                        {
                            _start = 0;
                            _end = _halfLEDCount;
                        }
                        else
                        {
                            _start = _halfLEDCount;
                            _end = mLEDs.Length;
                        }
                    }
                    else
                    {
                        switch (state)
                        {
                            case DisplayState.On:
                                _start = 0;
                                _end = _halfLEDCount;
                                break;
                            case DisplayState.Off:
                                _start = _halfLEDCount;
                                _end = mLEDs.Length;
                                break;
                        }
                    }
                    break;
            }

            // Horizontal LEDs
            if (Orientation == Orientation.Horizontal)
            {
                // Example: width 508 with 8 LEDs per half gives 63.5 per cell. Cells are 63 wide
                // at x = 0, 63, 127, 190 and so on, since each position is truncated separately
                // and rounding does not add up. Using i - _start puts 'off' LED k exactly where
                // 'on' LED k sits.
                float _frameWidth = (float)_rect.Width / _halfLEDCount;
                Rectangle _ledRect = _rect;
                _ledRect.Width = (int)_frameWidth;

                for (int i = _start; i < _end; i++)
                {
                    _ledRect.Location = new Point((int)((i - _start) * _frameWidth), _rect.Top);
                    _ledRect.Offset(_rect.Left, 0);

                    string text = string.Empty;
                    switch (mStyle)
                    {
                        case LEDPatternStyle.FastBlinking:
                        case LEDPatternStyle.SlowBlinking:
                            // Blinking styles label every LED with the half being shown; Solid
                            // leaves the text empty.
                            text = _start == 0 ? "on" : "off";
                            break;
                    }

                    // Selection outlines are hidden while the demo item is checked. draw also
                    // stores the cell rectangle and outline that contains and ClientRectangle
                    // later use.
                    mLEDs[i].draw(i, e.Graphics, _ledRect, ref mTextFont, text, !tsmiLEDPatternDemo.Checked);
                }
            }
            // Vertical LEDs
            else
            {
                float _frameHeight = (float)_rect.Height / _halfLEDCount;
                Rectangle _ledRect = _rect;
                _ledRect.Height = (int)_frameHeight;

                for (int i = _start; i < _end; i++)
                {
                    _ledRect.Location = new Point(_rect.Left, (int)((i - _start) * _frameHeight));
                    _ledRect.Offset(0, _rect.Top);

                    string text = string.Empty;
                    switch (mStyle)
                    {
                        case LEDPatternStyle.FastBlinking:
                        case LEDPatternStyle.SlowBlinking:
                            text = _start == 0 ? "on" : "off";
                            break;
                    }

                    mLEDs[i].draw(i, e.Graphics, _ledRect, ref mTextFont, text, !tsmiLEDPatternDemo.Checked);
                }
            }

            // Restores the caller's smoothing mode, because the Graphics object belongs to the
            // paint event.
            e.Graphics.SmoothingMode = _oldSmoothingMode;

            // Draw focusrect if control is focused and we are in interactive mode
            if (!mReadOnly && !mDemoEnabled && !DesignMode && Focused)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, _rect);
            }
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Returns the index offset of the half that paint shows, using the same rule. Solid style,
        /// the 'on' state and even demo ticks give 0; otherwise it gives half the length. Example:
        /// 16 entries, blinking, Off gives 8, so hit tests use entries 8..15.
        /// </summary>
        private int visibleOffset()
        {
            if (mLEDs == null || mStyle == LEDPatternStyle.Solid)
                return 0;
            bool off = mDemoEnabled ? mLEDTimeCounter % 2 != 0 : mDisplayState == DisplayState.Off;
            return off ? mLEDs.Length / 2 : 0;
        }

        private void updateFromGUI()
        {
            // The timer runs only for demo mode with a blinking style, so switching to Solid or
            // leaving demo mode stops it.
            if (mDemoEnabled && mStyle != LEDPatternStyle.Solid)
            {
                tmrLEDs.Start();
            }
            else
            {
                tmrLEDs.Stop();
            }

            switch (mStyle)
            {
                case LEDPatternStyle.Solid:
                    // Exactly one style item stays checked. The show on/off items are disabled and
                    // unchecked, because Solid has only the 'on' half.
                    tsmiLEDPatternModeSolid.Checked = true;
                    tsmiLEDPatternModeSlow.Checked = tsmiLEDPatternModeFast.Checked = !tsmiLEDPatternModeSolid.Checked;
                    tsmiLEDPatternShowOn.Enabled = tsmiLEDPatternShowOff.Enabled = false;
                    tsmiLEDPatternShowOn.Checked = tsmiLEDPatternShowOff.Checked = false;
                    break;
                case LEDPatternStyle.SlowBlinking:
                    // Switch to slow blink rate
                    tmrLEDs.Interval = mSlowBlinkRate;

                    tsmiLEDPatternModeSlow.Checked = true;
                    tsmiLEDPatternModeSolid.Checked = tsmiLEDPatternModeFast.Checked = !tsmiLEDPatternModeSlow.Checked;
                    // Manual on/off choice is allowed only outside demo mode.
                    tsmiLEDPatternShowOn.Enabled = tsmiLEDPatternShowOff.Enabled = !mDemoEnabled;
                    // Checks 'on' when neither show item is checked outside demo mode. The
                    // mDisplayState switch below then sets both checks anyway.
                    if (!tsmiLEDPatternDemo.Checked && !tsmiLEDPatternShowOn.Checked && !tsmiLEDPatternShowOff.Checked)
                    {
                        tsmiLEDPatternShowOn.Checked = true;
                    }
                    break;
                case LEDPatternStyle.FastBlinking:
                    // Switch to fast blink rate
                    tmrLEDs.Interval = mFastBlinkRate;

                    tsmiLEDPatternModeFast.Checked = true;
                    tsmiLEDPatternModeSlow.Checked = tsmiLEDPatternModeSolid.Checked = !tsmiLEDPatternModeFast.Checked;
                    tsmiLEDPatternShowOn.Enabled = tsmiLEDPatternShowOff.Enabled = !mDemoEnabled;
                    if (!tsmiLEDPatternDemo.Checked && !tsmiLEDPatternShowOn.Checked && !tsmiLEDPatternShowOff.Checked)
                    {
                        tsmiLEDPatternShowOn.Checked = true;
                    }
                    break;
            }

            tsmiLEDPatternDemo.Checked = mDemoEnabled;

            // Set display state to check box status
            switch (mStyle)
            {
                case LEDPatternStyle.SlowBlinking:
                case LEDPatternStyle.FastBlinking:
                    // The show checks mirror mDisplayState. onColorSelected reads
                    // tsmiLEDPatternShowOn to decide which half to recolor, so the two must agree.
                    switch (mDisplayState)
                    {
                        case DisplayState.On:
                            tsmiLEDPatternShowOn.Checked = true;
                            tsmiLEDPatternShowOff.Checked = false;
                            break;
                        case DisplayState.Off:
                            tsmiLEDPatternShowOn.Checked = false;
                            tsmiLEDPatternShowOff.Checked = true;
                            break;
                    }
                    break;
            }

            Refresh();
        }

        /// <summary>
        /// Builds the color menu again on each opening, for the LED under the cursor.
        /// </summary>
        private void cmsLEDMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // No LEDs or demo mode cancels the menu.
            if (mLEDs == null || tsmiLEDPatternDemo.Checked)
            {
                e.Cancel = true;
                return;
            }

            cmsLEDMenu.SuspendLayout();
            try
            {
                cmsLEDMenu.Items.Clear();
                int halfLength = mLEDs.Length / 2;
                for (int i = halfLength - 1; i >= 0; i--)
                {
                    SingleLED led = mLEDs[i];
                    // The Opening event carries no mouse location, so the cursor position is
                    // converted to client coordinates and tested against the visible half.
                    if (mLEDs[i + visibleOffset()].contains(PointToClient(Cursor.Position)))
                    {
                        // Right-clicking an unselected LED makes it the only selection, while
                        // right-clicking one that is already selected keeps a multi-selection. The
                        // color chosen then applies to all selected LEDs.
                        if ((led.State & LEDState.Selected) == 0)
                        {
                            led.State = mLEDs[i + halfLength].State = led.State | LEDState.Selected;

                            for (int j = halfLength - 1; j >= 0; j--)
                            {
                                SingleLED selected = mLEDs[j];
                                if (selected != led)
                                {
                                    selected.State = mLEDs[j + halfLength].State = led.State & ~LEDState.Selected;
                                }
                            }
                        }

                        Refresh();

                        cmsLEDMenu.Tag = led;
                        cmsLEDMenu.Items.Clear();

                        for (int j = 0; j < mDefinedColors.Length; j++)
                        {
                            // Skips the Color.Empty entry (index 14), but every other item keeps
                            // its palette index as Tag.
                            if (mDefinedColors[j].Color == Color.Empty)
                            {
                                continue;
                            }

                            ToolStripMenuItem _newColor = new ToolStripMenuItem(mDefinedColors[j].Name, null, onColorSelected);
                            // The tag is the palette index that onColorSelected writes into the
                            // LEDs.
                            _newColor.Tag = j;

                            // Black gets window-colored text so its name stays readable on the
                            // black background.
                            if (j == 0)
                            {
                                _newColor.ForeColor = SystemColors.Window;
                            }
                            if (j < 15)
                            {
                                _newColor.BackColor = mDefinedColors[j].Color;
                            }
                            // Index 15 (Transparent) is replaced with the hatched
                            // ToolStripMenuItemEx instead of a solid back color.
                            if (j == 15)
                            {
                                _newColor = new ToolStripMenuItemEx(mDefinedColors[j].Name, null, onColorSelected);

                                _newColor.Tag = j;
                            }
                            cmsLEDMenu.Items.Add(_newColor);
                        }
                    }
                }
            }
            finally
            {
                cmsLEDMenu.ResumeLayout();
                // When the cursor is over no LED, no items were added, so the menu is cancelled
                // instead of opening empty.
                e.Cancel = (cmsLEDMenu.Items.Count == 0);
            }
        }

        /// <summary>
        /// Writes the palette index from the clicked item's tag into selected LEDs of the visible
        /// half only, so the 'on' and 'off' patterns are colored separately. Example: blinking with
        /// the 'off' item checked and 8 LEDs per half updates entries 8..15. OnColorChanged is
        /// raised afterwards.
        /// </summary>
        private void onColorSelected(object sender, EventArgs e)
        {
            int _halfLEDCount = mLEDs.Length / 2;
            int _upper = 0;
            int _lower = 0;

            // Decide which states to draw
            switch (mStyle)
            {
                case LEDPatternStyle.Solid:
                    _lower = 0;
                    _upper = _halfLEDCount;
                    break;
                case LEDPatternStyle.FastBlinking:
                case LEDPatternStyle.SlowBlinking:
                    if (tsmiLEDPatternShowOn.Checked)
                    {
                        _lower = 0;
                        _upper = _halfLEDCount;
                    }
                    else
                    {
                        _lower = _halfLEDCount;
                        _upper = mLEDs.Length;
                    }
                    break;
            }

            for (int i = _upper - 1; i >= _lower; i--)
            {
                SingleLED _led = mLEDs[i];
                if ((_led.State & LEDState.Selected) != 0)
                {
                    _led.ColorIndex = (int)((sender as ToolStripMenuItem).Tag);
                }
            }

            Refresh();

            OnColorChanged?.Invoke(this, EventArgs.Empty);
        }

        private void tmrLEDs_Tick(object sender, EventArgs e)
        {
            // Only the parity changes here; paint reads it to choose which half to draw.
            mLEDTimeCounter++;
            Refresh();
        }

        private void tsmiLEDPatternMode_Click(object sender, EventArgs e)
        {
            // Clicking the item that is already checked leaves mStyle as it is, but updateFromGUI
            // still resyncs and repaints.
            if (sender == tsmiLEDPatternModeSolid && !tsmiLEDPatternModeSolid.Checked)
            {
                // Update a possible change
                mStyle = LEDPatternStyle.Solid;
            }
            else if (sender == tsmiLEDPatternModeSlow && !tsmiLEDPatternModeSlow.Checked)
            {
                // Update a possible change
                mStyle = LEDPatternStyle.SlowBlinking;
            }
            else if (sender == tsmiLEDPatternModeFast && !tsmiLEDPatternModeFast.Checked)
            {
                mStyle = LEDPatternStyle.FastBlinking;
            }

            updateFromGUI();
        }

        private void tsmiLEDPatternShow_Click(object sender, EventArgs e)
        {
            // The items do not check on click themselves. updateFromGUI sets their checks from
            // mDisplayState, and clicking the checked item does nothing.
            if (sender == tsmiLEDPatternShowOff && !tsmiLEDPatternShowOff.Checked)
            {
                // Update a possible change
                mDisplayState = DisplayState.Off;

                updateFromGUI();
            }
            else if (sender == tsmiLEDPatternShowOn && !tsmiLEDPatternShowOn.Checked)
            {
                // Update a possible change
                mDisplayState = DisplayState.On;

                updateFromGUI();
            }
        }

        private void tsmiLEDPatternDemo_Click(object sender, EventArgs e)
        {
            // Toggling the field and then calling updateFromGUI starts or stops the timer and
            // syncs the Demo check.
            mDemoEnabled = !mDemoEnabled;

            updateFromGUI();
        }

        /// <summary>
        /// Builds both context menus and the timer. The show items start disabled and the Solid
        /// item checked, matching the default Solid style. The 200 ms interval holds until
        /// updateFromGUI sets the rate for a blinking style.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            tsmiLEDPatternModeSolid = new ToolStripMenuItem();
            tsmiLEDPatternModeSlow = new ToolStripMenuItem();
            tsmiLEDPatternModeFast = new ToolStripMenuItem();
            cmsLEDMenu = new ContextMenuStrip(components);
            tmrLEDs = new Timer(components);
            cmsLEDPatternMenu = new ContextMenuStrip(components);
            tsmiLEDPatternShowOn = new ToolStripMenuItem();
            tsmiLEDPatternShowOff = new ToolStripMenuItem();
            tsmiLEDPatternDemo = new ToolStripMenuItem();
            ToolStripMenuItem tsmiLEDPatternMode = new ToolStripMenuItem();
            cmsLEDPatternMenu.SuspendLayout();
            SuspendLayout();
            // 
            // tsmiLEDPatternMode
            // 
            tsmiLEDPatternMode.DropDownItems.AddRange(new ToolStripItem[] {
                tsmiLEDPatternModeSolid,
                tsmiLEDPatternModeSlow,
                tsmiLEDPatternModeFast});
            tsmiLEDPatternMode.Name = "tsmiLEDPatternMode";
            tsmiLEDPatternMode.Size = new Size(198, 22);
            tsmiLEDPatternMode.Text = "Blinkrate";
            // 
            // tsmiLEDPatternModeSolid
            // 
            tsmiLEDPatternModeSolid.Checked = true;
            tsmiLEDPatternModeSolid.CheckState = CheckState.Checked;
            tsmiLEDPatternModeSolid.Name = "tsmiLEDPatternModeSolid";
            tsmiLEDPatternModeSolid.Size = new Size(110, 22);
            tsmiLEDPatternModeSolid.Text = "None";
            tsmiLEDPatternModeSolid.Click += new EventHandler(tsmiLEDPatternMode_Click);
            // 
            // tsmiLEDPatternModeSlow
            // 
            tsmiLEDPatternModeSlow.Name = "tsmiLEDPatternModeSlow";
            tsmiLEDPatternModeSlow.Size = new Size(110, 22);
            tsmiLEDPatternModeSlow.Text = "Slow";
            tsmiLEDPatternModeSlow.Click += new EventHandler(tsmiLEDPatternMode_Click);
            // 
            // tsmiLEDPatternModeFast
            // 
            tsmiLEDPatternModeFast.Name = "tsmiLEDPatternModeFast";
            tsmiLEDPatternModeFast.Size = new Size(110, 22);
            tsmiLEDPatternModeFast.Text = "Fast";
            tsmiLEDPatternModeFast.Click += new EventHandler(tsmiLEDPatternMode_Click);
            // 
            // cmsLEDMenu
            // 
            cmsLEDMenu.Name = "cmsLEDMenu";
            cmsLEDMenu.Size = new Size(153, 26);
            cmsLEDMenu.Opening += new CancelEventHandler(cmsLEDMenu_Opening);
            // 
            // tmrLEDs
            // 
            tmrLEDs.Interval = 200;
            tmrLEDs.Tick += new EventHandler(tmrLEDs_Tick);
            // 
            // cmsLEDPatternMenu
            // 
            cmsLEDPatternMenu.Items.AddRange(new ToolStripItem[] {
                tsmiLEDPatternMode,
                tsmiLEDPatternShowOn,
                tsmiLEDPatternShowOff,
                tsmiLEDPatternDemo});
            cmsLEDPatternMenu.Name = "cmsLEDPatternMenu";
            cmsLEDPatternMenu.Size = new Size(199, 92);
            // 
            // tsmiLEDPatternShowOn
            // 
            tsmiLEDPatternShowOn.Enabled = false;
            tsmiLEDPatternShowOn.Name = "tsmiLEDPatternShowOn";
            tsmiLEDPatternShowOn.Size = new Size(198, 22);
            tsmiLEDPatternShowOn.Text = "Display the 'on' pattern";
            tsmiLEDPatternShowOn.Click += new EventHandler(tsmiLEDPatternShow_Click);
            // 
            // tsmiLEDPatternShowOff
            // 
            tsmiLEDPatternShowOff.Enabled = false;
            tsmiLEDPatternShowOff.Name = "tsmiLEDPatternShowOff";
            tsmiLEDPatternShowOff.Size = new Size(198, 22);
            tsmiLEDPatternShowOff.Text = "Display the 'off' pattern";
            tsmiLEDPatternShowOff.Click += new EventHandler(tsmiLEDPatternShow_Click);
            // 
            // tsmiLEDPatternDemo
            // 
            tsmiLEDPatternDemo.Name = "tsmiLEDPatternDemo";
            tsmiLEDPatternDemo.Size = new Size(198, 22);
            tsmiLEDPatternDemo.Text = "Demo";
            tsmiLEDPatternDemo.Click += new EventHandler(tsmiLEDPatternDemo_Click);
            // 
            // LEDPatternCtrl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "LEDPatternCtrl";
            Size = new Size(508, 160);
            cmsLEDPatternMenu.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Writes the style field directly, bypassing the PatternStyle setter, so the timer and
        /// menu checks are not updated here. The LEDs setter then rebuilds or updates the entries
        /// and repaints.
        /// </summary>
        internal void setData(LEDPatternStyle style, int[] ledColorIndizes)
        {
            mStyle = style;
            LEDs = ledColorIndizes;
        }

        #endregion

        #region Helper class

        /// <summary>
        /// Name and color pair used in the palette tables; Name becomes the text of the color menu
        /// item.
        /// </summary>
        public struct DefinedColors
        {
            public string Name;
            public Color Color;

            public DefinedColors(string name, Color color)
            {
                Name = name;
                Color = color;
            }
        }

        /// <summary>
        /// Chooses which half of the LED array is shown and recolored for blinking styles outside
        /// demo mode.
        /// </summary>
        public enum DisplayState
        {
            [Description("Display the 'on' state of the LEDs")]
            On = 0,
            [Description("Display teh 'off' states of the LEDs")]
            Off = 1
        }

        /// <summary>
        /// Solid shows only the 'on' half; both blinking styles can show either half and differ
        /// only in timer interval.
        /// </summary>
        public enum LEDPatternStyle
        {
            [Description("Solid colored LEDs")]
            Solid = 0,
            [Description("Slow blinking LEDs")]
            SlowBlinking = 1,
            [Description("Fast blinking LEDs")]
            FastBlinking = 2,
        }

        /// <summary>
        /// Flag set on LED entries; only Selected is defined, and the code sets and clears it with
        /// bitwise operations.
        /// </summary>
        [Flags]
        public enum LEDState
        {
            Selected = 2,
        }

        /// <summary>
        /// One LED entry: a palette index, selection flags, and the cell rectangle and outline
        /// cached by draw for later hit testing.
        /// </summary>
        private sealed class SingleLED
        {
            private const int mPenWidthSelected = 2;
            private const int mPenWidth = 2;

            private int mColorIndex;
            private LEDState mState;

            /// <summary>
            /// mRect is the cell rectangle the current outline was built for, also returned as
            /// ClientRectangle. It stays Empty until an outline is first built.
            /// </summary>
            private Rectangle mRect;
            private GraphicsPath mPath;

            private static readonly StringFormat mStringFormat = null;

            private readonly Color mBorderColorSelected = Color.Black;
            private readonly Color mBorderColor = SystemColors.HighlightText;

            /// <summary>
            /// One centered, no-wrap format is shared by every LED for its label text.
            /// </summary>
            static SingleLED()
            {
                mStringFormat = new StringFormat(StringFormatFlags.NoWrap);
                mStringFormat.LineAlignment = StringAlignment.Center;
                mStringFormat.Alignment = StringAlignment.Center;
            }

            public SingleLED(int colorIndex)
            {
                mColorIndex = colorIndex;
            }

            /// <summary>
            /// Leaves the color index at 0, the black (off) palette entry.
            /// </summary>
            internal SingleLED()
            {
            }

            public LEDState State
            {
                get
                {
                    return mState;
                }
                set
                {
                    mState = value;
                }
            }

            public int ColorIndex
            {
                get
                {
                    return mColorIndex;
                }
                set
                {
                    mColorIndex = value;
                }
            }

            public bool Active
            {
                get
                {
                    // Index 0 is black (off), so only positive indices count as lit.
                    return (mColorIndex > 0);
                }
            }

            public Rectangle ClientRectangle
            {
                get
                {
                    return mRect;
                }
            }

            internal void draw(int ledIndex, Graphics g, Rectangle rect, ref Font font, string text, bool drawSelectionState)
            {
                // The border is a fifth of the shorter cell side. Example: a 63x160 cell gives
                // border 12 and total 24, centers at x+21 and x+42, and two 24x152 ellipses
                // starting at x+9 and x+30, y+4.
                int _minimum = Math.Min(rect.Height, rect.Width);
                int _border = (int)(_minimum / 5d);
                int _total = 2 * _border;

                Point _handleTopLeft = new Point(rect.Left + rect.Width / 3, rect.Top + rect.Height / 2);
                Point _handleTopRight = new Point(rect.Right - rect.Width / 3, rect.Top + rect.Height / 2);

                Rectangle _handleBotLeft = new Rectangle(_handleTopLeft.X - _border, _handleTopLeft.Y - rect.Height / 2 + 4, _total, rect.Height - 8);
                Rectangle _handleBotRight = new Rectangle(_handleTopRight.X - _border, _handleTopRight.Y - rect.Height / 2 + 4, _total, rect.Height - 8);

                // The outline is rebuilt only when the cell rectangle changes. mRect is updated
                // only when an outline is built, so a cell too small for one retries on every
                // draw.
                if (mRect == Rectangle.Empty || mRect != rect)
                {
                    if (mPath != null)
                    {
                        mPath.Dispose();
                    }
                    mPath = null;

                    // A cell whose height is 8 or less, or whose shorter side is under 5, gives
                    // empty ellipses. No outline is built then, so nothing is drawn and contains
                    // returns false.
                    if (_handleBotRight.Size != Size.Empty && _handleBotLeft.Size != Size.Empty
                        && _handleBotRight.Height > 0 && _handleBotRight.Width > 0
                        && _handleBotLeft.Height > 0 && _handleBotLeft.Width > 0)
                    {
                        mPath = new GraphicsPath();
                        mRect = rect;

                        // Do not handle width, so do drawing on top of the cell border
                        mPath.AddArc(_handleBotRight, 270, 180);
                        // The right half-ellipse runs from top to bottom and the left half-ellipse
                        // from bottom to top. The path joins the pieces, and the top line closes
                        // the pill shape.
                        mPath.AddArc(_handleBotLeft, 90, 180);
                        mPath.AddLine(new Point(_handleTopLeft.X, _handleTopLeft.Y - rect.Height / 2 + 4), new Point(_handleTopRight.X, _handleTopRight.Y - rect.Height / 2 + 4));
                    }

                    // May set up font if possible
                    if (ledIndex == 0 || font == null)
                    {
                        if (font != null)
                        {
                            font.Dispose();
                        }
                        font = null;

                        // Example: border 12 gives an 11-point font. A border of 7 or less leaves
                        // font null, so no label text is drawn.
                        int _fontSize = _border - 1;
                        if (_fontSize > 6)
                        {
                            font = new Font("Microsoft Sans Serif", _fontSize, FontStyle.Regular);
                        }
                    }
                }

                if (mPath != null)
                {
                    // A negative index skips the fill, leaving only the outline.
                    if (mColorIndex > -1)
                    {
                        using (Brush _fillBrush = new SolidBrush(mDefinedColors[mColorIndex].Color))
                        {
                            g.FillPath(_fillBrush, mPath);
                        }
                    }

                    // The Transparent entry gets a diagonal hatch over its fill so it stays
                    // visible against the background.
                    if (mColorIndex == 15)
                    {
                        using (Brush _fillBrush = new HatchBrush(HatchStyle.BackwardDiagonal, mBorderColor, Color.Transparent))
                        {
                            g.FillPath(_fillBrush, mPath);
                        }
                    }

                    // Selected LEDs get a dashed black outline; otherwise the border is drawn in
                    // the highlight text color.
                    if (drawSelectionState && (mState & LEDState.Selected) > 0)
                    {
                        using (Pen _selectPen = new Pen(mBorderColorSelected, mPenWidthSelected))
                        {
                            _selectPen.DashStyle = DashStyle.Dash;
                            g.DrawPath(_selectPen, mPath);
                        }
                    }
                    else
                    {
                        using (Pen _borderPen = new Pen(mBorderColor, mPenWidth))
                        {
                            g.DrawPath(_borderPen, mPath);
                        }
                    }
                }

                if (font != null && !string.IsNullOrEmpty(text))
                {
                    // The text box is centered on the cell. Example: with border 12 at cell x = 0,
                    // the box runs from x 15, 33 wide, starting at y 68, 24 high, so its center is
                    // at 31.5.
                    RectangleF _textRect = new RectangleF(new PointF(_handleTopLeft.X - _border / 2, _handleTopLeft.Y - _border), new SizeF(_handleTopRight.X - _handleTopLeft.X + _border, _total));
                    g.DrawString(text, font, Brushes.LightGray, _textRect, mStringFormat);
                }
            }

            /// <summary>
            /// Returns false until draw has built an outline. After that it tests the filled pill
            /// area, not the whole cell.
            /// </summary>
            internal bool contains(Point p)
            {
                if (mPath == null)
                {
                    return false;
                }
                return mPath.IsVisible(p);
            }
        }

        #endregion
    }
}
