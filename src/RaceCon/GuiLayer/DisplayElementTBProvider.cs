/*
 * Builds a fixed toolbox tree of display-element templates for the DDU10 display type. The
 * constructor fills four categories in order: Numericals, Bargraphs, Alarms and Other. Each
 * category is marked opened and holds freshly constructed element instances, each wrapped in a
 * ToolDataItem with an image index into the shared icon arrays. The tree is stored in the
 * inherited mToolDataRoot; Name and the two icon getters expose the rest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;
using App.Properties;

namespace RaceCon.GuiLayer
{
    /**
     * This class provides DataInsertionItems for the whole Display Contain
     */
    public sealed class DisplayElementTBProvider : ToolDataProvider
    {
        /// <summary>
        /// Both arrays are indexed by the third ToolDataItem argument: 0 numeric, 1 large numeric,
        /// 2 bargraph, 3 alert (shared by both alarm items), 4 picture, 5 label.
        /// </summary>
        private static readonly Image[] mSmallImages = {Resources.numeric_medium_16, Resources.numeric_large_16,
                        Resources.bargraph_16, Resources.alert_16,  Resources.picture_16 , Resources.LabelElement_48};
        private static readonly Image[] mLargeImages = {Resources.numeric_medium_48, Resources.numeric_large_48,
                        Resources.bargraph_48, Resources.alert_48,  Resources.picture_48 ,Resources.LabelElement_48};

        public DisplayElementTBProvider()
        {
            List<ToolDataCategory> toolDataCategories = new List<ToolDataCategory>();
            ToolDataCategory curCategory;

            curCategory = new ToolDataCategory("Numericals", false);
            // Only this category assigns a list. The later categories add to ToolDataItems
            // straight after construction, so they need ToolDataCategory to have created one.
            curCategory.ToolDataItems = new List<ToolDataItem>();
            curCategory.Opened = true;
            toolDataCategories.Add(curCategory);

            //Display Numbers
            RaceCon.Model.DisplayElements.DisplayElement curElement;
            curElement = new RaceCon.Model.DisplayElements.DisplayNumericElement(DisplayTypes.DDU10);
            // Only in this category is " Element" appended to the element name for the item's
            // text.
            curCategory.ToolDataItems.Add(new ToolDataItem(curElement, curElement.Name + " Element", 0));
            curElement = new RaceCon.Model.DisplayElements.DisplayNumericLargeElement(DisplayTypes.DDU10);
            curElement.Id = RaceCon.Model.sId.Empty;
            curCategory.ToolDataItems.Add(new ToolDataItem(curElement, curElement.Name + " Element", 1));
            // Items are ordered by ToolDataItem's own comparison, so the shown order can differ
            // from the order of insertion.
            curCategory.ToolDataItems.Sort();

            curCategory = new ToolDataCategory("Bargraphs", false);
            curCategory.Opened = true;
            toolDataCategories.Add(curCategory);

            curElement = new RaceCon.Model.DisplayElements.DisplayUnibarElement(DisplayTypes.DDU10);
            curElement.Id = RaceCon.Model.sId.Empty;
            curCategory.ToolDataItems.Add(new ToolDataItem(curElement, curElement.Name, 2));
            curCategory.ToolDataItems.Sort();

            curCategory = new ToolDataCategory("Alarms", false);
            curCategory.Opened = true;
            toolDataCategories.Add(curCategory);
            curElement = new RaceCon.Model.DisplayElements.DisplayAlarmElement(DisplayTypes.DDU10, 15,12);
            curElement.Id = RaceCon.Model.sId.Empty;
            curCategory.ToolDataItems.Add(new ToolDataItem(curElement, curElement.Name, 3));
            var xmlCurElement= new RaceCon.Model.DisplayElements.XmlDisplayAlarmIconElement();
            xmlCurElement.Id = RaceCon.Model.sId.Empty;
            // Both alarm templates share image index 3, so they show the same icon.
            curCategory.ToolDataItems.Add(new ToolDataItem(xmlCurElement, xmlCurElement.Name, 3));
            curCategory.ToolDataItems.Sort();

            curCategory = new ToolDataCategory("Other", false);
            curCategory.Opened = true;
            toolDataCategories.Add(curCategory);

            var xmlCurElementprg = new RaceCon.Model.DisplayElements.XmlDisplayPictureElement();
            xmlCurElementprg.Id = RaceCon.Model.sId.Empty;
            curCategory.ToolDataItems.Add(new ToolDataItem(xmlCurElementprg, xmlCurElementprg.Name, 4));

            var xmlCurElementlabel = new RaceCon.Model.DisplayElements.XmlDisplayLabelElement();
            xmlCurElementlabel.Id = RaceCon.Model.sId.Empty;
            curCategory.ToolDataItems.Add(new ToolDataItem(xmlCurElementlabel, xmlCurElementlabel.Name, 5));

            curCategory.ToolDataItems.Sort();

            // The category list itself is not sorted, so categories appear in the order they were
            // added.
            mToolDataRoot = new ToolDataRoot { ToolDataCategories = toolDataCategories };

        }

        public override string Name
        {
            get { return App.Properties.Resources.strProviderDisplays; }
        }

        /// <summary>
        /// The same static array is returned on every call, so all callers and all provider
        /// instances share it.
        /// </summary>
        public override Image[] getSmallTypeIcons()
        {
            return mSmallImages;
        }

        public override Image[] getLargeTypeIcons()
        {
            return mLargeImages;
        }
    }

}
