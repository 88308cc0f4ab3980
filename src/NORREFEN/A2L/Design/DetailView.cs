/*
 * Hosts a tab control that shows one main characteristic and any number of additional ones, each
 * as a pair of Description and Data tabs, plus a Differences tab with a read-only grid comparing
 * them. The properties only store values; Refresh applies them by calling FillControl, which
 * creates or updates the main pair and then syncs DynamicPages with AdditionalCharacteristics, and
 * then ShowDifferences, which feeds a CharacteristicDiffTool result into the grid.
 * CreateOrUpdateTab keeps a pair's viewers when the new characteristic's type family matches the
 * old one and replaces them otherwise. Compare requests raised by any hosted viewer recompute the
 * differences and are passed on through CompareRequired and, for group axes,
 * CompareGroupAxisRequired.
 */
using NORREFEN.Ixdalin.Designer;
using Infragistics.Win.UltraWinTabControl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static NORREFEN.Ixdalin.Controls.DataGridView;

namespace NORREFEN.A2L.Design
{
    public partial class DetailView : UserControl
    {
        #region Public Events
        /// <summary>
        /// Raised after any hosted viewer asks for a comparison, once the Differences grid has been
        /// recomputed; carries the viewer's event arguments unchanged.
        /// </summary>
        public event EventHandler<CompareRequiredEventArgs> CompareRequired;
        /// <summary>
        /// Raised in addition to CompareRequired, and only when the main characteristic's X or Y
        /// axis description has the GroupAxis attribute.
        /// </summary>
        public event EventHandler<CompareRequiredEventArgs> CompareGroupAxisRequired;
        #endregion

        #region Public Properties
        private Characteristic mCharacteristic;
        /// <summary>
        /// Main characteristic shown in the first Description/Data pair; like the other properties,
        /// setting it changes nothing on screen until Refresh is called. A null value produces a
        /// NoValue data viewer and a disabled Description tab.
        /// </summary>
        public Characteristic Characteristic
        {
            get => mCharacteristic;
            set => mCharacteristic = value;
        }

        private Color mColor;
        /// <summary>
        /// Background colour of the main pair's tabs, and the main colour passed to the difference
        /// grid colouring.
        /// </summary>
        public Color Color
        {
            get => mColor;
            set => mColor = value;
        }
        private bool mReadOnly;
        public bool ReadOnly
        {
            get => mReadOnly;
            set => mReadOnly = value;
        }

        private Characteristic[] mAdditionalCharacteristics;
        /// <summary>
        /// Each entry gets its own tab pair, appended after the main pair; the Colors and ReadOnly
        /// arrays are matched by index and may be shorter or null, in which case Color.Empty and
        /// false are used for the missing entries.
        /// </summary>
        public Characteristic[] AdditionalCharacteristics
        {
            get => mAdditionalCharacteristics;
            set => mAdditionalCharacteristics = value;
        }
        private Color[] mAdditionalCharacteristicsColors;
        public Color[] AdditionalCharacteristicsColors
        {
            get => mAdditionalCharacteristicsColors;
            set => mAdditionalCharacteristicsColors = value;
        }
        private bool[] mAdditionalCharacteristicsReadOnly;
        public bool[] AdditionalCharacteristicsReadOnly
        {
            get => mAdditionalCharacteristicsReadOnly;
            set => mAdditionalCharacteristicsReadOnly = value;
        }
        private bool mProtected;
        /// <summary>
        /// When true, every viewer is read-only regardless of ReadOnly and
        /// AdditionalCharacteristicsReadOnly.
        /// </summary>
        public bool Protected
        {
            get => mProtected;
            set => mProtected = value;
        }

        private CopyModes mCopyMode;
        public CopyModes CopyMode
        {
            get => mCopyMode;
            set => mCopyMode = value;
        }
        private bool mFormattedValue;
        /// <summary>
        /// Passed to every viewer and to the difference tool, together with
        /// FormattedValueDecimalPlaces.
        /// </summary>
        public bool FormattedValue
        {
            get => mFormattedValue;
            set => mFormattedValue = value;
        }
        private int mFormattedValueDecimalPlaces;
        public int FormattedValueDecimalPlaces
        {
            get => mFormattedValueDecimalPlaces;
            set => mFormattedValueDecimalPlaces = value;
        }
        #endregion

        #region Private Properties

        private NORREFEN.Ixdalin.Controls.DataGridView gridDifferences;
        /// <summary>
        /// Tab pair for the main characteristic; null until the first FillControl creates it.
        /// </summary>
        private UltraTabPair MainPage;
        /// <summary>
        /// Set from Tabs[0] in the constructor, before FillControl appends any pairs, so it refers
        /// to the Differences tab.
        /// </summary>
        private UltraTab TabDifferences;

