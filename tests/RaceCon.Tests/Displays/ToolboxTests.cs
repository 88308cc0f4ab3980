using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxaEntryEditType;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.Displays
{
    // The display editor reads the device's toolbox (DDU10.GetToolbox → XmlDomToolBox.Init): the
    // display size, the element categories with their sections of entries, and the alarm areas.
    [Collection("User settings")]
    public class ToolboxTests
    {
        /// <summary>
        /// One category holding one element whose single section has one group without attributes.
        /// Its row has three entries, one for each edit case: NumericUpDown, DropDown and a type
        /// the reader does not know.
        /// </summary>
        private const string Toolbox =
            "<toolbox version='1.2'>" +
            " <display width='800' height='480' sbEngineChannel='ch' gridHeight='10' gridWidth='10' template='t' pages='4'/>" +
            " <categories><category alias='Gauges'>" +
            "  <element alias='Numeric' template='numeric.lua'><icon>num.png</icon><width min='10' max='400'>100</width><height>50</height>" +
            "   <sections><section alias='Value' collapsible='true'><group><row>" +
            "    <entry param='decimals' alias='Decimals' type='uint8'><edit type='NumericUpDown' min='0' max='6' value='2'/><func eventName='set_dec' eventFormat='1u1 dec'/></entry>" +
            "    <entry param='font' alias='Font' type='string'><edit type='DropDown' source='enum' value='1'><item value='1'>Small</item><item value='2'>Large</item></edit><func eventName='set_font'/></entry>" +
            "    <entry param='x' alias='X' type='int8'><edit type='Unknown'/><func/></entry>" +
            "   </row></group></section></sections>" +
            "  </element></category></categories>" +
            " <alarms><areas><area idx='0' name='Top' x='0' y='0' width='800' height='60'/></areas><templates/></alarms>" +
            "</toolbox>";

        [Fact]
        public void Init_ReadsDisplayElementsEntriesAndAlarms()
        {
            var toolbox = new XmlDomToolBox();
            toolbox.Init(XElement.Parse(Toolbox));

            Assert.Equal("1.2", toolbox.Meta.MxaVersion);
            Assert.Equal("800", toolbox.MxeDisplay.MxaWidth);
            Assert.Equal("4", toolbox.MxeDisplay.MxaPages);

            // Categories are keyed by their alias, and each holds a list of elements.
            var element = Assert.Single(toolbox.MxeCategories["Gauges"]);
            Assert.Equal("numeric.lua", element.MxaTemplate);
            Assert.Equal("100", element.MxeSize.MxeWidth.MxeValue);
            Assert.Equal("400", element.MxeSize.MxeWidth.MxaMax);

            // A group without attributes is stored under the placeholder alias.
            var entries = element.MxeSections["Value"].Groups["DummyGroup"].Rows[0].Entries;
            Assert.Equal(3, entries.Count);
            var numeric = Assert.IsType<MxaEditTypeNumericUpDown>(entries[0].MxeEdit.MxaType);
            Assert.Equal("6", numeric.MxaMax);
            Assert.Equal("set_dec", entries[0].MxeFunc.MxaEventName);
            Assert.Equal("1u1 dec", entries[0].MxeFunc.MxaEventFormat);

            // A "DropDown" edit is read as MxaEditTypeComboBox. Its value attribute becomes the
            // default value, and the item texts are kept in document order.
            var dropDown = Assert.IsType<MxaEditTypeComboBox>(entries[1].MxeEdit.MxaType);
            Assert.Equal("1", dropDown.MxaDefaultValue);
            Assert.Equal(new[] { "Small", "Large" }, dropDown.MxeItem.ConvertAll(i => i.Value));

            // An edit type the reader does not know leaves the entry without an editor.
            Assert.Null(entries[2].MxeEdit);

            Assert.Equal("Top", Assert.Single(toolbox.MxeAlarms.Areas).MxaName);
            Assert.Empty(toolbox.MxeAlarms.Templates);
        }

        [Fact]
        public void Init_KeysASectionsSecondGroupWithoutAttributesApart()
        {
            var toolbox = new XmlDomToolBox();
            // An empty <group/> after the first group gives the section a second group without
            // attributes. The keys must stay distinct and in document order: DummyGroup, then
            // DummyGroup2.
            toolbox.Init(XElement.Parse(Toolbox.Replace("</row></group></section>", "</row></group><group/></section>")));

            var groups = toolbox.MxeCategories["Gauges"][0].MxeSections["Value"].Groups;
            Assert.Equal(new[] { "DummyGroup", "DummyGroup2" }, groups.Keys);
        }

        [Fact]
        public void TheMainWindowsMeasurementSourcesToolboxScrollsWithTheWheelToItsLastItem()
        {
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                // Mnemonic ampersands are stripped before comparing. Every header with that text
                // is clicked, so the measurement sources toolbox is shown whichever panel holds
                // it.
                foreach (Button header in All(view).OfType<Button>().Where(b => b.Text.Replace("&", "") == App.Properties.Resources.strProviderMeasurementSources))
                    header.PerformClick();
                Application.DoEvents();
                var toolbox = (ObmeTor.GuiLayer.Toolbox)MainWindowTests.Get(view, "mTbxMeasurementSources");
                ListBox list = toolbox.listBox;
                Assert.True(list.Visible);

                // the wheel turned down far over the list shows its last row
                typeof(Control).GetMethod("OnMouseWheel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(list, new object[] { new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120 * list.Items.Count) });
                // OnMouseWheel is protected, hence the reflection call. One notch (-120) per item
                // scrolls at least as far as the list is long.
                Application.DoEvents();
                // The last row's bottom within the client height means the row is fully in view.
                // The message reports the top index on failure.
                Assert.True(list.GetItemRectangle(list.Items.Count - 1).Bottom <= list.ClientSize.Height, $"top {list.TopIndex} of {list.Items.Count}");
            }
            finally
            {
                MainWindowTests.Close(view);
            }
        }

        /// <summary>
        /// Depth-first walk over every nested control, each one listed before its children.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));
    }
}
