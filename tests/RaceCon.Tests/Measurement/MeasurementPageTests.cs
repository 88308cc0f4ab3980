using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;
using Button = NORREFEN.Ixdalin.Controls.Button;
using LicenseVerifier = RaceCon.Common.Licensing.LicenseVerifier;

namespace RaceCon.Tests.Measurement
{
    /// <summary>
    /// A measurement page as the program shows it: the main window of Program.Main's steps opens
    /// the page's folder view (MainView.CreateOrOpenMeasurementSheet, as the ribbon manager does),
    /// and its controls are bound to the channels of a logger's CAN bus and a user characteristic.
    /// </summary>
    [Collection("User settings")]
    public class MeasurementPageTests : IDisposable
    {
        /// <summary>
        /// Private constructors and methods of the model and the view are reached through these
        /// flags.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// A DBC text with one message, 256, carrying a 16-bit unsigned little-endian RPM signal
        /// with factor 1 and offset 0.
        /// </summary>
        private const string Dbc = "VERSION \"\"\n\nBU_: ECU DASH\n\nBO_ 256 Engine: 8 ECU\n SG_ RPM : 0|16@1+ (1,0) [0|16000] \"rpm\" DASH\n";

        private readonly Form mView;
        private readonly IBoxModel mModel;
        private readonly PlatformLoggerC60 mLogger = new PlatformLoggerC60();
        private readonly ChannelCan mRpm;
        private readonly Macro mMacro = new Macro("Zero");
        private readonly CharacteristicECUUser mBoost = new CharacteristicECUUser { Name = "Boost" };
        private readonly MeasurementPage mPage;

        public MeasurementPageTests()
        {
            // Cleared first, so commands from earlier tests cannot be undone here.
            CmdStack.clear();
            mView = Start.MainWindowTests.StartMainWindow();
            mModel = (IBoxModel)mView.GetType().GetField("mModel", Members).GetValue(mView);

            // The project: a logger whose CAN bus has an imported RPM channel, a macro and a user characteristic.
            Vehicle vehicle = mModel.Box.getDirectBoxElement<Vehicle>();
            vehicle.AddBoxElement(mLogger);
            var bus = (CanBus)Activator.CreateInstance(typeof(CanBus), Members, null, new object[] { 0, true }, null);
            mLogger.AddBoxElement(bus);
            // DBCFile.parse reads from a path, so the text goes through a temp file that is
            // deleted right after parsing.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, Dbc);
            DBCFile.DBCSignal signal = DBCFile.parse(file, out _, out _, out _).Signals.Single();
            File.Delete(file);
            mRpm = (ChannelCan)Activator.CreateInstance(typeof(ChannelCan), Members, null, new object[] { signal }, null);
            bus.getDirectBoxElement<ChannelContainer>().AddBoxElement(mRpm);
            mLogger.AddBoxElement(mBoost);
            var macros = new MacroContainer();
            vehicle.AddBoxElement(macros);
            macros.AddBoxElement(mMacro);
            mPage = vehicle.getBoxElement<MeasurementPage>();
        }

        public void Dispose()
        {
            // The project is marked clean before closing, so Close finds no unsaved changes to act
            // on.
            mModel.IsDirty = false;
            mView.Close();
            mView.Dispose();
            CmdStack.clear();
        }

        private NORREFENMeasurementSheet OpenSheet()
        {
            // The sheet is opened as the ribbon does. Pumping messages lets it show before the
            // visibility check.
            var sheet = (NORREFENMeasurementSheet)mView.GetType().GetMethod("CreateOrOpenMeasurementSheet").Invoke(mView, new object[] { mPage });
            Application.DoEvents();
            Assert.True(sheet.isVisible());
            return sheet;
        }

        /// <summary>Places elements as the sheet's drop menu and the ribbon's "copy to" do.</summary>
        private void Place(BoxElement signal, Point at, Type type) => mPage.createElements(new Size(800, 600), new BoxElementSet(signal), at, type);

        /// <summary>
        /// Single also asserts that exactly one control of the type is on the sheet.
        /// </summary>
        private static T Control<T>(NORREFENMeasurementSheet sheet) where T : Control => sheet.Designer.DesignerControls.OfType<T>().Single();

        private static void Raise(Control c, string method, EventArgs e) =>
            c.GetType().GetMethod(method, Members, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });

