/*
 * Displays a chart element's measurement channels in an oscilloscope control and keeps the two in
 * step. The constructor fixes the time origin as the earliest historic value, if any is older than
 * now. SetPropertiesCtrl then mirrors the element's chart measurements onto the control's Y
 * channels, which are linked through Tag, drops control channels with no model counterpart, and
 * copies the display settings. On each cycle, cyclicUpdateData fetches the history since the last
 * timestamp pushed for each channel, converts it to seconds since the origin, and redraws when
 * data arrived. CheckMeasurements compares the measurement set with the previous call's set, and a
 * channel removed in the control becomes a remove command on the sheet.
 */
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.XamlControls;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Oscilloscope = NORREFEN.Ixdalin.Controls.Oscilloscope;
using Channel = RaceCon.Model.Signals.Channel;
using NorrefenChannel = NORREFEN.Ixdalin.XamlControls.Channel;

namespace RaceCon.GuiLayer.Measurement
{
    internal sealed class NORREFENOscilloscope : NORREFENBase
    {
        /// <summary>
        /// Scratch buffers reused for every channel in every cycle; they are cleared before each
        /// channel is filled, so only the ToArray copies are allocated per channel.
        /// </summary>
        private readonly List<double> mXValues = new List<double>();
        private readonly List<double> mYValues = new List<double>();
        /// <summary>
        /// Time of the last history value fetched per model channel; the next cycle fetches from
        /// there so already plotted points are not requested again.
        /// </summary>
        private readonly Dictionary<Channel, DateTime> mAddedTimeStamps = new Dictionary<Channel, DateTime>();
        /// <summary>
        /// Origin of the X axis: each plotted x value is the number of seconds since this moment.
        /// </summary>
        private readonly DateTime mStartRunningTime = DateTime.MinValue;
        /// <summary>
        /// Measurements seen at the last CheckMeasurements call; the set is replaced, not edited,
        /// on every call.
        /// </summary>
        private HashSet<Channel> mCurrMeasurements = new HashSet<Channel>();

        public NORREFENOscilloscope(NORREFENMeasurementSheet sheet, MeasurementZGChartElement me, Oscilloscope osci) : base(sheet, me, osci)
        {
            // Start at now, then move earlier for any older history. Example: now 12:00:10 and a
            // channel's oldest value at 12:00:02 gives origin 12:00:02, so that value plots at x =
            // 0 and later ones at positive x.
            mStartRunningTime = DateTime.Now;

            // find seldest history value to set ZeroMomemnt
            foreach (var channel in me.ChartMeasurements)
            {
                // A chart measurement whose channel could not be restored is logged and skipped;
                // it does not stop the other channels.
                if (channel.Measurement == null)
                {
                    var message = "Unable to restore a channel reference of the Measurement Element " +
                                  $"\"{me.Name ?? App.Properties.Resources.strUnknown}\".";
                    MessageModel.AddLogMessage(LogLevel.ERROR, message, me);
                    continue;
                }

                var oldestHist = channel.Measurement.GetOldestHistoricValue();
                // the condition on min usually prevents until the recording start time is set
                if (oldestHist > DateTime.MinValue && oldestHist < mStartRunningTime)
                    mStartRunningTime = oldestHist;
            }
            // The control is synced from the element before the ChannelRemoved handler is
            // attached; Dispose detaches it again.
            SetPropertiesCtrl();

            osci.ChannelRemoved += Oscilloscope_ChannelRemoved;
        }

        private protected override IEnumerable<ToolStripMenuItem> getElementAlternatives()
        {
            // Offers one change-to menu item for each target in ChannelCanChangeTo except the
            // element's current type.
            return NORREFENChannel.ChannelCanChangeTo.Where(x => x.Item1 != MeasurementElement.GetType()).Select(x => CreateChangeTo(x.Item1, x.Item2, x.Item3));
        }

        internal override void AddElements(BoxElementSet labels)
        {
            // A right-button drop opens a context menu instead of adding directly; any previous
            // menu manager is disposed before it is replaced.
            if (mMouseButtonDrop == MouseButtons.Right)
            {
                MenuContextManager?.Dispose();
                MenuContextManager = new ContextManagerOSCI(this, labels);
                return;
            }
            base.AddElements(labels);
        }

