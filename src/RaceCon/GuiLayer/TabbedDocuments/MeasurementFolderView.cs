using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraTab;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using System.Collections.Generic;
using System.Drawing;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    /// <summary>
    /// Represents a document view for <see cref="MeasurementFolder"/> instances.
    /// </summary>
    internal sealed class MeasurementFolderView : BaseView
    {
        #region fields (2) 

        private BaseTabControl mTabCtrl;

        private bool mRaceMode;

        #endregion fields 

        #region constructors (1) 

        /// <summary>Initializes a new instance of the <see cref="MeasurementFolderView"/> class.</summary>
        public MeasurementFolderView()
        {
            ((IBaseDocumentDefaultProperties)Properties).AllowClose = DevExpress.Utils.DefaultBoolean.False;
        }

        #endregion constructors 

        #region Properties (2) 

        /// <summary>
        /// Gets a value indicating whether views has the context menu.
        /// </summary>
        /// <value><c>true</c> if this instance has context menu; otherwise, <c>false</c>.</value>
        public override bool HasContextMenu
        {
            get
            {
                // The context menu exists only while a folder is attached to the view.
                return BoxElement != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether supports reordering.
        /// </summary>
        /// <value><c>true</c> if supports reordering; otherwise, <c>false</c>.</value>
        public override bool SupportsReordering
        {
            get
            {
                return true;
            }
        }

        #endregion Properties 

        #region Methods (29) 
 
        #region Public Methods (11) 

        /// <summary>
        /// Adds no tab page and returns the default value.
        /// </summary>
        public override SType AddTabPage<SType>(BoxElement boxElement, bool isDynamic)
        {
            // This view builds its own tabs in AddPages, so generic tab creation is disabled.
            return default(SType);
        }

        /// <summary>
        /// Called when layout was changed.
        /// </summary>
        protected override void OnLayoutChanged()
        {
            base.OnLayoutChanged();
            RefreshTabColors();
        }

        /// <summary>
        /// Called when a node was created and the corresponding view has not than been created.
        /// </summary>
        public override Control InitializeAndGetBaseControl()
        {
            base.InitializeAndGetBaseControl();

            // The control made here replaces any control that AddPages created on its own while
            // the view was uninitialised.
            mTabCtrl = new MeasurementViewTabControl();

            // Only pages that report themselves visible get tabs when the view is first built.
            AddPages(BoxElement.getDirectBoxElementList<MeasurementPage>().FindAll(x => x.isObjectVisible(true)));

            return mTabCtrl;
        }

        private void RefreshTabColors()
        {
            var mf = BoxElement as MeasurementFolder;
            if (mf != null)
            {
                ((PageAppearance)Appearance).Header.BackColor = mf.TabBackgroundColor == 0 ? default(Color) : Color.FromArgb(mf.TabBackgroundColor);
                ((PageAppearance)Appearance).HeaderActive.BackColor = ((PageAppearance)Appearance).Header.BackColor;
                ((PageAppearance)Appearance).Header.ForeColor = mf.TabForegroundColor == 0 ? default(Color) : Color.FromArgb(mf.TabForegroundColor);
                ((PageAppearance)Appearance).HeaderActive.ForeColor = ((PageAppearance)Appearance).Header.ForeColor;
            }
        }

        /// <summary>
        /// Sets the content of this view.
        /// </summary>
        /// <param name="element">The <see cref="BoxElement" /> whoms content will be shown.</param>
        public override void Update(BoxElement element, BoxElementAction action)
        {
            switch (action)
            {
                case BoxElementAction.Insert:
                case BoxElementAction.Move:
                case BoxElementAction.Update:
                    if (element is MeasurementPage && Equals(element.Parent, BoxElement))
                    {
                        // Each inserted, moved or updated page gets a new tab here, after any
                        // existing tab for that page is removed.
                        var oldTab = mTabCtrl?.TabPages.OfType<MeassurementTabPage>().FirstOrDefault(p => p.Page == element);
                        if (oldTab != null)
                        {
                            mTabCtrl.TabPages.Remove(oldTab);
                            oldTab.Dispose();
                        }
                        AddPages(new[] { (MeasurementPage)element });

                        if (mTabCtrl != null)
                        {
                            // Sorting runs before selection so that the page's parent index
                            // matches its tab position once the sort is done.
                            mTabCtrl.SortPages();
                            // This assumes the tab order after sorting follows the page order
                            // under the folder; an index outside the tab range would select no
                            // valid tab.
                            mTabCtrl.SelectedTabPageIndex = element.getParentIndex<MeasurementPage>();
                        }
                    }
                    break;
                case BoxElementAction.Delete:
                case BoxElementAction.Cut:
                    if (element is MeasurementPage && Equals(element.Parent, BoxElement))
                    {
                        // Deleted or cut pages only trigger a re-sort here; no tab page is removed
                        // in this method.
                        mTabCtrl?.SortPages();
                    }
                    break;
                case BoxElementAction.UpdateMeta:

                    // Metadata changes on the folder itself recolour every header, while changes
                    // on a child page recolour only that page's tab.
                    if (element == BoxElement)
                    {
                        RefreshTabColors();
                    }
                    else if (element is MeasurementPage && element.Parent == BoxElement)
                    {
                        // The tab is found by reference to its page; if no tab holds that page,
                        // nothing is refreshed.
                        mTabCtrl?.TabPages.OfType<MeassurementTabPage>().FirstOrDefault(p => p.Page == element)?.RefreshTabColors();
                    }
                    break;
            }

            // Child images are refreshed for every action on a direct child, including actions the
            // switch ignores.
            if (mTabCtrl != null && Equals(element.Parent, BoxElement))
            {
                OnUpdateDirectChildImages(mTabCtrl);
            }

            base.Update(element, action);
        }

        /// <summary>
        /// Sets the content of this view.
        /// </summary>
        /// <param name="elements">Array of <see cref="BoxElement" /> whoms content will be shown.</param>
        public override void Update(BoxElement[] elements, BoxElementAction action)
        {
            foreach (BoxElement element in elements)
            {
                Update(element, action);
            }
        }

        /// <summary>
        /// Gets the supported types.
        /// </summary>
        public override Type[] GetSupportedTypes()
        {
            // An empty list means this view declares no supported types.
            return new Type[0];
        }

        /// <summary>
        /// Called when this instance is active.
        /// </summary>
        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();

            // On activation, the first tab is selected only when tabs exist and none is selected
            // yet.
            if (!IsActive || mTabCtrl == null || mTabCtrl.TabPages.Count < 1 || mTabCtrl.SelectedTabPage != null)
            {
                return;
            }

            mTabCtrl.SelectedTabPage = mTabCtrl.TabPages[0];
        }

        #endregion Public Methods 
        #region Private Methods (2) 
 
        /// <summary>Adds the pages.</summary>
        /// <param name="pages">The pages.</param>
        private void AddPages(IList<MeasurementPage> pages)
        {
            var tabPages = new List<MeassurementTabPage>();

            foreach (var page in pages)
            {
                // The race mode is read when each sheet is built, so setting RaceMode affects only
                // pages added afterwards.
                var pageView = new NORREFENMeasurementSheet(this, page, mRaceMode);
                var tp = new MeassurementTabPage(pageView) { Text = page.Name };
                pageView.initBasics();
                tabPages.Add(tp);
            }

            if (mTabCtrl == null)
            {
                // This covers an Update call that arrives before InitializeAndGetBaseControl has
                // run.
                mTabCtrl = new MeasurementViewTabControl();
            }
            mTabCtrl.TabPages.AddRange(tabPages.ToArray());

        }
        #endregion 

 


        #region IMeasurementFolderView

        /// <summary>
        /// Sets the RaceMode
        /// </summary>
        /// <value>
        /// The Race Mode
        /// </value>
        public bool RaceMode
        {
            set
            {
                mRaceMode = value;
            }
        }
        #endregion

        #endregion Methods 
    }
}
