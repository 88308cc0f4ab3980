/*
 * Shows a vehicle's devices as DeviceCtrl boxes over a centered background image and lets the user
 * select, drag, grid-snap, drop onto and double-click them. Each device keeps a ScreenLocation
 * measured from the image's top-left corner. positionDevice adds the centering offset to place a
 * control, while getDropPosition and ctrl_MouseUp subtract it to turn client points back into a
 * ScreenLocation. Model events add, merge, remove or flag devices for redraw, and onIdle applies
 * the pending redraw. A drag runs through ctrl_MouseDown, ctrl_MouseMove and ctrl_MouseUp, which
 * share the move fields and end by pushing the new location onto CmdStack.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;
using Common.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer.TabbedDocuments;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using App.Properties;
using GardeVik;

namespace RaceCon.GuiLayer
{

    public sealed class SystemOverviewSheet : BaseSheet, ISupportsKeyboardDrop
    {
        // grid to snap devices
        private static readonly Size mGridSpace = new Size(10, 10);

        // height and width of device boxes
        private static readonly Size mItemSize = new Size(50, 50);

        // point of device object in control
        private Point mMoveStartPosCtrl;

        // stores old positions of moving control
        private Point mOldCtrlPosition;

        // user just click any device or moved it
        private bool mUserMovedCtrl = false;

        // device is moving and view should act more gracefully until device is set
        private bool mIsMoving = false;

        /// <summary>
        /// Holds the top-left corner of the 50x50 drop preview; the start value (-51,-51) puts the
        /// whole rectangle outside the client area, and getDropPosition reads it when a drop lands.
        /// </summary>
        private Point mDragRectLocation = new Point(-51, -51);

        /// <summary>
        /// Set by ElementUpdate for download or property changes and cleared by onIdle, so many
        /// updates between idle ticks cause one resize and repaint.
        /// </summary>
        private bool mRedrawRequired = false;

        #region Controls and properties
        private DynamicContextMenuStrip cmsMain;
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;

        /// <summary>
        /// Null when the sheet's BoxElement is not a Vehicle; the constructor always passes a
        /// Vehicle to the base.
        /// </summary>
        private Vehicle vehicle => this.BoxElement as Vehicle;

        /// <summary>
        /// Both flags start from the stored settings and are kept current by
        /// Default_PropertyChanged; showGrid only matters while a device is being moved.
        /// </summary>
        private bool showGrid = Settings.Default.systemOverviewShowGrid;

        private bool snapToGrid = Settings.Default.systemOverviewSnapToGrid;
        #endregion

        /// <summary>
        /// Only builds the designer components; no background, devices or settings subscription are
        /// set up here.
        /// </summary>
        private SystemOverviewSheet()
        {
            this.InitializeComponent();

        }

        public SystemOverviewSheet(BaseView view, Vehicle vehicle)
            : base(view, vehicle)
        {
            // Double buffering with all painting in WM_PAINT keeps the background and grid from
            // flickering while devices are dragged and the sheet is refreshed often.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            this.InitializeComponent();

            this.SuspendLayout();

            // Falls back to the dummy resource if the vehicle's image file does not exist under
            // the expanded files path.
            this.setBgImage(Box.mBox.ExpandedFilesPath + vehicle.SystemOverviewImageFile);

            
            // Lazy query that is enumerated twice, once by the loop below and once by
            // updateLoggerOverlayImages, so both see the same non-hidden direct devices.
            var deviceList = vehicle.getDirectBoxElementList<Device>()
                .Where(x => x.getVisibilityType() != VisibilityType.Hidden);

            foreach (var device in deviceList)
                addDevice(device);

            // Overlays need the controls to exist, so this runs after every device has been added.
            updateLoggerOverlayImages(deviceList);

            this.ResumeLayout();

            //register at settings changes
            global::Common.Properties.Settings.Default.PropertyChanged += Default_PropertyChanged;
        }

        /// <summary>
        /// Only the two overview settings are copied; any other property name falls through the
        /// switch unchanged.
        /// </summary>
        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var setting = e.PropertyName;

            switch (setting)
            {
                case nameof(Settings.Default.systemOverviewSnapToGrid):
                    this.snapToGrid = Settings.Default.systemOverviewSnapToGrid;
                    break;
                case nameof(Settings.Default.systemOverviewShowGrid):
                    this.showGrid = Settings.Default.systemOverviewShowGrid;
                    break;
            }
        }

        #region Helper

        /// <summary>
        /// Routes a keyboard-driven drop to the SystemOverview view using the event's own X and Y,
        /// unlike mouse drops, which use the snapped preview rectangle.
        /// </summary>
        public void performKeyboardBasedDropOperationToView(object sender, DragEventArgs dropObject)
        {
            var view = this.GetView<SystemOverview>();
            view.OnElementDropped(this, dropObject, new Point(dropObject.X, dropObject.Y));
        }

        protected override void onVisibilityChanged(bool visible)
        {
            base.onVisibilityChanged(visible);

            // Hidden sheets may have a stale size, so becoming visible recomputes it against the
            // parent's client area.
            this.updateViewSize();
        }

        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            // Controls without a window handle cannot be invalidated, so idle work waits until the
            // handle exists.
            if (!this.IsHandleCreated)
                return;

            // Device controls get idle calls only on every fifth tick, for example counters 0, 5,
            // 10; All with a lambda returning true is used just to visit each control.
            if (idleCounter % 5 == 0)
            {
                var deviceCtrlList = this.GetControls();

                deviceCtrlList.All(x =>
                {
                    x.onIdle(idleCounter);
                    return true;
                });
            }

            // Consumes the flag set by ElementUpdate; the reset comes first so an update arriving
            // during the redraw sets it again for the next tick.
            if (mRedrawRequired)
            {
                mRedrawRequired = false;
                updateViewSize();
                this.Invalidate(true);
            }
        }

        public override void enableSheet()
        {
        }

        /// <summary>
        /// called on element updates (forwarded from base element)
        /// </summary>
        public override void ElementUpdate(
            BoxElement element,
            BoxElementAction action)
        {
            // Only devices directly under this vehicle and not hidden affect the boxes; Activated
            // and Deactivated re-run addDevice, which reuses an existing control instead of adding
            // a second one.
            if (element.Parent == this.vehicle)
            {
                var device = element as Device;
                if (device != null && element.getVisibilityType() != VisibilityType.Hidden)
                {
                    switch (action)
                    {
                        case BoxElementAction.Added:
                        case BoxElementAction.Activated:
                        case BoxElementAction.Deactivated:
                            addDevice(device);
                            updateLoggerOverlayImages();
                            break;
                        case BoxElementAction.Removed:
                            removeDevice(device);
                            updateLoggerOverlayImages();
                            break;
                        case BoxElementAction.ExecutingSwDownload:
                        case BoxElementAction.PropertyChanged:
                            mRedrawRequired = true;
                            break;
                    }
                }
            }
            //reload vehicle overview image
            if (element == this.BoxElement && action == BoxElementAction.PropertyChanged)
            {
                // A property change on the vehicle itself may change the image file, so the
                // background, view size and overlays are all rebuilt.
                this.setBgImage(Box.mBox.ExpandedFilesPath + ((Vehicle)this.BoxElement).SystemOverviewImageFile);
                updateViewSize();
                updateLoggerOverlayImages();
            }

            base.ElementUpdate(element, action);
        }

        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            // Clears every selection, then marks the first control whose device parts contain the
            // device of any selected element and stops there, so at most one control ends up
            // selected.
            var deviceCtrlList = this.GetControls();

            //unselect all
            deviceCtrlList.All(x => { x.Selected = false; return true; });

            //search devices to dis-/select
            foreach (var deviceCtrl in deviceCtrlList)
            {
                var devices = deviceCtrl.GetDevices();

                foreach (BoxElement element in boxElementSet.Keys)
                {
                    if (devices.Any(x => x == element.getDevice()))
                    {
                        deviceCtrl.Selected = true;
                        // BringToFront moves the control to index 0 of Controls, which is the
                        // control the Delete key in ProcessCmdKey acts on.
                        deviceCtrl.BringToFront();
                        return;
                    }
                }
            }
        }
        #endregion

        #region Over-riden Methods
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Clicking empty space selects the vehicle itself.
            Box.mBox.selectedBoxElement(this, this.BoxElement);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The grid is drawn only during a device move and only when showGrid is on;
            // ctrl_MouseDown and ctrl_MouseUp toggle mIsMoving and repaint.
            if (!mIsMoving || !this.showGrid)
                return;

            ControlPaint.DrawGrid(e.Graphics, this.ClientRectangle, mGridSpace, SystemColors.Window);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);

            // The preview box is drawn only while OnDragEnter has accepted the data.
            if (drgevent.Effect != DragDropEffects.None)
                this.drawDragRect();
        }

        protected override void OnDragDrop(DragEventArgs dragArgs)
        {
            base.OnDragDrop(dragArgs);

            // Taken now, before the deferred call runs, so it uses the preview rectangle from the
            // moment of the drop; example: width 1000, image 800, preview X 350 gives image X 250.
            var pos = this.getDropPosition();

            ControlsHelper.BeginInvoke(this, dragArgs, (o, e) =>
            {
                // Exceptions from the view's drop handling are logged and not rethrown.
                try
                {
                    GetView<SystemOverview>().OnElementDropped(this, e, pos);
                    Invalidate(true);
                }
                catch (Exception exc)
                {
                    RcLogger.Error(this, exc);
                }
            });
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);

            // Repaints to erase the preview rectangle, which was drawn straight onto the screen
            // and is not part of OnPaint.
            Invalidate(true);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);

            // Whether the drop is allowed is decided by the vehicle; if it is, all allowed effects
            // are offered, otherwise none.
            drgevent.Effect = BoxElement.canDropFromGui(drgevent.AllowedEffect, drgevent.Data) ?
                            drgevent.AllowedEffect :
                            DragDropEffects.None;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Delete is handled here for the control at index 0, the one last brought to front by
            // ElementSelect; returning true marks the key as handled, and protected devices fall
            // through to the default handling.
            if (keyData == Keys.Delete)
            {
                var device = (this.Controls.Count > 0)
                                ? ((DeviceCtrl)this.Controls[0]).Device
                                : null;

                //is a hard coded delete
                if (device != null && !device.IsProtected())
                {
                    device.menuHandlerDelete(this, EventArgs.Empty);
                    return true;
                }
            }

            //default behaviour
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Clears every overlay, then sets one for each non-hidden Platform that supports time
        /// master or is a real logger and has a control; devices passed in replace the lookup from
        /// the vehicle.
        /// </summary>
        private void updateLoggerOverlayImages(IEnumerable<Device> devices = null)
        {
            //reset all device ctrl
            this.GetControls().All(x => { x.OverlayImage = null; return true; });

            //define input list
            var platformList = ((devices != null)
                ? devices.OfType<Platform>()
                : base.BoxElement.getDirectBoxElementList<Platform>().Where(x => x.getVisibilityType() != VisibilityType.Hidden));

            //reduce list to ecu/logger only
            var reducedPlatformList = platformList.Where(x => x.SupportsTimeMaster || x.IsRealLoggerDevice);

            //foreach all logger devives...
            foreach (var platform in reducedPlatformList)
            {
                // A platform merged into another device's control is still found through
                // AdditionalDevices.
                var soDeviceCtrl = this.GetDeviceCtrl(new[] { platform });

                if (soDeviceCtrl == null)
                    continue;

                //calculate overlay image
                bool isTmLogger = vehicle.SystemLogger == platform;

                // Time-master capable real loggers get red or blue for the system logger and
                // record-running or record-pause for the others, following EnableLogging; other
                // time-master platforms get blue only as system logger; the rest get record as a
                // PlatformLogger system logger, else record-pause.
                if (platform.SupportsTimeMaster)
                {
                    if (platform.IsRealLoggerDevice)
                    {
                        var pLogger = platform as PlatformLogger;
                        if (pLogger != null)
                        {
                            soDeviceCtrl.OverlayImage = isTmLogger
                                ? (pLogger.EnableLogging ? Resources.TmRed : Resources.TmBlue)
                                : (pLogger.EnableLogging ? Resources.so_device_recordrunning : Resources.so_device_recordpause);
                            continue;
                        }
                    }

                    soDeviceCtrl.OverlayImage = isTmLogger ? Resources.TmBlue : null;
                }
                else
                {
                    soDeviceCtrl.OverlayImage = (platform is PlatformLogger && isTmLogger)
                        ? Resources.so_device_record
                        : Resources.so_device_recordpause;
                }
            }
        }

        /// <summary>
        /// The previous image is disposed before it is replaced so its memory is released.
        /// </summary>
        private void setBgImage(string filename)
        {
            ((Image)this.BackgroundImage)?.Dispose();

            if (!File.Exists(filename))
            {
                this.BackgroundImage = Resources.SystemOverviewDummy;
                return;
            }

            // Copying into a new Bitmap lets the loaded image, and with it the file handle that
            // Image.FromFile keeps open, be disposed at once.
            using (var image = Image.FromFile(filename))
                this.BackgroundImage = new Bitmap(image);
        }

        /// <summary>
        /// Converts the preview location from client coordinates to image-relative ScreenLocation
        /// by subtracting half the space around the centered image.
        /// </summary>
        private Point getDropPosition()
            => new Point(
                this.mDragRectLocation.X - (this.Width - this.BackgroundImage.Width) / 2,
                this.mDragRectLocation.Y - (this.Height - this.BackgroundImage.Height) / 2);

        /// <summary>
        /// Sizes the sheet to cover the background image and every device rectangle, never smaller
        /// than the parent's client area, then re-places the devices that are not being dragged.
        /// </summary>
        internal void updateViewSize()
        {
            // Without a parent there is no client area to compare against, so nothing is resized.
            if (this.Parent == null)
                return;

            var renderArea = Rectangle.Empty;
            var deviceCtrlList = this.GetControls();

            foreach (var deviceCtrl in deviceCtrlList)
            {
                Rectangle ctrlRect = new Rectangle(deviceCtrl.Device.ScreenLocation, deviceCtrl.Size);
                renderArea = Rectangle.Union(renderArea, ctrlRect);
            }

            //add backround image to render area
            var bgSize = this.BackgroundImage.Size;
            // The image rectangle starts at the origin, so the union always contains the full
            // image.
            renderArea = Rectangle.Union(renderArea, new Rectangle(Point.Empty, bgSize));

            //align visual rect to left upper edge of screen
            //x-axis
            if (renderArea.X < 0)
                renderArea.Inflate(-renderArea.X, 0);
            else if (renderArea.Width > bgSize.Width)
                renderArea.Width += renderArea.Width - bgSize.Width;
            // Inflate grows both sides, so X -30 with width 800 becomes X -60 with width 860
            // before the shift to 0; a right overhang doubles instead, width 900 over an 800 image
            // becomes 1000.
            renderArea.Offset(-renderArea.X, 0);
            //y-axis
            if (renderArea.Y < 0)
                renderArea.Inflate(0, -renderArea.Y);
            else if (renderArea.Height > bgSize.Height)
                renderArea.Height += renderArea.Height - bgSize.Height;
            renderArea.Offset(0, -renderArea.Y);

            //add buffer zone of 50 pixels (right & down)
            if (renderArea.Width != bgSize.Width)
                renderArea.Width += 50;
            // The 50 pixel margin is added only when devices extend the area beyond the image on
            // that axis.
            if (renderArea.Height != bgSize.Height)
                renderArea.Height += 50;

            // Each axis takes the larger of the computed area and the parent's client size, so the
            // sheet fills the parent even for small images.
            this.Size = new Size(
                (renderArea.Width > this.Parent.ClientRectangle.Width) ? renderArea.Width : this.Parent.ClientRectangle.Width,
                (renderArea.Height > this.Parent.ClientRectangle.Height) ? renderArea.Height : this.Parent.ClientRectangle.Height);

            //performance..
            foreach (var deviceCtrl in deviceCtrlList.Where(x => !x.Capture))
                positionDevice(deviceCtrl);
        }
        
        /// <summary>
        /// Centers the 50x50 preview on the cursor and, with snapping on, rounds its corner down to
        /// the grid; cursor (123, 87) gives (90, 60).
        /// </summary>
        private void drawDragRect()
        {
            var curPos = this.PointToClient(Cursor.Position);
            var pos = Point.Empty;

            if(this.snapToGrid)
              pos = new Point(( curPos.X - 25)/ mGridSpace.Width * mGridSpace.Width, ( curPos.Y - 25 )/ mGridSpace.Height* mGridSpace.Height);
            else
              pos = new Point(curPos.X - 25, curPos.Y - 25);

            // Skips redrawing when the preview has not moved, since each redraw repaints the whole
            // sheet first.
            if (pos == this.mDragRectLocation)
                return;

            // Refresh paints synchronously and erases the previous preview before the new one is
            // drawn with CreateGraphics on top.
            this.Refresh();

            this.mDragRectLocation = pos;

            using (var g = CreateGraphics())
            {
                var dragRect = new Rectangle(this.mDragRectLocation, mItemSize);

                using (var whiteBrush = new SolidBrush(Color.FromArgb(25, 0, 0, 0)))
                    g.FillRectangle(whiteBrush, dragRect);

                using (var whitePen = new Pen(Color.FromArgb(50, 0, 0, 0), 2))
                    g.DrawRectangle(whitePen, dragRect);
            }
        }

        private void ctrl_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape during a drag releases capture and puts the control back at its stored
            // ScreenLocation, dropping the unsaved move.
            var ctrl = (DeviceCtrl)sender;

            //escape key will reset device movement
            if (ctrl.Capture && e.KeyCode == Keys.Escape)
            {
                ctrl.Capture = false;
                this.positionDevice(ctrl);
            }

            //re-paint grid
            if (e.KeyCode == Keys.ShiftKey)
                this.Refresh();
        }

        /// <summary>
        /// Moves the dragged control only while a move started in ctrl_MouseDown holds capture, the
        /// control is selected, the left button is down and no modifier key is pressed.
        /// </summary>
        private void ctrl_MouseMove(object sender, MouseEventArgs e)
        {
            var ctrl = (DeviceCtrl)sender;

            //device is not moveable
            if (!this.mIsMoving || !ctrl.Capture || !ctrl.Selected
                || e.Button != MouseButtons.Left || ModifierKeys != Keys.None)
                return;

            int deltaX = ctrl.Location.X;
            int deltaY = ctrl.Location.Y;

            // With snapping, an axis moves only once the pointer leaves the half-grid band around
            // the grab point; location 120, grab 20, pointer 37 gives 137, rounded down to 130.
            if (this.snapToGrid)
            {
                if (e.X < this.mMoveStartPosCtrl.X - mGridSpace.Width / 2
                    || e.X > this.mMoveStartPosCtrl.X + mGridSpace.Width / 2)
                    deltaX = (deltaX - (this.mMoveStartPosCtrl.X - e.X)) / mGridSpace.Width * mGridSpace.Width;

                if (e.Y < this.mMoveStartPosCtrl.Y - mGridSpace.Height / 2
                    || e.Y > this.mMoveStartPosCtrl.Y + mGridSpace.Height / 2)
                    deltaY = (deltaY - (this.mMoveStartPosCtrl.Y - e.Y)) / mGridSpace.Height * mGridSpace.Height;
            }
            else
            {
                deltaX = deltaX - (this.mMoveStartPosCtrl.X - e.X);
                deltaY = deltaY - (this.mMoveStartPosCtrl.Y - e.Y);
            }

            // Location ends up equal to deltaX and deltaY; mouse coordinates are relative to the
            // control, so after a move the grab point is measured from the new position.
            int moveDvX = ctrl.Location.X - deltaX;
            int moveDvY = ctrl.Location.Y - deltaY;

            //recognize click undo click on device (moves by pixel/subpixel..)
            this.mUserMovedCtrl = this.mOldCtrlPosition != ctrl.Location;

            //update moved ctrl
            ctrl.Location = new Point(ctrl.Location.X - moveDvX, ctrl.Location.Y - moveDvY);

            // re-calculate page size
            this.updateViewSize();
            // The view size is recalculated on every move so scrollable space grows as a device is
            // dragged past the edge.
            this.Refresh();
        }

        /// <summary>
        /// A release after real movement converts the control's location back to image-relative
        /// coordinates and records the change only if it differs from the stored ScreenLocation.
        /// </summary>
        private void ctrl_MouseUp(object sender, MouseEventArgs e)
        {
            //track movement per item (included single click to see device)
            if (this.mUserMovedCtrl)
            {
                this.mUserMovedCtrl = false;

                //get abs screen location
                var ctrl = (DeviceCtrl)sender;
                var newScreenLoc = new Point(
                                      ctrl.Location.X - (this.ClientRectangle.Width - this.BackgroundImage.Width) / 2,
                                      ctrl.Location.Y - (this.ClientRectangle.Height - this.BackgroundImage.Height) / 2);

                //store in cmd stack
                var device = ctrl.Device;
                if (device.ScreenLocation != newScreenLoc)
                {
                    // The old and new ScreenLocation values are pushed onto CmdStack as a
                    // CmdValueChanged for the ScreenLocation property.
                    var cmd = new CmdValueChanged(
                                device,
                                "ScreenLocation",
                                device.ScreenLocation,
                                newScreenLoc);
                    CmdStack.add(cmd);
                }
            }

            //reset move flag
            this.mIsMoving = false;

            // redraw
            this.Refresh();
        }

        private void ctrl_MouseDown(object sender, MouseEventArgs e)
        {
            // An unselected control is selected through the box first; ElementSelect then sets
            // Selected, so a move can start on the same click.
            var ctrl = (DeviceCtrl)sender;

            //select device !
            if (!ctrl.Selected)
                Box.mBox.selectedBoxElement(sender, (BoxElement)ctrl.Device);

            //search for move start
            if (e.Button == MouseButtons.Left && ctrl.Selected)
            {
                // Protected devices get no capture, so ctrl_MouseMove ignores them even though the
                // grid shows.
                ctrl.Capture = !ctrl.Device.IsProtected();

                this.mOldCtrlPosition = ctrl.Location;
                this.mMoveStartPosCtrl = e.Location;

                this.mIsMoving = true;
                this.Invalidate(false);
            }
        }

        /// <summary>
        /// Adds a box for a device, or attaches the device to an existing box that already shows
        /// one of its parts, so related parts share one control.
        /// </summary>
        private void addDevice(Device device)
        {
            //collect device and/or mother device
            var deviceList = device.GetDeviceParts().ToList();

            //find based on physical device
            var soDeviceCtrl = GetDeviceCtrl(deviceList);

            //reuse on exisiting ctrl
            if (soDeviceCtrl != null)
            {
                if (soDeviceCtrl.Device != device && !soDeviceCtrl.AdditionalDevices.Contains(device))
                    soDeviceCtrl.AdditionalDevices.Add(device);

                return;
            }

            // Puts Platform parts after the others, so First picks a non-platform part as the main
            // device when one exists.
            deviceList.Sort((x, y) => x is Platform ? 1 : y is Platform ? -1 : 0);

            //create device overlay
            var mainDevice = deviceList.First();
            soDeviceCtrl = new DeviceCtrl(mainDevice, this.toolTip);

            //add all other devices
            soDeviceCtrl.AdditionalDevices.AddRange(deviceList.Except(new[] { mainDevice }));

            //init screen position
            if (mainDevice.ScreenLocation.IsEmpty)
                soDeviceCtrl.Device.initScreenLocation(this.calculateNewScreenLocation(soDeviceCtrl));

            // correct device location
            this.positionDevice(soDeviceCtrl);

            //bind to yet supported mouse events
            soDeviceCtrl.MouseDown += this.ctrl_MouseDown;
            soDeviceCtrl.MouseUp += this.ctrl_MouseUp;
            soDeviceCtrl.MouseMove += this.ctrl_MouseMove;
            soDeviceCtrl.KeyDown += this.ctrl_KeyDown;
            soDeviceCtrl.KeyUp += this.ctrl_KeyUp;
            soDeviceCtrl.MouseDoubleClick += this.ctrl_MouseDoubleClick;

            soDeviceCtrl.DragEnter += this.ctrl_DragEnter;
            soDeviceCtrl.DragDrop += this.ctrl_DragDrop;

            // Added only after positioning and event wiring, so the first layout already has the
            // correct location.
            this.Controls.Add(soDeviceCtrl);

            //calculate overall view size
            this.updateViewSize();
        }

        /// <summary>
        /// Assumes every child control is a DeviceCtrl; Cast throws InvalidCastException for any
        /// other child.
        /// </summary>
        private IEnumerable<DeviceCtrl> GetControls() => (this.Controls).Cast<DeviceCtrl>();

        /// <summary>
        /// Returns the first control whose main or additional device is in the list, or null.
        /// </summary>
        private DeviceCtrl GetDeviceCtrl(IEnumerable<Device> devices)
        {
            return this.GetControls().FirstOrDefault(x => devices.Contains(x.Device)
                                    || x.AdditionalDevices.Any(y => devices.Contains(y)));
        }

        /// <summary>
        /// Drop acceptance on a box is decided by its Platform part if present, otherwise by its
        /// first device.
        /// </summary>
        private void ctrl_DragEnter(object sender, DragEventArgs drgevent)
        {
            var ctrl = (DeviceCtrl)sender;
            
            var deviceList = ctrl.GetDevices();

            var device = deviceList.FirstOrDefault(x => x is Platform) ??
                         deviceList.First();

            drgevent.Effect = device.canDropFromGui(drgevent.AllowedEffect, drgevent.Data)
                                ? drgevent.AllowedEffect
                                : DragDropEffects.None;
        }

        /// <summary>
        /// Uses the preview location captured at drop time and logs failures from the deferred view
        /// call.
        /// </summary>
        private void ctrl_DragDrop(object sender, DragEventArgs dragArgs)
        {
            var ctrl = (DeviceCtrl)sender;
            var pos = this.getDropPosition();

            ControlsHelper.BeginInvoke(ctrl, dragArgs, (o, e) =>
            {
                try
                {
                    this.GetView<SystemOverview>().OnElementDropped(o, e, pos);
                }
                catch (Exception exc)
                {
                    RcLogger.Error(this, exc);
                }
            });
        }

        /// <summary>
        /// Ends any move mode, then opens the first device with a document, preferring a Platform
        /// part; nothing happens when no part has a document.
        /// </summary>
        private void ctrl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            //close move mode
            this.mIsMoving = false;
            this.Invalidate(false);

            var device = ((DeviceCtrl)sender)
                .GetDevices()
                .Where(d => d.hasDocument()).FirstOrDefault(x => x is Platform)
                ?? ((DeviceCtrl)sender).GetDevices().Where(d => d.hasDocument()).FirstOrDefault();

            if (device != null)
                this.GetView<SystemOverview>().OnElementDoubleClicked(device);

        }

        /// <summary>
        /// manage cases where user uses gui entry to start device moving but proceeds with shift key
        /// </summary>
        private void ctrl_KeyUp(object sender, KeyEventArgs e)
        {
            //search for shift change
            if (e.KeyCode == Keys.ShiftKey)
            {
                if(MouseButtons != MouseButtons.Left || !((Control)sender).Focused)
                   this.Refresh();
            }
        }

        /// <summary>
        /// Moves the device down by 70 pixels (item height plus two grid steps) and retries until
        /// its 50x50 box overlaps no existing box; boxes at (0,0) and (0,70) push a new device to
        /// (0,140).
        /// </summary>
        private Point calculateNewScreenLocation(DeviceCtrl ctrl)
        {
            // The new control is not yet in Controls, so it is never compared with itself.
            Rectangle renderArea = new Rectangle(ctrl.Device.ScreenLocation, mItemSize);

            foreach (var deviceCtrl in GetControls())
            {
                Rectangle ctrlRect = new Rectangle(deviceCtrl.Device.ScreenLocation, mItemSize);
                if (renderArea.IntersectsWith(ctrlRect))
                {
                    ctrl.Device.initScreenLocation(new Point(ctrl.Device.ScreenLocation.X,
                                                   ctrl.Device.ScreenLocation.Y + mItemSize.Height + 2 * mGridSpace.Height));
                    return this.calculateNewScreenLocation(ctrl);
                }
            }

            return renderArea.Location;
        }

        /// <summary>
        /// Places the control at the image's centering offset plus its ScreenLocation; sheet width
        /// 1000, image 800, X 40 gives 140.
        /// </summary>
        private void positionDevice(DeviceCtrl ctrl)
        {
            //calculate overlay position
            ctrl.Location = new Point(
                ((this.Width - this.BackgroundImage.Width) / 2 + ctrl.Device.ScreenLocation.X),
                ((this.Height - this.BackgroundImage.Height) / 2 + ctrl.Device.ScreenLocation.Y));
        }

        /// <summary>
        /// Removes the device from the first control listing it as additional, or disposes and
        /// removes the control whose main device it is; only one match is handled.
        /// </summary>
        private void removeDevice(Device device)
        {
            foreach (var soDeviceCtrl in this.GetControls())
            {
                var subDevice = soDeviceCtrl.AdditionalDevices.FirstOrDefault(x => x == device);
                if (subDevice != null)
                {
                    soDeviceCtrl.AdditionalDevices.Remove(subDevice);
                    break;
                }

                if (soDeviceCtrl.Device == device)
                {
                    soDeviceCtrl.Dispose();
                    this.Controls.Remove(soDeviceCtrl);
                    updateViewSize();
                    break;
                }
            }
        }
        #endregion

        private void cmsMain_Opening(object sender, CancelEventArgs e)
        {
            // Items are rebuilt from the current element on every opening, then duplicate
            // separators left by the merged lists are removed.
            this.cmsMain.SuspendLayout();
            this.cmsMain.Items.Clear();
            this.cmsMain.Items.AddRange(this.BoxElement.getCMItems(RibbonPageType.Undefined).ToArray());

            this.cmsMain.removeDuplicateSeparators();

            this.cmsMain.ResumeLayout();
        }

        #region Designer code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmsMain = new GardeVik.DynamicContextMenuStrip(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // cmsMain
            // 
            this.cmsMain.Name = "cmsMain";
            this.cmsMain.Size = new System.Drawing.Size(61, 4);
            this.cmsMain.Opening += new System.ComponentModel.CancelEventHandler(this.cmsMain_Opening);
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // SystemOverviewSheet
            // 
            this.AllowDrop = true;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ContextMenuStrip = this.cmsMain;
            this.Name = "SystemOverviewSheet";
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            // Releases the settings subscription and the background image before the designer
            // components are disposed.
            RcSettings.Default.PropertyChanged -= this.Default_PropertyChanged;

            ((Image)this.BackgroundImage)?.Dispose();
            this.BackgroundImage = null;

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
