/*
 * Base for the logging-channel dialogs. The constructor takes a logging container and resolves its
 * PlatformLogger parent and that logger's telemetry. Subclasses get helpers that fill and extend
 * the condition combo and enforce the condition limit. The static helpers convert between
 * TeleModes values and the description strings shown in combos, and find the group that a set of
 * channels share.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

#endregion

namespace RaceCon.GuiLayer
{
	internal abstract class LoggingChannelBaseDlg : DialogForm
	{
		#region Properties

		internal abstract bool Logged { get; }

		public string RateString { get { return mRateString; } }
		public string TrueRateString { get { return mTrueRateString; } }

        #endregion

        #region Fields

        private protected readonly LoggingContainer container;
        private protected readonly PlatformLogger logger;
        private protected readonly TelemetryFM40 Telemetry;
        private protected bool mInitialized = false;
        private protected string mRateString = SamplingRate.toRateToString(SamplingRateTypesLog.Rate_10_ms);
        private protected string mTrueRateString = SamplingRate.toRateToString(SamplingRateTypesLog.Rate_10_ms);
        private protected ToolTip toolTip;

        readonly int MaxUserDefinedConditions;

        #endregion

        #region Construction

        LoggingChannelBaseDlg()
        { }

        /// <summary>
        /// Needs a container with a PlatformLogger parent, since the logger is used right away.
        /// </summary>
        private protected LoggingChannelBaseDlg(LoggingContainer _container)
		{
			container = _container;
			logger = container.getParent<PlatformLogger>();
			Telemetry = logger.GetTelemetry(true);

			// Keeps two of the logger's conditions out of user reach, so a MaxConditionCount of 10
			// allows 8.
			MaxUserDefinedConditions = logger.MaxConditionCount - 2;
			toolTip = new ToolTip();
		}

		#endregion

		#region Private functions

		private List<object> GetConditionChannels()
		{
            bool isLTM = (logger.GetEngineController() as Ecu)?.isDLSEcu() ?? false;
            // The available boolean input channels, excluding master-device channels, followed by
            // one empty-string entry.
            var conditionChannels = new List<object>(logger.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels)) { string.Empty };
			return conditionChannels;
		}

		#endregion

		#region Protected functions

		protected internal void FillCmbCondition(ComboBoxEdit cmbEdit, EventHandler<ImageItemEventArgs> addCondition, EventHandler<ImageItemEventArgs> addConditionCombination)
		{
			var newItemList = new[]
			{
				new ClickListItem(Resources.strAddCondition, addCondition, Resources.AddCondition, cmbEdit),
				new ClickListItem(Resources.strAddConditionCombination, addConditionCombination, Resources.AddCondition, cmbEdit)
			};

			// The two click items that add a condition or a combination are passed after the
			// channel list.
			cmbEdit.fillItemList(GetConditionChannels(), newItemList.ToArray());
		}

        protected internal bool CreateCondition<T>(Form form, ComboBoxEdit cmbEdit) where T : ConditionSourceBase
        {
            // A null result means no source was added, so the combo is left as it was.
            var newSrc = logger.addPinlessSource<T>(form);
            if (newSrc == null)
                return false;

            var conditionChannels = GetConditionChannels();

            // Refills the list first so the new source's channel is there to be selected.
            cmbEdit.fillItemList(conditionChannels);
            cmbEdit.SelectedItem = newSrc.getDirectBoxElement<Channel>();

            return true;
        }

        private protected bool CheckConditionCount(Channel condition, IList<LoggingChannelC60> lcList)
		{
			// Only a count above the limit fails: with a limit of 8, a count of 8 passes and 9
			// shows the error.
			if (container.GetConditionCount(condition, lcList) > MaxUserDefinedConditions)
			{
				TaskDialog.MessageBox(this, Application.ProductName, Resources.strLoggerConfigTooManyConditionsTitle,
					string.Format(Resources.strErrMaxCondition, MaxUserDefinedConditions), TaskDialogButtons.OK, SysIcons.Error, false);
				return false;
			}
			return true;
		}

		protected internal static void UpdateRateRedFactor(Label lbl, NumericUpDown nud, string rate)
		{
			// The label is blank when the spin box text is cleared or no rate is given; otherwise
			// it reads "= " plus the factor for the value cast to ushort.
			lbl.Text = (nud as MSRNumericUpDown)?.IsTextCleared() != true && rate != null ? "= " + LoggingChannelC60Master.GetRateRedFactorStr((ushort)nud.Value, rate) : string.Empty;
		}
		#endregion

		#region TeleModes

		internal static void InitTeleModes(ComboBox cmb, bool removeNone = false)
		{
			// The combo holds description strings, not enum values; removeNone keeps only the Fast
			// and Slow entries.
			cmb.DataSource = removeNone ?
				new[] { EnumDesc.GetDescription(TeleModes.Fast), EnumDesc.GetDescription(TeleModes.Slow) }:
				EnumDesc.GetDescriptionArray(typeof(TeleModes));
		}
		internal static object GetTeleMode(ComboBox cmb)
		{
			if (cmb.SelectedItem == null)
				return null;
			return EnumDesc.GetValue(typeof(TeleModes), cmb.SelectedItem.ToString());
		}
		internal static void SelectTeleMode(ComboBox cmb, object mode)
		{
			cmb.SelectedItem = mode;
		}
		internal static LoggingGroup GetCommonGroup(IEnumerable<LoggingChannelBase> channels)
		{
			// An empty input gives zero parents and so null; one shared parent is cast to
			// LoggingGroup.
			var groups = channels.Select(x => x.Parent).Distinct();
			var groupsCount = groups.Count();

			if (groupsCount != 1)
				return null;

			return (LoggingGroup)groups.First();
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// The tooltip is created in the constructor, so it is disposed here after the base
			// form.
			toolTip?.Dispose();
		}
	}
}
