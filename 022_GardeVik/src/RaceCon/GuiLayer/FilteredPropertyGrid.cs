/*
 * Extends the property grid's toolbar with three controls: a split button that picks standard or
 * extended filtering, a split button that collapses or expands all grid items, and a toggle for
 * the description panel. The filter choice and help visibility are stored in RcSettings and
 * restored in the constructor. A filter change always passes through
 * professionalFilterChangedHandler, which updates the check marks and the setting and then has
 * createFilter rebuild BrowsableAttributes from the checked item. The three collapse handlers
 * share mCollapsed. Settings change notifications are subscribed to once a handle exists and are
 * dropped in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using RaceCon.Common;

using Resources = App.Properties.Resources;

namespace RaceCon.GuiLayer
{
    public class FilteredPropertyGrid : PropertyGrid
    {
        #region enums
        private enum ReadabilityFilter
        {
            ShowAll,
            EditableOnly
        }

        /// <summary>
        /// These values sit in the Tag of the filter menu items, and the handlers cast Tag back to
        /// this enum to decide what to do.
        /// </summary>
        private enum StandardFilter
        {
            Standard,
            Professional            
        }
        #endregion

        #region vars

        private readonly ToolStripSplitButton mProfessionalFilterButton;

        private readonly ToolStripSplitButton mCollapseButton;
        private readonly ToolStripButton mDescriptionButton;
        /// <summary>
        /// False at start, so the first click on the collapse button's face collapses the tree.
        /// </summary>
        private bool mCollapsed;
        #endregion

        public FilteredPropertyGrid()
        {
            // Runs before the DesignMode check, so AutoScaleMode is set in the designer as well.
            InitializeComponent();

            // Do not initialize while in design mode - it'll make your other controls fail.
            if (DesignMode)
                return;

            RenderManager.Instance.ApplyFlatRenderer(this, true);

            mProfessionalFilterButton = new ToolStripSplitButton();
            mProfessionalFilterButton.ToolTipText = "professional filter";
            // Item order matters: index 0 is standard and index 1 is extended.
            // professionalFilterChangedHandler addresses the items by these indices, and
            // FilterButton_ButtonClick cycles through them in this order.
            var standard = new ToolStripMenuItem(Resources.strStandard, null, professionalFilterChangedHandler) {Tag = StandardFilter.Standard};
            mProfessionalFilterButton.DropDownItems.Add(standard);
            var extended = new ToolStripMenuItem(Resources.strExtended, null, professionalFilterChangedHandler) { Tag = StandardFilter.Professional };
            mProfessionalFilterButton.DropDownItems.Add(extended);            
            
            mProfessionalFilterButton.Image = Resources.filter_all;

            mProfessionalFilterButton.ButtonClick += FilterButton_ButtonClick;

            this.mCollapseButton = new ToolStripSplitButton();
            this.mCollapseButton.Image = Resources.view_tree;
            this.mCollapseButton.ToolTipText = Resources.strCollapse;
            var expandItem = new ToolStripMenuItem(Resources.strExpand, Resources.view_tree);
            expandItem.Click += expandItem_Click;            
            var collapseItem = new ToolStripMenuItem(Resources.strCollapse, Resources.view_flat);
            collapseItem.Click += collapseItem_Click;

            this.mCollapseButton.DropDownItems.Add(expandItem);
            this.mCollapseButton.DropDownItems.Add(collapseItem);

            this.mCollapseButton.ButtonClick += collapseButton_Click;

            // http://www.codeproject.com/Articles/10168/An-enhanced-PropertyGrid
            this.mDescriptionButton = new ToolStripButton(string.Empty, 
                Resources.Help, showDescription_Click);
            
            this.mDescriptionButton.CheckOnClick = true;
            this.mDescriptionButton.ToolTipText = Resources.strShowHelpPanel;
            // The stored setting drives both the button's check state and the grid's HelpVisible,
            // so the description panel reopens as it was last left.
            this.mDescriptionButton.Checked = this.HelpVisible = RcSettings.Default.PropertyGridShowDescription;

            foreach (Control control in Controls)
            {
                var toolStrip = control as ToolStrip;
                if (toolStrip != null)
                {
                    // Remove Extended Button
                    toolStrip.Items.Remove(toolStrip.Items[4]);                    
                    
                    
                    // The custom buttons are appended after the remaining built-in items in this
                    // order: filter, separator, collapse, description. The break means only the
                    // first ToolStrip found is changed.
                    toolStrip.Items.Add(this.mProfessionalFilterButton);
                    toolStrip.Items.Add(new ToolStripSeparator());
                    toolStrip.Items.Add(this.mCollapseButton);
                    
                    
                    toolStrip.Items.Add(this.mDescriptionButton);
                    break;
                }
            }

            // Replays the stored choice through the click handler, so check marks, setting, button
            // text and BrowsableAttributes are all set before first display. True selects the
            // extended item and false selects the standard one.
            this.professionalFilterChangedHandler((RcSettings.Default.PropertyGridFilterExtended == true) ? extended : standard, EventArgs.Empty);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Paired with the removal in Dispose so the settings object stops calling into this
            // grid once it is disposed.
            RcSettings.Default.PropertyChanged += Default_PropertyChanged;
        }

        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var setting = e.PropertyName;

            switch (setting)
            {
                // Only a change of this setting repaints the grid; every other setting name is
                // ignored.
                case "UserInterfaceExpert":
                    this.Refresh();
                    break;
            }
        }

        /// <summary>
        /// The button face moves to the item after the checked one and wraps around: with two
        /// items, standard (0) goes to extended (1) and extended goes back to 0. PerformClick
        /// raises the item's Click, which lands in professionalFilterChangedHandler. If no item is
        /// checked, nothing happens.
        /// </summary>
        private void FilterButton_ButtonClick(object sender, EventArgs e)
        {
            var filterButton = (sender as ToolStripSplitButton);
            if (filterButton == null)
                return;

            for (var index = 0; index < filterButton.DropDownItems.Count; index++)
            {
                var item = (filterButton.DropDownItems[index] as ToolStripMenuItem);
                if (item.Checked)
                {
                    if (index < filterButton.DropDownItems.Count - 1)
                    {
                        (filterButton.DropDownItems[index + 1] as ToolStripMenuItem).PerformClick();
                        return;
                    }
                    else
                    {
                        (filterButton.DropDownItems[0] as ToolStripMenuItem).PerformClick();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The sender must be one of the filter menu items, because its Tag picks the branch. Each
        /// branch leaves exactly one item checked and writes the matching boolean to the setting
        /// through the chained assignment before the filter is rebuilt.
        /// </summary>
        private void professionalFilterChangedHandler(object sender, EventArgs e)
        {
            var clickedItem = sender as ToolStripMenuItem;
            var filterOption = (StandardFilter)clickedItem.Tag;
            switch (filterOption)
            {
                case StandardFilter.Standard:
                    (this.mProfessionalFilterButton.DropDownItems[0] as ToolStripMenuItem).Checked = true;
                    (this.mProfessionalFilterButton.DropDownItems[1] as ToolStripMenuItem).Checked = RcSettings.Default.PropertyGridFilterExtended = false;
                    break;
                case StandardFilter.Professional:
                    (this.mProfessionalFilterButton.DropDownItems[0] as ToolStripMenuItem).Checked = false;
                    (this.mProfessionalFilterButton.DropDownItems[1] as ToolStripMenuItem).Checked = RcSettings.Default.PropertyGridFilterExtended = true;
                    break;
            }
            createFilter();
        }        

        private void createFilter()
        {
            // BrowsableAttribute.Default is always in the set, and the first checked item adds one
            // FilterAttribute. For example, with extended checked the set is {Browsable(true),
            // FilterAttribute(Professional)} and the button text becomes "extended".
            var totalFilter = new List<Attribute> { BrowsableAttribute.Default, };
            for (var index = 0; index < mProfessionalFilterButton.DropDownItems.Count; index++)
            {
                var item = (mProfessionalFilterButton.DropDownItems[index] as ToolStripMenuItem);
                if (item.Checked)
                {
                    switch ((StandardFilter)item.Tag)
                    {
                        case StandardFilter.Standard:
                            totalFilter.Add(new FilterAttribute(FilterKind.None));
                            this.mProfessionalFilterButton.Text = "standard";
                            break;
                        case StandardFilter.Professional:
                            totalFilter.Add(new FilterAttribute(FilterKind.Professional));
                            this.mProfessionalFilterButton.Text = "extended";
                            break;
                        default:
                            break;
                    }
                    // Stops at the first checked item, so at most one FilterAttribute is added.
                    break;
                }
            }
            
            // The grid lists properties by matching them against this new attribute set.
            BrowsableAttributes = new AttributeCollection(totalFilter.ToArray());
        }

        #region CollapseButton
        /// <summary>
        /// Acts only when the tree is currently collapsed, so choosing expand twice does nothing
        /// the second time. It keeps mCollapsed and the tooltip in step with the face-button
        /// toggle. The tooltip names the action the face will perform next.
        /// </summary>
        private void expandItem_Click(object sender, EventArgs e)
        {
            if (this.mCollapsed)
            {
                this.ExpandAllGridItems();
                this.mCollapsed = false;
                this.mCollapseButton.ToolTipText = Resources.strCollapse;
            }
        }

        /// <summary>
        /// Mirror of expandItem_Click: it does nothing when the tree is already collapsed.
        /// </summary>
        private void collapseItem_Click(object sender, EventArgs e)
        {
            if (!this.mCollapsed)
            {
                this.CollapseAllGridItems();
                this.mCollapsed = true;
                this.mCollapseButton.ToolTipText = Resources.strExpand;
            }
        }

        private void collapseButton_Click(object sender, EventArgs e)
        {
            // if you want a single button
            // must be kept in sync with collapseItem_Click and expandItem_Click
            this.mCollapsed = !this.mCollapsed;
            // mCollapsed is flipped first and the action follows the new value; the tooltip then
            // names the opposite action.
            if (this.mCollapsed)
            {
                this.CollapseAllGridItems();
                this.mCollapseButton.ToolTipText = Resources.strExpand;
            }
            else
            {
                this.ExpandAllGridItems();
                this.mCollapseButton.ToolTipText = Resources.strCollapse;
            }
        }
        #endregion

        /// <summary>
        /// CheckOnClick has already flipped Checked before Click fires, so the new state is written
        /// to both HelpVisible and the setting.
        /// </summary>
        private void showDescription_Click(object sender, EventArgs e)
        {
            this.HelpVisible = RcSettings.Default.PropertyGridShowDescription = this.mDescriptionButton.Checked;
        }

        /// <summary>
        /// tabType is ignored; every tab the grid asks for is a CustomPropertyTab.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected override PropertyTab CreatePropertyTab(Type tabType)
        {
            return new CustomPropertyTab();
        }

        protected override void Dispose(bool disposing)
        {
            // The settings object outlives the grid, so the handler is removed before base
            // disposal to keep it from reaching a disposed control.
            RcSettings.Default.PropertyChanged -= Default_PropertyChanged;

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.AutoScaleMode = AutoScaleMode.Font;            
        }        
    }
}
