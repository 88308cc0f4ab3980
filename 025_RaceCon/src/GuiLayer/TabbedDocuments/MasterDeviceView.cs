/*
 * Builds a tab control with one page per master device found directly under the view's element,
 * and wraps it in a panel with an information text. Each page hosts the sheet that its master
 * supplies. Later add, rename, structure and remove notifications only change whether the tab
 * control is visible, and are then passed on to the base view.
 */
using RaceCon.GuiLayer.DocView;
using RaceCon.GuiLayer.Masters;
using RaceCon.Model;
using RaceCon.Model.Devices;
using GardeVik;
using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.TabbedDocuments
{
	public sealed class MasterDeviceView : BaseView
	{
		#region Fields

		private BaseTabControl mTabCtrl;

		#endregion

		#region Methods

		public override Control InitializeAndGetBaseControl(Control baseControl = null)
		{
			base.InitializeAndGetBaseControl(baseControl);

			mTabCtrl = new BaseTabControl();
			var masters = BoxElement.getDirectBoxElementList<MasterDeviceBase>();
			// Walks the list from its end, so the tabs appear in reverse list order. A master
			// whose GetSheet returns null still gets a page, but the page is empty.
			for (int i = masters.Count - 1; 0 <= i; --i)
			{
				var p = new BaseTabPage(false, false, masters[i]) { Text = masters[i].Name };
				mTabCtrl.TabPages.Add(p);

				var control = masters[i].GetSheet(this);
				if (control != null) { p.Controls.Add(control); }
			}
			// With no masters the tab control has no pages and is hidden.
			mTabCtrl.Visible = mTabCtrl.TabPages.Count > 0;

			return new TabPanel(mTabCtrl, App.Properties.Resources.strCCPMasterAddInformation);
		}

		public override void Update(BoxElement element, BoxElementAction action)
		{
			switch (action)
			{
				case BoxElementAction.Added:
				case BoxElementAction.Renamed:
				case BoxElementAction.Structure:
					if (element is MasterDeviceBase && element.isChild(BoxElement)) { mTabCtrl.Visible = true; }
					break;

				case BoxElementAction.Removed:
					// Stays visible only while more than one tab page is present, so the control
					// is hidden when one page or none remains.
					if (element is MasterDeviceBase && element.isChild(BoxElement)) { mTabCtrl.Visible = mTabCtrl.TabPages.Count > 1; }
					break;
			}

			base.Update(element, action);
		}

		public override Type[] GetSupportedTypes()
		{
			return new Type[] {};
		}

		protected override void OnDispose()
		{
			mTabCtrl = null;
			base.OnDispose();
		}

		#endregion
	}
}
