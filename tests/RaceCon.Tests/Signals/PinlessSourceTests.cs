using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Signals
{
    /// <summary>
    /// Math channels and conditional functions made from the logger's math sheet: its Add button
    /// asks the platform for a new source (Platform.addPinlessSource), which opens the source's
    /// dialog and adds what it returns through the command stack; the logger's configuration
    /// writer then writes it as an entry of its evaluation configuration.
    /// </summary>
    [Collection("Project model")]
    public class PinlessSourceTests : IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        private readonly BoxModel mModel = new BoxModel();
        private readonly string mFile = Path.GetTempFileName();
        private readonly PlatformLoggerC60 mLogger;
        private readonly ChannelCan mRpm = new ChannelCan(false) { Name = "RPM", Max = 16000 };
        private readonly MathSourceContainer mContainer;
        private readonly Form mForm = new Form();
        private readonly MathSourceContainerSheet mSheet;

        public PinlessSourceTests()
        {
            CmdStack.clear();
            // MessageModel is static like CmdStack; it is cleared so the error checks see only
            // this test's messages.
            MessageModel.clear();
            // The description file is written before the logger is made from it.
            File.WriteAllText(mFile, SourceConfigurationTests.Ecc);
            mLogger = Devices.DeviceFamilyTests.C60(mFile);
            mLogger.Name = "Logger";
            SourceConfigurationTests.Build(mModel, mFile, mLogger, mRpm);
            mContainer = mLogger.getDirectBoxElement<MathSourceContainer>();

            // Shown and pumped once so the sheet is laid out before its items are clicked.
            mSheet = new MathSourceContainerSheet(null, mContainer) { Dock = DockStyle.Fill };
            mForm.Controls.Add(mSheet);
            mForm.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            // The form goes first, while the container its sheet shows is still in the model.
            mForm.Dispose();
            CmdStack.clear();
            MessageModel.clear();
            mModel.Dispose();
            File.Delete(mFile);
        }

        /// <summary>
        /// Throws NullReferenceException when no field has that name.
        /// </summary>
        internal static Control Field(object owner, string name) => (Control)owner.GetType().GetField(name, Any).GetValue(owner);

        private void Add(string item, string dialog, Action<Form> fill) => Add(mSheet, item, dialog, fill);

        /// <summary>
        /// Presses one of the sheet's add items; the dialog it opens is filled and applied once
        /// (one still open after that is cancelled).
        /// </summary>
        internal static void Add(Control sheet, string item, string dialog, Action<Form> fill)
        {
            bool pressed = false;
            using (new Start.ModalAnswers(form =>
            {
                // Other dialogs, and a second one of the same type, are declined.
                if (form.GetType().Name != dialog || pressed)
                {
                    return false;
                }
                pressed = true;
                fill(form);
                ((Button)form.Controls.Find("btnDlgApply", true)[0]).PerformClick();
                return true;
            }))
            {
                ((ToolStripItem)sheet.GetType().GetField(item, Any).GetValue(sheet)).PerformClick();
            }
            // Fails when the item never opened the dialog.
            Assert.True(pressed);
        }

        private XElement Written(string name) => SourceConfigurationTests.Written(mLogger, name);

        /// <summary>
        /// Eight uppercase hex digits after 0x, e.g. address 255 is "0x000000FF".
        /// </summary>
        private string RpmAddress => "0x" + mRpm.getRecordingAddress().ToString("X8");

        [Fact]
        public void The_math_sheets_add_button_makes_a_math_channel_in_its_dialog_that_is_added_written_and_undone()
        {
            Add("tsbAddMathChannel", "MathSourceDlg", form =>
            {
                Field(form, "tbxName").Text = "Half";
                Field(Field(form, "ctrlMathExpression"), "txtFormula").Text = "#Logger#RPM / 2";
            });

            MathSource math = mContainer.getDirectBoxElementList<MathSource>().Single();
            Assert.Equal("Half", math.Name);
            XElement awm = Written("Half");
            // Type 16 is one of the modules the description file lists.
            Assert.Equal("16", (string)awm.Attribute("awm_type"));
            Assert.Equal(RpmAddress, (string)awm.Element("input").Attribute("adr"));

            CmdStack.undo();
            Assert.Empty(mContainer.getDirectBoxElementList<MathSource>());
            // The writer no longer has an entry for it, so Written returns null.
            Assert.Null(Written("Half"));
        }

        [Fact]
        public void A_new_math_channels_dialog_cancelled_adds_nothing()
        {
            // Every dialog is declined, so the new math channel's dialog is cancelled.
            using (var answers = new Start.ModalAnswers(form => false))
            {
                ((ToolStripItem)mSheet.GetType().GetField("tsbAddMathChannel", Any).GetValue(mSheet)).PerformClick();
                Assert.Contains(answers.Seen, s => s.StartsWith("MathSourceDlg"));
            }

            Assert.Empty(mContainer.getDirectBoxElementList<MathSource>());
            // A cancelled dialog records no command.
            Assert.Empty(CmdStack.getUndoStringList());
        }

        [Fact]
        public void A_conditional_function_made_in_its_dialog_is_added_and_written_with_its_three_formulas()
        {
            Add("tsbAddConditionFunction", "ConditionalFunctionSourceDlg", form =>
            {
                Field(form, "tbxName").Text = "Limiter";
                Field(form, "tbxIF").Text = "#Logger#RPM > 5000";
                Field(form, "tbxTHEN").Text = "#Logger#RPM / 2";
                Field(form, "tbxELSE").Text = "0";
                Field(form, "tbxResetValue").Text = "3";
            });

            var function = mContainer.getDirectBoxElementList<ConditionalSourceFunction>().Single();
            Assert.Equal("Limiter", function.Name);
            XElement awm = Written("Limiter");
            Assert.Equal("11", (string)awm.Attribute("awm_type"));
            // One program per formula: IF, THEN and ELSE.
            Assert.Equal(3, awm.Elements("upn").Count());
            // The IF and THEN formulas read the channel, the ELSE formula none.
            Assert.Equal(2, awm.Descendants("input").Count(i => (string)i.Attribute("adr") == RpmAddress));
            // All three formulas compiled without an error message.
            Assert.DoesNotContain(MessageModel.Messages, m => m.LogLevel == LogLevel.Error);
        }
    }
}
