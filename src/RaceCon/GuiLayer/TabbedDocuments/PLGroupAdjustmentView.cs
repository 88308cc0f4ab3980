/*
 * Shows a group-adjustment container as a tabbed document with one tab per direct
 * PLGroupAdjustmentSource child, each holding a sheet for that source. Update keeps the tabs and
 * caption in step with model notifications, and the tab control is hidden whenever there are no
 * sources.
 */
using System.Windows.Forms;
using DevExpress.XtraTab;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    public sealed class PLGroupAdjustmentView : BaseView
    {
        private DocView.BaseTabControl mTabCtrl;

        public override Control InitializeAndGetBaseControl()
        {
            base.InitializeAndGetBaseControl();
            // The caption joins the parent's name and this element's name; Update refreshes it
            // when the parent is renamed.
            Caption = BoxElement.Parent.Name + " " + BoxElement.Name;

            mTabCtrl = new DocView.BaseTabControl();

            foreach (PLGroupAdjustmentSource page in BoxElement.getDirectBoxElementList<PLGroupAdjustmentSource>())
            {
                AddPage(page);
            }

            // With no sources the tab control is hidden, leaving the panel with only its
            // information text.
            mTabCtrl.Visible = (mTabCtrl.TabPages.Count > 0);

            return new TabPanel(mTabCtrl, App.Properties.Resources.strGroupAdjustmentAddInformation);
        }

        public override System.Type[] GetSupportedTypes()
        {
            return new System.Type[] { typeof(PLGroupAdjustmentContainer) };
        }

        public override bool ReplaceContent(BoxElement newBoxElement)
        {
            // Same element: nothing is rebuilt.
            if (Equals(BoxElement, newBoxElement))
            {
                return true;
            }

            base.ReplaceContent(newBoxElement);
            // After switching to the new element, OnCreate runs for it.
            OnCreate();

            return true;
        }

        public override void Update(BoxElement element, BoxElementAction action)
        {
            if (action == BoxElementAction.Rename && Equals(element, BoxElement.Parent))
            {
                Caption = BoxElement.Parent.Name + " " + BoxElement.Name;
            }
            else if (element.isChild(BoxElement))
            {
                switch (action)
                {
                    case BoxElementAction.Cut:
                    case BoxElementAction.Copy:
                    case BoxElementAction.Paste:

                        // Cut, copy and paste of anything other than a source leave the tabs
                        // unchanged.
                        if (!(element is PLGroupAdjustmentSource page))
                        {
                            break;
                        }

                        AddPage(page);

                        // Selects the tab at the source's position among its sibling sources in
                        // the model.
                        mTabCtrl.SelectedTabPageIndex = page.getParentIndex<PLGroupAdjustmentSource>();
                        mTabCtrl.Visible = true;

                        break;

                    case BoxElementAction.Delete:

                        // For a direct source being deleted, only visibility is recomputed, from
                        // the sources that remain.
                        if (element is PLGroupAdjustmentSource && Equals(element.Parent, BoxElement))
                        {
                            mTabCtrl.Visible = (BoxElement.getDirectBoxElementList<PLGroupAdjustmentSource>().Count > 0);
                        }

                        break;
                }
            }

            // The base class sees every notification, after this view's own handling.
            base.Update(element, action);
        }

        /// <summary>
        /// The tab is titled with the element's name and tied to that element; the sheet fills it.
        /// </summary>
        private void AddPage(BoxElement page)
        {
            PLGroupAdjustmentSheet sheet = new PLGroupAdjustmentSheet(this, page) { Dock = DockStyle.Fill };

            DocView.FixedTabPage pageCtrl = new DocView.FixedTabPage(page.Name, page);
            pageCtrl.Controls.Add(sheet);
            mTabCtrl.TabPages.Add(pageCtrl);
        }

        protected override void OnDispose()
        {
            mTabCtrl = null;
            base.OnDispose();
        }
    }
}