        [Fact]
        public void APageOpensWithAGaugeANumericAButtonAndAnOscilloscopeBoundToItsChannels()
        {
            Place(mRpm, new Point(10, 10), typeof(MeasurementGaugeElement));
            Place(mRpm, new Point(220, 10), typeof(MeasurementNumericElement));
            Place(mRpm, new Point(10, 220), typeof(MeasurementZGChartElement));
            // Without a type the page picks the element for the signal: a button for the macro, a
            // value box in a list for the channel.
            Place(mMacro, new Point(400, 10), null);
            Place(mRpm, new Point(400, 220), null);

            NORREFENMeasurementSheet sheet = OpenSheet();

            // The four controls, and a list holding the channel's value box.
            Assert.Equal(6, sheet.Designer.DesignerControls.Count);
            // The element's format (the model's Physical) reaches the box as the controls' PHYS.
            Assert.Equal(ValueObjectTypes.PHYS, Control<DescribedNumericBox>(sheet).Format);
            Assert.Equal(mRpm, mPage.getDirectBoxElement<MeasurementGaugeElement>().getLinkedElement<Channel>());
            Assert.Equal(mRpm, mPage.getDirectBoxElement<MeasurementNumericElement>().getLinkedElement<Channel>());
            // The trace is bound in the model; the control's traces take WPF brushes (PresentationCore), which Mono lacks.
            Assert.Same(mRpm, mPage.getDirectBoxElement<MeasurementZGChartElement>().ChartMeasurements.Single().Measurement);
            Assert.NotNull(Control<Oscilloscope>(sheet));
            Assert.Equal(mMacro, mPage.getDirectBoxElement<MeasurementButtonElement>().getLinkedElement<Macro>());
            Assert.NotNull(Control<Gauge>(sheet));
            Assert.NotNull(Control<DotMatrixDisplay>(sheet));
            Assert.NotNull(Control<Button>(sheet));
        }

        [Fact]
        public void AMeasuredValueOfTheChannelReachesItsGaugeAndNumeric()
        {
            Place(mRpm, new Point(10, 10), typeof(MeasurementGaugeElement));
            Place(mRpm, new Point(220, 10), typeof(MeasurementNumericElement));
            Place(mRpm, new Point(10, 220), typeof(MeasurementZGChartElement));
            NORREFENMeasurementSheet sheet = OpenSheet();
            var gauge = Control<Gauge>(sheet);
            var numeric = Control<DotMatrixDisplay>(sheet);

            // What the measuring device controller does (MeasuringDeviceController's DAQ list): the device
            // is connected, the channel measured at a rate, and a received sample is decoded into it.
            mLogger.setConnState(ConnectionState.Connected);
            mRpm.ActualMeasurementRate = 10;
            // 4321 fits the unsigned 16-bit signal. With factor 1 its physical value is 4321 as
            // well.
            var sample = new object[] { BitConverter.GetBytes((ushort)4321), 0, false, DateTime.Now, false };
            typeof(Channel).GetMethod("AddSample", Members).Invoke(mRpm, sample);

            // The sheet's update timer hands the value on to its controls.
            var until = DateTime.Now.AddSeconds(5);
            // The update timer fires only while messages are pumped. The loop waits for it for up
            // to five seconds, and the assertions below then fail if it never came.
            while ((gauge.Value != 4321 || numeric.Value != 4321) && DateTime.Now < until)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.Equal(4321, gauge.Value);
            Assert.Equal(4321, numeric.Value);
        }

        [Fact]
        public void ANumericShowsThePhysicalValueOfAScaledChannel()
        {
            double[] coeffs = mRpm.Coeffs.ToArray();
            coeffs[1] = 10; // physical = raw / 10
            mRpm.Coeffs = coeffs;
            Place(mRpm, new Point(220, 10), typeof(MeasurementNumericElement));
            var numeric = Control<DotMatrixDisplay>(OpenSheet());
            mLogger.setConnState(ConnectionState.Connected);
            mRpm.ActualMeasurementRate = 10;
            typeof(Channel).GetMethod("AddSample", Members).Invoke(mRpm, new object[] { BitConverter.GetBytes((ushort)4321), 0, false, DateTime.Now, false });

            // The sheet's update timer's step for the numeric.
            numeric.Tag.GetType().GetMethod("cyclicUpdateData", Members).Invoke(numeric.Tag, null);

            // 4321 / 10 = 432.1.
            Assert.Equal(432.1, numeric.Value, 6);
        }

