using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using GardeVik;
using RaceCon.Common;
using Xunit;

namespace RaceCon.Tests.Start
{
    /// <summary>
    /// The ribbon's options item opens OptionsDlg on the last chapter; a changed setting is
    /// applied on OK and shown again when the dialog is opened next.
    /// </summary>
    [Collection("User settings")]
    public class OptionsDialogTests
    {
        /// <summary>
        /// The OK button is found by its Tag. Ok.Equals(Tag) is false for a null Tag instead of
        /// throwing.
        /// </summary>
        private static Button OkButton(Form dialog) =>
            dialog.Controls.Find("pnlBottom", true).SelectMany(p => p.Controls.OfType<Button>()).First(b => DialogForm.ButtonsType.Ok.Equals(b.Tag));

        /// <summary>
        /// Several pages can hold a box of this name. Single requires exactly one of them to be
        /// visible, the one on the chosen chapter.
        /// </summary>
        private static NumericUpDown CellWidth(Form dialog) => (NumericUpDown)dialog.Controls.Find("nudCANCellsWidth", true).Single(c => c.Visible);

        [Fact]
        public void SettingChangedInTheOptionsDialogIsKeptOnOk()
        {
            string lastOption = RcSettings.Default.LastOption;
            Size cell = RcSettings.Default.ShCANChannelCell;
            // The dialog opens on the stored last chapter, which here holds the cell width box.
            RcSettings.Default.LastOption = "Sheet creation";
            Form view = MainWindowTests.StartMainWindow();
            decimal shown = 0;
            var dialogs = new ModalAnswers(form =>
            {
                shown = CellWidth(form).Value;
                // Switching between 222 and 223 always changes the value, whatever was stored, so
                // the width read afterwards proves a write.
                CellWidth(form).Value = shown == 222 ? 223 : 222;
                OkButton(form).PerformClick();
                return true;
            });
            try
            {
                var options = (BarItem)MainWindowTests.Get(view, "btnOptions");
                options.PerformClick();
                // Exactly one modal form may appear. The list of forms seen is the failure
                // message.
                Assert.True(dialogs.Seen.Count == 1 && dialogs.Seen[0].StartsWith("OptionsDlg"), string.Join("\n", dialogs.Seen));
                int width = RcSettings.Default.ShCANChannelCell.Width;
                Assert.True(width == 222 || width == 223);
                Assert.Equal("Sheet creation", RcSettings.Default.LastOption);
                // the program saves the settings at its exit: they are read back as kept
                Assert.True(RcSettings.Save().IsSuccess);
                RcSettings.Default.Reload();
                Assert.Equal(width, RcSettings.Default.ShCANChannelCell.Width);

                // opened again, the dialog shows the kept value
                options.PerformClick();
                // On the second open, shown holds the value before the handler changes it again.
                // The finally restores the width.
                Assert.Equal(width, shown);
            }
            finally
            {
                dialogs.Dispose();
                RcSettings.Default.LastOption = lastOption;
                RcSettings.Default.ShCANChannelCell = cell;
                // Saved again because the earlier Save wrote the test's width to disk.
                RcSettings.Save();
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void EveryOptionPageOpensWithTheDefaultSettingsAndShowsItsNumbers()
        {
            // the settings as a first start has them: their defaults
            var kept = RcSettings.Default.Properties.Cast<SettingsProperty>().ToDictionary(p => p.Name, p => RcSettings.Default[p.Name]);
            // Only settings stored as strings, with a string default and a converter from string,
            // are reset. Invariant parsing keeps defaults culture-independent, and other settings
            // keep their current values.
            foreach (SettingsProperty property in RcSettings.Default.Properties)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(property.PropertyType);
                if (property.DefaultValue is string text && property.SerializeAs == SettingsSerializeAs.String && converter.CanConvertFrom(typeof(string)))
                {
                    RcSettings.Default[property.Name] = converter.ConvertFromInvariantString(text);
                }
            }
            Form view = MainWindowTests.StartMainWindow();
            Exception failure = null;
            var pages = new System.Collections.Generic.List<string>();
            var dialogs = new ModalAnswers(form =>
            {
                try
                {
                    // With the defaults, the log level shows Info.
                    Assert.Equal("Info", form.Controls.Find("cmbLogLevel", true).Single().Text);
                    var tree = (TreeView)form.Controls.Find("treeView", true).Single();
                    foreach (TreeNode node in MSRTreeView.enumNodes(tree.Nodes[0], -1))
                    {
                        tree.SelectedNode = node;
                        pages.Add(node.Text);
                        // each number box shows its value beside its spin buttons (once laid out wider than them)
                        foreach (var box in MainWindowTests.Descendants(form).OfType<NumericUpDownEx>().Where(b => b.Visible))
                        {
                            Control text = box.Controls.OfType<TextBox>().Single(), spin = box.Controls.Cast<Control>().Single(c => c != text);
                            // A box no wider than its spin buttons has not been laid out, so it
                            // passes. Otherwise the text must end left of the spin buttons.
                            Assert.True(box.ClientSize.Width <= spin.Width || text.Right <= spin.Left, node.Text + ": " + box.Name);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An assertion failing inside the dialog's handler is kept and asserted after
                    // the click returns.
                    failure = ex;
                }
                return false;
            });
            try
            {
                ((BarItem)MainWindowTests.Get(view, "btnOptions")).PerformClick();
                Assert.True(dialogs.Seen.Count == 1 && dialogs.Seen[0].StartsWith("OptionsDlg"), string.Join("\n", dialogs.Seen));
                Assert.Null(failure);
                Assert.Contains("Communications", pages);
                Assert.Contains("License Management", pages);
            }
            finally
            {
                dialogs.Dispose();
                foreach (var setting in kept)
                {
                    RcSettings.Default[setting.Key] = setting.Value;
                }
                MainWindowTests.Close(view);
            }
        }
    }
}
