using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using RaceCon.GuiLayer.Ribbon;
using System;
using System.Collections.Generic;
using System.Text;

namespace ObmeTor.GuiLayer.Ribbon
{
    /// <summary>
    /// Mixed ribbon content of different ribbon content provider
    /// </summary>
    public sealed class MixedContent : IRibbonContentProvider
    {
        //*********************************************************************
        #region Fields
        //*********************************************************************

        /// <summary>
        /// Merged context reference
        /// </summary>
        private RibbonContent mMergedContext;

        #endregion Fields

        //*********************************************************************
        #region Methods
        //*********************************************************************

        /// <summary>
        /// Merges all content parameters removing exclusive categories
        /// </summary>
        /// <param name="contexts">Contexts parameters to merge</param>
        /// <returns></returns>
        public static RibbonContent merge(RibbonContent[] contexts)
        {
            // A null array gives null. An empty array also gives null through the combination step
            // below.
            return contexts == null ? null : combineREV1(contexts, Strategy.Merge);
        }

        /// <summary>
        /// Intersects all content parameters removing exclusive categories
        /// </summary>
        /// <param name="contexts">Contexts parameters to merge</param>
        /// <returns></returns>
        public static RibbonContent intersection(RibbonContent[] contexts)
        {
            return contexts == null ? null : combineREV1(contexts, Strategy.Intersection);
        }

        /// <summary>
        /// Merges the ribbon providers to a single ribbon content provider 
        /// </summary>
        /// <param name="providers">Ribbon providers to merge</param>
        /// <returns>Merged mixed content</returns>
        public static IRibbonContentProvider merge(IRibbonContentProvider[] providers)
        {
            // An empty array is not treated as null here. With zero providers the combined content
            // is null, and the result is a MixedContent with no contributors. The intersection
            // overload returns null in the same case.
            if (providers == null) return null;
            else if (providers.Length == 1)
                    return providers[0];
                 else
                     return new MixedContent(combineREV1(providers, Strategy.Merge), providers);
        }

        /// <summary>
        /// Intersects the ribbon providers to a single ribbon content provider 
        /// </summary>
        /// <param name="providers">Ribbon providers to intersect</param>
        /// <returns>Merged mixed content</returns>
        public static IRibbonContentProvider intersection(IRibbonContentProvider[] providers)
        {
            // Unlike merge, an empty array yields null instead of an empty mixed provider.
            if (providers == null || providers.Length == 0) return null;
            else if (providers.Length == 1)
                    return providers[0];
                 else
                     return new MixedContent(combineREV1(providers, Strategy.Intersection), providers);
        }

        /// <summary>
        /// Check if the specified provider is contained in this mixed ribbon content
        /// </summary>
        /// <param name="provider">Ribbon provider to search</param>
        /// <returns>True if exists, false either</returns>
        public bool Exists(IRibbonContentProvider provider)
        {
            // Direct membership is checked first so the recursive walk below runs only when the
            // provider is not an immediate child.
            if (Providers.Contains(provider))
                return true;

            // Nested mixed providers are searched depth first. A provider found at any depth
            // counts as contained.
            foreach (IRibbonContentProvider p in Providers)
                if ((p as MixedContent)?.Exists(provider) ?? false)
                    return true;

            return false;
        }

        /// <summary>
        /// Removes the speciefied ribbon content provider from this mixed ribbon content
        /// </summary>
        /// <param name="provider">Ribbon provider to remove</param>
        /// <returns>True if removed, false either</returns>
        internal bool Remove(IRibbonContentProvider provider)
        {
            // Removal is attempted at this level and in every nested mixed provider, so every
            // occurrence is removed and not just the first one. The result is true if any level
            // removed it.
            bool removed = Providers.Remove(provider);

            // Nested providers are only recursed into and never removed from this set here. This
            // is why the loop can enumerate Providers after the Remove above without changing it.
            foreach (IRibbonContentProvider p in Providers)
                if ((p as MixedContent)?.Remove(provider) ?? false)
                    removed = true;

            return removed;
        }
        
        /// <summary>
        /// Combines ribbon content objects, merging or intersecting them
        /// </summary>
        /// <param name="providers">Ribbon contents to use in combination</param>
        /// <param name="option">Combination option</param>
        /// <returns>New combined instance</returns>
        private static RibbonContent combineREV1(IRibbonContentProvider[] providers, Strategy option)
        {
            // Null providers and providers whose GetContent returns null are skipped. As a result,
            // the intersection of two providers, one of which yields null, equals the other
            // provider's content alone.
            List<RibbonContent> contents = new List<RibbonContent>();

            for (int i = 0; i < providers.Length; i++)
            {
                if (providers[i] != null)
                {
                    RibbonContent content = providers[i].GetContent();
                    if (content != null)
                    {
                        contents.Add(content);
                    }
                }
            }

            // Only the contents gathered above are combined, so if every provider was skipped the
            // result is null.
            return combineREV1(contents.ToArray(), option);
        }
        