        /// <summary>The user types into a box and presses Enter.</summary>
        private static void Enter(Control box, string text)
        {
            var edit = box.Controls.OfType<TextBox>().Single();
            edit.Text = text;
            Raise(edit, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        }

        [Fact]
        public void ATextEditedInTheCharacteristicsBoxReachesTheCharacteristic()
        {
            // A user characteristic is a number (VALUE): dropped on the page it gets a value box in a list.
            Place(mBoost, new Point(10, 10), null);
            var box = Control<DescribedNumericUpDown>(OpenSheet());

            Enter(box, "7");

            // The value box hands the entered 7 to the characteristic's working page value.
            Assert.Equal(7d, mBoost.ValueWP.getValues());
        }

        /// <summary>The toolbox drags its item; the sheet creates the element once the drag is over.</summary>
        private T Drop<T>(DesignSurface designer, T item, Point to) where T : MeasurementElement
        {
            int count = mPage.getDirectBoxElementList<T>().Count;
            Point at = designer.PointToScreen(to);
            // DragEventArgs carries screen coordinates, so the drop point is converted from the
            // designer's.
            Raise(designer, "OnDragDrop", new DragEventArgs(new DataObject(new ToolDataItem(item, typeof(T).Name, 0)), 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.Copy));
            var until = DateTime.Now.AddSeconds(5);
            // The element is created once the drag is over, so the loop pumps messages until the
            // page holds one more, for up to five seconds.
            while (mPage.getDirectBoxElementList<T>().Count == count && DateTime.Now < until)
            {
                Application.DoEvents();
            }
            return mPage.getDirectBoxElementList<T>().Last();
        }

        [Fact]
        public void AGaugeDroppedFromTheToolboxIsPlacedOnThePageAndMovedThere()
        {
            NORREFENMeasurementSheet sheet = OpenSheet();
            DesignSurface designer = sheet.Designer;

            var element = Drop(designer, new MeasurementGaugeElement(), new Point(40, 32));
            Assert.Equal(new Point(40, 32), element.Location);
            var gauge = Control<Gauge>(sheet);
            Assert.Equal(element.Location, designer.GetAbsoluteLocation(gauge.Location));

            // The user drags the gauge by (64, 48): the page's element follows, as one step to undo.
            Raise(gauge, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Raise(gauge, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 69, 53, 0));
            Raise(gauge, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 69, 53, 0));
            // The drag from (5, 5) to (69, 53) is (64, 48), which takes (40, 32) to (104, 80).
            Assert.Equal(new Point(104, 80), element.Location);
            Assert.Equal(element.Location, designer.GetAbsoluteLocation(gauge.Location));

            // A single undo takes back the whole move.
            CmdStack.undo();
            Assert.Equal(new Point(40, 32), element.Location);
        }

        [Fact]
        public void ThreeElementsDroppedOnAnOpenPageAreAllThereAndEachIsUndoneInOneStep()
        {
            DesignSurface designer = OpenSheet().Designer;

            var gauge = Drop(designer, new MeasurementGaugeElement(), new Point(10, 10));
            var numeric = Drop(designer, new MeasurementNumericElement(), new Point(220, 10));
            var chart = Drop(designer, new MeasurementZGChartElement(), new Point(10, 220));

            // Each drop goes in front of the page's elements.
            Assert.Equal(new MeasurementElement[] { chart, numeric, gauge }, mPage.getDirectBoxElementList<MeasurementElement>());
            // Each undo removes only the latest drop.
            CmdStack.undo();
            Assert.Equal(new MeasurementElement[] { numeric, gauge }, mPage.getDirectBoxElementList<MeasurementElement>());
            CmdStack.undo();
            Assert.Equal(new MeasurementElement[] { gauge }, mPage.getDirectBoxElementList<MeasurementElement>());
        }

        [Fact]
        public void TheButtonOfAMacroRunsItForItsPage()
        {
            // The switch-to-page action gives the macro a message to leave once it has run.
            mMacro.AddBoxElement(new ActionSwitchToWp());
            Place(mMacro, new Point(10, 10), null);
            var button = Control<Button>(OpenSheet());
            bool finished = false;
            mMacro.ExecutionFinished += (s, e) => finished = true;

            Raise(button, "OnClick", EventArgs.Empty);
            // The page's name is handed to the macro at the click, before the macro finishes.
            Assert.Equal(mPage.Name, mMacro.ActiveSheetName);
            var until = DateTime.Now.AddSeconds(10);
            // The macro runs on asynchronously. The loop waits up to ten seconds for it to finish
            // and for the button to leave its running state.
            while ((!finished || button.MacroIsRunning) && DateTime.Now < until)
            {
                Application.DoEvents();
            }
            Assert.True(finished);
            Assert.False(button.MacroIsRunning);
            // The expected message is the resource text filled with "WP".
            Assert.Contains(MessageModel.Messages, m => m.BoxElementId == mMacro.Id && m.Message == string.Format(App.Properties.Resources.strActionSwitchPage, "WP"));
        }

