/*
 * Lists the master devices that are direct children of the box element as tabs, each holding a
 * MasterDeviceSheet, inside a TabPanel with an information text. Update adds and selects a tab
 * when a master device is added and adjusts visibility on removal. Every notification is then
 * passed to the base view.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using GardeVik;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    internal sealed class MasterDeviceView : BaseView
    {
        private BaseTabControl mTabCtrl;

        public override Control InitializeAndGetBaseControl()
        {
            base.InitializeAndGetBaseControl();

            mTabCtrl = new BaseTabControl();
            foreach (var device in base.BoxElement.getDirectBoxElementList<MasterDeviceBase>())
            {
                CreateDeviceSheet(device);
            }

            // The tab control stays hidden while it has no pages.
            mTabCtrl.Visible = mTabCtrl.TabPages.Count > 0;

            return new TabPanel(mTabCtrl, App.Properties.Resources.strMasterAddInformation);
        }

        public override void Update(BoxElement element, BoxElementAction action)
        {
            switch (action)
            {
                case BoxElementAction.Added:
                case BoxElementAction.Changed:
                case BoxElementAction.MultiChanged:
                    {
                        // Only Added creates a tab; Changed and MultiChanged go straight to the
                        // base update.
                        if (action == BoxElementAction.Added && element is MasterDeviceBase masterDevice && masterDevice.isChild(base.BoxElement))
                        {
                            CreateDeviceSheet(masterDevice, true);
                        }

                        break;
                    }
                case BoxElementAction.Removed:
                    {
                        if (element is MasterDeviceBase && element.isChild(base.BoxElement))
                        {
                            // The count is checked against 1, so the control stays visible only
                            // while more than one page exists at this point of the notification.
                            mTabCtrl.Visible = mTabCtrl.TabPages.Count > 1;
                        }

                        break;
                    }
            }

            base.Update(element, action);
        }

        private void CreateDeviceSheet(MasterDeviceBase device, bool select = false)
        {
            // A page smaller than 640 by 480 pixels scrolls instead of shrinking the sheet.
            BaseTabPage baseTabPage = new BaseTabPage(isDynamic: false, isNameFixed: false, device)
            {
                Text = device.Name,
                AutoScrollMinSize = new System.Drawing.Size(640, 480)
            };
            var c = new MasterDeviceSheet(this, device);
            baseTabPage.Controls.Add(c);
            mTabCtrl.TabPages.Add(baseTabPage);

            if (select)
            {
                mTabCtrl.SelectedTabPage = baseTabPage;
            }

            // Adding any page makes the control visible again after it was hidden.
            mTabCtrl.Visible = true;
        }

        public override Type[] GetSupportedTypes()
        {
            // Prevent Excel-export or screenshot in main process!
            return new Type[0];
        }

        protected override void OnDispose()
        {
            mTabCtrl = null;
            base.OnDispose();
        }
    }
}
