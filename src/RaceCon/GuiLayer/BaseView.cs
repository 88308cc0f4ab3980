/*
 * Hosts one BoxElement as a tabbed document whose pages each carry a BaseSheet, and keeps those
 * pages in step with the model. InitializeAndGetBaseControl sets the caption and image and
 * registers the view as an observer of Model. The model then calls Update and Select, which route
 * to UpdateSheet and SelectSheet to notify, remove or reselect sheets. CreateOrOpenSheet,
 * TryToOpenSheet, OpenSpecificSheet and AddTabPage find or create pages through GetTabControl.
 * Removing the view's own element closes and disposes the whole document, and OnDispose
 * unregisters the observer and clears the links to model, controller and element.
 */
using DevExpress.XtraTab;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.GuiLayer.DocView;
using System;
using System.Linq;
using System.Windows.Forms;
using ObmeTor.GuiLayer;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Base from which the 'Doc' classes of the 'View' block inherit.
    /// </summary>
    public class BaseView : BaseTabbedDocument, IBoxElementObserver
    {
        #region static public methods

        /// <summary>
        /// Refreshes each page's icon from its sheet's element. Pages that are not a BaseTabPage,
        /// or that hold no BaseSheet, are skipped; a sheet without an element clears the icon.
        /// </summary>
        public static void OnUpdateDirectChildImages(BaseTabControl tabControl)
        {
            for (int i = 0, n = tabControl.TabPages.Count; i < n; ++i)
            {
                if (!(tabControl.TabPages[i] is BaseTabPage bTabPage)) continue;
                if (!(bTabPage.GetSheet() is BaseSheet bSheet)) continue;
                bTabPage.Image = bSheet.BoxElement?.getImageSmall2D();
            }
        }
        #endregion
        #region IBoxElementObserver Members
        /// <summary>
        /// Handles one model notification. For ValueChanged and NameChanged, the document's caption
        /// and image are refreshed only when the element is the view's own. In every case except a
        /// matching Removed, control then reaches the UpdateSheet call at the end, so the sheets
        /// can react.
        /// </summary>
        public virtual void Update(BoxElement  element, BoxElementAction action)
        {
            switch (action)
            {
                case BoxElementAction.ValueChanged:
                case (BoxElementAction.NameChanged):
                    if (object.Equals(BoxElement, element) || (BoxElement?.isChild(element) ?? false))
                    {
                        if (object.Equals(BoxElement, element))
                        {
                            this.Image   = element.getImageSmall2D();
                            this.Caption = element.Name;
                        }
                        break;
                    }
                    break;
               case BoxElementAction.Removed :
                    // Removing the view's element or one of its children first removes the
                    // matching sheets, then activates a neighbouring document, removes this
                    // document from the manager and disposes it. The return skips the UpdateSheet
                    // call at the end, which has already run.
                    if (object.Equals(BoxElement, element) || (BoxElement?.isChild(element) ?? false))
                    {
                        UpdateSheet(element, action);
                        if(Manager  != null && Manager.View != null)
                        {
                            int iDx = Manager.View.Documents.IndexOf(this);

                            if (iDx != -1)
                            {
                                if (Manager.View.Documents.Count > 1)
                                {
                                    // Prefers the document to the left and falls back to the right
                                    // for the first document: index 3 activates index 2, and index
                                    // 0 activates index 1. With a single document, nothing is
                                    // activated.
                                    int iUp = iDx - 1 >= 0 ? iDx - 1 : iDx + 1;
                                    var doc = Manager.View.Documents[iUp];
                                    if (doc != null)
                                    {
                                        Manager?.View.Controller.Activate(doc);
                                        if (doc.Control != null)
                                        {
                                            Manager?.View.ActivateDocument(doc.Control);
                                            
                                        }
                                    }
                                }

                            }
                            // Removes the hosted control from the manager's view before the
                            // document disposes itself.
                            if (Control != null) Manager?.View.RemoveDocument(Control);
                            Dispose();
                        }
                        return;
                    }
                    break;
            }
            UpdateSheet(element, action);
        }

        /// <summary>
        /// Applies the single-element handler to each element in turn.
        /// </summary>
        public virtual void Update(BoxElement[] elements, BoxElementAction action)
        {
            foreach (var element in elements) Update(element, action);
        }

        public virtual void Select(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            SelectSheet(sender, boxElementSet, selectionChangeMode);
        }
        #endregion

        #region overrides

        /// <summary>
        /// Unregisters from the model first, so no notification reaches a view that is being torn
        /// down, and unlinks the controller and this view from each other in both directions.
        /// </summary>
        protected override void OnDispose()
        {
            Model?.removeObserver(this);
            Common.RcLogger.Debug(this, "BaseView " + Caption +" is disposing.");
            if (NewController != null)
            {
                NewController.NewView = null;
                NewController = null;
            }
            Model = null;
            BoxElement = null;
            MainViewController = null;
            base.OnDispose();
        }

       public virtual bool HasContextMenu => false;

        #endregion


        #region public members
        public BoxElement BoxElement { get; set; }
        public IBoxModel  Model { get; set; }
        public BaseViewController NewController { get; set; }
        public IMainViewController MainViewController { get; set; }
        public Toolbox Toolbox { get; set; }
        #endregion

        /// <summary>
        /// Returns null when NewController is missing or of another type.
        /// </summary>
        protected CType GetController<CType>() where CType : BaseViewController
        {
            return (NewController as CType);
        }

        #region public methods

        public virtual bool SupportsReordering { get { return false; } }

        /// <summary>
        /// The base implementation only sets the caption and image from the element and registers
        /// the view as a model observer. It returns null, so the actual control comes from derived
        /// views. OnCreate assigns the result to Control.
        /// </summary>
        public virtual Control InitializeAndGetBaseControl()
        {
            if (BoxElement != null)
            {
                var caption = BoxElement.Name;
                this.Caption = caption;
                this.Image = BoxElement.getImageSmall2D();
            }
            Model?.registerObserver(this);
            return null;
        }

        /// <summary>
        /// Builds the view's control again, e.g. after ReplaceContent gave the view another
        /// element, and puts it where the old one was.
        /// </summary>
        protected void OnCreate()
        {
            // Keeps the old control and its parent so the rebuilt control can take the old one's
            // place.
            Control previous = Control;
            Control parent = previous?.Parent;
            Control = InitializeAndGetBaseControl();
            // The swap happens only when the old control had a parent and a new control exists.
            // The new control then fills the parent, and the old one is disposed after its
            // removal.
            if (parent != null && Control != null)
            {
                parent.Controls.Remove(previous);
                Control.Dock = DockStyle.Fill;
                parent.Controls.Add(Control);
                previous.Dispose();
            }
        }

        public virtual System.Type[] GetSupportedTypes()
        {
            // No element gives an empty array; otherwise the array holds the element's runtime
            // type, which may be a subclass of BoxElement.
            if (BoxElement == null) return new System.Type[0];
            return new System.Type[1] { BoxElement.GetType() };
        }

        /// <summary>
        /// Switches the view to another element, which must not be null, and updates the caption
        /// and image. It unregisters from the model; a following OnCreate registers again through
        /// InitializeAndGetBaseControl.
        /// </summary>
        public virtual bool ReplaceContent(BoxElement newBoxElement)
        {
            Model?.removeObserver(this);
            BoxElement = newBoxElement;
            this.Caption = newBoxElement.Name;
            this.Image = BoxElement.getImageSmall2D();
            return true;
        }

        /// <summary>
        /// Looks for an existing page whose sheet is an SType showing the given element, and
        /// selects that page. A new page is added through AddTabPage only when no such page exists
        /// and areUserObjectsExceeded reports no exhaustion; otherwise an error message is logged
        /// and null is returned.
        /// </summary>
        public virtual SType CreateOrOpenSheet<SType>(BoxElement boxElement, bool isDynamic)
            where SType: BaseSheet, new()
        {
            var tabControl = GetTabControl(Control);
            if (tabControl == null)
                return null;
           
            for (int i = 0, n = tabControl.TabPages.Count; i < n; ++i)
            {
                if (!(tabControl.TabPages[i] is BaseTabPage bTabPage))
                    continue;

                if (!(bTabPage.GetSheet() is SType tSheet) || !object.Equals(tSheet.BoxElement, boxElement))
                    continue;

                // hide LV page, if view is activated - also get the right one SR 2832716
                if (i > 0 && tabControl.SelectedTabPageIndex == 0)
                    (tabControl.SelectedTabPage as BaseTabPage)?.UpdateVisibility(false);
                
                tabControl.SelectedTabPage = bTabPage;
                return tSheet;
            }
            if (GardeVik.Win32.Interop.areUserObjectsExceeded())
            {
                MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strGUIResourcesExhausted);
                return null;
            }
            return AddTabPage<SType>(boxElement, isDynamic);
        }

        /// <summary>
        /// Uses the same search as CreateOrOpenSheet, but matches any BaseSheet with a predicate
        /// from the caller and never creates a page. False means no page matched or there is no tab
        /// control.
        /// </summary>
        public bool TryToOpenSheet(Predicate<BaseSheet> sheetPredicate)
        {
            var tabControl = GetTabControl(Control);
            if (tabControl == null)
                return false;
        
            for (int i = 0, n = tabControl.TabPages.Count; i < n; ++i)
            {
                if (!(tabControl.TabPages[i] is BaseTabPage bTabPage))
                    continue;

                if (!(bTabPage.GetSheet() is BaseSheet bSheet) || !sheetPredicate(bSheet))
                    continue;

                // hide LV page, if view is activated - also get the right one SR 2832716
                if (i > 0 && tabControl.SelectedTabPageIndex == 0)
                    (tabControl.SelectedTabPage as BaseTabPage)?.UpdateVisibility(false);
                tabControl.SelectedTabPage = bTabPage;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Builds a page and a sheet for the element and makes the new page the selected one. The
        /// page's name is fixed when the element is protected or its name is not editable, and
        /// BaseSheet checks this before copying a renamed element's name to the tab.
        /// </summary>
        public virtual SType AddTabPage<SType>(BoxElement boxElement, bool isDynamic)
            where SType : BaseSheet, new()
        {
            var tabControl = GetTabControl(Control);
            if (tabControl == null)
                return null;

            var page = new BaseTabPage(isDynamic)
            {
                Text = boxElement.Name,
                IsNameFixed = boxElement.IsProtected(false) || !boxElement.isNameEditable(),
                Image = boxElement.getImageSmall2D(),
            }; 

            var sheet = new SType
            {
                BoxElement = boxElement,
                View = this
            };
            
            page.Controls.Add(sheet);

            try
            {
                // Layout is suspended while the page is added and sorted, and the finally block
                // resumes it even if sorting throws.
                tabControl.SuspendLayout();

                tabControl.TabPages.Add(page);
                // Only a BaseTabControl sorts its pages. Because SortPages may move the new page,
                // the page is selected by reference afterwards, not by index.
                if (tabControl is BaseTabControl)
                {
                    if (1 == tabControl.TabPages.Count) tabControl.SelectedTabPageIndex = -1; // do not miss CRS update
                    (tabControl as BaseTabControl).SortPages();
                }
                tabControl.SelectedTabPage = page;                
            }
            finally
            {
                tabControl.ResumeLayout();
            }
            return sheet;
        }

        /// <summary>
        /// Scans from the last page to the first and selects the first sheet of type SType whose
        /// IsSupported accepts the element. Cast requires every page to be a BaseTabPage. Unlike
        /// the other lookups, this one uses GetSheet(true). No match logs an error and returns
        /// null.
        /// </summary>
        public SType OpenSpecificSheet<SType>(BoxElement boxElement ) where SType : BaseSheet
        {
            var tabControl = GetTabControl(Control);
            if (tabControl != null)
            {
                foreach (BaseTabPage bTabPage in tabControl.TabPages.Cast<BaseTabPage>().Reverse())
                {
                    if (!(bTabPage.GetSheet(true) is SType sheet) || !sheet.IsSupported(boxElement))
                        continue;

                    tabControl.SelectedTabPage = bTabPage;
                    return sheet;
                }
                RcLogger.Error(this, $"Wrong call to openSpecificSheet with element {boxElement}");
            }
            return null;
        }

        /// <summary>
        /// Snapshots the pages with ToList, so a sheet's onIdle can add or remove pages without
        /// breaking the enumeration.
        /// </summary>
        public void OnIdle(uint idleCounter)
        {
            var tabControl = GetTabControl(Control);
            if (tabControl != null)
            {
                foreach(BaseTabPage bTabPage in tabControl.TabPages.Cast<BaseTabPage>().ToList())
                {
                    if (!(bTabPage.GetSheet() is BaseSheet bSheet)) continue;
                    bSheet.onIdle(idleCounter);
                }
            }
        }
        #endregion

        #region protected members
        /// <summary>
        /// Walks the pages from last to first, so removing a page does not shift the indices still
        /// to be visited. For Removed or Hidden, a sheet showing the element or a parent of it is
        /// removed and disposed instead of notified. Every other sheet that wants notifications
        /// gets ElementUpdate. The loop condition also stops the walk if the page count drops below
        /// the current index.
        /// </summary>
        protected void UpdateSheet(BoxElement element, BoxElementAction action)
        {
            var tabControl = GetTabControl(Control);
            if (tabControl == null)
                return;

            int iLastPageIndex = -1;
            var pages = tabControl.TabPages;
            for(int i = pages.Count - 1; 0 <= i && pages.Count > i ; i--)                            // start with the last TabPage
            {
                if (!(pages[i] is BaseTabPage bTabPage))
                    continue;

                if (!(bTabPage.GetSheet() is BaseSheet bSheet) || (bSheet.BoxElement == null))
                    continue;

                if( action == BoxElementAction.Removed || action == BoxElementAction.Hidden)
                {
                    // check for updates first, for example SR 2598949 - name of sheet changed
                    if( (bSheet.BoxElement == element) || bSheet.BoxElement.isChild(element))
                    {
                        XtraTabPage tabPage = pages[i];
                        pages.RemoveAt(i);
                        tabPage.Dispose();
                        // Since the walk runs backward, this ends up holding the lowest removed
                        // index.
                        iLastPageIndex = i;
                        continue;   // don't serve for update in this case.
                    }
                }
                if(bSheet.WantsToBeNotified)
                {
                    bSheet.ElementUpdate(element, action);
                }
            }

            // after removing some elements we want to select the element before the current position
            if (iLastPageIndex >= 0 && pages.Count > 0)
            {
                // Selects the page now at the lowest removed index, clamped to the last page. With
                // five pages and pages 2 and 4 removed, three pages remain, and the former page 3,
                // now at index 2, is selected.
                tabControl.SelectedTabPage = pages[Math.Max(0, Math.Min(pages.Count - 1, iLastPageIndex))];  
            }
        }


        /// <summary>
        /// Forwards a selection change to each sheet whose WantsToBeNotified is true; unlike
        /// UpdateSheet, it requires every page to be a BaseTabPage.
        /// </summary>
        private void SelectSheet(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            var tabControl = GetTabControl(Control);
            if (tabControl != null)
            {
                foreach (BaseTabPage page in tabControl.TabPages.Cast<BaseTabPage>())
                {
                    if (!(page.GetSheet() is BaseSheet sheet))
                        continue;

                    if (sheet.WantsToBeNotified)
                    {
                        sheet.ElementSelect(sender, boxElementSet, selectionChangeMode);
                    }
                }
            }
        }

        #endregion
    }
}