        /// <summary>
        /// Pairs for AdditionalCharacteristics in the same order, so entry i belongs to
        /// characteristic i.
        /// </summary>
        private List<UltraTabPair> DynamicPages = new List<UltraTabPair>();

        #endregion

        #region Private Data Class
        /// <summary>
        /// Groups the Description and Data tabs of one characteristic so they are created, coloured
        /// and removed together.
        /// </summary>
        private class UltraTabPair
        {
            private UltraTab mDescription;
            public UltraTab Description { get => mDescription; set => mDescription = value; }
            private UltraTab mData;
            public UltraTab Data { get => mData; set => mData = value; }
        }
        #endregion

        ///////////////////////////////////////////////////
        // Public Methods

        public DetailView()
        {
            // Designer setup must come first, because InitializeControls adds the grid to
            // TabPageDifferences, which it creates. The FillControl call that follows runs with
            // all properties at their defaults, so the main pair starts with a NoValue viewer.
            InitializeComponent();

            // Create Other Components
            InitializeControls();

            // Get default pages
            TabDifferences = ultraTabControl.Tabs[0];

            // Fill Characterictic
            FillControl();

        }

        /// <summary>
        /// Applies the current property values: rebuilds or updates the tab pairs first, then
        /// recomputes the Differences grid from the same characteristics.
        /// </summary>
        public override void Refresh()
        {
            // Fill Characterictic
            FillControl();

            // Differences
            ShowDifferences();

            // base Refresh
            base.Refresh();
        }
        ///////////////////////////////////////////////////


        private void InitializeControls()
        {
            // Differences
            gridDifferences = new NORREFEN.Ixdalin.Controls.DataGridView
            {
                Dock = DockStyle.Fill,
                TitleVisible = false,
                BorderStyle = BorderStyle.None,
                ContextMenuStripVisible = false,
                FocusVisible = false,
                XAxisTextFormat = true,
                YAxisTextFormat = true,
                XAxisFormat = NORREFEN.Ixdalin.Controls.ValueObjectTypes.Text,
                YAxisFormat = NORREFEN.Ixdalin.Controls.ValueObjectTypes.Text,
                Format = NORREFEN.Ixdalin.Controls.ValueObjectTypes.Text,
                ReadOnly = true,
                DisableSelectionMode = true,
                CellWrapMode = true,
                ColumnHeaderAlignment = DataGridViewContentAlignment.TopLeft,
                RowHeaderAlignment = DataGridViewContentAlignment.TopLeft,
                CellAlignment = DataGridViewContentAlignment.TopRight,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells
            };
            // The grid is set up as a read-only text table because ShowDifferences fills it with
            // display strings, using zero-filled numeric arrays only to size it.
            TabPageDifferences.Controls.Add(gridDifferences);
        }

        /// <summary>
        /// Always returns true. The main pair uses data-set index 1; additional pairs start at 2.
        /// </summary>
        private bool FillControl()
        {
            // Main
            MainPage = CreateOrUpdateTab(MainPage, 1, mCharacteristic, mColor, mReadOnly);

            // Additional
            FillAdditionalControls();

            return true;
        }

