using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using RaceCon.Model;

namespace RaceCon.GuiLayer.Ribbon
{
    /// <summary>
    /// Shows on the ribbon what the shown content providers (the selected elements and sheets)
    /// offer: the categories, pages, groups and items of all their contents merged, and hides the
    /// ones that only other providers offer.
    /// </summary>
    public sealed class RibbonContentManager
    {
        public static RibbonContentManager Instance { get; } = new RibbonContentManager();

        private readonly Dictionary<IRibbonContentProvider, RibbonContent> mContents = new Dictionary<IRibbonContentProvider, RibbonContent>();
        private readonly List<IRibbonContentProvider> mShown = new List<IRibbonContentProvider>();
        private RibbonControl mRibbon;

        private RibbonContentManager()
        {
        }

        /// <summary>
        /// The ribbon the contents are shown on; setting it builds the ribbon resources on it.
        /// </summary>
        public RibbonControl Ribbon
        {
            get { return mRibbon; }
            set
            {
                mRibbon = value;
                mContents.Clear();
                RibbonResources = new RibbonResource();
                RibbonResources.initialize(value);
            }
        }

        /// <summary>
        /// The ribbon resources; until a window hands a ribbon over they stand on a ribbon of their
        /// own, as RibbonResource.initialize does for a test (the main window's ribbon has its own items).
        /// </summary>
        public RibbonResource RibbonResources
        {
            get
            {
                if (mResources == null)
                {
                    Ribbon = new RCRibbonControl();
                }
                return mResources;
            }
            private set { mResources = value; }
        }

        private RibbonResource mResources;

        /// <summary>
        /// The provider's content, built once and kept if the content says it may be.
        /// </summary>
        public RibbonContent GetContent(IRibbonContentProvider provider)
        {
            if (mContents.TryGetValue(provider, out RibbonContent content))
            {
                return content;
            }
            content = provider.BuildRibbonContent(RibbonResources) ?? new RibbonContent(false);
            if (content.IsCached)
            {
                mContents[provider] = content;
            }
            return content;
        }

        public bool IsShowed(IRibbonContentProvider provider) => mShown.Contains(provider);

        public void ShowContent(IRibbonContentProvider provider)
        {
            if (provider == null || IsShowed(provider))
            {
                return;
            }
            mShown.Add(provider);
            provider.RegisterRibbonHandler(RibbonResources);
            Apply();
        }

        public void HideContent(IRibbonContentProvider provider)
        {
            if (provider == null || !mShown.Remove(provider))
            {
                return;
            }
            provider.UnregisterRibbonHandler(RibbonResources);
            Apply();
        }

        public void Refresh(IRibbonContentProvider provider)
        {
            if (IsShowed(provider))
            {
                provider.RefreshRibbonContent(RibbonResources);
            }
        }

        /// <summary>
        /// Hides the provider's content and forgets it, for a provider that goes away.
        /// </summary>
        public void RemoveContent(IRibbonContentProvider provider)
        {
            HideContent(provider);
            mContents.Remove(provider);
        }

        /// <summary>
        /// Forgets the content of an object that may or may not provide ribbon content.
        /// </summary>
        public void RemoveContent(object provider)
        {
            if (provider is IRibbonContentProvider contentProvider)
            {
                RemoveContent(contentProvider);
            }
        }

        /// <summary>
        /// Selects the ribbon page of the given kind.
        /// </summary>
        public void SetSystemOverviewToShow(RibbonPageType pageType)
        {
            RibbonPage page;
            switch (pageType)
            {
                case RibbonPageType.SystemOverview: page = RibbonResources?.pageSystem; break;
                case RibbonPageType.Logger: page = RibbonResources?.pageLogger; break;
                case RibbonPageType.Display: page = RibbonResources?.pageDisplay; break;
                case RibbonPageType.CalibrationAndMeasuring: page = RibbonResources?.pageCM; break;
                case RibbonPageType.Tools: page = RibbonResources?.pageTools; break;
                default: page = null; break;
            }
            if (page != null && mRibbon != null)
            {
                mRibbon.SelectedPage = page;
            }
        }

        /// <summary>
        /// Gives a control and the controls in it the named skin.
        /// </summary>
        public static void SetSkin(Control control, string skinName)
        {
            if (control is ISupportLookAndFeel skinned)
            {
                skinned.LookAndFeel.SetSkinStyle(skinName);
            }
            foreach (Control child in control.Controls)
            {
                SetSkin(child, skinName);
            }
        }

        /// <summary>
        /// Makes visible what the shown contents hold and hides what only other contents hold.
        /// </summary>
        private void Apply()
        {
            if (mRibbon == null)
            {
                return;
            }
            RibbonContent shown = mShown.Aggregate(new RibbonContent(false), (merged, provider) => merged.MergeWith(GetContent(provider)));
            RibbonContent known = mContents.Values.Aggregate(shown, (merged, content) => merged.MergeWith(content));

            foreach (RibbonPageCategory category in known.NEW_Categories)
            {
                category.Visible = shown.NEW_Categories.Contains(category);
            }
            foreach (var pages in known.NEW_Pages)
            {
                foreach (RibbonPage page in pages.Value)
                {
                    page.Visible = shown.NEW_Pages.TryGetValue(pages.Key, out var shownPages) && shownPages.Contains(page);
                }
            }
            foreach (var groups in known.NEW_Groups)
            {
                foreach (RibbonPageGroup group in groups.Value)
                {
                    group.Visible = shown.NEW_Groups.TryGetValue(groups.Key, out var shownGroups) && shownGroups.Contains(group);
                }
            }
            SetVisibility(known.NEW_Buttons, shown.NEW_Buttons);
            SetVisibility(known.NEW_ButtonMenus, shown.NEW_ButtonMenus);
        }

        private static void SetVisibility<TOwner>(Dictionary<TOwner, HashSet<BarItem>> known, Dictionary<TOwner, HashSet<BarItem>> shown)
        {
            var visible = new HashSet<BarItem>(shown.Values.SelectMany(items => items));
            foreach (BarItem item in known.Values.SelectMany(items => items))
            {
                item.Visibility = visible.Contains(item) ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }
    }
}
