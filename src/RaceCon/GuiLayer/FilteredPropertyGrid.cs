/*
 * Extends the standard property grid with three toolbar controls: a split button that picks
 * standard or extended property filtering, a split button that collapses or expands all grid
 * items, and a toggle for the description panel. The filter choice and the description visibility
 * are read from RcSettings.Default at construction and written back whenever they change, so the
 * grid opens in the last saved state. Choosing a filter item checks it, stores the choice and
 * rebuilds BrowsableAttributes through createFilter. Clicking the filter button's body moves on to
 * the next item by the same path. The grid redraws itself when a settings change needs it and
 * detaches from the settings in Dispose.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using RaceCon.Common;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// A property grid that allows to apply different user-defined filters
    /// </summary>
    public class FilteredPropertyGrid : PropertyGrid
    {
        /// <summary>
        /// Property filters that apply to editability of variable
        /// </summary>
        enum ReadabilityFilter
        {
            ShowAll,
            EditableOnly
        }

        /// <summary>
        /// Property filters that apply to the standard or extended view
        /// </summary>
        enum StandardFilter
        {
            Standard,
            Professional
        }

        /// <summary>
        /// The drop-down holds two items, with index 0 tagged Standard and index 1 tagged
        /// Professional; professionalFilterChangedHandler addresses them by these fixed indexes, so
        /// the order in which the constructor adds them matters.
        /// </summary>
        private readonly ToolStripSplitButton mProfessionalFilterButton;
        private readonly ToolStripSplitButton mCollapseButton;
        private readonly ToolStripButton mDescriptionButton;
        /// <summary>
        /// Starts false, meaning expanded. Only the three collapse handlers change it, so it
        /// follows the last toolbar action rather than the actual state of the grid items.
        /// </summary>
        private bool mCollapsed;
        private IContainer components;

        public FilteredPropertyGrid()
        {
            InitializeComponent();
            // Inside the designer the toolbar changes, the settings subscription and the initial
            // filter are all skipped, so the button fields stay null there.
            if(DesignMode) return;
            
            RenderManager.Instance.ApplyFlatRenderer(this, true);

            // This variable is reused: once the second item is added it holds the extended item,
            // which the initial filter call below picks when the saved setting asks for extended.
            ToolStripMenuItem item = null;

            // create filter button and menu
            mProfessionalFilterButton = new ToolStripSplitButton();
            mProfessionalFilterButton.ToolTipText = "professional filter";
            item = new ToolStripMenuItem(App.Properties.Resources.strStandard, null, professionalFilterChangedHandler) { Tag = StandardFilter.Standard };
            mProfessionalFilterButton.DropDownItems.Add(item);
            // A separate reference to the standard item is kept because item is overwritten next.
            ToolStripMenuItem standardItem = item;
            item = new ToolStripMenuItem(App.Properties.Resources.strExtended, null, professionalFilterChangedHandler) { Tag = StandardFilter.Professional };
            mProfessionalFilterButton.DropDownItems.Add(item);
            mProfessionalFilterButton.Image = App.Properties.Resources.filter_all;
            mProfessionalFilterButton.ButtonClick += FilterButton_ButtonClick;

            // create collapse button
            mCollapseButton = new ToolStripSplitButton();
            mCollapseButton.Image = App.Properties.Resources.view_tree;
            mCollapseButton.ToolTipText = App.Properties.Resources.strCollapse;
            ToolStripMenuItem expandItem = new ToolStripMenuItem(App.Properties.Resources.strExpand, App.Properties.Resources.view_tree);
            expandItem.Click += expandItem_Click;
            ToolStripMenuItem collapseItem = new ToolStripMenuItem(App.Properties.Resources.strCollapse, App.Properties.Resources.view_flat);
            collapseItem.Click += collapseItem_Click;
            mCollapseButton.DropDownItems.Add(expandItem);
            mCollapseButton.DropDownItems.Add(collapseItem);
            mCollapseButton.ButtonClick += collapseButton_Click;


            // create description button
            mDescriptionButton = new ToolStripButton(string.Empty, App.Properties.Resources.Help, showDescription_Click);
            mDescriptionButton.CheckOnClick = true;
            mDescriptionButton.ToolTipText = App.Properties.Resources.strShowHelpPanel;
            // The chained assignment gives the toggle state and the help panel the same saved
            // value.
            mDescriptionButton.Checked = HelpVisible = RcSettings.Default.PropertyGridShowDescription;


            foreach (Control c in this.Controls)
            {
                ToolStrip toolStrip = c as ToolStrip;
                if (toolStrip != null)
                {
                    // The built-in toolbar's fifth item is removed where it has one (Mono's has four);
                    // the custom buttons are appended after the removal, and only the first
                    // ToolStrip found is changed.
                    if (toolStrip.Items.Count > 4) toolStrip.Items.Remove(toolStrip.Items[4]);
                    toolStrip.Items.Add(mProfessionalFilterButton);
                    toolStrip.Items.Add(new ToolStripSeparator());
                    toolStrip.Items.Add(mCollapseButton);
                    toolStrip.Items.Add(mDescriptionButton);
                    break;
                }
            }
            // Applies the saved filter by calling the menu handler directly. This checks the
            // matching item, builds BrowsableAttributes and writes the same value back to the
            // setting.
            professionalFilterChangedHandler(RcSettings.Default.PropertyGridFilterExtended ? item : standardItem, EventArgs.Empty);
            // Dispose removes this handler, so the settings object holds no reference to a
            // disposed grid.
            RcSettings.Default.PropertyChanged += new PropertyChangedEventHandler(Default_PropertyChanged);

        }

        /// <summary>
        /// Only the UserInterfaceExpert setting triggers a redraw; all other settings changes are
        /// ignored, including the ones this grid writes itself.
        /// </summary>
        void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "UserInterfaceExpert":
                    // the parameter viewer changes its visibility depending on this parameter
                    // that's why we call refresh() here
                    Refresh();
                    break;
            }
        }

        /// <summary>
        /// Cycles the filter by clicking the item after the checked one, wrapping to the first.
        /// With two items, if index 0 is checked, index 1 is clicked; if index 1 is checked, index
        /// 0 is clicked. When no item is checked, nothing happens.
        /// </summary>
        private void FilterButton_ButtonClick(object sender, EventArgs e)
        {
            ToolStripSplitButton sb = sender as ToolStripSplitButton;
            if (sb == null) return;

            for (int i = 0; i < sb.DropDownItems.Count; i++)
            {
                ToolStripMenuItem it = sb.DropDownItems[i] as ToolStripMenuItem;
                if (it.Checked)
                {
                    if (i < sb.DropDownItems.Count - 1)
                        (sb.DropDownItems[i + 1] as ToolStripMenuItem).PerformClick();
                    else
                        (sb.DropDownItems[0] as ToolStripMenuItem).PerformClick();
                    return;
                }
            }
        }

        private void editableFilterChangedHandler(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The sender's Tag picks the state: exactly one of the two items ends up checked, and the
        /// extended setting is stored as false or true accordingly. For example, choosing
        /// Professional unchecks index 0, checks index 1 and saves true, then rebuilds the filter.
        /// </summary>
        private void professionalFilterChangedHandler(object sender, EventArgs e)
        {
            switch ((StandardFilter)(sender as ToolStripMenuItem).Tag)
            {
                case StandardFilter.Standard:
                    (mProfessionalFilterButton.DropDownItems[0] as ToolStripMenuItem).Checked = true;
                    (mProfessionalFilterButton.DropDownItems[1] as ToolStripMenuItem).Checked = RcSettings.Default.PropertyGridFilterExtended = false;
                    break;
                case StandardFilter.Professional:
                    (mProfessionalFilterButton.DropDownItems[0] as ToolStripMenuItem).Checked = false;
                    (mProfessionalFilterButton.DropDownItems[1] as ToolStripMenuItem).Checked = RcSettings.Default.PropertyGridFilterExtended = true;
                    break;
            }

            createFilter();
        }

        /// <summary>
        /// Builds the attribute set the grid filters properties by: BrowsableAttribute.Default plus
        /// one FilterAttribute for the first checked item, FilterKind.None for standard or
        /// FilterKind.Professional for extended. If no item is checked, only the browsable
        /// attribute is used. The button text is also set to name the active filter.
        /// </summary>
        private void createFilter()
        {

            List<Attribute> attributes = new List<Attribute>();

            attributes.Add(BrowsableAttribute.Default); // you always need a browsable attribute, otherwise no filter will be displayed anymore at all on the PropertyGrid

            // add standard/professional filter
            for (int i = 0; i < mProfessionalFilterButton.DropDownItems.Count; i++)
            {
                ToolStripMenuItem item = mProfessionalFilterButton.DropDownItems[i] as ToolStripMenuItem;
                if (item.Checked)
                {
                    switch ((StandardFilter)item.Tag)
                    {
                        case StandardFilter.Standard:
                            attributes.Add(new FilterAttribute(FilterKind.None));
                            mProfessionalFilterButton.Text = "standard";
                            break;
                        case StandardFilter.Professional:
                            attributes.Add(new FilterAttribute(FilterKind.Professional));
                            mProfessionalFilterButton.Text = "extended";
                            break;
                    }
                    // Stops at the first checked item, so at most one FilterAttribute is added.
                    break;
                }
            }

            // Assigning a new collection makes the grid show only properties that match every
            // attribute in it. Mono's grid keeps an assigned collection only once its getter has
            // made the default one, so the getter is read first.
            _ = BrowsableAttributes;
            BrowsableAttributes = new AttributeCollection(attributes.ToArray());
        }

        /// <summary>
        /// Acts only when the last action was collapse. The tooltip then offers the opposite
        /// action, collapse.
        /// </summary>
        private void expandItem_Click(object sender, EventArgs e)
        {
            if (mCollapsed)
            {
                ExpandAllGridItems();
                mCollapsed = false;
                mCollapseButton.ToolTipText = App.Properties.Resources.strCollapse;
            }
        }

        /// <summary>
        /// Acts only when not already marked collapsed, then the tooltip offers expand.
        /// </summary>
        private void collapseItem_Click(object sender, EventArgs e)
        {
            if (!mCollapsed)
            {
                CollapseAllGridItems();
                mCollapsed = true;
                mCollapseButton.ToolTipText = App.Properties.Resources.strExpand;
            }

        }

        /// <summary>
        /// The button body flips the flag first and then applies the new state. Starting from
        /// false, the first click collapses everything and sets the tooltip to expand.
        /// </summary>
        private void collapseButton_Click(object sender, EventArgs e)
        {
            mCollapsed = !mCollapsed;
            if (mCollapsed)
            {
                CollapseAllGridItems();
                mCollapseButton.ToolTipText = App.Properties.Resources.strExpand;
            }
            else
            {
                ExpandAllGridItems();
                mCollapseButton.ToolTipText = App.Properties.Resources.strCollapse;
            }
        }

        private void showDescription_Click(object sender, EventArgs e)
        {
            // Persists the toggle's new checked state and shows or hides the help panel in one
            // chained assignment.
            HelpVisible = RcSettings.Default.PropertyGridShowDescription = mDescriptionButton.Checked;
        }


        protected override void OnSelectedObjectsChanged(EventArgs e)
        {
            base.OnSelectedObjectsChanged(e);
        }

        /// <summary>
        /// Every tab type requested gets a CustomPropertyTab; tabType is not consulted.
        /// </summary>
        protected override PropertyTab CreatePropertyTab(Type tabType)
        {
            return new CustomPropertyTab();
        }


        /// <summary>
        /// The settings handler is removed only on explicit disposal, before the component
        /// container and the base grid are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                RcSettings.Default.PropertyChanged -= Default_PropertyChanged;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases and sets font-based scaling.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

    }
}