        /// <summary>
        /// Walks AdditionalCharacteristics by index, reusing the existing pair at the same position
        /// when there is one. Example: with three pairs and two characteristics, pairs 0 and 1 are
        /// updated and pair 2 is removed. When the array is null nothing is created or removed, so
        /// existing pairs stay as they are.
        /// </summary>
        private void FillAdditionalControls()
        {
            if (mAdditionalCharacteristics != null)
            {
                // Create of update it
                for (int count = 0; count < mAdditionalCharacteristics.Length; count++)
                {
                    UltraTabPair item = null;
                    // Beyond the current count, item stays null, so CreateOrUpdateTab creates a
                    // new pair, which the Contains check then finds missing and appends.
                    if(count < DynamicPages.Count) { item = DynamicPages[count]; }
                    Color itemColor = Color.Empty;
                    if (mAdditionalCharacteristicsColors != null && count < mAdditionalCharacteristicsColors.Length) { itemColor = mAdditionalCharacteristicsColors[count]; }
                    bool itemReadOnly = false;
                    if (mAdditionalCharacteristicsReadOnly != null && count < mAdditionalCharacteristicsReadOnly.Length) { itemReadOnly = mAdditionalCharacteristicsReadOnly[count]; }
                    // Index count + 2 gives the first additional characteristic data-set index 2,
                    // after the main one at 1.
                    item = CreateOrUpdateTab(item, count + 2, mAdditionalCharacteristics[count], itemColor, itemReadOnly);
                    if (!DynamicPages.Contains(item)) { DynamicPages.Add(item); }
                }

                // Remove Unnecessary ones
                for (int count = mAdditionalCharacteristics.Length; count < DynamicPages.Count; count--, count++)
                {
                    // The loop header's decrement and increment cancel out, so count stays at
                    // Length and each pass removes the entry there until DynamicPages holds
                    // exactly Length items. Both tabs are taken out of the control before being
                    // disposed.
                    ultraTabControl.Tabs.Remove(DynamicPages[count].Description);
                    ultraTabControl.Tabs.Remove(DynamicPages[count].Data);
                    DynamicPages[count].Description.Dispose();
                    DynamicPages[count].Data.Dispose();
                    DynamicPages.RemoveAt(count);
                }
            }
        }
        /// <summary>
        /// Creates the pair when tabPair is null, then keeps or replaces its viewers and pushes all
        /// settings into them; index becomes the viewers' DataSetIndex. Returns the pair passed in,
        /// or the new one.
        /// </summary>
        private UltraTabPair CreateOrUpdateTab(UltraTabPair tabPair, int index, Characteristic characteristic, Color color, bool readOnly)
        {
            // Create or no
            if (tabPair == null)
            {
                // Crate pair
                tabPair = new UltraTabPair();

                // Stere current tab
                var currentTab = ultraTabControl.SelectedTab;

                // desription
                tabPair.Description = ultraTabControl.Tabs.Insert(ultraTabControl.Tabs.Count);
                tabPair.Description.Text = "Description";
                tabPair.Description.TabPage = new UltraTabPageControl();
                ultraTabControl.Controls.Add(tabPair.Description.TabPage);
                // New tabs go at the end of the strip. Each is selected once and the previously
                // selected tab is restored afterwards, so creating a pair leaves the user's
                // selection as it was.
                ultraTabControl.SelectedTab = tabPair.Description;
                // Data
                tabPair.Data = ultraTabControl.Tabs.Insert(ultraTabControl.Tabs.Count);
                tabPair.Data.Text = "Data";
                tabPair.Data.TabPage = new UltraTabPageControl();
                ultraTabControl.Controls.Add(tabPair.Data.TabPage);
                ultraTabControl.SelectedTab = tabPair.Data;

                // Reset current tab
                ultraTabControl.SelectedTab = currentTab;
            }

            // Get controls
            ICharacteristicViewer description = null;
            // The viewer, if any, is the first child of the page, as placed by the Add steps
            // below; a child that is not an ICharacteristicViewer yields null.
            if (tabPair.Description.TabPage.HasChildren) { description = tabPair.Description.TabPage.Controls[0] as ICharacteristicViewer; }
            ICharacteristicViewer data = null;
            if (tabPair.Data.TabPage.HasChildren) { data = tabPair.Data.TabPage.Controls[0] as ICharacteristicViewer; }

            // Check if recrate
            bool recreate = true;
            // Viewers are kept only when old and new characteristics belong to the same family:
            // Value with ValueBlock, Curve with CurveByPoints, or Map alone. Example: switching
            // from Curve to CurveByPoints keeps both viewers; switching from Curve to Map, or to
            // or from null, recreates them.
            if (data != null && characteristic != null && data.Characteristic != null)
            {
                // Value
                var dataType = data.Characteristic.CharacteristicType;
                if (characteristic.CharacteristicType == CharacteristicTypes.Value || characteristic.CharacteristicType == CharacteristicTypes.ValueBlock)
                {
                    if (dataType == CharacteristicTypes.Value || dataType == CharacteristicTypes.ValueBlock)
                    {
                        recreate = false;
                    }
                }
                else if (characteristic.CharacteristicType == CharacteristicTypes.Curve || characteristic.CharacteristicType == CharacteristicTypes.CurveByPoints)
                {
                    if (dataType == CharacteristicTypes.Curve || dataType == CharacteristicTypes.CurveByPoints)
                    {
                        recreate = false;
                    }
                }
                else if (characteristic.CharacteristicType == CharacteristicTypes.Map)
                {
                    if (dataType == CharacteristicTypes.Map)
                    {
                        recreate = false;
                    }
                }
            }

            // check recrate
            if (recreate)
            {
                // Remove controls
                if (description != null) 
                {
                    (description as Control).Parent.Controls.Remove(description as Control);
                    // Unsubscribing before disposal stops a removed viewer from still triggering
                    // OnCompareRequired.
                    description.CompareRequired -= OnCompareRequired;
                    description.Characteristic = null;
                    description.Dispose();
                    description = null;
                }
                if (data != null) 
                {
                    (data as Control).Parent.Controls.Remove(data as Control);
                    data.CompareRequired -= OnCompareRequired;
                    data.Characteristic = null;
                    data.Dispose();
                    data = null;
                }
            }

            // the less
            if (recreate)
            {
                // Null values
                if (characteristic == null) 
                { 
                    // A null characteristic shows a NoValue data viewer and no description viewer,
                    // and the Description tab is disabled to match.
                    data = new NoValue();
                    tabPair.Description.Enabled = false;
                }
                else
                {
                    // A type outside the three families creates no viewers, leaving both pages
                    // empty.
                    tabPair.Description.Enabled = true;

                    // Create
                    if (characteristic.CharacteristicType == CharacteristicTypes.Value || characteristic.CharacteristicType == CharacteristicTypes.ValueBlock)
                    {
                        description = new ValueDescription();
                        data = new Value();
                    }
                    else if (characteristic.CharacteristicType == CharacteristicTypes.Curve || characteristic.CharacteristicType == CharacteristicTypes.CurveByPoints)
                    {
                        description = new CurveDescription();
                        data = new Curve();
                    }
                    else if (characteristic.CharacteristicType == CharacteristicTypes.Map)
                    {
                        description = new MapDescription();
                        data = new Map();
                    }
                }

                // Add
                if (description != null) 
                {
                    // Every viewer placed on a page is wired to OnCompareRequired, so a compare
                    // request from any pair refreshes the Differences grid.
                    description.CompareRequired += OnCompareRequired;
                    tabPair.Description.TabPage.Controls.Add(description as Control);
                    (description as Control).Dock = DockStyle.Fill;
                }
                if (data != null) 
                { 
                    data.CompareRequired += OnCompareRequired;
                    tabPair.Data.TabPage.Controls.Add(data as Control);
                    (data as Control).Dock = DockStyle.Fill;
                }
            }

            // Update tab color
            UpdateTabColor(tabPair, color);

            // Update
            if (description != null) 
            {
                // This block runs whether the viewers were reused or just created, so kept viewers
                // also receive the new characteristic and settings. ReadOnly is forced on when
                // Protected is set.
                description.DataSetIndex = index;
                description.Characteristic = characteristic;
                description.ReadOnly = readOnly || mProtected;
                description.CopyMode = mCopyMode;
                description.FormattedValue = mFormattedValue;
                description.FormattedValueDecimalPlaces = mFormattedValueDecimalPlaces;
                description.Refresh();
            }
            if (data != null) 
            { 
                data.DataSetIndex = index;
                data.Characteristic = characteristic;
                data.ReadOnly = readOnly || mProtected;
                data.CopyMode = mCopyMode;
                data.FormattedValue = mFormattedValue;
                data.FormattedValueDecimalPlaces = mFormattedValueDecimalPlaces;
                data.Refresh();
            }

            // Return tabPair
            return tabPair;
        }
        /// <summary>
        /// Gives both tabs of the pair the same background, with the foreground taken from
        /// Globals.ColorInvert of that colour; a null pair is ignored.
        /// </summary>
        private static void UpdateTabColor(UltraTabPair tabPair, Color color)
        {
            // Create or no
            if (tabPair != null)
            {
                // desription
                tabPair.Description.Appearance.BackColor = color;
                tabPair.Description.Appearance.ForeColor = Globals.ColorInvert(color);

                // Data
                tabPair.Data.Appearance.BackColor = color;
                tabPair.Data.Appearance.ForeColor = Globals.ColorInvert(color);
            }
        }
        /// <summary>
        /// Builds a CharacteristicDiffTool from the main and additional characteristics and, when
        /// its result is valid, copies its display strings into the grid. Each of the X axis, Y
        /// axis and cell arrays is replaced only when it is null on either side or differs from
        /// what the grid already shows, so an unchanged grid is not reset. The Differences tab
        /// stays visible only while the result is valid.
        /// </summary>
        private void ShowDifferences()
        {
            using (CharacteristicDiffTool diff = new CharacteristicDiffTool(mCharacteristic, mAdditionalCharacteristics, mFormattedValue, mFormattedValueDecimalPlaces))
            {
                // The finally block re-enables the active tab disabled below, sets the Differences
                // tab visibility and resumes grid layout even if filling the grid throws.
                try
                {
                    // Suspend Layout
                    gridDifferences.SuspendLayout();

                    // valid
                    if (diff.Valid)
                    {
                        // Disable tabs
                        if (ultraTabControl.ActiveTab != null) { ultraTabControl.ActiveTab.Enabled = false; }

                        // Differences
                        if ((diff.AxisXDisplayValue != null && gridDifferences.XAxisDisplayValue != null && Enumerable.SequenceEqual<string>(gridDifferences.XAxisDisplayValue, diff.AxisXDisplayValue)) == false)
                        {
                            gridDifferences.XAxisValue = new double[diff.AxisXDisplayValue.Length];
                            gridDifferences.XAxisDisplayValue = diff.AxisXDisplayValue;
                        }
                        // In two-dimensional mode the grid gets no Y axis at all.
                        if (diff.TwoDimensionalMode)
                        {
                            gridDifferences.YAxisValue = null;
                            gridDifferences.YAxisDisplayValue = null;
                        }
                        else if ((diff.AxisYDisplayValue != null && gridDifferences.YAxisDisplayValue != null && Enumerable.SequenceEqual<string>(gridDifferences.YAxisDisplayValue, diff.AxisYDisplayValue)) == false)
                        {
                            gridDifferences.YAxisValue = new double[diff.AxisYDisplayValue.Length];
                            gridDifferences.YAxisDisplayValue = diff.AxisYDisplayValue;
                        }
                        // The cell strings count as unchanged only when rank, every dimension
                        // length and every string in order match.
                        if ((diff.DisplayValue != null && 
                            gridDifferences.DisplayValue != null && 
                            diff.DisplayValue.Rank == gridDifferences.DisplayValue.Rank &&
                            Enumerable.All(Enumerable.Range(0, diff.DisplayValue.Rank), dimension => diff.DisplayValue.GetLength(dimension) == gridDifferences.DisplayValue.GetLength(dimension)) &&
                            Enumerable.SequenceEqual(Enumerable.Cast<string>(diff.DisplayValue), Enumerable.Cast<string>(gridDifferences.DisplayValue))) == false)
                        {
                            // The zero-filled value array is sized from the first two dimensions
                            // of DisplayValue.
                            gridDifferences.Value = new double[diff.DisplayValue.GetLength(0), diff.DisplayValue.GetLength(1)];
                            gridDifferences.DisplayValue = diff.DisplayValue;
                        }
                        // These flags from the diff tool tell the grid where to use wrap-mode
                        // colours; SetCellWrapModeColors then assigns the actual colours from the
                        // main colour and the additional colours.
                        gridDifferences.ShowXAxisCellWrapModeColors = diff.AxisXValueChanges;
                        gridDifferences.ShowYAxisCellWrapModeColors = diff.AxisYValueChanges;
                        gridDifferences.ShowCellWrapModeColors = diff.ValueChanges;

                        // Set Cell colors
                        CharacteristicDiffTool.SetCellWrapModeColors(gridDifferences, mColor, mAdditionalCharacteristicsColors);
                    }
                }
                finally
                {
                    // Enable tabs
                    if (ultraTabControl.ActiveTab != null) { ultraTabControl.ActiveTab.Enabled = true; }

                    // Enable Tab
                    TabDifferences.Visible = diff.Valid;

                    // Resume Layout
                    gridDifferences.ResumeLayout();
                }

            }

        }

