using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Displays
{
    /// <summary>
    /// The property grid's standard/extended filter (FilteredPropertyGrid, as the program's
    /// dialogs and panes create it): its filter button sets the grid's FilterKind attribute, and
    /// the grid's property tab lists an element's properties by that attribute.
    /// </summary>
    [Collection("Project model")]
    public class PropertyFilterTests : IDisposable
    {
        private readonly BoxModel mModel = new BoxModel();
        private readonly Vehicle mVehicle = new Vehicle("Test car");
        private readonly FilteredPropertyGrid mGrid = new FilteredPropertyGrid { Dock = DockStyle.Fill };
        private readonly Form mForm = new Form();
        /// <summary>
        /// The filter button writes this user setting, so it is saved here and restored in Dispose.
        /// </summary>
        private readonly bool mExtended = RcSettings.Default.PropertyGridFilterExtended;

        public PropertyFilterTests()
        {
            mModel.Box.AddBoxElement(new BoxElement[] { mVehicle }, false, -1);
            mForm.Controls.Add(mGrid);
            mForm.Show();
        }

        public void Dispose()
        {
            mForm.Dispose();
            RcSettings.Default.PropertyGridFilterExtended = mExtended;
            mModel.Dispose();
        }

        private string[] Listed(object element, bool extended)
        {
            var button = (ToolStripSplitButton)typeof(FilteredPropertyGrid).GetField("mProfessionalFilterButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mGrid);
            // Drop-down item 0 is the standard filter and item 1 the extended one. Clicking also
            // stores the choice in the setting, as the asserts check.
            button.DropDownItems[extended ? 1 : 0].PerformClick();
            // The tab is asked directly with the grid's current attributes, so the list matches
            // what the grid's property tab would show for the element.
            return new CustomPropertyTab().GetProperties(null, element, mGrid.BrowsableAttributes.Cast<Attribute>().ToArray())
                .Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();
        }

        [Fact]
        public void An_extended_property_of_an_A2L_channel_is_listed_only_with_the_extended_filter()
        {
            // The asserts use ChannelA2L member names, which this ChannelECU carries.
            var channel = new ChannelECU();
            mVehicle.AddBoxElement(new BoxElement[] { channel }, false, -1);

            string[] standard = Listed(channel, false);
            Assert.Contains(nameof(ChannelA2L.Name), standard);
            Assert.DoesNotContain(nameof(ChannelA2L.StrBitMask), standard);
            Assert.False(RcSettings.Default.PropertyGridFilterExtended);

            string[] extended = Listed(channel, true);
            Assert.Contains(nameof(ChannelA2L.Name), extended);
            Assert.Contains(nameof(ChannelA2L.StrBitMask), extended);
            Assert.True(RcSettings.Default.PropertyGridFilterExtended);
        }

        [Fact]
        public void A_hidden_property_is_listed_with_neither_filter()
        {
            // VersionLastWritten stays hidden whichever filter is chosen.
            Assert.DoesNotContain(nameof(Vehicle.VersionLastWritten), Listed(mVehicle, false));
            Assert.DoesNotContain(nameof(Vehicle.VersionLastWritten), Listed(mVehicle, true));
        }
    }
}
