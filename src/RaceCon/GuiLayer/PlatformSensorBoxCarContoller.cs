/*
 * Places one small image control per physical sensor box on a car panel and lets callers remove,
 * clear and colour-highlight those controls. The constructor fills a table mapping PIDs to points
 * once. Input.add looks up the box's PID in that table, falls back to the entry under key 0x00 for
 * unknown PIDs, then nudges the point until no existing panel child sits exactly there. Each
 * control's Tag carries the box's device ID, which is how remove, mark and unmark find it again,
 * along with the colour that unmark restores.
 */
using RaceCon.Common;
using RaceCon.DeviceLayer;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static RaceCon.DeviceLayer.PhysicalPlatformSensorBox;

namespace RaceCon.GuiLayer
{
    public sealed class PlatformSensorBoxCarContoller
    {
        public PlatformSensorBoxCarContoller(Panel ctrlCar)
        {
            CtrlCar = ctrlCar;

            In = new Input(this);
            Out = new Output(this);

            // Key 0x00 is the fallback that add uses for any PID missing from the table, and its
            // point equals CtrlOffset. Keys must be distinct, because Dictionary.Add throws on a
            // repeated key.
            mDeviceLocations.Add(0x00, CtrlOffset);
            mDeviceLocations.Add(0x28, new Point(24, 54));
            mDeviceLocations.Add(0x29, new Point(171, 54));
            mDeviceLocations.Add(0x2A, new Point(24, 250));
            mDeviceLocations.Add(0x2B, new Point(171, 250));
            mDeviceLocations.Add(0x2C, new Point(97, 54));
            mDeviceLocations.Add(0x2D, new Point(97, 250));
            mDeviceLocations.Add(0x2E, new Point(97, 168));
            mDeviceLocations.Add(0x2F, new Point(97, 146));
            mDeviceLocations.Add(0x24, new Point(130, 114));
            mDeviceLocations.Add(0x25, new Point(66, 114));
            mDeviceLocations.Add(0x22, new Point(98, 114));
            mDeviceLocations.Add(0x04, new Point(98, 146));
        }

        public Input In { get; private set; }
        public Output Out { get; private set; }

        internal Panel CtrlCar { get; private set; }
        internal PlatformSensorBoxDeviceCtrl CtrlPlatformSensorBox { get; private set; }

        public void InitControl() {}

        private static readonly Size CtrlSize = new Size(35, 21);
        private static readonly Point CtrlOffset = new Point(5, 5);

        private readonly IDictionary<byte, Point> mDeviceLocations = new Dictionary<byte, Point>();

        public sealed class Input
        {            
            private readonly PlatformSensorBoxCarContoller mController;

            public Input(PlatformSensorBoxCarContoller controller)
            {
                mController = controller;
            }

            public void add(PhysicalPlatformSensorBox sensorBox)
            {
                var ctrl = new PlatformSensorBoxDeviceCtrl(sensorBox);
                ctrl.Size = CtrlSize;

                // A PID with no entry is placed starting from the fallback point (5, 5).
                if (!mController.mDeviceLocations.TryGetValue(sensorBox.PID, out var location))
                {
                    location = mController.mDeviceLocations[0x00];
                }

                // The position is chosen before the control joins the panel, so getLocation never
                // compares the control with itself.
                ctrl.Location = getLocation(location);
                // The tag pairs the device ID with the control's starting back colour.
                ctrl.Tag = new TagData(sensorBox.getDeviceID(), ctrl.BackColor);

                mController.CtrlCar.Controls.Add(ctrl);
                // Index 0 moves the new control to the front of the z-order, so it is drawn over
                // earlier controls.
                mController.CtrlCar.Controls.SetChildIndex(ctrl, 0);
            }

            public void remove(PhysicalPlatformSensorBox sensorBox)
            {
                var ctrl = findCtrl(sensorBox);
                // Clearing Parent takes the control out of CtrlCar.Controls; a box with no control
                // is ignored.
                if (ctrl != null) ctrl.Parent = null;
            }

            public void clear()
            {
                // Removes every child of the panel, not only sensor box controls.
                mController.CtrlCar.Controls.Clear();
            }

            public void mark(PhysicalPlatformSensorBox sensorBox, Color color)
            {
                var ctrl = findCtrl(sensorBox);
                if (ctrl != null)
                {
                    var data = ctrl.Tag as TagData;
                    // Saves the colour showing now so unmark can put it back; each mark overwrites
                    // the saved colour.
                    data.BackColor = ctrl.BackColor;
                    ctrl.BackColor = color;
                }
            }

            public void unmark(PhysicalPlatformSensorBox sensorBox)
            {
                var ctrl = findCtrl(sensorBox);
                if (ctrl != null)
                {
                    var data = ctrl.Tag as TagData;
                    ctrl.BackColor = data.BackColor;
                }
            }

            private Point getLocation(Point defaultLocation)
            {
                // Shifts the point by (5, 5) and rescans from the first child whenever any child
                // sits exactly on it. For example, with controls already at (24, 54) and (29, 59),
                // a new box with PID 0x28 moves to (29, 59) and then to (34, 64). Partial overlaps
                // are not detected.
                var repeat = true;
                while (repeat)
                {
                    repeat = false;

                    foreach (Control ctrl in mController.CtrlCar.Controls)
                    {
                        if (ctrl.Location == defaultLocation)
                        {
                            defaultLocation.Offset(CtrlOffset);
                            repeat = true;
                            break;
                        }
                    }
                }

                return defaultLocation;
            }

            private PlatformSensorBoxDeviceCtrl findCtrl(PhysicalPlatformSensorBox sensorBox)
            {
                // Returns the first device control whose tag holds the same device ID, or null if
                // none matches.
                foreach (Control ctrl in mController.CtrlCar.Controls)
                {
                    if (ctrl is PlatformSensorBoxDeviceCtrl)
                    {
                        var tag = ctrl.Tag as TagData;
                        if (tag != null && tag.DeviceID == sensorBox.getDeviceID())
                        {
                            return ctrl as PlatformSensorBoxDeviceCtrl;
                        }
                    }
                }

                return null;
            }
        }

        public sealed class Output
        {
            internal Output(PlatformSensorBoxCarContoller controller)
            {
            }
        }

        private sealed class TagData
        {
            internal readonly string DeviceID;
            internal Color BackColor;

            public TagData(string id, Color color)
            {
                DeviceID = id;
                BackColor = color;
            }
        }
    }
}
