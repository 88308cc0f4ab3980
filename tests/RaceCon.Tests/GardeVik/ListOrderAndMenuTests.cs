using System.Linq;
using System.Windows.Forms;
using GardeVik;
using GardeVik.Win32;
using Xunit;

namespace RaceCon.Tests.GardeVik
{
    [Collection("GardeVik forms")]
    public class ListOrderAndMenuTests
    {
        [Fact]
        public void NamesSortByTheirNumbers()
        {
            var names = new[] { "Channel10", "channel2", "Channel1", "Ch", "Channel02x" };
            // StrCmpLogicalW compares digit runs by value and ignores case: Channel1 < channel2 <
            // Channel02x < Channel10. "Ch" sorts first as a prefix.
            var sorted = names.OrderBy(n => n, System.Collections.Generic.Comparer<string>.Create(Interop.StrCmpLogicalW)).ToArray();
            Assert.Equal(new[] { "Ch", "Channel1", "channel2", "Channel02x", "Channel10" }, sorted);
            Assert.Equal(0, Interop.StrCmpLogicalW("Lap7", "lap7"));
        }

        [Fact]
        public void RepeatedSeparatorsAreMergedUnlessSuspended()
        {
            using (var menu = new DynamicContextMenuStrip())
            {
                menu.Items.Add(new ToolStripSeparator());
                menu.Items.Add("Copy");
                menu.Items.Add(new ToolStripSeparator());
                menu.Items.Add(new ToolStripSeparator());
                menu.Items.Add("Paste");
                menu.Items.Add(new ToolStripSeparator());

                // While the returned object is undisposed, the call leaves all six items in place.
                using (DynamicContextMenuStrip.SuspendRemoveDuplicateSeparators())
                {
                    menu.removeDuplicateSeparators();
                    Assert.Equal(6, menu.Items.Count);
                }

                // Leading and trailing separators go, and the two adjacent ones merge into one.
                menu.removeDuplicateSeparators();
                Assert.Equal(new[] { "Copy", "", "Paste" }, menu.Items.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "" : i.Text));
            }
        }
    }
}