        internal override void SetPropertyFromCtrl(object norrefenObj, string propertyName, object valueNew, BoxElement target = null)
        {
            // find out to which channel a target channel representer (measurement element) belongs
            if (norrefenObj is NorrefenChannel item)
            {
                // Edits made on a control channel are applied to the chart measurement that owns
                // that channel; if none matches, the given target is kept.
                var representer = getChannelRepresenter(item);
                if (representer != null)
                    target = representer;
            }
            base.SetPropertyFromCtrl(norrefenObj, propertyName, valueNew, target);
        }

        private protected override void SetPropertiesCtrl()
        {
            // me is the view control and me1 is the model element it mirrors.
            var me = (Oscilloscope)NORREFENControl;
            var me1 = (MeasurementZGChartElement)MeasurementElement;

            // update the properties of the channels
            foreach (var channel in me1.ChartMeasurements)
            {
                // Finds or creates the control channel tagged with this model channel; the Tag
                // reference is the only link the lookups in this class use.
                if (channel == null || channel.Measurement == null) continue;
                var name = channel.Measurement.getExtendedA2lName();
                Channel raceChannel = channel.Measurement;
                if (raceChannel == null) continue;
                var newChannel = false;
                var aChannel = getNORREFENChannel(raceChannel);
                if (aChannel == null)
                {
                    // The A2L-based name given here is replaced by channel.Name in the property
                    // copy below.
                    aChannel = new NorrefenChannel(name) { Tag = raceChannel };
                    newChannel = true;
                }

                if (newChannel)
                    me.ChannelsY.Add(aChannel);

                aChannel.ScaleBrush = channel.ScaleBrush;
                aChannel.AlarmBrush = (System.Windows.Media.Brush)channel.AlarmBrush;
                aChannel.AlarmHigh = channel.AlarmHigh;
                aChannel.AlarmHighEnabled = channel.AlarmHighEnabled;
                aChannel.AlarmLow = channel.AlarmLow;
                aChannel.AlarmLowEnabled = channel.AlarmLowEnabled;
                aChannel.DecimalPlaces = channel.DecimalPlaces;
                aChannel.EllipseFill = channel.EllipseFill;
                aChannel.EllipseSize = channel.EllipseSize;
                aChannel.EllipseStroke = channel.EllipseStroke;
                aChannel.EllipseStrokeThickness = channel.EllipseStrokeThickness;
                aChannel.EllipseVisible = channel.EllipseVisible;
                aChannel.HighlightLine = channel.HighlightLine;
                aChannel.LineThickness = channel.LineThickness;
                aChannel.Name = channel.Name;
                aChannel.NameFontFamily = channel.NameFontFamily;
                aChannel.NameFontSize = channel.NameFontSize;
                aChannel.Opacity = channel.Opacity;
                aChannel.Unit = channel.Unit;
                aChannel.UnitFontFamily = channel.UnitFontFamily;
                aChannel.UnitFontSize = channel.UnitFontSize;
                aChannel.Enabled = channel.Enabled;
                aChannel.Minimum = channel.Minimum;
                aChannel.Maximum = channel.Maximum;
            }

            // remove all unused channels from the NORREFEN control
            for (int i = me.ChannelsY.Count - 1; i >= 0; i--)
            {
                // Iterates backwards so that removing index i does not shift channels not yet
                // visited. A channel is removed when its Tag is no longer the measurement of any
                // chart measurement, which includes a Tag that is not a Channel.
                var curr = me.ChannelsY[i];
                if (getMeasurementFromChannel(curr.Tag as Channel) == null)
                {
                    me.ChannelsY.Remove(me.ChannelsY[i]);
                }
            }

            // now update all other properties
            me.AutoScale = me1.AutoScale;
            // Only the X offset comes from the element; the control keeps its current Y offset.
            me.AutoScrollOffset = new Point(me1.AutoScrollOffsetX, me.AutoScrollOffset.Y);
            me.Cache = me1.Cache;
            me.DecimalPlaces = me1.DecimalPlaces;
            me.KeyboardOffsetX = me1.KeyboardOffsetX;
            me.KeyboardOffsetY = me1.KeyboardOffsetY;
            me.Reticle1Brush = me1.Reticle1Brush;
            me.Reticle1Thickness = me1.Reticle1Thickness;
            me.Reticle2Brush = me1.Reticle2Brush;
            me.Reticle2Thickness = me1.Reticle2Thickness;
            me.ReticleInfoBackground = me1.ReticleInfoBackground;
            me.ReticleInfoOpacity = me1.ReticleInfoOpacity;
            me.ReticleSnap = me1.ReticleSnap;
            me.ReticleSnapsToPoints = me1.ReticleSnapsToPoints;
            me.ScaleLineLength = me1.ScaleLineLength;
            me.ScaleSubLineLength = me1.ScaleSubLineLength;
            me.ScaleThickness = me1.ScaleThickness;
            me.XAxisScaleBrush = me1.XAxisScaleBrush;
            me.XAxisScaleName = me1.XAxisScaleName;
            me.XAxisScaleNameFontSize = me1.XAxisScaleNameFontSize;
            me.XAxisScaleSegments = me1.XAxisScaleSegments;
            me.XAxisScaleSubSegments = me1.XAxisScaleSubSegments;
            me.XAxisScaleUnit = me1.XAxisScaleUnit;
            me.XAxisScaleUnitFontSize = me1.XAxisScaleUnitFontSize;
            me.YAxisScaleSegments = me1.YAxisScaleSegments;
            me.YAxisScaleSubSegments = me1.YAxisScaleSubSegments;
            me.ScopeBackground = me1.ScopeBackground;
            me.ScopeGridBrush = me1.ScopeGridBrush;
            me.LegendBackground = me1.LegendBackground;
            me.ScopeGridOpacity = me1.ScopeGridOpacity;
            me.ScopeGridThickness = me1.ScopeGridThickness;
            me.ScopeSubGridBrush = me1.ScopeSubGridBrush;
            me.ScopeSubGridOpacity = me1.ScopeSubGridOpacity;
            me.ScopeSubGridThickness = me1.ScopeSubGridThickness;
            me.PlotStyle = me1.PlotStyle;
            me.ShowLegend = me1.ShowLegend;
            me.LegendOpacity = me1.LegendOpacity;
            me.XAxisScaleInterval = me1.XAxisScaleInterval;
            me.TitleVisible = me1.TitleVisible;
            me.Title = me1.Title;
            me.TitleFont = me1.TitleFont;
            me.TitleForeColor = me1.TitleForeColor;
            me.TitleBackColor = me1.TitleBackColor;

            // assign axis index to defined channels (this must be the last assignment)
            foreach (var channel in me1.ChartMeasurements)
            {
                Channel raceChannel = channel.Measurement;
                if (raceChannel == null) continue;
                var aChannel = getNORREFENChannel(raceChannel);
                if (aChannel == null) continue;
                // An AxisIndex of -1 leaves the control's axis as it is; other values are written
                // only when they differ.
                if (channel.AxisIndex > -1 && !Equals(aChannel.AxisIndex, channel.AxisIndex))
                    aChannel.AxisIndex = channel.AxisIndex;
            }

            me.Running = me.Running; // set property to IsStateSet

            base.SetPropertiesCtrl();
        }