        /// <summary>
        /// Combines ribbon content objects, merging or intersecting them
        /// </summary>
        /// <param name="contents">Ribbon contents to use in combination</param>
        /// <param name="option">Combination option</param>
        /// <returns>New combined instance</returns>
        private static RibbonContent combineREV1(RibbonContent[] contents, Strategy option)
        {
            // Null or empty input gives null instead of an empty content.
            if (contents == null || contents.Length == 0) return null;

            RibbonContent content = contents[0];

            // A single content is returned as the same instance with no copy. Later changes to the
            // result therefore alter that provider's content.
            if (contents.Length == 1)
                return contents[0];
            
            switch (option)
            {
                case Strategy.Merge:
                    // Contents fold left to right: ((c0 merged c1) merged c2) and so on. For three
                    // contents this makes two MergeWith calls.
                    for (int i = 1; i < contents.Length; i++)
                    {
                        content = content.MergeWith(contents[i]);
                    }
                    break;

                case Strategy.Intersection:
                    // Intersection folds the same way, so each step keeps only what the running
                    // result and the next content share.
                    for (int i = 1; i < contents.Length; i++)
                    {
                        content = content.IntersectWith(contents[i]);
                    }
                    break;

                default:
                    // This is reached only if a new Strategy value is added without a matching
                    // branch here.
                    throw new InvalidOperationException("Strategy not implemented");
            }

            return content;
        }

        /// <summary>
        /// Combines ribbon content objects, merging or intersecting them
        /// </summary>
        /// <param name="contexts">Ribbon contents to use in combination</param>
        /// <param name="option">Combination option</param>
        /// <returns>New combined instance</returns>
        private static RibbonContent combineREV0(RibbonContent[] contexts, Strategy option)
        {
            if (contexts == null || contexts.Length == 0) return null;
            else if (contexts.Length == 1)
                    return contexts[0];
            //Sets default content
            RibbonContent newContext = new RibbonContent(false);
            // Any item seen a second time is recorded here, so this set holds items offered by at
            // least two contexts, not by all of them. With contexts {A,B}, {B,C} and {C}, it holds
            // B and C.
            RibbonContent exclCategories = new RibbonContent(false);

            //Categories parameter
            foreach (RibbonContent context in contexts)
            {
                //Merge/add categories and note those that are exclusive
                foreach (RibbonPageCategory cat in context.NEW_Categories)
                    if (!newContext.NEW_Categories.Add(cat))
                        exclCategories.NEW_Categories.Add(cat);
                //Merge/add pages per categories and note those that are exclusive
                foreach (RibbonPageCategory cat in context.NEW_Pages.Keys)
                {
                    //Add category pages no avaibility at first time
                    if (!newContext.NEW_Pages.ContainsKey(cat))
                        newContext.NEW_Pages.Add(cat, new HashSet<RibbonPage>());
                    //Same for exclusive content
                    if (!exclCategories.NEW_Pages.ContainsKey(cat))
                        exclCategories.NEW_Pages.Add(cat, new HashSet<RibbonPage>());
                    //Set pages in corresponding categories
                    foreach (RibbonPage page in context.NEW_Pages[cat])
                        //Ditto
                        if (!newContext.NEW_Pages[cat].Add(page))
                            exclCategories.NEW_Pages[cat].Add(page);
                }

                //Merge/add groups per pages and note those that are exclusive
                foreach (RibbonPage page in context.NEW_Groups.Keys)
                {
                    //Add page groups no avaibility at first time
                    if (!newContext.NEW_Groups.ContainsKey(page))
                        newContext.NEW_Groups.Add(page, new HashSet<RibbonPageGroup>());
                    //Same for exclusive content
                    if (!exclCategories.NEW_Groups.ContainsKey(page))
                        exclCategories.NEW_Groups.Add(page, new HashSet<RibbonPageGroup>());
                    //Set groups in corresponding pages
                    foreach (RibbonPageGroup group in context.NEW_Groups[page])
                        //Ditto
                        if (!newContext.NEW_Groups[page].Add(group))
                            exclCategories.NEW_Groups[page].Add(group);
                }
            }

            //Buttons parameter
            foreach (RibbonContent context in contexts)
            {
                //Merge/add groups per pages and note those that are exclusive
                foreach (RibbonPageGroup group in context.NEW_Buttons.Keys)
                {
                    //Add group buttons no avaibility at first time
                    if (!newContext.NEW_Buttons.ContainsKey(group))
                        newContext.NEW_Buttons.Add(group, new HashSet<BarItem>());
                    //Same for exclusive content
                    if (!exclCategories.NEW_Buttons.ContainsKey(group))
                        exclCategories.NEW_Buttons.Add(group, new HashSet<BarItem>());
                    //Set buttons in corresponding groups
                    foreach (BarItem button in context.NEW_Buttons[group])
                        //Ditto
                        if (!newContext.NEW_Buttons[group].Add(button))
                            exclCategories.NEW_Buttons[group].Add(button);
                }
            }

            //ButtonMenus parameter
            foreach (RibbonContent context in contexts)
            {
                //Merge/add groups per pages and note those that are exclusive
                foreach (BarSubItem buttonsMenu in context.NEW_ButtonMenus.Keys)
                {
                    //Add cbuttonsMenu buttons no avaibility at first time
                    if (!newContext.NEW_ButtonMenus.ContainsKey(buttonsMenu))
                        newContext.NEW_ButtonMenus.Add(buttonsMenu, new HashSet<BarItem>());
                    //Same for exclusive content
                    if (!exclCategories.NEW_ButtonMenus.ContainsKey(buttonsMenu))
                        exclCategories.NEW_ButtonMenus.Add(buttonsMenu, new HashSet<BarItem>());
                    //Set buttons in corresponding buttonsMenus
                    foreach (BarItem button in context.NEW_ButtonMenus[buttonsMenu])
                        //Ditto
                        if (!newContext.NEW_ButtonMenus[buttonsMenu].Add(button))
                            exclCategories.NEW_ButtonMenus[buttonsMenu].Add(button);
                }
            }

            //Returns merged/intersected context
            return option == Strategy.Intersection ? exclCategories : newContext;
        }

