using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using GardeVik;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Vehicles;
using Xunit;
using LicenseVerifier = RaceCon.Common.Licensing.LicenseVerifier;

namespace RaceCon.Tests.Start
{
    /// <summary>
    /// The start as Program.Main joins it: the settings, the required files, the logger and the
    /// licence are loaded, then MainView (with its MainViewController) is created and shown; the
    /// jobs run through the window's own ribbon items and the controller.
    /// </summary>
    [Collection("User settings")]
    public class MainWindowTests : IDisposable
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Assembly RaceConAssembly = typeof(BoxModel).Assembly;
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "rc-start-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(mFolder))
            {
                Directory.Delete(mFolder, true);
            }
        }

        internal static object Get(object owner, string field) => owner.GetType().GetField(field, Members).GetValue(owner);

        /// <summary>Every control below <paramref name="control"/>, depth first.</summary>
        internal static System.Collections.Generic.IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>Program.Main's steps up to Application.Run: the window shown, its first project made.</summary>
        internal static Form StartMainWindow()
        {
            Assert.True(RcSettings.LoadUserSettings());
            Assert.True(global::RaceCon.Common.Extensions.LoadRequiredFiles());
            global::RaceCon.Common.Extensions.ConfigureLogger();
            LicenseVerifier.LoadStartupLicense();
            var view = (Form)Activator.CreateInstance(RaceConAssembly.GetType("RaceCon.GuiLayer.MainView", true));
            GlobalSyncHandler.SetSyncHandler(System.Threading.SynchronizationContext.Current);
            view.Show();
            Application.DoEvents();
            return view;
        }

        internal static void Close(Form view)
        {
            ((IBoxModel)Get(view, "mModel")).IsDirty = false;
            view.Close();
            view.Dispose();
        }

        [Fact]
        public void StartsIntoTheMainWindowWithItsRibbonAndANewProjectWithoutALicence()
        {
            Form view = StartMainWindow();
            try
            {
                // no licence file is accepted: the standard licence is in use and the title names no master licence
                Assert.False(LicenseVerifier.LicenseProperties.IsMasterLicense);
                Assert.True(string.IsNullOrEmpty(LicenseVerifier.LicenseProperties.LicenseName));
                Assert.DoesNotContain(App.Properties.Resources.strMasterLicense, view.Text);

                var ribbon = (RibbonControl)Get(view, "rbnMain");
                Assert.True(ribbon.Visible);
                Assert.Contains(ribbon.TotalPages, page => page.Name == "pagSystem");
                Assert.Contains(ribbon.TotalPages, page => page.Name == "pagDsp");

                var model = (IBoxModel)Get(view, "mModel");
                Vehicle vehicle = model.Box.getDirectBoxElement<Vehicle>();
                Assert.NotNull(vehicle);
                Assert.StartsWith(App.Properties.Resources.strNewProject, view.Text);
            }
            finally
            {
                Close(view);
            }
        }
    }
}
