using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;
using StrRes = App.Properties.Resources;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The settings page of a device view: the device's connection, measuring media, files and
    /// location (SettingSheetDeviceCtrl) under the sheet's header.
    /// </summary>
    public sealed class SettingSheetDevice : BaseSheet
    {
        private readonly HeaderPanel pnlHeader = new HeaderPanel { Dock = DockStyle.Fill };
        private readonly SettingSheetDeviceCtrl ctrlSettings = new SettingSheetDeviceCtrl { Dock = DockStyle.Fill };
        private bool mUpdateControls;

        public SettingSheetDevice()
        {
            pnlHeader.Controls.Add(ctrlSettings);
            Controls.Add(pnlHeader);
        }

        public SettingSheetDevice(BaseView view, BoxElement element) : base(view, element)
        {
            Size settingsSize = ctrlSettings.Size;
            pnlHeader.Controls.Add(ctrlSettings);
            Controls.Add(pnlHeader);
            AutoScroll = true;
            pnlHeader.HeaderImage = element.getImageSmall3D();
            pnlHeader.LabelText = string.Format(StrRes.strDevSettings, element.Name);
            ctrlSettings.Initialize((Device)element);
            // The page centres a sheet that does not fill it at the sheet's own size (BaseTabPage):
            // the settings below the header's strip.
            Size = new Size(settingsSize.Width, settingsSize.Height + pnlHeader.Controls.Cast<Control>().Single(c => c != ctrlSettings).Height);
        }

        public override bool IsSupported(object element)
        {
            return Equals(element, BoxElement);
        }

        public override void onIdle(uint idleCounter)
        {
            // Changes are collected by ElementUpdate and shown once on the next idle call.
            if (mUpdateControls)
            {
                mUpdateControls = false;
                pnlHeader.LabelText = string.Format(StrRes.strDevSettings, BoxElement.Name);
                ctrlSettings.updateControls();
            }
        }

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            if (ReferenceEquals(element, BoxElement) || (element as Device)?.IsDiscoverable == true)
            {
                switch (action)
                {
                    case BoxElementAction.ChangedChilds:
                    case BoxElementAction.ValueChanged:
                    case BoxElementAction.NameChanged:
                        mUpdateControls = true;
                        break;
                }
            }
            base.ElementUpdate(element, action);
        }
    }
}