        [Fact]
        public void AGaugeChangedToANumericKeepsItsChannel()
        {
            Place(mRpm, new Point(10, 10), typeof(MeasurementGaugeElement));
            NORREFENMeasurementSheet sheet = OpenSheet();
            var gauge = mPage.getDirectBoxElement<MeasurementGaugeElement>();

            // The ribbon's "change to" (MainView.btnCMChgTo_Click) on the selected gauge.
            mPage.ChangeType(gauge, typeof(MeasurementNumericElement));

            Assert.Null(mPage.getDirectBoxElement<MeasurementGaugeElement>());
            Assert.Same(mRpm, mPage.getDirectBoxElement<MeasurementNumericElement>().getLinkedElement<Channel>());
            Assert.NotNull(Control<DotMatrixDisplay>(sheet));
            // The gauge's control is gone from the sheet as well.
            Assert.Empty(sheet.Designer.DesignerControls.OfType<Gauge>());
        }

        [Fact]
        public void ABitFieldDroppedForAChannelIsLinkedWithADescriptionForEachOfItsBits()
        {
            // The RPM signal is 16 bits wide.
            Place(mRpm, new Point(10, 10), typeof(MeasurementBitElement));
            var bits = mPage.getDirectBoxElement<MeasurementBitElement>();

            Assert.Same(mRpm, bits.getLinkedElement<Channel>());
            // One description for each of the signal's 16 bits.
            Assert.Equal(16, bits.BitDescriptions.Count);
        }

        [Fact]
        public void APageDroppedOnAnotherTakesItsPlace()
        {
            var pages = mPage.Parent.getDirectBoxElementList<MeasurementPage>();
            // A new project has two pages in this folder.
            Assert.Equal(2, pages.Count);

            // The project view hands a dragged page to the page it is dropped on (ProjectViewController).
            pages[1].dropFromGui(new BoxElementSet(pages[0]));

            Assert.Equal(new[] { pages[1], pages[0] }, mPage.Parent.getDirectBoxElementList<MeasurementPage>());
            CmdStack.undo();
            // Undo brings back the order held before the drop.
            Assert.Equal(pages, mPage.Parent.getDirectBoxElementList<MeasurementPage>());
        }

        [Fact]
        public void APagesMenuOffersNoNewPageUnderTheStandardLicence()
        {
            // Adding measurement pages and folders is a right of the licence; no licence is accepted here.
            Assert.False(global::RaceCon.Common.LicenseVerifier.LicenseProperties.AddMeasurementFolders);
            var items = mPage.getCMItems(RibbonPageType.Measurement);
            Assert.NotEmpty(items);
            Assert.DoesNotContain(items, i => i.Text == App.Properties.Resources.strAddMeasPage);
        }

        [Fact]
        public void AnElementsMenuOpenedTwiceHoldsItsEntriesOnce()
        {
            Place(mRpm, new Point(10, 10), typeof(MeasurementGaugeElement));
            ContextMenuStrip menu = Control<Gauge>(OpenSheet()).ContextMenuStrip;

            Raise(menu, "OnOpened", EventArgs.Empty);
            int count = menu.Items.Count;
            // Opening the menu again must not add its entries a second time.
            Raise(menu, "OnOpened", EventArgs.Empty);

            Assert.Equal(count, menu.Items.Count);
        }

        [Fact]
        public void APageWhoseTabColourIsSetKeepsOneTab()
        {
            // The sheet sits in a tab page, whose parent is the tab control.
            var tabs = (global::DevExpress.XtraTab.XtraTabControl)OpenSheet().Parent.Parent;
            int count = tabs.TabPages.Count;

            // Setting the colour must restyle the existing tab, not add a new one.
            mPage.TabBackgroundColor = Color.Red.ToArgb();

            Assert.Equal(count, tabs.TabPages.Count);
        }
    }
}
