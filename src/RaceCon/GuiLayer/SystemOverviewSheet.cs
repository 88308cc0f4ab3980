/*
 * Shows a vehicle's devices as movable controls placed over a background image. Each control's
 * position is kept in step with its device's ScreenLocation, which is stored relative to the
 * centred image. The constructor adds controls for visible devices, loads the image from the box's
 * expanded files path and sets overlay icons. ElementUpdate then adds, removes or flags controls
 * for redraw as the model changes, and ElementSelect mirrors the model's selection onto the
 * controls. Mouse handlers on each control drive selection and dragging, and a finished drag is
 * pushed to the command stack as a ScreenLocation change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls.Misc;
using Common.Logging;
using GardeVik;
using RaceCon.Common;
using RaceCon.GuiLayer.TabbedDocuments;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
   public sealed class SystemOverviewSheet : BaseSheet, ISupportsKeyboardDrop
   {
      /// <summary>
      /// Pointer position inside the dragged control at mouse-down. ctrl_MouseMove subtracts the
      /// current pointer position from it to get the distance moved.
      /// </summary>
      private Point mMoveStartPosCtrl;
      /// <summary>
      /// Location of the control at mouse-down, against which ctrl_MouseMove compares to decide
      /// whether a drag has moved it.
      /// </summary>
      private Point mOldCtrlPosition;
      /// <summary>
      /// Computed in ctrl_MouseMove from the location before that event's move is applied.
      /// ctrl_MouseUp records a ScreenLocation change only while it is true.
      /// </summary>
      private bool mUserMovedCtrl;
      /// <summary>
      /// True from a mouse-down on a focused device control until the next mouse-up or until the
      /// sheet becomes visible again. OnPaint draws the grid only while it is set.
      /// </summary>
      private bool mMouseDownOnDeviceCtrl;

      /// <summary>
      /// Step used both for snapping positions and for the grid painted during a drag.
      /// </summary>
      private static readonly System.Drawing.Size mGridSpace = new System.Drawing.Size(10, 10);
      private static readonly System.Drawing.SolidBrush mRectBrush = new System.Drawing.SolidBrush(Color.FromArgb(25, 0,
         0, 0));
      private static readonly Pen mRectPen = new Pen(Color.FromArgb(50, 0, 0, 0), 2f);
      /// <summary>
      /// Top-left corner of the drag placeholder rectangle, in client coordinates. It starts at
      /// (-51, -51), outside the client area, until drawDragRect moves it. getDropPosition reads it
      /// to place a dropped element.
      /// </summary>
      Point mDragRectLocation = new Point(-(80 - 29), -(80 - 29));
      /// <summary>
      /// Set by ElementUpdate on value or name changes. onIdle consumes it, so a burst of changes
      /// costs one resize and one repaint.
      /// </summary>
      private bool mRedrawRequired = false;

      /// <summary>
      /// Null when BoxElement is not a Vehicle.
      /// </summary>
      private RaceCon.Model.Vehicles.Vehicle Vehicle { get { return BoxElement as RaceCon.Model.Vehicles.Vehicle; } }

      /// <summary>
      /// Devices are added while the placeholder resource image is still the background, so their
      /// first placement uses that image's size. updateViewSize later re-centres them against the
      /// real image.
      /// </summary>
      public SystemOverviewSheet(BaseView view, RaceCon.Model.Vehicles.Vehicle vehicle) : base(view, vehicle)
      {
         this.SuspendLayout();
         // Paints in one pass into an off-screen buffer to reduce flicker while controls are
         // dragged.
         SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
         InitializeComponent();

         Padding = Padding.Empty;
         BackgroundImageLayout = ImageLayout.Center;
         BackgroundImage = App.Properties.Resources.SystemOverviewDummy;

         List<Device> deviceList = vehicle.getDirectBoxElementList<Device>();

         for (int i = 0; i < deviceList.Count; i++)
         {
            Device device = deviceList[i];
            if (device.getVisibilityType(true) != VisibilityType.None)
            {
               addDevice(device);
            }
         }

         // The directory and file name are joined by plain concatenation, with no separator
         // inserted. If the file is missing, setBgImage logs a warning and the placeholder stays.
         string fileName = ((RaceCon.Model.IBox)RaceCon.Model.BoxElement.mBox).ExpandedFilesPath + ((RaceCon.Model.Vehicles.Vehicle)BoxElement).SystemOverviewImageFile;
         setBgImage(fileName);

         updateLoggerOverlayImages();

         ResumeLayout();
      }

      /// <summary>
      /// Builds only the designer parts: no devices are added and BoxElement is not set, so Vehicle
      /// is null here.
      /// </summary>
      public SystemOverviewSheet()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Passes the event's own X and Y unchanged as the drop point, unlike OnDragDrop, which uses
      /// the snapped, image-relative placeholder position.
      /// </summary>
      public void performKeyboardBasedDropOperationToView(object sender, DragEventArgs dropObject)
      {
         this.GetView<RaceCon.GuiLayer.TabbedDocuments.SystemOverview>().OnElementDropped(this, dropObject, new Point(dropObject.X, dropObject.Y));
      }

      /// <summary>
      /// Device controls are ticked only on every fifth call (counter 0, 5, 10 …). A pending redraw
      /// is handled on every call. The casts assume every child control is a DeviceCtrl.
      /// </summary>
      public override void onIdle(uint idleCounter)
      {
         base.onIdle(idleCounter);

         if (idleCounter % 5 == 0)
         {
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
               ((DeviceCtrl)Controls[i]).onIdle(idleCounter);
            }
         }

         if (!mRedrawRequired)
            return;

         // Cleared before the resize so that a change flagged during it schedules another pass.
         mRedrawRequired = false;
         updateViewSize();
         Invalidate(true);
      }

      public override void enableSheet()
      {
      }

      /// <summary>
      /// Two cases are handled: visible system overview elements, and the vehicle shown by this
      /// sheet. The base handler runs afterwards in either case.
      /// </summary>
      public override void ElementUpdate(
         RaceCon.Model.BoxElement element,
         BoxElementAction action)
      {
         if (element is ISystemOverviewElement && element.getVisibilityType(true) != VisibilityType.None)
         {
            Device device = element as Device;
            switch (action)
            {
               case BoxElementAction.Added:
               case BoxElementAction.Imported:
               case BoxElementAction.MovedTo:
                  if (device != null)
                  {
                     addDevice(device);
                     updateLoggerOverlayImages();
                  }

                  GroupDisplay gd = element as GroupDisplay;
                  if (gd != null)
                  {
                     Device gdParent = gd.getParent<Device>();
                     var groupDisplayCtrl = GetDeviceCtrl(gdParent is PlatformLoggerMS6 ? ((PlatformLoggerMS6)gdParent).GetEngineController() as Device : gdParent);
                  }
                  break;

               case BoxElementAction.Removed:
                  if (device != null)
                  {
                     removeDevice(device);
                     updateLoggerOverlayImages();
                  }
                  break;

               // Value and name changes only flag a redraw; onIdle performs the resize and repaint
               // later.
               case BoxElementAction.ValueChanged:
               case BoxElementAction.NameChanged:
                  mRedrawRequired = true;
                  break;
            }
         }
         else if (element == BoxElement)
         {
            // A vehicle change may name another image file. It is reloaded only if the file
            // exists. The overlays are refreshed regardless, since they depend on the vehicle's
            // SystemLogger.
            if (action == BoxElementAction.ValueChanged ||
                action == BoxElementAction.NameChanged)
            {
               RaceCon.Model.Vehicles.Vehicle veh = element as RaceCon.Model.Vehicles.Vehicle;
               string fileName = ((RaceCon.Model.IBox)RaceCon.Model.BoxElement.mBox).ExpandedFilesPath +
                                 veh.SystemOverviewImageFile;
               if (System.IO.File.Exists(fileName))
               {
                  setBgImage(fileName);
                  updateViewSize();
               }
               updateLoggerOverlayImages();

            }
         }

         base.ElementUpdate(element, action);
      }
      /// <summary>
      /// Clears every control's selection, then marks at most one control. It takes the first
      /// control, scanning from the end of Controls, whose device or one of whose additional
      /// devices is in the set. If none matches, non-device elements in the set are mapped to their
      /// owning device through getDevice and matched against each control's Tag the same way.
      /// </summary>
      public override void ElementSelect(object sender, BoxElementSet boxElementSet, RaceCon.Model.SelectionChangeMode selectionChangeMode)
      {
         for (int i = Controls.Count - 1; i >= 0; i--)
         {
            ((DeviceCtrl)Controls[i]).Selected = false;
         }

         bool selectionSet = false;

         for (int i = Controls.Count - 1; i >= 0; i--)
         {
            DeviceCtrl ctrl = (DeviceCtrl)Controls[i];
            if (boxElementSet.ContainsKey(ctrl.Device as RaceCon.Model.BoxElement))
            {
               selectionSet = true;
            }
            else
            {
               foreach (Device device in ctrl.AdditionalDevices)
               {
                  if (boxElementSet.ContainsKey(device))
                  {
                     selectionSet = true;
                  }
               }
            }
            // The loop stops at the first match, so one control is marked even when the set holds
            // several devices.
            if (selectionSet)
            {
               ctrl.Selected = true;
               // Repaints a band reaching 20 pixels above and below the control, not just its
               // bounds.
               this.Invalidate(Rectangle.Inflate(ctrl.Bounds, 0, 20));
               break;
            }
         }

         if (!selectionSet)
         {
            var enumerator = boxElementSet.Keys.GetEnumerator();
            while (enumerator.MoveNext())
            {
               if (!(enumerator.Current is Device))
               {
                  BoxElement device = enumerator.Current.getDevice();
                  if (device != null)
                  {
                     for (int i = Controls.Count - 1; i >= 0; i--)
                     {
                        DeviceCtrl ctrl = Controls[i] as DeviceCtrl;
                        if (ctrl.Tag == device)
                        {
                           selectionSet = true;
                        }
                        else
                        {
                           foreach (Device childDevice in ctrl.AdditionalDevices)
                           {
                              if (childDevice == device)
                              {
                                 selectionSet = true;
                                 break;
                              }
                           }
                        }
                        if (selectionSet)
                        {
                           ctrl.Selected = true;
                           this.Invalidate(Rectangle.Inflate(ctrl.Bounds, 0, 20));
                           break;
                        }
                     }
                     if (selectionSet) break;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Repaints the children too, so a grid drawn during a drag disappears.
      /// </summary>
      protected override void OnMouseUp(MouseEventArgs e)
      {
         base.OnMouseUp(e);
         Invalidate(true);
      }

      /// <summary>
      /// A click on empty sheet area selects the vehicle itself.
      /// </summary>
      protected override void OnMouseDown(MouseEventArgs e)
      {
         base.OnMouseDown(e);
         Vehicle.selectedBoxElement(this, Vehicle);
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
         if (!mMouseDownOnDeviceCtrl)
            return;
         // Drawing requires the grid setting and a held left button, so the grid shows only while
         // a device control is being dragged.
         if (RcSettings.Default.systemOverviewShowGrid &&
             Control.MouseButtons.HasFlag(MouseButtons.Left))
            ControlPaint.DrawGrid(e.Graphics, ClientRectangle,
               mGridSpace, SystemColors.Window);
      }

      protected override void OnDragOver(DragEventArgs drgevent)
      {
         base.OnDragOver(drgevent);
         // The vehicle decides whether the dragged data may be dropped. The placeholder is drawn
         // only for drags it accepts.
         drgevent.Effect = Vehicle.canDropFromGui(drgevent.AllowedEffect, drgevent.Data) ? drgevent.AllowedEffect : DragDropEffects.None;
         if (drgevent.Effect != DragDropEffects.None)
         {
            drawDragRect();
         }
      }

      protected override void OnDragDrop(DragEventArgs dragArgs)
      {
         base.OnDragDrop(dragArgs);
         // The position is taken now from the placeholder, before the deferred handler runs.
         var pos = getDropPosition();
         // The drop is handled later through BeginInvoke. Any exception is logged instead of
         // propagating out of the handler.
         this.BeginInvoke(dragArgs, (o, e) =>
         {
            try
            {
               this.GetView<RaceCon.GuiLayer.TabbedDocuments.SystemOverview>().OnElementDropped(this, e, pos);
               this.Invalidate(true);
            }
            catch (Exception ex)
            {
               RcLogger.Error(this, ex);
            }
         });
      }

      protected override void OnDragLeave(EventArgs e)
      {
         base.OnDragLeave(e);
         // The placeholder is drawn directly on screen, so a full repaint is needed to erase it.
         Invalidate(true);
      }

      protected override void OnDragEnter(DragEventArgs drgevent)
      {
         base.OnDragEnter(drgevent);
         if (drgevent.Effect != DragDropEffects.None)
            Invalidate(true);
      }

      /// <summary>
      /// Delete removes the device of Controls[0] unless it is protected. BringToFront on
      /// mouse-down moves the clicked control to index 0, so this is normally the last control
      /// clicked without a modifier.
      /// </summary>
      protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
      {
         if (keyData == Keys.Delete)
         {
            DeviceCtrl ctrl = Controls.Count > 0 ? Controls[0] as DeviceCtrl : null;
            if (ctrl != null && !(ctrl.Device as RaceCon.Model.BoxElement).IsProtected())
            {
               (ctrl.Device as RaceCon.Model.BoxElement).menuHandlerDelete(this, EventArgs.Empty);
               return true;
            }
         }
         return base.ProcessCmdKey(ref msg, keyData);
      }

      /// <summary>
      /// Returning the current scroll position keeps the panel from scrolling when a device control
      /// takes focus.
      /// </summary>
      protected override Point ScrollToControl(Control activeControl)
      {
         return AutoScrollPosition;
      }

      protected override void onVisibilityChanged(bool visible)
      {
         // Focuses the selected control, or Controls[0] if none is selected. It then replays a
         // mouse-down with MouseButtons.None. Focusing first lets ctrl_MouseDown pass its focus
         // check and send the selection to the vehicle again. With no left button held, no drag
         // capture is started.
         void Action()
         {
            updateViewSize();
            DeviceCtrl deviceCtrl = Controls.Count > 0 ? Controls[0] as DeviceCtrl : null;
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
               DeviceCtrl ctrl = Controls[i] as DeviceCtrl;
               if (ctrl?.Selected == true)
               {
                  deviceCtrl = ctrl;
                  break;
               }
            }
            if (deviceCtrl != null)
            {
               deviceCtrl.Focus();
               ctrl_MouseDown(deviceCtrl, new MouseEventArgs(MouseButtons.None, 1, 0, 0, 0));
            }   
         }
         
         base.onVisibilityChanged(visible);
         if (visible)
         {
            ResetMouseDownVariable();
            // Deferred so the resize runs after pending layout messages, when the parent's client
            // size is settled.
            this.BeginInvoke((MethodInvoker)updateViewSize);
            if (this.InvokeRequired)
               this.BeginInvoke((Action)Action);
            else
               Action();
         }
      }

      /// <summary>
      /// Works in two passes over the vehicle's direct devices. The first pass clears the overlay
      /// on each device's main control, so icons from earlier states do not linger. The second pass
      /// sets icons for platforms that are real loggers or support time master. For a time-master
      /// PlatformLogger that is a real logger: the system logger gets clock_r when logging and
      /// clock_b otherwise, and other loggers get recordrunning or recordpause. Time-master-only
      /// platforms get clock_b when they are the system logger. Loggers without time master get
      /// so_device_record when they are the system logger and recordpause otherwise.
      /// </summary>
      void updateLoggerOverlayImages()
      {
         var veh = BoxElement as Vehicle;
         var diList = veh.getDirectBoxElementList<Device>();
         foreach (var di in diList)
         {
            var ctrl = GetDeviceCtrl(di.GetMainDevice());
            if (ctrl != null)
            {
               ctrl.OverlayImage = null;
            }
         }
         foreach (var di in diList)
         {
            var ctrl = GetDeviceCtrl(di.GetMainDevice());
            if (ctrl != null)
            {
               var pl = di as Platform;
               if (pl != null && (pl.IsRealLoggerDevice || pl.SupportsTimeMaster))
               {
                  if (pl.SupportsTimeMaster)
                  {
                     if (pl.IsRealLoggerDevice)
                     {
                        var pll = pl as PlatformLogger;
                        if (pll != null)
                        {
                           if (pll.Equals(veh.SystemLogger))
                           {
                              ctrl.OverlayImage = pll.EnableLogging ? App.Properties.Resources.clock_r_7x7 : App.Properties.Resources.clock_b_7x7;
                           }
                           else
                           {
                              ctrl.OverlayImage = pll.EnableLogging ? App.Properties.Resources.so_device_recordrunning : App.Properties.Resources.so_device_recordpause;
                           }
                        }
                        else
                        {
                           ctrl.OverlayImage = pl.Equals(veh.SystemLogger) ? App.Properties.Resources.clock_b_7x7 : null;
                        }
                     }
                     else
                     {
                        ctrl.OverlayImage = pl.Equals(veh.SystemLogger) ? App.Properties.Resources.clock_b_7x7 : null;
                     }
                  }
                  else
                  {
                     ctrl.OverlayImage = pl as PlatformLogger != null && ((PlatformLogger)pl).Equals(veh.SystemLogger) ? App.Properties.Resources.so_device_record : App.Properties.Resources.so_device_recordpause;
                  }
               }
            }
         }
      }

      void setBgImage(string filename)
      {
         // A missing file keeps the current image and only logs a warning.
         if (!System.IO.File.Exists(filename))
         {
            RcLogger.WarnFormat(this, "Background image for system overview not found. ({0})", filename);
            return;
         }
         // The old image is disposed before the replacement is assigned. The sheet owns every
         // bitmap it creates, which is why Dispose also releases it.
         this.BackgroundImage?.Dispose();
         // The image is read from the file's bytes (a path with backslashes reaches GDI+ unmapped
         // under Mono); a Bitmap copy is kept and the loaded image is disposed at once.
         using(var stream = Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(filename))))
            BackgroundImage = new Bitmap(stream);
      }

      /// <summary>
      /// Converts the placeholder's client position into image-relative coordinates, the same form
      /// as ScreenLocation. For example, sheet width 1000 and image width 800 give an offset of
      /// 100, so placeholder X 350 becomes 250.
      /// </summary>
      private Point getDropPosition()
      {
         return new Point(mDragRectLocation.X - (Width - BackgroundImage.Width) / 2,
            mDragRectLocation.Y - (Height - BackgroundImage.Height) / 2);
      }

      /// <summary>
      /// Union of all controls' stored image-relative bounds with the image rectangle at the
      /// origin, grown to keep the image centred. The sheet takes that size, at least the parent's
      /// client size. Finally, non-dragged controls are re-placed. It does nothing before the sheet
      /// has a parent.
      /// </summary>
      internal void updateViewSize()
      {
         if (Parent == null)
            return;
         SuspendLayout();
         try
         {
            Rectangle rect = Rectangle.Empty;
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
               DeviceCtrl ctrl = Controls[i] as DeviceCtrl;
               Rectangle ctrlBounds = new Rectangle(ctrl.Device.ScreenLocation, ctrl.Size);
               rect = Rectangle.Union(rect, ctrlBounds);
            }
            Size backgroundImageSize = BackgroundImage.Size;
            rect = Rectangle.Union(rect, new Rectangle(Point.Empty, backgroundImageSize));

            // Overhang on one side is added to both sides, because positionDevice centres the
            // image in Width and Height. Left example: union X -30, width 830 becomes X -60, width
            // 890. Right example: image 800, content reaching 850, width becomes 900.
            if (rect.X < 0)
            {
               rect.Inflate(-rect.X, 0);
            }
            else if (rect.Width > backgroundImageSize.Width)
            {
               rect.Width += rect.Width - backgroundImageSize.Width;
            }
            rect.Offset(-rect.X, 0);

            if (rect.Y < 0)
            {
               rect.Inflate(0, -rect.Y);
            }
            else if (rect.Height > backgroundImageSize.Height)
            {
               rect.Height += rect.Height - backgroundImageSize.Height;
            }
            rect.Offset(0, -rect.Y);

            // The 50-pixel margin is added only when content extends past the image.
            if (rect.Width != backgroundImageSize.Width)
               rect.Width += 50;
            if (rect.Height != backgroundImageSize.Height)
               rect.Height += 50;

            // Never smaller than the parent's client area, so the image stays centred in the
            // visible area.
            Size = new Size(rect.Width > Parent.ClientRectangle.Width ? rect.Width : Parent.ClientRectangle.Width,
               rect.Height > Parent.ClientRectangle.Height ? rect.Height : Parent.ClientRectangle.Height);

            for (int i = Controls.Count - 1; i >= 0; i--)
            {
               DeviceCtrl ctrl = (DeviceCtrl)(Controls[i]);
               // The captured control is being dragged; re-placing it from its stored location
               // would snap it back under the pointer.
               if (!ctrl.Capture)
               {
                  positionDevice(ctrl);
               }
            }
         }
         finally
         {
            ResumeLayout();
         }
      }

      /// <summary>
      /// Centres the 50×50 placeholder on the cursor by subtracting 25. With snapping, cursor X 137
      /// gives (137 - 25) / 10 * 10 = 110. Integer division truncates toward zero, so cursor X 20
      /// gives 0, not -10. Refresh erases the previous rectangle before the new one is drawn
      /// outside OnPaint, so any repaint also removes it.
      /// </summary>
      void drawDragRect()
      {
         Point loc = PointToClient(Cursor.Position);
         Point pos = Point.Empty;
         if (RcSettings.Default.systemOverviewSnapToGrid)
         {
            pos = new Point((loc.X - 25) / mGridSpace.Width * mGridSpace.Width,
               (loc.Y - 25) / mGridSpace.Height * mGridSpace.Height);
         }
         else
         {
            pos = new Point(loc.X - 25, loc.Y - 25);
         }
         // Skipping unchanged positions avoids repainting on every drag-over event.
         if (pos == mDragRectLocation)
            return;
         Refresh();
         mDragRectLocation = pos;
         using (Graphics gfx = CreateGraphics())
         {
            Rectangle r = new Rectangle(mDragRectLocation, new Size(50, 50));
            gfx.FillRectangle(mRectBrush, r);
            gfx.DrawRectangle(mRectPen, r);
         }
      }

      /// <summary>
      /// Escape during a drag releases capture and puts the control back at its stored
      /// ScreenLocation. That location is not updated during the drag, so this cancels the move.
      /// </summary>
      void ctrl_KeyDown(object sender, KeyEventArgs e)
      {
         var ctrl = sender as DeviceCtrl;
         if (ctrl.Capture && e.KeyCode == Keys.Escape)
         {
            ctrl.Capture = false;
            positionDevice(ctrl);
         }
         if (e.KeyCode == Keys.ShiftKey)
         {
            this.Refresh();
         }
      }

      /// <summary>
      /// Runs only while the control has capture, the left button is down and no modifier is held.
      /// Event coordinates are relative to the control, which moves with the pointer, so (start -
      /// current) is the movement since the last applied step.
      /// </summary>
      void ctrl_MouseMove(object sender, MouseEventArgs e)
      {
         var ctrl = (DeviceCtrl)sender;
         if (!ctrl.Capture || e.Button != MouseButtons.Left || ModifierKeys != Keys.None)
            return;
         int x = ctrl.Location.X;
         int y = ctrl.Location.Y;
         if (RcSettings.Default.systemOverviewSnapToGrid)
         {
            // With snapping, an axis moves only once the pointer is more than half a grid step
            // from the grab point. Example: location X 100, grab X 20, pointer X 34 gives 100 + 14
            // = 114, snapped to 110.
            if (e.X < (mMoveStartPosCtrl.X - mGridSpace.Width / 2) ||
                e.X > (mMoveStartPosCtrl.X + mGridSpace.Width / 2))
            {
               x = ((x - (mMoveStartPosCtrl.X - e.X)) / mGridSpace.Width) * mGridSpace.Width;
            }
            if (e.Y < (mMoveStartPosCtrl.Y - mGridSpace.Height / 2) ||
                e.Y > (mMoveStartPosCtrl.Y + mGridSpace.Height / 2))
            {
               y = ((y - (mMoveStartPosCtrl.Y - e.Y)) / mGridSpace.Height) * mGridSpace.Height;
            }
         }
         else
         {
            x = x - (mMoveStartPosCtrl.X - e.X);
            y = y - (mMoveStartPosCtrl.Y - e.Y);
         }
         int offsetX = ctrl.Location.X - x;
         int offsetY = ctrl.Location.Y - y;
         mUserMovedCtrl = (mOldCtrlPosition != ctrl.Location);
         ctrl.Location = new Point(ctrl.Location.X - offsetX, ctrl.Location.Y - offsetY);
         updateViewSize();
         this.Refresh();
      }

      /// <summary>
      /// Also called when the sheet becomes visible, so the repaint is skipped when no handle
      /// exists or the sheet is being disposed.
      /// </summary>
      private void ResetMouseDownVariable()
      {
         mMouseDownOnDeviceCtrl = false;
         if (IsHandleCreated && !Disposing && !this.IsDisposed)
            Invalidate(true);
      }

      /// <summary>
      /// Converts the dropped control's client location back into image-relative coordinates. Any
      /// change is recorded as a CmdValueChanged on the command stack rather than by setting
      /// ScreenLocation directly.
      /// </summary>
      void ctrl_MouseUp(object sender, MouseEventArgs e)
      {
         ResetMouseDownVariable();
         var ctrl = sender as DeviceCtrl;
         if (!ctrl.Capture)
            return;
         ctrl.Capture = false;
         if (mUserMovedCtrl)
         {
            ISystemOverviewElement device = (ISystemOverviewElement)ctrl.Tag;
            Point pos = new Point(
               ctrl.Location.X - (ClientRectangle.Width - BackgroundImage.Width) / 2,
               ctrl.Location.Y - (ClientRectangle.Height - BackgroundImage.Height) / 2);
            if (device.ScreenLocation != pos)
            {
               RaceCon.Common.CmdStack.add(
                  new CmdValueChanged(device as RaceCon.Model.BoxElement, "ScreenLocation",
                     device.ScreenLocation,
                     pos), true);
            }
         }
         Refresh();
      }

      /// <summary>
      /// Acts only on a focused device control. A Ctrl-click on an unselected control selects it
      /// together with the other selected controls. A Ctrl-click on a selected control sends the
      /// other selected devices with the Removed mode and sends the control to the back. A plain
      /// click sends this device alone and brings it to the front, where ProcessCmdKey finds it.
      /// </summary>
      void ctrl_MouseDown(object sender, MouseEventArgs e)
      {
         var ctrl = sender as DeviceCtrl;
         BoxElementSet activeCtrls = new BoxElementSet();
         if (ctrl == null || !ctrl.Focused)
            return;
         mMouseDownOnDeviceCtrl = true;
         if (ModifierKeys == Keys.Control)
         {
            foreach (Control c in Controls)
            {
               var controlCTRL = c as DeviceCtrl;
               if (controlCTRL != null && controlCTRL.Selected && controlCTRL != ctrl &&
                   !activeCtrls.ContainsKey(controlCTRL.Device as RaceCon.Model.BoxElement))
               {
                  activeCtrls.Add(controlCTRL.Device as RaceCon.Model.BoxElement, null);
               }
            }
            if (!ctrl.Selected)
            {
               ctrl.BringToFront();
               ctrl.Selected = true;
               activeCtrls.Add(ctrl.Device as RaceCon.Model.BoxElement, null);
               if (activeCtrls.Count == 1)
               {
                  notifyObservers(activeCtrls, RaceCon.Model.SelectionChangeMode.New);
               }
               else
               {
                  notifyObservers(activeCtrls, RaceCon.Model.SelectionChangeMode.Added);
               }
            }
            else
            {
               if (activeCtrls.Count > 0)
               {
                  notifyObservers(activeCtrls, RaceCon.Model.SelectionChangeMode.Removed);
                  ctrl.SendToBack();
               }
            }
         }
         else
         {
            activeCtrls.Add(ctrl.Device as RaceCon.Model.BoxElement, null);
            notifyObservers(activeCtrls, RaceCon.Model.SelectionChangeMode.New);
            ctrl.BringToFront();
         }
         // A plain click does not set Selected here, so a drag starts only if the control was
         // already marked selected. Protected devices get no capture and therefore cannot be
         // moved.
         if (e.Button == MouseButtons.Left && ctrl.Selected)
         {
            mOldCtrlPosition = ctrl.Location;
            ctrl.Capture = !(ctrl.Device as RaceCon.Model.BoxElement).IsProtected();
            mMoveStartPosCtrl = e.Location;
            this.Refresh();
         }
      }

      void notifyObservers(BoxElementSet activeCtrls, RaceCon.Model.SelectionChangeMode selectionChangeMode)
      {
         // Only the set is passed to the vehicle; selectionChangeMode is not forwarded.
         RaceCon.Model.Vehicles.Vehicle veh = BoxElement as RaceCon.Model.Vehicles.Vehicle;
         veh.selectedBoxElementSet(this, activeCtrls);
      }

      /// <summary>
      /// Puts a device on the sheet in one of three ways. An MS55/MS56 platform logger joins the
      /// control of the vehicle's DeviceMS55MS56Base. Another additional device adds its device
      /// list to its main device's control. Any other device gets its own control. An additional
      /// device arriving before its main control exists is not attached here. A DeviceMS55MS56Base
      /// control does pick up an existing platform logger when it is created, and a DeviceMS6
      /// control takes its additional device list when created.
      /// </summary>
      void addDevice(Device device)
      {
         if (!device.HasSystemOverviewRepresentation)
            return;
         BoxElement vehicle = device.getVehicle();
         if (device is PlatformLoggerMS55MS56Base)
         {
            var platform = vehicle.getDirectBoxElement<DeviceMS55MS56Base>();
            if (platform != null)
            {
               var ctrl = GetDeviceCtrl(platform);
               if (ctrl != null && !ctrl.AdditionalDevices.Contains(device))
               {
                  ctrl.AdditionalDevices.Add(device);
               }
            }
         }
         else if (device.IsAdditionalDevice())
         {
            var mainDevice = device.GetMainDevice();
            if (mainDevice != null)
            {
               var ctrl = GetDeviceCtrl(mainDevice);
               if (ctrl != null)
               {
                  var additionalDevices = device.GetAdditionalDeviceList();
                  foreach (var additionalDevice in additionalDevices)
                  {
                     if (!ctrl.AdditionalDevices.Contains(additionalDevice))
                        ctrl.AdditionalDevices.Add(additionalDevice);
                  }
               }
            }
         }
         else
         {
            DeviceCtrl ctrl = new DeviceCtrl(device);
            if (device is DeviceMS55MS56Base)
            {
               var platformLogger = vehicle.getDirectBoxElement<PlatformLoggerMS55MS56Base>();
               if (platformLogger != null)
               {
                  ctrl.AdditionalDevices.Add(platformLogger);
               }
            }
            else if (device is DeviceMS6)
            {
               var additionalDevices = device.GetAdditionalDeviceList();
               foreach (var additionalDevice in additionalDevices)
               {
                  if (!ctrl.AdditionalDevices.Contains(additionalDevice))
                     ctrl.AdditionalDevices.Add(additionalDevice);
               }
            }
            // Placed from the stored location first, then moved down in 70-pixel steps until the
            // 50×50 spot is free. A device with no stored location (Point.Empty) keeps the
            // resulting spot, converted to image-relative coordinates.
            positionDevice(ctrl);
            ctrl.Location = calculateNewScreenLocation(ctrl.Location);
            if (device.ScreenLocation == Point.Empty)
               device.ScreenLocation = new Point(
                  ctrl.Location.X - (Width - BackgroundImage.Width) / 2,
                  ctrl.Location.Y - (Height - BackgroundImage.Height) / 2);
            ctrl.MouseDown += new MouseEventHandler(ctrl_MouseDown);
            ctrl.MouseUp += new MouseEventHandler(ctrl_MouseUp);
            ctrl.MouseMove += new MouseEventHandler(ctrl_MouseMove);
            ctrl.KeyDown += new KeyEventHandler(ctrl_KeyDown);
            ctrl.KeyUp += new KeyEventHandler(ctrl_KeyUp);
            ctrl.MouseDoubleClick += new MouseEventHandler(ctrl_MouseDoubleClick);
            ctrl.DragOver += new DragEventHandler(ctrl_DragOver);
            ctrl.DragDrop += new DragEventHandler(ctrl_DragDrop);

            Controls.Add(ctrl);

            // The sheet is resized after each added control, which is a no-op while the sheet has
            // no parent.
            updateViewSize();
         }
      }

      /// <summary>
      /// Matches only each control's main Device, not its AdditionalDevices. Returns null if no
      /// control matches.
      /// </summary>
      internal DeviceCtrl GetDeviceCtrl(ISystemOverviewElement device)
      {
         foreach (Control c in Controls)
         {
            var ctrl = c as DeviceCtrl;
            if (ctrl != null && ctrl.Device == device)
            {
               return ctrl;
            }
         }
         return null;
      }

      void ctrl_DragOver(object sender, DragEventArgs drgevent)
      {
         var ctrl = (DeviceCtrl)sender;
         // Drops onto a device control are judged by that control's device, not by the vehicle.
         drgevent.Effect = ctrl.Device.canDropFromGui(drgevent.AllowedEffect, drgevent.Data) ? drgevent.AllowedEffect : DragDropEffects.None;
      }

      void ctrl_DragDrop(object sender, DragEventArgs dragArgs)
      {
         var ctrl = (DeviceCtrl)sender;
         // The control is passed to the view as sender, so the view can tell which device the
         // element was dropped on. The position still comes from the sheet's placeholder.
         var pos = getDropPosition();
         ctrl.BeginInvoke(dragArgs, (o, e) =>
         {
            try
            {
               this.GetView<RaceCon.GuiLayer.TabbedDocuments.SystemOverview>().OnElementDropped(o, e, pos);
            }
            catch (Exception ex)
            {
               RcLogger.Error(this,ex);
            }
         });
      }

      void ctrl_MouseDoubleClick(object sender, MouseEventArgs e)
      {
         BoxElement be = ((DeviceCtrl)sender).Device as BoxElement;
         // Only devices that have a document react to a double-click.
         if (be.hasDocument())
            this.GetView<SystemOverview>().OnElementDoubleClicked(((DeviceCtrl)sender).Tag as RaceCon.Model.BoxElement);
      }

      void ctrl_KeyUp(object sender, KeyEventArgs e)
      {
         // Releasing Shift repaints the sheet unless the control is focused and the left button is
         // held, that is, while it is being dragged.
         if (e.KeyCode == Keys.ShiftKey)
         {
            if (((Control)sender).Focused && Control.MouseButtons == MouseButtons.Left)
            {
               return;
            }
            else
               this.Refresh();
         }
      }

      /// <summary>
      /// Recurses once per collision. Example: start (100, 100) overlapping a control tries (100,
      /// 170), then (100, 240), and so on, until the 50×50 square touches no child control.
      /// </summary>
      Point calculateNewScreenLocation(Point startPos)
      {
         Rectangle newRect = new Rectangle(startPos, new Size(50, 50));
         for (int i = Controls.Count - 1; i >= 0; i--)
         {
            if (Controls[i].Bounds.IntersectsWith(newRect))
            {
               return calculateNewScreenLocation(new Point(newRect.X, newRect.Y + 70));
            }
         }
         return newRect.Location;
      }

      /// <summary>
      /// The image is centred, so its offset ((Width - image width) / 2) is added to the stored
      /// location. Example: sheet 1000, image 800, ScreenLocation.X 40 gives X 140. With no
      /// background image the control stays where it is.
      /// </summary>
      void positionDevice(DeviceCtrl ctrl)
      {
         if (BackgroundImage == null)
            return;
         ISystemOverviewElement di = (ISystemOverviewElement)ctrl.Tag;
         ctrl.Location = new Point((Width - BackgroundImage.Width) / 2 + di.ScreenLocation.X, (Height - BackgroundImage.Height) / 2 + di.ScreenLocation.Y);
      }

      /// <summary>
      /// A device with its own control loses that control and the search stops there. Otherwise,
      /// the device is removed from the AdditionalDevices list of any control holding it, once per
      /// control.
      /// </summary>
      void removeDevice(Device device)
      {
         var ctrls = new List<DeviceCtrl>();
         ControlsHelper.getChilds(this, ctrls);
         for (int i = ctrls.Count - 1; i >= 0; i--)
         {
            var ctrl = ctrls[i];
            if (ctrl.Tag == device)
            {
               ctrl.Dispose();
               Controls.Remove(ctrl);
               break;
            }
            else
            {
               for (int j = ctrl.AdditionalDevices.Count - 1; j >= 0; j--)
               {
                  if (ctrl.AdditionalDevices[j] == device)
                  {
                     ctrl.AdditionalDevices.RemoveAt(j);
                     break;
                  }
               }
            }
         }
         updateViewSize();
      }

      /// <summary>
      /// The menu is rebuilt on every opening. Inserting the vehicle's items at index 0 in reverse
      /// keeps their order and leaves the separator after them. Duplicate separators are then
      /// removed.
      /// </summary>
      void cmsMain_Opening(object sender, CancelEventArgs e)
      {
         cmsMain.SuspendLayout();
         cmsMain.Items.Clear();

         cmsMain.Items.Insert(0, new ToolStripSeparator());

         var items = Vehicle.getCMItems(RibbonPageType.Unknown);
         for (int i = items.Count - 1; i >= 0; i--)
         {
            cmsMain.Items.Insert(0, items[i]);
         }
         cmsMain.removeDuplicateSeparators();
         cmsMain.ResumeLayout();
      }

      #region Component Designer generated code

      private System.ComponentModel.IContainer components;
      private DynamicContextMenuStrip cmsMain;

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.cmsMain = new GardeVik.DynamicContextMenuStrip(this.components);
         this.SuspendLayout();
         // 
         // contextMenuStrip1
         // 
         this.cmsMain.Name = "contextMenuStrip1";
         this.cmsMain.Size = new System.Drawing.Size(153, 26);
         this.cmsMain.Opening += new System.ComponentModel.CancelEventHandler(this.cmsMain_Opening);
         // 
         // SystemOverviewSheet
         // 
         this.AllowDrop = true;
         this.ContextMenuStrip = this.cmsMain;
         this.Name = "SystemOverviewSheet";
         this.ResumeLayout(false);
      }

      /// <summary>
      /// The background bitmap is released here because setBgImage creates its own copies.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            this.BackgroundImage?.Dispose();
            this.BackgroundImage = null;
         }
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #endregion
   }
}
