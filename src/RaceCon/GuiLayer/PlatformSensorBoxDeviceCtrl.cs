/*
 * Draws one sensor box as a small, transparent, stretched image, choosing the picture from the
 * box's discover type.
 */
using RaceCon.DeviceLayer;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using RaceCon.Common;

namespace RaceCon.GuiLayer
{
    [ExcludeFromCodeCoverage]
    internal sealed class PlatformSensorBoxDeviceCtrl : UserControl
    {
        private IContainer components = null;
        public PlatformSensorBoxDeviceCtrl(PhysicalPlatformSensorBox sensorBox)
        {
            InitializeComponent();

            // The M60 type gets the m60 image, and every other type gets the msi60 image.
            BackgroundImage = sensorBox.DiscoverType == MS6DeviceDescription.DiscoverTypes.M60 ?
                              App.Properties.Resources.m60_48 : App.Properties.Resources.msi60_48;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The transparent back colour set here is what the car controller saves in each tag for
        /// unmark.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PlatformSensorBoxDeviceCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.DoubleBuffered = true;
            this.Name = "M60DeviceCtrl";
            this.Size = new System.Drawing.Size(35, 21);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