        /// <summary>
        /// Errors are caught and logged so that one failing cycle does not stop later ones.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            try
            {
                MeasurementZGChartElement me = (MeasurementZGChartElement)MeasurementElement;
                Oscilloscope ctrl = (Oscilloscope)NORREFENControl;

                var fromDate = mStartRunningTime;
                var somethingAdded = false;
                foreach (var channel in me.ChartMeasurements)
                {
                    Channel raceChannel = channel.Measurement;
                    if (raceChannel == null) continue;
                    var aChannel = getNORREFENChannel(raceChannel);
                    if (aChannel == null) continue;

                    // On a miss TryGetValue sets fromDate to DateTime.MinValue, so a channel with
                    // nothing pushed yet gets its whole history; the origin check in the loop
                    // drops the older points. On a hit, the later of the stored time and the
                    // origin is used.
                    if (mAddedTimeStamps.TryGetValue(raceChannel, out fromDate))
                        fromDate = fromDate > mStartRunningTime ? fromDate : mStartRunningTime;

                    var values = raceChannel.GetHistoryValues(getValuesUponThisButBefore: true, fromDate);

                    var lastTime = fromDate;
                    // Starting at 0 means only strictly increasing, positive x values are kept.
                    // Example: points at 0.5, 0.5, 0.3 and 1.2 s pass as 0.5 and 1.2.
                    var lastXValue = 0d;
                    // do not call x.AddRange(y) or x.AddLast(y) because it offers double values: last x value should be smaller or same as last y value
                    mXValues.Clear();
                    mYValues.Clear();

                    for (int i = 0; i < values.Length; i++)
                    {
                        HistoryValue histVal = values[i];
                        double xValue = (histVal.Time - mStartRunningTime).TotalSeconds;
                        if (xValue <= 0 || xValue <= lastXValue)
                            continue;

                        mXValues.Add(xValue);
                        mYValues.Add(histVal.Value);
                        lastXValue = xValue;
                    }

                    // Called even when nothing passed the filter, in which case the arrays are
                    // empty.
                    ctrl.AddValueRange(aChannel, mXValues.ToArray(), mYValues.ToArray());

                    // The time of the last returned value is stored even if the filter dropped
                    // that point, so the next fetch starts after it.
                    if (values.Length != 0)
                    {
                        lastTime = values[values.Length - 1].Time;
                        mAddedTimeStamps[raceChannel] = lastTime;
                        somethingAdded = true;
                    }
                }

                // if there is any channel, we are running, else we are not running
                ctrl.MeasurementStateType = me.ChartMeasurements.Any() ? MeasurementStateTypes.RUNNING : MeasurementStateTypes.STOPPED;

                // Redraws only when at least one channel returned history values.
                if (!somethingAdded)
                    return;
                ctrl.Draw();
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "Osci cyclic data update failed", ex);
            }
        }

        /// <summary>
        /// Fills the caller's lists and returns true if any list is non-empty afterwards, including
        /// entries the caller passed in.
        /// </summary>
        internal override bool CheckMeasurements(List<IMeasurement> removed, List<MeasChannelAndRate> added, List<MeasChannelAndRate> changed)
        {
            var meNew = (MeasurementZGChartElement)MeasurementElement;
            // ToDictionary throws if two chart measurements reference the same channel; entries
            // without a channel are left out.
            var measNew = meNew.ChartMeasurements.Where(x => x.Measurement != null).ToDictionary
                (key => key.Measurement, 
                 Value => Value.DesiredMeasurementRate);

            // create removed
            removed.AddRange(mCurrMeasurements.Except(measNew.Keys));

            // create added or changed
            foreach (var pair in measNew)
            {
                var meas = pair.Key;
                var rate = pair.Value;
                if (!mCurrMeasurements.Contains(meas)) // added
                {
                    // When no rate is registered for the measurement (-1), the rate from GetRate
                    // is also set silently on the element.
                    if (Sheet.MeasurementChannels.getMeasRate(meas) == -1) // no other custom element for this measurement are there so we need to store this into the dictionary
                    {
                        var returnedRate = GetRate(meas, rate);
                        MeasurementElement.SetRateSilent(returnedRate);
                        added.Add(new MeasChannelAndRate(meas, returnedRate));
                    }
                    else // just check.
                    {
                        // When some rate already exists, a GetRate result that differs from the
                        // desired rate reports a change with the desired rate; otherwise the
                        // measurement is reported as added.
                        var checkRateFromDict = GetRate(meas, rate);
                        if (checkRateFromDict.CompareTo(rate) != 0)
                            changed.Add(new MeasChannelAndRate(meas, rate));
                        else
                            added.Add(new MeasChannelAndRate(meas, checkRateFromDict));
                    }
                }
                else
                {
                    // A measurement that was already present is reported only when its rate
                    // differs; matching rates produce no entry.
                    var checkDict = GetRate(meas, rate);
                    if (checkDict.CompareTo(rate) != 0)
                        changed.Add(new MeasChannelAndRate(meas, rate));
                }
            }

            // update list of current measurements
            mCurrMeasurements = new HashSet<Channel>(measNew.Keys);

            // check if any event changed something
            return added.Any() || removed.Any() || changed.Any();
        }

        private NorrefenChannel getNORREFENChannel(Channel channel)
        {
            // Matches by reference on Tag, with a linear scan of the Y channels.
            return ((Oscilloscope)NORREFENControl).ChannelsY.FirstOrDefault(x => x.Tag == channel);
        }

        private MeasurementZGChartElement.ChartMeasurement getMeasurementFromChannel(Channel channel)
        {
            return ((MeasurementZGChartElement)MeasurementElement).ChartMeasurements.FirstOrDefault(x => x.Measurement == channel);
        }

        private MeasurementZGChartElement.ChartMeasurement getChannelRepresenter(NorrefenChannel norrefenChannel)
        {
            // A Tag that is not a Channel yields null, so SetPropertyFromCtrl keeps its original
            // target.
            if (!(norrefenChannel.Tag is Channel ch)) return null;

            return getMeasurementFromChannel(ch);
        }

        private void Oscilloscope_ChannelRemoved(object sender, ChannelEventArgs e) 
        {
            if (NORREFENMeasurementSheet.InEvents) // if this is the case, we are setting ourselfs up and we want to ignore all events!
                return;

            // A control channel with no Channel tag cannot be mapped back, so the event is only
            // logged.
            var raceChannel = e.Channel.Tag as Channel;
            if (raceChannel == null)
            {
                RcLogger.Error(this, "Osci and RaceCon not in sync for " + e.Channel.Name);
                return;
            }

            var cmdChannel = ((MeasurementZGChartElement)MeasurementElement).ChartMeasurements.FirstOrDefault(x => x.Measurement == raceChannel);
            // The removal is queued on the sheet's transaction list instead of changing the
            // element directly.
            if (cmdChannel != null)
                Sheet.addToTransactionList(new CmdRemoveNode(cmdChannel, cmdChannel.Parent, false));
        }

        private protected override void Dispose()
        {
            ((Oscilloscope)NORREFENControl).ChannelRemoved -= Oscilloscope_ChannelRemoved;
            base.Dispose();
        }

        /// <summary>
        /// Context menu shown after a right-button drop onto the oscilloscope, with add and replace
        /// actions.
        /// </summary>
        private sealed class ContextManagerOSCI : ContextManager
        {
            internal ContextManagerOSCI(NORREFENBase norrefenBase, BoxElementSet labels) : base(norrefenBase, labels)
            {
            }

            protected override ContextMenuStrip BuildMenu()
            {
                var contextMenu = base.BuildMenu();
                // With a single dropped label, the replace entry is disposed and then removed from
                // the menu.
                if (Labels.Count == 1)
                {
                    contextMenu.Items[ReplaceMenuName]?.Dispose();
                    contextMenu.Items.RemoveByKey(ReplaceMenuName);
                }

                return contextMenu;
            }

            private protected override void mnuItemAdd(object sender, EventArgs e)
            {
                addElement();
            }

            private protected override void mnuItemReplace(object sender, EventArgs e)
            {
                replaceElement();
            }

            [ExcludeFromCodeCoverage]
            private void addElement(List<ICmd> cmds = null)
            {
                var pos = Point.Empty; // this is overwritten later

                // Usually create one element with one measurement. Only if pos equals pointempty, create one element per measurement.
                NorrefenBase.MeasurementElement.createElements(Labels, pos, typeof(MeasurementZGChartElement), cmds ?? new List<ICmd>());
            }

            /// <summary>
            /// Replace queues a removal command for every current chart measurement, then creates
            /// the new elements into the same command list.
            /// </summary>
            private void replaceElement()
            {
                List<ICmd> cmds = new List<ICmd>();
                clearOSCI(cmds);
                addElement(cmds);
            }

            private void clearOSCI(List<ICmd> commandList)
            {
                MeasurementZGChartElement osci = (MeasurementZGChartElement)NorrefenBase.MeasurementElement;

                foreach (var element in osci.ChartMeasurements)
                {
                    commandList.Add(new CmdRemoveNode(element, osci, true));
                }
            }
        }
    }
}
