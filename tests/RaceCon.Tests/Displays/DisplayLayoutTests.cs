/*
 * Tests that drive a DDU10 display layout through the display editor, the command stack and
 * project save and open. AddDdu10 writes the toolbox text into the project's DLP folder and adds
 * the device by command. The first test then builds an alarm from that toolbox, shows and edits it
 * in the property panel, saves, reopens and serializes the display configuration. Other tests read
 * stored property items straight into a PropertyDictionary, open the tick-mark dialog by
 * reflection, or drive a text box's TagOfControl across two multi-selections. CmdStack is static,
 * so the constructor and Dispose both clear it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Navigation;
using DraroTorRaceCon.DDUXEditor;
using DraroTorRaceCon.DDUXEditor.DLL.Commands;
using DraroTorRaceCon.DDUXEditor.Model;
using DraroTorRaceCon.DDUXEditor.Views;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxaEntryEditType;
using RaceCon.Common;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Displays
{
    /// <summary>
    /// A DDU10 display layout in the display editor: an alarm made from the device's toolbox
    /// (DDU10DisplayHost's RootDataManagerController, DisplayDDU10AlarmSheet.AddAlarmElement), a
    /// property edited with the editor's command (TagOfControl.SetValueHelper), saved with the
    /// project as the editor's property items and read back.
    /// </summary>
    [Collection("Project model")]
    public class DisplayLayoutTests : IDisposable
    {
        // A 1x1 icon, as the toolbox carries its element icons.
        private const string Icon = "AAABAAEAAQEAAAEAIAAwAAAAFgAAACgAAAABAAAAAgAAAAEAIAAAAAAABAAAAAAAAAAAAAAAAAAAAAAAAAAAAP8AAAAAAA==";

        /// <summary>
        /// One alarm area named Top and one alarm template with two entries: 'text', a string
        /// defaulting to Oil with the Lua event set_text, and 'posx', a uint16 from 0 to 800
        /// defaulting to 10. The first test checks these defaults and the template name warning.lua
        /// after the project is read back.
        /// </summary>
        private const string Toolbox =
            "<toolbox version='1.2'>" +
            " <display width='800' height='480' sbEngineChannel='ch' gridHeight='10' gridWidth='10' template='t' pages='4'/>" +
            " <categories/>" +
            " <alarms><areas><area idx='0' name='Top' x='0' y='0' width='800' height='60'/></areas><templates>" +
            "  <element alias='Warning' template='warning.lua'><icon>" + Icon + "</icon><width>200</width><height>50</height>" +
            "   <sections><section alias='Alarm'><group><row>" +
            "    <entry param='text' alias='Text' type='string'><edit type='TextBox' value='Oil'/><func eventName='set_text' eventFormat='1s0 text'/></entry>" +
            "    <entry param='posx' alias='X' type='uint16'><edit type='NumericUpDown' min='0' max='800' value='10'/><func/></entry>" +
            "   </row></group></section></sections>" +
            "  </element></templates></alarms>" +
            "</toolbox>";

        private readonly BoxModel mModel = new BoxModel();
        /// <summary>
        /// The GUID gives each test instance its own project file, so tests do not share a saved
        /// project.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "RaceConTest_" + Guid.NewGuid().ToString("N") + ".rlp");

        public DisplayLayoutTests() => CmdStack.clear();

        public void Dispose()
        {
            // Commands added by a test hold this model's elements, so the static stack is emptied
            // before the model goes.
            CmdStack.clear();
            mModel.Dispose();
            // File.Delete does not throw for a missing file, so tests that never save need no
            // check here.
            File.Delete(mFile);
        }

        /// <summary>
        /// Walks the whole control tree depth first, yielding each child before that child's own
        /// children.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));

        /// <summary>
        /// Single fails the test if the panel holds no text box editor or more than one; the match
        /// is by type name only.
        /// </summary>
        private static Control TextEditor(Control panel) => Descendants(panel).Single(c => c.GetType().Name == "TextBoxRepresenter");

        /// <summary>
        /// Each call adds all its commands as one CmdActionList entry on the shared stack.
        /// </summary>
        private static void Run(params ICmd[] cmds) => CmdStack.add(new CmdActionList(new List<ICmd>(cmds), "test"), true);

        /// <summary>A DDU10 in a new vehicle, with the toolbox folder its program archive brings into the project.</summary>
        private DDU10 AddDdu10()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            // The toolbox file is written under the project's expanded files before the device
            // naming it as car.TOOLBOX is added.
            string dlp = Path.Combine(((Box)mModel.Box).ExpandedFilesPath, "DLP");
            Directory.CreateDirectory(dlp);
            File.WriteAllText(Path.Combine(dlp, "car.TOOLBOX"), Toolbox);
            var ddu = new DDU10 { DLP = new MS6DeviceDescription.DLP(), ToolBoxDefinitionFile = "car.TOOLBOX" };
            Run(new CmdAddNode(vehicle, ddu));
            return ddu;
        }

        [Fact]
        public void An_alarm_made_from_the_toolbox_shown_in_the_property_panel_and_edited_is_saved_and_read_back()
        {
            DDU10 ddu = AddDdu10();
            // Both source folders are made here; the last test makes only the display folder.
            Directory.CreateDirectory(ddu.GappDirectorySource);
            Directory.CreateDirectory(ddu.PluginsDirectorySource);
            var display = new GroupDisplayDDU10(ddu, DisplaySwitches.Channel);
            Run(new CmdAddNode(ddu, display));
            // A page set gets the toolbox's alarm areas.
            var style = new DisplayStyle(ddu, "Race");
            Run(new CmdAddNode(display, style));
            // Single also checks that the page set got exactly one alarm area, matching the one
            // area in the toolbox.
            DisplayAlarmArea area = style.getBoxElementList<DisplayAlarmArea>().Single();

            var properties = new DockPanel(true, DockingStyle.Float, null);
            // The first dock panel is not checked again; the second, properties, is where the
            // selected element's editors are looked for.
            var editor = new RootDataManagerController(new DockPanel(true, DockingStyle.Float, null), properties, ddu.GetToolbox(), ddu);
            try
            {
                var template = ddu.GetToolbox().MxeAlarms.Templates.Single();
                var settings = new DefaultSettingsEventArgs(template.MxeSize, template.MxaTemplate);
                // The editor fills settings.CurrentDisplayedElement from the template's defaults;
                // the next line wraps that element and adds it to the area by command.
                editor.CreateElementInstance(template.MxaAlias, settings);
                Run(new CmdAddNode(area, new DDUXAlarmElement(settings.CurrentDisplayedElement, area)));

                // Selecting it shows its properties; a selection without it lets go of that panel, and
                // selecting it once more shows its editors again.
                BoxElement[] alarm = area.getBoxElementList<DDUXAlarmElement>().ToArray();
                // The alarm sheet names the renderer's control in each property (DisplayDDU10AlarmSheet.AlarmAdd).
                foreach (ElementPropertyBase property in ((DDUXElement)alarm[0]).Properties.Values) property.CtrId = System.Text.Encoding.UTF8.GetBytes(alarm[0].Name + "\0");
                editor.Reselect(area, alarm);
                // The shown containers are kept, so that after the empty selection the very same
                // instances can be checked as disposed.
                var shown = properties.ControlContainer.Controls[0].Controls.OfType<AccordionContentContainer>().ToList();
                Assert.Equal("Oil", TextEditor(shown.Single()).Text);
                editor.Reselect(area, new BoxElement[0]);
                Assert.All(shown, container => Assert.True(container.IsDisposed));
                editor.Reselect(area, alarm);
                // After the second selection the text editor is looked up afresh, so this checks
                // new editors, not the disposed ones.
                Assert.False(TextEditor(properties.ControlContainer).IsDisposed);
            }
            finally
            {
                // The editor is disposed in finally, so a failed assertion does not leave its
                // panels behind.
                editor.Dispose();
            }

            var text = (ElementProperty<string>)area.getDirectBoxElement<DDUXAlarmElement>().Properties["text"];
            Assert.Equal("Oil", text.Value);
            // The edit from Oil to Fuel goes through the command stack, as the editor's own edits
            // do.
            Run(new CmdChangeDduxProperty<string>(text, text.Value, "Fuel", "edit"));

            SaveState saved = mModel.SaveProject(mFile, true);
            // On failure the save's description becomes the assertion message.
            Assert.True(saved.IsSuccess, saved.Description);

            using (var reopened = new BoxModel())
            {
                // The project is read into a second model, so every value below comes from the
                // saved file.
                reopened.openProject(mFile);
                DDUXAlarmElement alarm = reopened.Box.getBoxElementList<DDUXAlarmElement>().Single();
                // TemplateOfCtrl holds the template file name that the element was made from.
                Assert.Equal("warning.lua", alarm.Properties["TemplateOfCtrl"].GetValue);
                Assert.Equal("Fuel", alarm.Properties["text"].GetValue);
                // posx was never edited, so its toolbox default of 10 is read back, typed as
                // ushort from the entry's uint16.
                Assert.Equal((ushort)10, alarm.Properties["posx"].GetValue);
                Assert.Equal("set_text", alarm.Properties["text"].GetLuaFunc.MxaEventName);

                // The read-back layout is what the device gets in its display configuration.
                var files = new List<IConfigurationFileBuilder.LocationInfo>();
                // SerializeTo must succeed and add exactly one location, whose private SourceFile
                // field names the written configuration file.
                Assert.True(reopened.Box.getBoxElementList<GroupDisplayDDU10>().Single().SerializeTo(files, false));
                string file = (string)typeof(IConfigurationFileBuilder.LocationInfo).GetField("SourceFile", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(files.Single());
                XElement control = XElement.Load(file).Descendants("AlarmArea").Single().Element("Control");
                // The file is deleted as soon as it is loaded, before any assertion can fail.
                File.Delete(file);
                Assert.Equal("warning.lua", (string)control.Attribute("template"));
                Assert.Equal("Fuel", (string)control.Elements("Var").Single(v => (string)v.Attribute("name") == "text").Attribute("value"));
            }
        }

        [Fact]
        public void Choosing_in_a_tick_mode_chooser_filled_from_channels_changes_no_mode()
        {
            var toolbox = new XmlDomToolBox();
            toolbox.Init(XElement.Parse(
                "<toolbox version='1.2'><display width='800' height='480'/><categories><category alias='Gauges'>" +
                " <element alias='Gauge' template='gauge.lua'><sections><section alias='Scale'><group><row>" +
                "  <entry param='ticks' alias='Ticks' type='ticks'><edit type='TickDialogButton'><sections><section alias='Ticks'><group><row>" +
                "   <entry param='mode' alias='Mode' type='uint8'><edit type='DropDown' source='channel'><filter>rpm</filter></edit><func/></entry>" +
                "   <entry param='tics' alias='Tics' type='grid'><edit type='Grid' min='0' max='8'>" +
                "    <column id='pos' alias='Position' type='float' visibility='1'><items><item id='1' value='0'/></items><validation type='regex'>.*</validation></column>" +
                "   </edit><func/></entry>" +
                "  </row></group></section></sections></edit><func/></entry>" +
                " </row></group></section></sections></element>" +
                "</category></categories></toolbox>"));
            // The tick entry's edit type is reached through the one category, section, group, row
            // and entry in this toolbox.
            var button = (MxaEditTypeTicDialogButton)toolbox.MxeCategories["Gauges"].Single().MxeSections["Scale"].Groups.Values.Single().Rows.Single().Entries.Single().MxeEdit.MxaType;
            // The dialog type is loaded by name; the true argument makes a missing type throw.
            Type dialogType = typeof(BoxModel).Assembly.GetType("RaceCon.GuiLayer.FrmTickMarks", true);
            using (var dialog = (Form)Activator.CreateInstance(dialogType, button))
            {
                // Init must report success before the dialog is shown.
                Assert.True((bool)dialogType.GetMethod("Init").Invoke(dialog, null));
                dialog.Show();
                var grid = (DataGridView)dialog.Controls.Find("dgvTickMarks", true).Single();
                ((ComboBox)dialog.Controls.Find("cmbTickMarkMode", true).Single()).SelectedIndex = 0;
                // After choosing the first mode, the grid still holds the toolbox's single tick
                // row: id "1" at position 0.
                Assert.Equal(new object[] { "1", 0f }, ((System.Data.DataTable)grid.DataSource).Rows[0].ItemArray);
                dialog.Close();
            }
        }

        [Fact]
        public void A_ddu10_whose_archive_brought_no_plugins_is_saved_with_its_display_files()
        {
            DDU10 ddu = AddDdu10();
            // The display folder the archive brought, with an image folder that is not a style folder.
            string images = Path.Combine(ddu.GappDirectorySource, "Images", "Lifestyle");
            // Lifestyle under Images is an image folder, not a style folder; the test checks it
            // survives the save.
            Directory.CreateDirectory(images);
            File.WriteAllText(Path.Combine(ddu.GappDirectorySource, "display.gapp"), "gapp");
            File.WriteAllText(Path.Combine(images, "logo.png"), "png");

            SaveState saved = mModel.SaveProject(mFile, true);
            Assert.True(saved.IsSuccess, saved.Description);

            using (var reopened = new BoxModel())
            {
                reopened.openProject(mFile);
                // The checks use the reopened device's own display folder, so they prove the files
                // were carried in the saved project.
                string display = reopened.Box.getBoxElementList<DDU10>().Single().GappDirectorySource;
                Assert.True(File.Exists(Path.Combine(display, "display.gapp")));
                Assert.True(File.Exists(Path.Combine(display, "Images", "Lifestyle", "logo.png")));
            }
        }

        private static PropertyDictionary ReadProperties(string items)
        {
            // The items are wrapped in a Properties root; MoveToContent puts the reader on that
            // root before ReadXml.
            using var reader = XmlReader.Create(new StringReader("<Properties>" + items + "</Properties>"));
            reader.MoveToContent();
            var properties = new PropertyDictionary();
            properties.ReadXml(reader);
            return properties;
        }

        [Fact]
        public void A_repeated_stored_name_replaces_the_earlier_and_a_value_that_does_not_parse_stops_the_load()
        {
            PropertyDictionary properties = ReadProperties(
                "<Item Name='posx' Type='UInt16'>12</Item>" +
                "<Item Name='posx' Type='UInt16'>13</Item>");
            // Two items share the name posx: the dictionary keeps a single entry, holding the
            // later value 13.
            Assert.Equal((ushort)13, Assert.Single(properties).Value.GetValue);

            // The value "wide" does not parse as UInt16, and the load stops with an XmlException.
            Assert.Throws<XmlException>(() => ReadProperties("<Item Name='posx' Type='UInt16'>wide</Item>"));
        }

        [Fact]
        public void Stored_items_without_a_type_or_name_are_passed_over()
        {
            // Read aside, so a reader that stays on such an item fails the test instead of hanging the run.
            var read = System.Threading.Tasks.Task.Run(() => ReadProperties(
                "<Item>old</Item><Item Name='text'>Oil</Item>" +
                "<Item Name='posx' Type='UInt16'>12</Item>"));
            // Ten seconds bounds the read, so a reader stuck on one item fails the test.
            Assert.True(read.Wait(10000), "the properties were not read");
            Assert.Equal((ushort)12, Assert.Single(read.Result).Value.GetValue);
        }

        [Fact]
        public void An_edit_after_the_selection_moved_from_two_elements_to_one_of_them_and_another_reaches_both()
        {
            // Three dictionaries, each with text Oil and CtrIds 1, 2 and 3.
            PropertyDictionary Element(string id) => ReadProperties("<Item Name='text' Type='String' CtrId='" + id + "'>Oil</Item>");
            PropertyDictionary a = Element("1"), b = Element("2"), c = Element("3");
            // A text box's tag, given each multi-selection (Section.PropertiesChanged) and then the typed text.
            Type type = typeof(PropertyDictionary).Assembly.GetType("DraroTorRaceCon.DDUXEditor.Views.Utilities.TagOfControl", true);
            object tag = Activator.CreateInstance(type, (EventHandler)null, "text", "string");
            // The tag first gets the selection {a, b}, then {a, c}; the typed Fuel must reach a
            // and c and leave b at Oil.
            type.GetMethod("InjectProperties").Invoke(tag, new object[] { new List<PropertyDictionary> { a, b }, null });
            type.GetMethod("InjectProperties").Invoke(tag, new object[] { new List<PropertyDictionary> { a, c }, null });
            type.GetMethod("SetValueHelper").Invoke(tag, new object[] { "Fuel", null, null });

            Assert.Equal(new object[] { "Fuel", "Oil", "Fuel" }, new[] { a, b, c }.Select(p => p["text"].GetValue));
        }
    }
}
