/*
 * Draws one system overview element, plus any child devices grouped with it, as a movable icon
 * with a status info frame, and builds its tooltip and context menu. OnPaint picks the background
 * colour from the most severe device state and draws the malfunction lamp hatch, the rotated
 * device image, the lock icons and then the info frame LEDs. The main element and the
 * AdditionalDevices list are the shared state that the tooltip, painting, lamp state and menu code
 * each read. Moves and rotations are not applied directly but pushed to CmdStack as
 * CmdValueChanged commands. onIdle supplies the flash counter and forces the repaint that makes a
 * flashing lamp blink.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer.Authority;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Represents device icon in the system overview.
    /// </summary>
    public sealed class DeviceCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Step in pixels for a plain arrow key move.
        /// </summary>
        private const int mMinMove = 2;
        /// <summary>
        /// Step in pixels for a Shift+arrow move; OnPaint also uses it as the edge length of the
        /// lock icon.
        /// </summary>
        private const int mMaxMove = 20;

        /// <summary>
        /// LED images indexed by getStateImageIndex() in drawInfoFrameLEDs; the six entries cover
        /// indexes 0 to 5, and indexes 0 and 1 share the offline image.
        /// </summary>
        private static readonly Bitmap[] mStateImages = { App.Properties.Resources.so_device_offline, App.Properties.Resources.so_device_offline, App.Properties.Resources.so_device_error, App.Properties.Resources.so_device_transfering, App.Properties.Resources.so_device_online, App.Properties.Resources.so_device_failsave };
        /// <summary>
        /// Device image; the control owns it and disposes it when it is replaced or when the
        /// control is disposed.
        /// </summary>
        private Image mImg = null;
        private Image mOverlayImage = null;
        private readonly ISystemOverviewElement mElement;
        /// <summary>
        /// Child devices drawn inside this same icon; each adds a 16 px LED row to the info frame
        /// and a section to the tooltip and menu.
        /// </summary>
        private readonly List<ISystemOverviewElement> mAdditionalDevices = new List<ISystemOverviewElement>();
        private bool mSelected;
        /// <summary>
        /// Last counter value passed to onIdle; an even value draws a flashing lamp and an odd one
        /// hides it.
        /// </summary>
        private uint mFlashCounter = 0;

        private System.ComponentModel.IContainer components;
        private GardeVik.DynamicContextMenuStrip cms;
        private System.Windows.Forms.ToolStripMenuItem tsmiRotate;
        private System.Windows.Forms.ToolStripSeparator tssRotateSeparator;
        private System.Windows.Forms.ToolStripMenuItem menuItemRotateLeft;
        private System.Windows.Forms.ToolStripMenuItem menuItemRotateRight;
        private System.Windows.Forms.ToolStripMenuItem menuItemRotateOneEighty;
        private System.Windows.Forms.ToolStripMenuItem tsmiOpen;
        private System.Windows.Forms.ToolStripSeparator tssOpenSeparator;
        private System.Windows.Forms.ToolTip mToolTip;

        /// <summary>
        /// Ctor
        /// </summary>
        public DeviceCtrl(ISystemOverviewElement systemOVElement)
        {
            // Init gui frame

            InitializeComponent();

            // The element is kept for the control's lifetime and is read on every paint, tooltip
            // and key press.
            mElement = systemOVElement;

            // SupportsTransparentBackColor must be set before the next line, because WinForms
            // rejects a transparent BackColor on controls without this style.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            this.BackColor = Color.Transparent;

            // Goes through the Image setter, so from here on the control owns and disposes this
            // image.
            this.Image = systemOVElement.getImageDevice2D();
            // The element is also put in Tag so that code holding only the Control can reach it.
            this.Tag = systemOVElement;

            this.tsmiOpen.Image = App.Properties.Resources.OpenFile;
            this.tsmiOpen.Font = new Font(this.tsmiOpen.Font, FontStyle.Bold);

            this.Location = systemOVElement.ScreenLocation;
        }

        /// <summary>On mouse enter
        /// </summary>
        /// <param name="e">Parameters for event</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            // The tooltip is only active while the pointer is over the control; OnMouseLeave
            // switches it off again.
            base.OnMouseEnter(e);
            mToolTip.Active = true;

            // The main element comes first, so its name leads the title and its lines lead the
            // text.
            List<ISystemOverviewElement> devs = new List<ISystemOverviewElement>();
            devs.Add(mElement);
            devs.AddRange(mAdditionalDevices);

            StringBuilder sbTitle = new StringBuilder();
            StringBuilder sbText = new StringBuilder();

            Vehicle vehicle = null;
            // Set if any listed device is protected; a single "- Protected" line is added after
            // the loop.
            bool isProt = false;
            for (int i = 0; i < devs.Count; i++)
            {
                ISystemOverviewElement dev = devs[i];
                BoxElement boxDev = (BoxElement)dev;
                if (boxDev.IsProtected())
                {
                    isProt = true;
                }
                // The first device with a Vehicle parent supplies the vehicle used to compare
                // against the system logger.
                if (vehicle == null)
                {
                    vehicle = boxDev.getParent<Vehicle>();
                }

                // The title joins all names with "/", e.g. a main device and one child give
                // "Main/Child".
                sbTitle.Append(dev.Name);
                if(i < devs.Count -1)
                {
                    sbTitle.Append("/");
                }

                string devType = dev.GetDeviceTypeName();

                IDeviceController dc = dev.GetDeviceController();
                if (dc != null)
                {
                    string connectionState = EnumDesc.GetDescription(dev.ConnectionState);

                    // With several devices each line is prefixed with the device type so the lines
                    // stay distinguishable; a single device gets the shorter form.
                    if (devs.Count > 1)
                        sbText.AppendLine(String.Format("- {0} Device state ({1}):\t{2}", devType, dc.ToString(), connectionState));
                    else
                        sbText.AppendLine(String.Format("- Device state ({0}):\t{1}", dc, connectionState));

                    // Relies on the ConnectionState enum ordering: version and operating time are
                    // shown only at ConnectedLocked or any later state.
                    if (dev.ConnectionState >= ConnectionState.ConnectedLocked)
                    {
                        BoxElement.DeviceDataType ddt = dev.getDeviceData();
                        if (ddt != null)
                        {
                            if (devs.Count > 1)
                            {
                                sbText.AppendLine("- " + devType + " Program version:\t" + ddt.ProgVersionName);
                                if (!String.IsNullOrEmpty(ddt.OperatingTime))
                                    sbText.AppendLine("- " + devType + " Operating time:\t" + ddt.OperatingTime + " hours");
                            }
                            else
                            {
                                sbText.AppendLine("- Program version:\t" + ddt.ProgVersionName);
                                if (!String.IsNullOrEmpty(ddt.OperatingTime))
                                    sbText.AppendLine("- Operating time:\t" + ddt.OperatingTime + " hours");
                            }
                        }
                    }

                    MeasuringDeviceController mdc = dc as MeasuringDeviceController;
                    // The lamp line is omitted while the controller reports Unknown.
                    if (mdc != null && mdc.MILState != MeasuringDeviceController.MILStateType.Unknown)
                    {
                        sbText.AppendLine("- Malfunction indicator Lamp:\t" + EnumDesc.GetDescription(mdc.MILState));
                    }
                }

                AuthoritySystem auth = dev.getAuthoritySystem();

                // Protection status needs at least Connected and at least one PIN in the authority
                // system; OnPaint uses the same test for the lock icon.
                if (dev.ConnectionState >= ConnectionState.Connected && auth != null && auth.AtLeastOnePinExists)
                {
                    IProtectionStatus ps = auth.EcuStatus;

                    if (devs.Count > 1)
                        sbText.AppendFormat("- {0} Protection status:\t{1}\n", devType, ps.ToString());
                    else
                        sbText.AppendFormat("- Protection status:\t{0}\n", ps.ToString());
                }

                Device device = dev as Device;
                if (device != null && device.IsDiscoverable)
                {
                    // Only MsiType values from M60_FL through M60_RR have a position description;
                    // any other value shows the default text.
                    string msiPosDesc = device.MsiType >= DevicePids.M60_FL && device.MsiType <= DevicePids.M60_RR ? EnumDesc.GetDescription(device.MsiType) : App.Properties.Resources.strDefault;

                    sbText.AppendLine("- Location:\t" + msiPosDesc);
                }

                IPlatform platform = dev as IPlatform;
                if (platform != null)
                {
                    // A logger that supports time master reports its own logging flag; any other
                    // real logger is reported active only if it is the vehicle's system logger.
                    if (platform.IsRealLoggerDevice)
                    {
                        PlatformLogger pl  = platform as PlatformLogger;
                        if (pl != null && pl.SupportsTimeMaster)
                        {
                            sbText.AppendLine(pl.EnableLogging ? "- " + App.Properties.Resources.strLoggerActive : "- " + App.Properties.Resources.strLoggerInactive);
                        }
                        else
                        {
                            sbText.AppendLine(Object.Equals(platform, vehicle.SystemLogger) ? App.Properties.Resources.strActiveSysLogger : App.Properties.Resources.strInactiveSysLogger);
                        }
                    }

                    Platform platformDevice = platform as Platform;
                    // The time master line is added only for a Platform that supports it and is
                    // also the vehicle's system logger.
                    if(platformDevice != null && platformDevice.SupportsTimeMaster && Object.Equals(platform, vehicle.SystemLogger))
                    {
                        sbText.AppendLine(App.Properties.Resources.strUsedAsTimeMaster);
                    }
                }

                // A blank line separates one device's block from the next, but none follows the
                // last device.
                if (i + 1 != devs.Count)
                {
                    sbText.Append('\n');
                }

                if (dev is GroupDisplay)
                {
                    GroupDisplay gd = dev as GroupDisplay;

                    sbText.AppendFormat("- Device:\t\t{0}\n", gd.getDevice().Name);
                    // DDU7 displays are reported as 800x600; every other display type is reported
                    // as 1280x1024.
                    sbText.AppendFormat("- Resolution:\t{0}\n", gd.DisplayType == DisplayTypes.DDU7 ? EnumDesc.GetDescription(MS6DeviceDescription.DISPLAYRESOLUTION._800x600) : EnumDesc.GetDescription(MS6DeviceDescription.DISPLAYRESOLUTION._1280x1024));
                    sbText.AppendFormat("- Page count:\t{0}\n", gd.getBoxElementList<DisplayPage>().Count);
                }
            }

            if (isProt)
            {
                sbText.Append("- Protected\n");
            }

            mToolTip.ToolTipTitle = sbTitle.ToString();
            // addStandardTabsstops formats the tab-separated label and value columns before the
            // text is set as the tooltip.
            mToolTip.SetToolTip(this, Conversion.addStandardTabsstops(sbText.ToString()));

            // The move cursor is shown only when the main element is not protected, in line with
            // ProcessCmdKey refusing to move protected elements.
            if (!(mElement as BoxElement).IsProtected(false))
            {
                this.Cursor = Cursors.SizeAll;
            }
        }

        /// <summary>On mouse leave
        /// </summary>
        /// <param name="e">Parameters for event</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Hides the tooltip and restores the cursor that OnMouseEnter may have changed.
            mToolTip.Active = false;
            this.Cursor = Cursors.Default;
        }

        /// <summary>On paint
        /// </summary>
        /// <param name="e">Parameters for event</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Nothing is drawn while the control has no top-level form, its form is minimized or
            // the control is hidden.
            if (this.TopLevelControl == null || (this.TopLevelControl as Form).WindowState == FormWindowState.Minimized || !this.Visible)
            {
               return;
            }

            // Get size from settings

            Size imgSize = RcSettings.Default.SystemOverviewIconSize;

            // Height is the icon plus 19 px plus 16 px per child row, e.g. a 64x64 icon with two
            // children gives 64 + 19 + 32 = 115. With a 48 px info frame at y = 67, this leaves a
            // 3 px gap below the icon.
            this.Size = new Size(imgSize.Width, imgSize.Height + 19 + (16 * this.mAdditionalDevices.Count ));

            // Draw background

            Rectangle r = new Rectangle(Point.Empty, imgSize);

            // Children come first and the main element last; ties in the scan below keep the
            // earlier device.
            List<ISystemOverviewElement> devices = new List<ISystemOverviewElement>();
            devices.AddRange(mAdditionalDevices);
            devices.Add(mElement);

            ISystemOverviewElement chosenDevice = null;

            // Keeps the device with the lowest state image index, and that device's state colour
            // fills the background.
            for(int i = 0; i < devices.Count; i++)
            {
                var stateImageIdx = devices[i].getStateImageIndex();
                if (chosenDevice == null || stateImageIdx < chosenDevice.getStateImageIndex())
                {
                    chosenDevice = devices[i];
                }
            }

            Color devStateColor = Color.Empty;
            if(chosenDevice != null)
            {
                devStateColor = chosenDevice.getStateColor();
            }

            // An empty colour leaves the background transparent; otherwise the fill uses the
            // configured transparency as alpha.
            if (devStateColor != Color.Empty)
            {
                using (Brush b = new SolidBrush(Color.FromArgb(RcSettings.Default.SystemOverviewIconTrans, devStateColor)))
                {
                    e.Graphics.FillRectangle(b, r);
                }
            }

            if (mSelected)
            {
                // Shrunk by one pixel so that the right and bottom edges of the outline fall
                // inside the control.
                r.Width -= 1;
                r.Height -= 1;
                e.Graphics.DrawRectangle(SystemPens.Highlight, r);
            }

            var milState = getMILState();
            const uint flashPeriod = 2;

            // On is always drawn; Flashing is drawn only on even counter values, so it blinks on
            // successive onIdle calls.
            bool drawMil = milState == MeasuringDeviceController.MILStateType.On
                || (milState == MeasuringDeviceController.MILStateType.Flashing && mFlashCounter % flashPeriod == 0);

            if (drawMil)
            {
                // The lamp frame is inset by 1 px, or by 2 px when selected, so the selection
                // outline stays visible around it.
                var milRect = r;
                if (mSelected)
                {
                    milRect.Inflate(-1, -1);
                }
                milRect.Inflate(-1, -1);
                // The hatch mixes orange with the state colour so the device state stays visible
                // under the lamp.
                using (Brush b = new HatchBrush(HatchStyle.BackwardDiagonal, Color.Orange, devStateColor))
                {
                    e.Graphics.FillRectangle(b, milRect);
                }
                using (Pen p = new Pen(Color.Orange, 2))
                {
                    e.Graphics.DrawRectangle(p, milRect);
                }
            }

            // Draw image

            if (mImg != null)
            {
                RotateFlipType rot = RotateFlipType.Rotate180FlipX;
                // Maps the element direction to a rotation; any direction outside the four cases
                // leaves the image unrotated.
                switch (mElement.Direction)
                {
                    case DirectionType.North: rot = RotateFlipType.RotateNoneFlipNone; break;
                    case DirectionType.East: rot = RotateFlipType.Rotate90FlipNone; break;
                    case DirectionType.South: rot = RotateFlipType.Rotate180FlipNone; break;
                    case DirectionType.West: rot = RotateFlipType.Rotate270FlipNone; break;
                    default: rot = RotateFlipType.RotateNoneFlipNone; break;
                }

                // Rotation is applied to a copy, so mImg itself keeps its original orientation for
                // later paints.
                using (Bitmap img = new Bitmap(mImg))
                {
                    if (rot != RotateFlipType.RotateNoneFlipNone)
                    {
                        img.RotateFlip(rot);
                    }

                    // Centres the possibly rotated image in the icon area, e.g. a 48 px image in a
                    // 64 px icon is drawn at offset 8.
                    Point p = new Point((imgSize.Width - img.Width) / 2, (imgSize.Height - img.Height) / 2);
                    e.Graphics.DrawImageUnscaled(img, p);
                }

                // Each protected connected device draws a 20x20 lock or unlock icon in the same
                // top right corner, so the last such device in the list ends up on top.
                for (int i = 0; i < devices.Count; i++)
                {
                    ISystemOverviewElement dev = devices[i];
                    AuthoritySystem auth = dev.getAuthoritySystem();

                    if (dev.ConnectionState >= ConnectionState.Connected && auth != null && auth.AtLeastOnePinExists)
                    {
                        e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        // Locked is shown when any section is locked; the unlocked image is used
                        // only when LockedSections is None.
                        Image featState = auth.EcuStatus.LockedSections != ProtSections.None ? App.Properties.Resources.FeatLocked : App.Properties.Resources.FeatUnlocked;
                        Size imgSzMove = new Size(mMaxMove, mMaxMove);
                        e.Graphics.DrawImage(featState, new Rectangle(new Point(imgSize.Width - imgSzMove.Width, 0), imgSzMove), new Rectangle(Point.Empty, featState.Size), GraphicsUnit.Pixel);
                    }
                }
            }

            // The info frame is drawn last so that it lies on top of the background and the image.
            drawInfoFrame(e.Graphics);
        }

        /// <summary>
        /// Handles Enter and the arrow keys while the control has focus; any other key, and any
        /// arrow key when the element is not a BoxElement, goes on to base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int dx = 0;
            int dy = 0;

            switch (keyData)
            {
                case Keys.Enter:
                    // Enter opens the element by raising a double click at the current cursor
                    // position, just as tsmiOpen_Click does.
                    this.OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 1, Control.MousePosition.X, Control.MousePosition.Y, 0));
                    return true;

                // Arrow keys move by mMinMove (2 px) and Shift+arrow by mMaxMove (20 px); only one
                // axis changes per key press.
                case Keys.Up:
                    dy -= mMinMove;
                    break;

                case Keys.Down:
                    dy += mMinMove;
                    break;

                case Keys.Left:
                    dx -= mMinMove;
                    break;

                case Keys.Right:
                    dx += mMinMove;
                    break;

                case Keys.Shift | Keys.Up:
                    dy -= mMaxMove;
                    break;

                case Keys.Shift | Keys.Down:
                    dy += mMaxMove;
                    break;

                case Keys.Shift | Keys.Left:
                    dx -= mMaxMove;
                    break;

                case Keys.Shift | Keys.Right:
                    dx += mMaxMove;
                    break;
            }

            BoxElement boxElement = mElement as BoxElement;

            if (boxElement != null)
            {
                // A protected element swallows the move keys without moving. Unmatched keys still
                // reach base handling.
                if (boxElement.IsProtected(false) && (dx != 0 || dy != 0))
                {
                    return true;
                }

                if (dx != 0 || dy != 0)
                {
                    // Builds the new position from the element's stored ScreenLocation, not from
                    // the control's Location.
                    Point p = new Point(mElement.ScreenLocation.X + dx, mElement.ScreenLocation.Y + dy);

                    // The move is recorded as a command on CmdStack instead of setting the
                    // property directly.
                    ICmd cmd = new CmdValueChanged(boxElement, "ScreenLocation", mElement.ScreenLocation, p);
                    CmdStack.add(cmd, true);

                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>Dispose object and free resources
        /// </summary>
        /// <param name="disposing">Dispose all resources</param>
        protected override void Dispose(bool disposing)
        {
            // Both images are disposed whatever the value of disposing, because the control owns
            // them.
            if (mImg != null)
            {
                mImg.Dispose();
            }

            mImg = null;

            if (mOverlayImage != null)
            {
                mOverlayImage.Dispose();
            }

            mOverlayImage = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// 'Child' devices which should be represented in the same device control.
        /// Example: SMDs.
        /// </summary>
        public List<ISystemOverviewElement> AdditionalDevices
        {
            // Returns the live list, so callers add or remove children in place; the next paint
            // resizes the control to match.
            get { return mAdditionalDevices; }
        }

        /// <summary>
        /// True, if the device control is selected.
        /// </summary>
        public bool Selected
        {
            set
            {
                // Setting the current value again does nothing, which avoids a needless repaint.
                if(value == mSelected) return;

                mSelected = value;
                Invalidate();
            }

            get
            {
                return mSelected;
            }
        }

        /// <summary>
        /// Device control image.
        /// </summary>
        public System.Drawing.Image Image
        {
            set
            {
                // The replaced image is disposed, so a caller must not keep using an image after
                // handing it over or replacing it.
                if (mImg != null)
                {
                    mImg.Dispose();
                }

                mImg = value;
            }
        }

        /// <summary>
        /// Overlay image displayed in the info frame.
        /// Used to represent replay state.
        /// </summary>
        public System.Drawing.Image OverlayImage
        {
            set
            {
                if (mOverlayImage != null)
                {
                    mOverlayImage.Dispose();
                }

                // Unlike Image, setting this property triggers a repaint at once.
                mOverlayImage = value;
                this.Invalidate();
            }
        }

        public ISystemOverviewElement Device
        {
            get { return this.mElement; }
        }

        /// <summary>
        /// Refresh repaints at once, so each call redraws a flashing lamp with the new counter
        /// value.
        /// </summary>
        public void onIdle(uint flashCounter)
        {
            mFlashCounter = flashCounter;
            this.Refresh();
        }

        /// <summary>
        /// Merges the lamp states of all devices by priority, Flashing over On over Off, with
        /// Unknown ignored; e.g. main Off and child Flashing give Flashing. The scan runs from the
        /// last device to the first.
        /// </summary>
        private MeasuringDeviceController.MILStateType getMILState()
        {
            List<ISystemOverviewElement> devices = new List<ISystemOverviewElement>();
            devices.Add(mElement);
            devices.AddRange(mAdditionalDevices);

            MeasuringDeviceController.MILStateType milState = MeasuringDeviceController.MILStateType.Unknown;
            for(int i = devices.Count - 1; i >= 0; i--)
            {
                var dev = devices[i];
                var mdc = (dev.GetDeviceController()) as MeasuringDeviceController;
                if (mdc != null)
                {
                    switch (mdc.MILState)
                    {
                        case MeasuringDeviceController.MILStateType.Unknown:
                            // Unknown never replaces a state already found.
                            continue;
                        case MeasuringDeviceController.MILStateType.Off:
                            // Off is taken only while nothing stronger than Off has been found.
                            if (milState == MeasuringDeviceController.MILStateType.Flashing || milState == MeasuringDeviceController.MILStateType.On)
                            {
                                continue;
                            }
                            break;
                        case MeasuringDeviceController.MILStateType.On:
                            // On replaces anything except Flashing.
                            if(milState == MeasuringDeviceController.MILStateType.Flashing)
                            {
                                continue;
                            }
                            break;
                        case MeasuringDeviceController.MILStateType.Flashing:
                            break;
                        default:
                            // Values that none of the cases handle are ignored, like Unknown.
                            continue;
                    }
                    milState = mdc.MILState;
                }
            }

            return milState;
        }

        private void drawInfoFrame(Graphics g)
        {
            // The frame spans the full width and is 16 px tall plus 16 px per child, anchored to
            // the bottom edge; with two children and a height of 115 it starts at y = 67 and is 48
            // px tall.
            Rectangle bounds = new Rectangle(0, this.Height - 16 - (16 * this.mAdditionalDevices.Count), this.Width, 16 + (16 * this.mAdditionalDevices.Count));

            Color bottomColor = IxdalinColors.getDefaultBackgroundColor();
            // The same background colour with the configured icon transparency as its alpha.
            Color topColor = Color.FromArgb(RcSettings.Default.SystemOverviewIconTrans, bottomColor);

            // When selected the gradient runs from semi-transparent to opaque with a highlight
            // outline; otherwise it runs from fully transparent to semi-transparent with an
            // outline in the semi-transparent colour.
            if (mSelected)
            {
                using (Brush brush = new LinearGradientBrush(bounds, topColor, bottomColor, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, bounds);
                }

                bounds.Width -= 1;
                bounds.Height -= 1;

                g.DrawRectangle(SystemPens.Highlight, bounds);
            }
            else
            {
                using (Brush brush = new LinearGradientBrush(bounds, Color.Transparent, topColor, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, bounds);
                }

                bounds.Width -= 1;
                bounds.Height -= 1;

                using (Pen pen = new Pen(topColor))
                {
                    g.DrawRectangle(pen, bounds);
                }
            }

            // Receives the bounds already shrunk by one pixel.
            drawInfoFrameLEDs(g, bounds);
        }

        private void drawInfoFrameLEDs(Graphics g, Rectangle bounds)
        {
            Rectangle ledBounds = new Rectangle();
            // The first LED sits 4 px inside the frame's top left corner.
            ledBounds.X = bounds.Left + 4;
            ledBounds.Y = bounds.Top + 4;
            int offset = 0;

            List<ISystemOverviewElement> devices = new List<ISystemOverviewElement>();
            devices.Add(mElement);
            devices.AddRange(mAdditionalDevices);

            for (int i = 0; i < devices.Count; i++)
            {
                var dev = devices[i];

                // LEDs are drawn only for Device elements that have a connection state, and never
                // for GroupDisplay.
                if (!(dev is GroupDisplay) && devices[i] is Device && (devices[i] as Device).HasConnectionState)
                {
                    Bitmap img = mStateImages[dev.getStateImageIndex()];
                    if (img != null)
                    {
                        g.DrawImageUnscaled(img, ledBounds.X, ledBounds.Y + offset);
                    }

                    // The overlay goes only on the first row, which belongs to the main element,
                    // and is right-aligned at the same height as the first LED.
                    if (mOverlayImage != null && i == 0)
                    {
                        g.DrawImageUnscaled(mOverlayImage, bounds.Width - mOverlayImage.Size.Width, ledBounds.Y);
                    }
                }

                // The offset grows for every device, including skipped ones, so each row stays
                // aligned with the device's place in the list.
                offset += 16;
            }
        }

        private void menuItemRotateLeft_Click(object sender, EventArgs e)
        {
            // Subtracting 90 and wrapping below zero, e.g. 0 becomes -90 and then 270.
            int dir = (int)mElement.Direction - 90;
            if (dir < 0)
                dir = 360 + dir;
            CmdStack.add(new CmdValueChanged(mElement as BoxElement, "Direction", mElement.Direction, (DirectionType)dir), true);
        }

        private void menuItemRotateRight_Click(object sender, EventArgs e)
        {
            // Adding 90 and wrapping at 360, e.g. 270 becomes 360 and then 0.
            int dir = (int)mElement.Direction + 90;
            if (dir >= 360)
                dir -= 360;
            CmdStack.add(new CmdValueChanged(mElement as BoxElement, "Direction", mElement.Direction, (DirectionType)dir), true);
        }

        private void menuItemRotateOneEighty_Click(object sender, EventArgs e)
        {
            // Adding 180 and wrapping, e.g. 270 becomes 450 and then 90.
            int dir = (int)mElement.Direction + 180;
            if (dir >= 360)
                dir -= 360;
            CmdStack.add(new CmdValueChanged(mElement as BoxElement, "Direction", mElement.Direction, (DirectionType)dir), true);
        }

        /// <summary>
        /// Rebuilds the menu each time it opens; the designer's item list is cleared first and its
        /// items are added back as needed.
        /// </summary>
        private void cms_Opening(object sender, CancelEventArgs e)
        {
            this.cms.SuspendLayout();
            this.cms.Items.Clear();

            BoxElement boxElement = mElement as BoxElement;

            if (boxElement == null)
            {
                return;
            }

            // A protected element keeps the Rotate entries visible but disabled.
            bool enableTsmi = !boxElement.IsProtected(false);

            this.tsmiRotate.Enabled = enableTsmi;
            this.menuItemRotateLeft.Enabled = enableTsmi;
            this.menuItemRotateRight.Enabled = enableTsmi;
            this.menuItemRotateOneEighty.Enabled = enableTsmi;

            //
            // Add "Open" menu point if the element has an open document method
            //
            if (boxElement.hasDocument())
            {
                this.cms.Items.AddRange(
                    new ToolStripItem[]
                    {
                        this.tsmiOpen,
                        this.tssOpenSeparator,
                    });
            }

            // With children, each device with items gets its own submenu named after it, and
            // separators sit between the children's submenus.
            if (this.mAdditionalDevices.Count > 0)
            {
                var cmItems = mElement.getCMItems(RibbonPageType.Unknown);
                ToolStripMenuItem tsi = null;
                if(cmItems.Count > 0)
                {
                    tsi = new ToolStripMenuItem(mElement.Name);
                    tsi.Tag = mElement;
                    tsi.DropDownItems.AddRange(cmItems.ToArray());
                    this.cms.Items.Add(tsi);
                }

                foreach (var system in mAdditionalDevices)
                {
                    cmItems = system.getCMItems(RibbonPageType.Unknown);

                    if (cmItems.Count != 0)
                    {
                        this.cms.Items.Add(new ToolStripSeparator());
                        tsi = new ToolStripMenuItem(system.Name);
                        tsi.Tag = system;
                        tsi.DropDownItems.AddRange(cmItems.ToArray());
                        this.cms.Items.Add(tsi);
                    }
                }
            }
            else
            {
                // Without children, the main element's items go directly into the top level.
                this.cms.Items.AddRange(mElement.getCMItems(RibbonPageType.Unknown).ToArray());
            }

            // Add default items.
            if (0 < this.cms.Items.Count)
            {
                // The rotate separator is added only when other items precede it.
                this.cms.Items.Add(this.tssRotateSeparator);
            }
            // Rotate is always added as the last entry.
            this.cms.Items.Add(this.tsmiRotate);

            // Just to be sure
            this.cms.removeDuplicateSeparators();

            this.cms.ResumeLayout();

            // The menu is cancelled when it ends up with no items.
            e.Cancel = (this.cms.Items.Count == 0);
        }

        /// <summary>
        /// Opens the element the same way as a double click does.
        /// </summary>
        private void tsmiOpen_Click(object sender, EventArgs e)
        {
            // Uses the same simulated double click as the Enter key in ProcessCmdKey.
            this.OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 1, Control.MousePosition.X, Control.MousePosition.Y, 0));
        }

        #region Component Designer generated code

        /// <summary>
        /// Creates the menu items and the tooltip; the order of items set here is replaced each
        /// time cms_Opening rebuilds the menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cms = new GardeVik.DynamicContextMenuStrip(this.components);
            this.tssRotateSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiRotate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRotateLeft = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRotateRight = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRotateOneEighty = new System.Windows.Forms.ToolStripMenuItem();
            this.tssOpenSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.cms.SuspendLayout();
            this.SuspendLayout();
            //
            // cms
            //
            this.cms.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssRotateSeparator,
            this.tsmiRotate,
            this.tssOpenSeparator,
            this.tsmiOpen});
            this.cms.Name = "contextMenuStrip1";
            this.cms.Size = new System.Drawing.Size(120, 60);
            this.cms.Opening += new System.ComponentModel.CancelEventHandler(this.cms_Opening);
            //
            // tssRotateSeparator
            //
            this.tssRotateSeparator.Name = "tssRotateSeparator";
            this.tssRotateSeparator.Size = new System.Drawing.Size(116, 6);
            //
            // tsmiRotate
            //
            this.tsmiRotate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemRotateLeft,
            this.menuItemRotateRight,
            this.menuItemRotateOneEighty});
            this.tsmiRotate.Name = "tsmiRotate";
            this.tsmiRotate.Size = new System.Drawing.Size(119, 22);
            this.tsmiRotate.Text = "Rotate";
            //
            // menuItemRotateLeft
            //
            this.menuItemRotateLeft.Name = "menuItemRotateLeft";
            this.menuItemRotateLeft.Size = new System.Drawing.Size(152, 22);
            this.menuItemRotateLeft.Text = "90° Left";
            this.menuItemRotateLeft.Click += new System.EventHandler(this.menuItemRotateLeft_Click);
            //
            // menuItemRotateRight
            //
            this.menuItemRotateRight.Name = "menuItemRotateRight";
            this.menuItemRotateRight.Size = new System.Drawing.Size(152, 22);
            this.menuItemRotateRight.Text = "90° Right";
            this.menuItemRotateRight.Click += new System.EventHandler(this.menuItemRotateRight_Click);
            //
            // menuItemRotateOneEighty
            //
            this.menuItemRotateOneEighty.Name = "menuItemRotateOneEighty";
            this.menuItemRotateOneEighty.Size = new System.Drawing.Size(152, 22);
            this.menuItemRotateOneEighty.Text = "180°";
            this.menuItemRotateOneEighty.Click += new System.EventHandler(this.menuItemRotateOneEighty_Click);
            //
            // tssOpenSeparator
            //
            this.tssOpenSeparator.Name = "tssOpenSeparator";
            this.tssOpenSeparator.Size = new System.Drawing.Size(116, 6);
            //
            // tsmiOpen
            //
            this.tsmiOpen.Name = "tsmiOpen";
            this.tsmiOpen.Size = new System.Drawing.Size(119, 22);
            this.tsmiOpen.Text = "Open...";
            this.tsmiOpen.Click += new System.EventHandler(this.tsmiOpen_Click);
            //
            // mToolTip
            //
            this.mToolTip.IsBalloon = true;
            this.mToolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            //
            // DeviceCtrl
            //
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.cms;
            this.DoubleBuffered = true;
            this.Name = "DeviceCtrl";
            this.Size = new System.Drawing.Size(70, 70);
            this.cms.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