        #endregion Methods

        //*********************************************************************
        #region Constructor/destructor/initializers
        //*********************************************************************

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">Merged ribbon context</param>
        /// <param name="providers">Providers merged</param>
        private MixedContent(RibbonContent context, IRibbonContentProvider[] providers)
        {
            //Sets members properties
            mMergedContext = context;
            // The set drops duplicate providers and null entries stay in it, so Exists, Remove,
            // refresh and handler registration each see a provider only once. Iteration order
            // follows the set, not the order of the input array.
            Providers = new HashSet<IRibbonContentProvider>(providers);
        }

        #endregion Constructor/destructor

        //*********************************************************************
        #region Properties
        //*********************************************************************

        /// <summary>
        /// Gets the ribbon content display for this provider
        /// </summary>
        /// <returns>The ribbon content display for this provider</returns>
        public RibbonContent GetContent()
        {
            // The displayed content is resolved through the manager rather than returned straight
            // from mMergedContext. The merged content reaches the ribbon only through
            // BuildRibbonContent.
            return RibbonContentManager.Instance.GetContent(this);
        }

        /// <summary>
        /// Gets the structure of the mixed ribbon content provider
        /// </summary>
        public HashSet<IRibbonContentProvider> Providers { get; private set; }

        #endregion Properties

        //*********************************************************************
        #region IRibbonContentProvider members
        //*********************************************************************

        /// <summary>
        /// Builds the ribbon content
        /// </summary>
        /// <param name="resources">Ribbon resources of the view</param>
        public RibbonContent BuildRibbonContent(RibbonResource resources)
        {
            // The content combined at construction is always returned, and the resources argument
            // is not used. Changes to the contributors after construction are not reflected here.
            return mMergedContext;
        }

        /// <summary>
        /// Refreshes the ribbon content
        /// </summary>
        /// <param name="resources">Ribbon resources of the view</param>
        public void RefreshRibbonContent(RibbonResource resources)
        {
            // Refresh is passed on to every contributor whether or not it is already showing.
            // Nested mixed providers pass it further down.
            foreach (IRibbonContentProvider provider in Providers)
                provider?.RefreshRibbonContent(resources);
        }

        /// <summary>
        /// Registers the ribbon content handlers
        /// </summary>
        /// <param name="resources">Ribbon resources of the view</param>
        public void RegisterRibbonHandler(RibbonResource resources)
        {
            //For each content provider
            foreach (IRibbonContentProvider provider in Providers)
                //If content doesn't registered previously
                if (provider != null && !RibbonContentManager.Instance.IsShowed(provider))
                    //Registers content provider
                    provider.RegisterRibbonHandler(resources);
        }

        /// <summary>
        /// Unregisters the ribbon content handlers
        /// </summary>
        /// <param name="resources">Ribbon resources of the view</param>
        public void UnregisterRibbonHandler(RibbonResource resources)
        {
            //For each content provider
            foreach (IRibbonContentProvider provider in Providers)
                //If content is not registered currently in the scope
                if (provider != null && !RibbonContentManager.Instance.IsShowed(provider))
                    //Unregisters content provider
                    provider.UnregisterRibbonHandler(resources);
        }

        #endregion IRibbonContentProvider members

        //*********************************************************************
        #region Overrides
        //*********************************************************************

        /// <summary>
        /// Replacement for string image
        /// </summary>
        /// <returns>String image value</returns>
        public override string ToString()
        {
            // Contributors are listed in set order, separated by ", ".
            StringBuilder builder = new StringBuilder();

            foreach (IRibbonContentProvider provider in Providers)
            {
                builder.Append(provider);
                builder.Append(", ");
            }
            // Each appended provider leaves a trailing ", ". The two-character cut removes it.
            // With no providers the builder is empty, so nothing is cut and the result is an empty
            // string.
            if (builder.Length > 1)
                builder.Remove(builder.Length - 2, 2);

            return builder.ToString();
        }

        #endregion Overrides

        //*********************************************************************
        #region Private definitions
        //*********************************************************************

        /// <summary>
        /// Merge options enumerator
        /// </summary>
        private enum Strategy
        {
            Merge,
            Intersection
        }

        #endregion Private definitions
    }
}
