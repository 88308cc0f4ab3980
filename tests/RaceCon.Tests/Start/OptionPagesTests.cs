/*
 * Each option page is tested outside the options dialog. A page is created by its type name, its
 * controls are changed, IOptionView.apply is called, and RcSettings.Default is checked, often by
 * creating the same page again and reading its controls back. Each test saves the settings it
 * touches and writes them back in finally, because RcSettings.Default is shared by the whole test
 * run. The "User settings" collection keeps these tests from running in parallel with the other
 * tests that use the same settings.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer;
using Xunit;

namespace RaceCon.Tests.Start
{
    /// <summary>
    /// The options dialog's pages as the dialog drives them: a page shows the stored settings, the
    /// user changes a control, the dialog applies the page through IOptionView, and a page opened
    /// afterwards shows what was kept.
    /// </summary>
    [Collection("User settings")]
    public class OptionPagesTests
    {
        /// <summary>
        /// Looks the page up by name under RaceCon.GuiLayer in the assembly that holds IOptionView,
        /// and throws if it is not there. The true argument lets CreateInstance use a non-public
        /// constructor.
        /// </summary>
        private static UserControl CreatePage(string name) =>
            (UserControl)Activator.CreateInstance(typeof(IOptionView).Assembly.GetType("RaceCon.GuiLayer." + name, true), true);

        /// <summary>
        /// Searches all nested controls and takes the first match. A missing name throws
        /// IndexOutOfRangeException, and a control of another type throws InvalidCastException.
        /// </summary>
        private static T Find<T>(Control page, string name) where T : Control => (T)page.Controls.Find(name, true)[0];

        [Fact]
        public void SheetCreationPageKeepsTheChangedCellSizeAndFolderName()
        {
            // Read before any change so that finally restores the shared settings even when an
            // assert fails.
            Size cell = RcSettings.Default.ShCANChannelCell;
            string folder = RcSettings.Default.strDeviceChannelsFolderName;
            try
            {
                using (var page = CreatePage("OptionSheetCreation"))
                {
                    Find<NumericUpDown>(page, "nudCANCellsWidth").Value = 250;
                    Find<NumericUpDown>(page, "nudCANCellsHeight").Value = 30;
                    Find<TextBox>(page, "txtFolderName").Text = "Channels of the test";
                    var view = (IOptionView)page;
                    Assert.True(view.canApply());
                    Assert.Equal(OptionRequirement.None, view.apply());
                }
                // The page's width and height controls are stored together as one Size, here 250
                // by 30.
                Assert.Equal(new Size(250, 30), RcSettings.Default.ShCANChannelCell);

                // A new page reads back what apply stored, so a match shows the values were kept
                // in the settings and not only in the old controls.
                using (var reopened = CreatePage("OptionSheetCreation"))
                {
                    Assert.Equal(250, Find<NumericUpDown>(reopened, "nudCANCellsWidth").Value);
                    Assert.Equal("Channels of the test", Find<TextBox>(reopened, "txtFolderName").Text);
                }
            }
            finally
            {
                RcSettings.Default.ShCANChannelCell = cell;
                RcSettings.Default.strDeviceChannelsFolderName = folder;
            }
        }

        [Fact]
        public void DisplayPageStoresRandomValuesAsOneAndOtherwiseTwo()
        {
            int valueType = RcSettings.Default.ValueTypeOnDisplay;
            Size grid = RcSettings.Default.DisplayGridSize;
            try
            {
                // A checked box stores 1 and an unchecked box stores 2. Reopening the page turns
                // each number back into the same checkbox state.
                foreach (var (random, stored) in new[] { (true, 1), (false, 2) })
                {
                    using (var page = CreatePage("OptionDisplaySheet"))
                    {
                        Find<CheckBox>(page, "chkShowRandomValues").Checked = random;
                        ((IOptionView)page).apply();
                    }
                    Assert.Equal(stored, RcSettings.Default.ValueTypeOnDisplay);
                    using (var reopened = CreatePage("OptionDisplaySheet"))
                    {
                        Assert.Equal(random, Find<CheckBox>(reopened, "chkShowRandomValues").Checked);
                    }
                }
            }
            finally
            {
                RcSettings.Default.ValueTypeOnDisplay = valueType;
                RcSettings.Default.DisplayGridSize = grid;
            }
        }

        [Fact]
        public void GeneralPageIgnoresErrorsOnlyUntilTheNextStartWhenChosenTemporary()
        {
            bool ignore = RcSettings.Default.NCIgnore;
            bool temporary = RcSettings.Default.NCIgnoreTemp;
            try
            {
                // Both choices set NCIgnore at once. Only the permanent choice keeps it true after
                // the settings are loaded again.
                foreach (var (radio, ignoredAfterStart) in new[] { ("rdbIgnoreTemp", false), ("rdbIgnorePerm", true) })
                {
                    using (var page = CreatePage("OptionGeneral"))
                    {
                        Find<CheckBox>(page, "chkIgnore").Checked = true;
                        Find<RadioButton>(page, radio).Checked = true;
                        ((IOptionView)page).apply();
                    }
                    Assert.True(RcSettings.Default.NCIgnore);
                    // the next start loads the settings as Program.Main does
                    Assert.True(RcSettings.LoadUserSettings());
                    // After the reload, the temporary choice has lost NCIgnore and the permanent
                    // one has kept it.
                    Assert.Equal(ignoredAfterStart, RcSettings.Default.NCIgnore);
                }
            }
            finally
            {
                RcSettings.Default.NCIgnore = ignore;
                RcSettings.Default.NCIgnoreTemp = temporary;
            }
        }

        [Fact]
        public void CanPageStoresTheChosenFdDataRateWhileThePageIsNotShown()
        {
            CANConfiguration[] saved = RcSettings.Default.CANCfg;
            // Set to null before the page is created, so the page starts without a stored CAN
            // configuration. The saved array is put back in finally.
            RcSettings.Default.CANCfg = null;
            try
            {
                using (var page = CreatePage("OptionCAN"))
                {
                    Control grid = page.Controls[0];
                    // Reading Handle creates the grid's window even though the page is never
                    // shown.
                    Assert.NotEqual(IntPtr.Zero, grid.Handle);
                    ComboBox[] combos = grid.Controls.OfType<ComboBox>().ToArray();
                    // The combo boxes are picked by position: the first holds the hardware type
                    // and the fourth the data rate. Items are chosen by their enum descriptions.
                    combos[0].SelectedItem = EnumDesc.GetDescription(CANConfiguration.HWType.Peak);
                    combos[3].SelectedItem = EnumDesc.GetDescription(CANDevice.BaudrateData._2M);
                    // the dialog hides a page when another chapter is chosen and applies it on OK all the same
                    page.Visible = false;
                    ((IOptionView)page).apply();
                }
                // The 2M choice is stored as 2000000 on the active configuration. Single throws if
                // no configuration, or more than one, is active.
                Assert.Equal(2000000, RcSettings.Default.CANCfg.Single(x => x.IsActive).DataRate);
            }
            finally
            {
                RcSettings.Default.CANCfg = saved;
            }
        }

        [Fact]
        public void LoggerPageMapsTheTelemetryConflictChoiceToTheStoredAnswer()
        {
            int task = RcSettings.Default.TelemetryChannelNameConflictDefaultTask;
            try
            {
                // Index 1 stores Yes, index 2 stores No and index 0 stores None, each as the int
                // value of DialogResult. Reopening the page must select the same index again.
                foreach (var (index, stored) in new[] { (1, DialogResult.Yes), (2, DialogResult.No), (0, DialogResult.None) })
                {
                    using (var page = CreatePage("OptionLogger"))
                    {
                        Find<ComboBox>(page, "cmdTelemetryNameConflictDefaultTask").SelectedIndex = index;
                        ((IOptionView)page).apply();
                    }
                    Assert.Equal((int)stored, RcSettings.Default.TelemetryChannelNameConflictDefaultTask);
                    using (var reopened = CreatePage("OptionLogger"))
                    {
                        Assert.Equal(index, Find<ComboBox>(reopened, "cmdTelemetryNameConflictDefaultTask").SelectedIndex);
                    }
                }
            }
            finally
            {
                RcSettings.Default.TelemetryChannelNameConflictDefaultTask = task;
            }
        }
    }
}
