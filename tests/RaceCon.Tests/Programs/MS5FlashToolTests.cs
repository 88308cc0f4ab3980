using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RaceCon.Tests.Programs
{
    /// <summary>The MS5 flash tool started through its program's own entry point under Xvfb.</summary>
    public class MS5FlashToolTests
    {
        /// <summary>
        /// The entry point and the program's exception handlers are private static.
        /// </summary>
        private const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;

        /// <summary>Runs the entry point on a UI thread and closes the first window it opens.</summary>
        private static Form Start(Type program, string entry)
        {
            Form opened = null;
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                // Declared before it is assigned, so the handler can remove itself.
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    // Idle also fires before any window is open; it waits until one is.
                    if (Application.OpenForms.Count == 0) return;
                    Application.Idle -= idle;
                    opened = Application.OpenForms[0];
                    // Only the first window is taken and closed, and the handler is removed first,
                    // so it runs once.
                    opened.Close();
                };
                Application.Idle += idle;
                try
                {
                    program.GetMethod(entry, Static).Invoke(null, null);
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    Application.Idle -= idle;
                    // A delegate made anew for the same static method compares equal to the one
                    // added, so this removes the program's handlers from the process-wide events
                    // before later tests run.
                    AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Delegate.CreateDelegate(typeof(UnhandledExceptionEventHandler), program.GetMethod("OnCurrentDomainUnhandledException", Static));
                    Application.ThreadException -= (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler), program.GetMethod("OnApplicationThreadException", Static));
                }
            });
            // Windows Forms needs a single-threaded apartment thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(120000));
            // An exception from the entry point is caught on its own thread and checked here;
            // Invoke wraps it in a TargetInvocationException.
            Assert.Null(error);
            return opened;
        }

        [Fact]
        public void MS5FlashToolRefusesWithoutALicenceThatAllowsFlashing()
        {
            Form opened = Start(Assembly.Load("MS5FlashTool").GetType("MS5FlashTool.Program"), "AppMain");
            Assert.NotNull(opened);
            // the refusal's task dialog opens, and the flash window never does
            Assert.NotEqual("MS5FlashTool.GuiLayer.MS5FlashDlg", opened.GetType().FullName);
            // After the close, no form of the program stays open.
            Assert.Empty(Application.OpenForms);
        }
    }
}
