using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;

namespace RaceCon.GuiLayer.Ribbon
{
    #region RibbonContent
    /// <summary>Легковесное представление элементов ленты для создания, содержания в памяти и копирования ленты.</summary>
    public sealed class RibbonContent
    {
        /// <summary>Создает иерархию элементов с параметром кеширования по умолчанию - true.</summary>
        public RibbonContent() : this((IRibbonContentProvider)null) {}
        
        /// <summary>Создает иерархию элементов.</summary>
        /// <param name="isCached">Признак кеширования записей о визуальных компонентах в памяти.</param>
        public RibbonContent(bool isCached) : this((IRibbonContentProvider)null, isCached){}

        /// <summary>Создает иерархию элементов с параметром кеширования по умолчанию - true.</summary>
        /// <param name="template">Провайдер, позволяющий копировать ленту из контента.</param>
        public RibbonContent(IRibbonContentProvider template) : this(template, true) { }

        /// <summary>Создает иерархию элементов.</summary>
        /// <param name="template">Провайдер, позволяющий копировать ленту из контента.</param>
        /// <param name="isCached">Признак кеширования записей о визуальных компонентах в памяти.</param>
        public RibbonContent(IRibbonContentProvider template, bool isCached) : this(template != null ? template.GetContent() : null, isCached){}

        /// <summary>Создает иерархию элементов.</summary>
        /// <param name="content">Ленточный контент, который требуется скопировать.</param>
        /// <param name="isCached">Признак кеширования записей о визуальных компонентах в памяти.</param>
        public RibbonContent(RibbonContent content, bool isCached)
        {
            IsCached = isCached;
            NEW_Pages = new Dictionary<RibbonPageCategory, HashSet<RibbonPage>>();
            NEW_Groups = new Dictionary<RibbonPage, HashSet<RibbonPageGroup>>();
            NEW_Categories = new HashSet<RibbonPageCategory>();
            NEW_Buttons = new Dictionary<RibbonPageGroup, HashSet<BarItem>>();
            NEW_ButtonMenus = new Dictionary<BarSubItem, HashSet<BarItem>>();

            // A null source, including a null provider or a provider returning null, leaves all
            // five collections empty but non-null.
            if (content == null) return;

            foreach(RibbonPageCategory set in content.NEW_Categories)
            {
                NEW_Categories.Add(set);
            }
            foreach(RibbonPageCategory category in content.NEW_Pages.Keys)
            {
                // Each inner set is copied, so later adds or removes on this content do not change
                // the source. The ribbon objects themselves are shared by reference.
                NEW_Pages.Add(category, new HashSet<RibbonPage>(content.NEW_Pages[category]));
            }
            foreach (RibbonPage page in content.NEW_Groups.Keys)
            {
                NEW_Groups.Add(page, new HashSet<RibbonPageGroup>(content.NEW_Groups[page]));
            }
            foreach (RibbonPageGroup group in content.NEW_Buttons.Keys)
            {
                NEW_Buttons.Add(group, new HashSet<BarItem>(content.NEW_Buttons[group]));
            }
            foreach (BarSubItem buttonMenu in content.NEW_ButtonMenus.Keys)
            {
                NEW_ButtonMenus.Add(buttonMenu, new HashSet<BarItem>(content.NEW_ButtonMenus[buttonMenu]));
            }
        }

        /// <summary>Признак кеширования записей о визуальных компонентах в памяти.</summary>
        public bool IsCached { get; private set; }

        /// <summary>Страницы ленты.</summary>
        public Dictionary<RibbonPageCategory, HashSet<RibbonPage>> NEW_Pages { get; set; }

        /// <summary>Активные категории ленты.</summary>
        public HashSet<RibbonPageCategory> NEW_Categories { get; set; }

        /// <summary>Группы страниц ленты.</summary>
        public Dictionary<RibbonPage, HashSet<RibbonPageGroup>> NEW_Groups { get; set; }

        /// <summary>Кнопки, сгруппированные по группам кнопок.</summary>
        public Dictionary<RibbonPageGroup, HashSet<BarItem>> NEW_Buttons { get; set; }

        /// <summary>Кнопки, сгруппированные по меню кнопок.</summary>
        public Dictionary<BarSubItem, HashSet<BarItem>> NEW_ButtonMenus { get; set; }