        /// <summary>
        /// Shifts a control vertically by offset pixels, keeping its X position; a negative offset
        /// moves it up, and a null control is ignored.
        /// </summary>
        internal static void SetTopPositionOfLabel(Control control, int offset)
        {
            if (control == null) return;
            control.Location = new Point(control.Location.X, control.Location.Y + offset);
        }
        /// <summary>
        /// Handler for every hosted viewer: recomputes the differences, resizes grid columns to the
        /// new content, then forwards e to this control's own subscribers.
        /// </summary>
        private void OnCompareRequired(object sender, CompareRequiredEventArgs e)
        {
            // Refresh
            ShowDifferences();

            // Auto Resize
            gridDifferences.AutoResizeColumns();

            // Call from parent
            OnCompareRequired(e);
        }
        private void OnCompareRequired(CompareRequiredEventArgs e)
        {
            // Call from parent
            CompareRequired?.Invoke(this, e);
            // The null-conditional access means no group-axis event is raised when there is no
            // main characteristic or it has no axis descriptions.
            if (mCharacteristic?.YAxisDescription?.Attribute == AxisDescriptionTypes.GroupAxis || mCharacteristic?.XAxisDescription?.Attribute == AxisDescriptionTypes.GroupAxis)
            {
                // If group axis
                CompareGroupAxisRequired?.Invoke(this, e);
            }
        }
        /// <summary>
        /// Disposes the designer components container here; child controls such as the tab pages
        /// and viewers are released through base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
