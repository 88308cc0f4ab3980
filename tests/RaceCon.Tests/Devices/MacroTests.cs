using System;
using System.Linq;
using System.Threading;
using App.Properties;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Devices
{
    /// <summary>
    /// A macro run by the execution engine (as the macro sheet's run button does): its actions run
    /// in order, each reports to the message list, and the first failing action stops the run.
    /// </summary>
    [Collection("Project model")]
    public class MacroTests : IDisposable
    {
        private readonly BoxModel mModel = new BoxModel();
        private readonly Macro mMacro = new Macro("Pages");

        public MacroTests()
        {
            var vehicle = new Vehicle("Test car");
            mModel.Box.AddBoxElement(new BoxElement[] { vehicle }, false, -1);
            var container = new MacroContainer();
            vehicle.AddBoxElement(new BoxElement[] { container }, false, -1);
            container.AddBoxElement(new BoxElement[] { mMacro }, false, -1);
            MessageModel.clear();
        }

        public void Dispose()
        {
            MessageModel.clear();
            mModel.Dispose();
        }

        private void Run()
        {
            using (var finished = new ManualResetEvent(false))
            {
                mMacro.ExecutionFinished += (s, e) => finished.Set();
                MacroExecutionEngine.Instance.Execute(mMacro);
                Assert.True(finished.WaitOne(TimeSpan.FromSeconds(30)), "the macro did not finish");
            }
            Assert.False(MacroExecutionEngine.Instance.IsExecuting(mMacro));
        }

        private string[] MessagesOfMacro(LogLevel level) => MessageModel.Messages
            .Where(m => m.LogLevel == level && m.BoxElementId == mMacro.Id).Select(m => m.Message).ToArray();

        [Fact]
        public void A_macro_runs_its_actions_in_order()
        {
            mMacro.AddBoxElement(new BoxElement[] { new ActionSwitchToWp(), new ActionSwitchToRp() }, false, -1);

            Run();

            // No device is connected, so both page switches succeed with nothing to switch.
            Assert.Equal(new[] { string.Format(App.Properties.Resources.strActionSwitchPage, "WP"), string.Format(App.Properties.Resources.strActionSwitchPage, "RP") },
                MessagesOfMacro(LogLevel.Message));
            Assert.Empty(MessagesOfMacro(LogLevel.Error));
        }

        [Fact]
        public void A_failing_action_stops_the_macro_with_its_message()
        {
            // A wait action without a channel to wait for fails; the action after it never runs.
            mMacro.AddBoxElement(new BoxElement[] { new ActionSwitchToWp(), new ActionWaitUntil(), new ActionSwitchToRp() }, false, -1);

            Run();

            Assert.Equal(new[] { string.Format(App.Properties.Resources.strActionSwitchPage, "WP") }, MessagesOfMacro(LogLevel.Message));
            Assert.Equal(new[] { App.Properties.Resources.strMissWaitChn }, MessagesOfMacro(LogLevel.Error));
        }

        [Fact]
        public void Two_macros_that_call_each_other_start_and_stop_at_the_first_failing_action()
        {
            // The run first gathers the channels of all called macros (ActionCall.GetChannelsToMeasure).
            var other = new Macro("Back");
            mMacro.Parent.AddBoxElement(new BoxElement[] { other }, false, -1);
            var callOther = new ActionCall();
            var callBack = new ActionCall();
            mMacro.AddBoxElement(new BoxElement[] { new ActionWaitUntil(), callOther }, false, -1);
            other.AddBoxElement(new BoxElement[] { callBack }, false, -1);
            callOther.Macro = other;
            callBack.Macro = mMacro;

            Run();

            Assert.Equal(new[] { App.Properties.Resources.strMissWaitChn }, MessagesOfMacro(LogLevel.Error));
        }
    }
}