        /// <summary>
        /// Создает новый ленточный контент, содержащий только те компоненты, которые присутствуют и в текущем контенте и в контенте, переданном в качестве параметра.
        /// </summary>
        /// <param name="content">Контент, с которым производится пересечение.</param>
        /// <returns>Пересечение контента в новом ленточном контенте.</returns>
        public RibbonContent IntersectWith(RibbonContent content)
        {
            // The intersection is always built with IsCached false, whatever either source has.
            RibbonContent result = new RibbonContent(false);

            // A null argument yields an empty content, not a copy of this one.
            if (content == null) return result;

            foreach (BarSubItem menu in NEW_ButtonMenus.Keys)
            {
                // A menu present in both contents is kept even when none of its items are shared,
                // so the result can hold a menu with an empty item set.
                if (!content.NEW_ButtonMenus.ContainsKey(menu) || content.NEW_ButtonMenus.Count == 0) continue;
                result.NEW_ButtonMenus.Add(menu, new HashSet<BarItem>());
                foreach (BarItem item in NEW_ButtonMenus[menu])
                {
                    if(content.NEW_ButtonMenus[menu].Contains(item)) result.NEW_ButtonMenus[menu].Add(item);
                }
            }
            // Buttons must be intersected before groups, and groups before pages. Each later level
            // keeps an entry only if the level before it left that entry non-empty, so changing
            // the order would drop every group and page.
            foreach (RibbonPageGroup group in NEW_Buttons.Keys)
            {
                if (!content.NEW_Buttons.ContainsKey(group) || content.NEW_Buttons.Count == 0) continue;
                result.NEW_Buttons.Add(group, new HashSet<BarItem>());
                foreach (BarItem button in NEW_Buttons[group])
                {
                    // Buttons with MergeOrder of 1000 or more are never carried into an
                    // intersection, so a group holding only such buttons ends up empty and is then
                    // dropped from its page below.
                    if(content.NEW_Buttons[group].Contains(button) && button.MergeOrder < 1000 )
                        result.NEW_Buttons[group].Add(button);
                }
            }
            foreach (RibbonPage page in NEW_Groups.Keys)
            {
                if (!content.NEW_Groups.ContainsKey(page) || content.NEW_Groups.Count == 0) continue;
                result.NEW_Groups.Add(page, new HashSet<RibbonPageGroup>());
                foreach (RibbonPageGroup group in NEW_Groups[page])
                {
                    // A group shared by both pages survives only if it kept at least one button.
                    // For example, a group whose shared buttons all have MergeOrder 1000 is
                    // removed here.
                    if(content.NEW_Groups[page].Contains(group) && result.NEW_Buttons.ContainsKey(group) && result.NEW_Buttons[group].Count > 0) 
                        result.NEW_Groups[page].Add(group);
                }
            }
            foreach (RibbonPageCategory category in NEW_Pages.Keys)
            {
                if (!content.NEW_Pages.ContainsKey(category)) continue;
                result.NEW_Pages.Add(category, new HashSet<RibbonPage>());
                foreach (RibbonPage page in NEW_Pages[category])
                {
                    // A page survives only if it kept at least one group. The category key itself
                    // is still added above, even when its page set ends up empty.
                    if(content.NEW_Pages[category].Contains(page) && result.NEW_Groups.ContainsKey(page) && result.NEW_Groups[page].Count > 0) 
                        result.NEW_Pages[category].Add(page);
                }
            }
            // Categories are intersected on their own, without regard to whether any of their
            // pages survived.
            foreach (RibbonPageCategory category in NEW_Categories)
            {
                if(content.NEW_Categories.Contains(category)) result.NEW_Categories.Add(category);
            }
            return result;
        }

        /// <summary>
        /// Создает новый ленточный контент, объединяя текущий контент с контентом, переданным в качестве параметра.
        /// </summary>
        /// <param name="content">Контент, с которым производится объединение.</param>
        /// <returns>Объединение контентов в новом ленточном контенте.</returns>
        public RibbonContent MergeWith(RibbonContent content)
        {
            // The merge starts from a copy of this content, so neither input is modified. The
            // result always has IsCached false, even when the argument is null.
            RibbonContent result = new RibbonContent(this, false);
            if (content == null) return result;

            foreach (RibbonPageCategory category in content.NEW_Categories)
            {
                result.NEW_Categories.Add(category);
            }
            foreach (RibbonPageCategory category in content.NEW_Pages.Keys)
            {
                // Keys missing from this content get a fresh set before the union. HashSet.Add
                // ignores items already present, so shared entries are not duplicated.
                if(!result.NEW_Pages.ContainsKey(category)) 
                    result.NEW_Pages.Add(category, new HashSet<RibbonPage>());
                foreach(RibbonPage page in content.NEW_Pages[category])
                {
                    result.NEW_Pages[category].Add(page);
                }
            }
            foreach (RibbonPage page in content.NEW_Groups.Keys)
            {
                if(!result.NEW_Groups.ContainsKey(page)) result.NEW_Groups.Add(page, new HashSet<RibbonPageGroup>());
                foreach(RibbonPageGroup group in content.NEW_Groups[page])
                {
                    result.NEW_Groups[page].Add(group);
                }
            }
            foreach (RibbonPageGroup group in content.NEW_Buttons.Keys)
            {
                if (!result.NEW_Buttons.ContainsKey(group)) result.NEW_Buttons.Add(group, new HashSet<BarItem>());
                foreach(BarItem item in content.NEW_Buttons[group])
                {
                    result.NEW_Buttons[group].Add(item);
                }
            }
            foreach (BarSubItem menuItem in content.NEW_ButtonMenus.Keys)
            {
                if (!result.NEW_ButtonMenus.ContainsKey(menuItem)) result.NEW_ButtonMenus.Add(menuItem, new HashSet<BarItem>());
                foreach (BarItem item in content.NEW_ButtonMenus[menuItem])
                {
                    result.NEW_ButtonMenus[menuItem].Add(item);
                }
            }
            return result;
        }
    }
    #endregion
}
