/*
 * Keeps a chart measurement element and an oscilloscope control in step and streams recorded
 * channel history into the control. The constructor fixes a shared time origin from the oldest
 * recorded value, syncs the control once, and only then listens for channel removals.
 * SetPropertiesCtrl copies model settings onto the control, while onPropertyChangedCTRL and
 * setProperty carry edits back into the model and record them in the sheet's transaction list. On
 * each cycle, cyclicUpdateData fetches only history newer than the timestamp stored per channel
 * and plots it as seconds from the origin. CheckMeasurements reports linked and dropped channels
 * to acquisition, comparing against the set from its previous call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.XamlControls;
using Channel = NORREFEN.Ixdalin.XamlControls.Channel;
using Oscilloscope = NORREFEN.Ixdalin.Controls.Oscilloscope;
using App.Properties;
using DevExpress.XtraBars;
using RaceCon.Common;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using MeasurementElement = RaceCon.Model.MeasurementElements.MeasurementElement;
using Image = System.Drawing.Image;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// Wraps one MeasurementZGChartElement and one Oscilloscope control, held by the base as
    /// mMeasurementElement and mNORREFENControl. Most methods cast these with as and return early
    /// or do nothing when the cast gives null. getNORREFENChannel is the exception: it uses a
    /// direct cast. Control channels are tied to model measurements only through Channel.Tag, which
    /// holds the IChannelMeasurement, so every lookup in either direction goes through that Tag.
    /// </summary>
    internal sealed class NORREFENOscilloscope : NORREFENCommonContainer, ISupportsElementChanging
    {
        /// <summary>
        /// Reusable buffers for one channel's points per update cycle.
        /// </summary>
        private readonly List<Double> mXValues = new List<Double>();

        /// <summary>
        /// Y partner of mXValues: entries at the same index form one point, so both lists are
        /// cleared together and only filled in pairs.
        /// </summary>
        private readonly List<Double> mYValues = new List<Double>();

        /// <summary>
        /// Per channel, the timestamp of the last history value fetched, so each cycle asks only
        /// for newer values.
        /// </summary>
        private readonly Dictionary<IChannelMeasurement, DateTime> mAddedTimeStamps = new Dictionary<IChannelMeasurement, DateTime>();

        /// <summary>
        /// Zero point of the X axis for all channels. The constructor sets it once and it is only
        /// read afterwards. cyclicUpdateData measures x in seconds from it and never asks for
        /// history older than it, except on a channel's first fetch.
        /// </summary>
        private readonly DateTime mStartRunningTime = DateTime.MinValue;

        /// <summary>
        /// The measurements reported on the last CheckMeasurements call, used to find which ones to
        /// remove.
        /// </summary>
        private List<IMeasurement> mLinkedSources = new List<IMeasurement>();

        //####################################################################################################
        #region Construction and maintenance
        //====================================================================================================
        public NORREFENOscilloscope(MeasurementBaseSheet sheet, MeasurementZGChartElement me, Control norrefenCtrl)
            : base(sheet, me, norrefenCtrl)
        {
            // Start with now, then move back to the oldest recorded value of any linked channel,
            // so history older than this element is plotted too.
            mStartRunningTime = DateTime.Now;
            foreach (MeasurementZGChartElement.ChartMeasurement channelRepresenter in me.ChartMeasurements)
            {
                if (channelRepresenter.Measurement != null)
                {
                    // Example: if now is T and two channels have oldest values at T-5 s and T-7 s,
                    // the loop ends with mStartRunningTime at T-7 s, the earliest of them. A
                    // channel whose oldest value is later than T cannot move the start forward.
                    DateTime first = channelRepresenter.Measurement.GetOldestHistoricValue();
                    // MinValue from GetOldestHistoricValue means no history and is ignored.
                    if ((first > DateTime.MinValue) && (first < mStartRunningTime))
                    {
                        // The start only ever moves earlier here, so after the loop it is the
                        // minimum of now and every usable oldest timestamp.
                        mStartRunningTime = first;
                    }
                }
                else
                {
                    // A channel whose reference could not be restored is logged and left out of
                    // the start-time search. It stays in ChartMeasurements.
                    MessageModel.AddLogMessage(LogLevel.Message, String.Format("Unable to restore a channel reference of the Measurement Element \"{0}\".",
                                                                            me.Name ?? Resources.strUnknown), me);
                }
            }
            // The event subscription happens after the initial sync of the control. Removals made
            // during that sync therefore do not reach Oscilloscope_ChannelRemoved.
            TrySetPropertiesCtrl();

            // The handler is attached only when the control really is an Oscilloscope. Dispose
            // detaches it under the same check, so attach and detach stay paired.
            Oscilloscope o = mNORREFENControl as Oscilloscope;
            if (o != null)
            {
                o.ChannelRemoved += Oscilloscope_ChannelRemoved;
            }
        }

        /// <summary>
        /// Turns a channel removal on the control into a CmdRemoveLink on the element, so the model
        /// loses the link too. SetPropertiesCtrl then finds the measurement gone from
        /// ChartMeasurements and keeps the control channel list consistent with it.
        /// </summary>
        private void Oscilloscope_ChannelRemoved(object sender, ChannelEventArgs e)
        {
            // Skipped while the sheet is dispatching events, so a removal that the sheet itself
            // performs on the control does not come back as a second command.
            if (NORREFENMeasurementSheet.InEvents)
            {
                return;
            }

            // The Tag set in SetPropertiesCtrl is the only link from a control channel back to its
            // measurement.
            IChannelMeasurement channel = e.Channel.Tag as IChannelMeasurement;
            if (channel == null)
            {
                // The channel name from the control is the only identifying detail available when
                // the Tag does not hold a measurement. Nothing in the model is changed in that
                // case.
                global::Common.Logging.RcLogger.ErrorFormat(this, "Osci and RaceCon not in sync for {0}", e.Channel.Name);
                return;
            }

            // The link is removed through CmdStack. SetPropertiesCtrl later drops the control
            // channel whose measurement is no longer in ChartMeasurements.
            CmdStack.add(new CmdRemoveLink(mMeasurementElement, channel as BoxElement), true);
        }

        /// <summary>
        /// Detaches the ChannelRemoved handler before the base disposes, so a removal raised during
        /// or after disposal no longer pushes a command for this element.
        /// </summary>
        protected override void Dispose()
        {
            Oscilloscope footerBD = mNORREFENControl as Oscilloscope;
            if (footerBD != null)
            {
                // Unsubscribe before base disposal, matching the subscription in the constructor.
                footerBD.ChannelRemoved -= Oscilloscope_ChannelRemoved;
            }

            base.Dispose();
        }
        #endregion

        //####################################################################################################
        #region Properties
        //====================================================================================================

        public ToolStripMenuItem[] getElementAlternatives()
        {
            // Builds the right-click list of element types this scope can be turned into. Each
            // item uses onMeasurementElementChange as its click handler and carries its target
            // type in Tag.
            MeasurementZGChartElement oscElement = mMeasurementElement as MeasurementZGChartElement;
            // An element with more than one channel offers no alternative types, so the menu is
            // empty.
            if (oscElement.ChartMeasurements.Count() > 1)
            {
                return new ToolStripMenuItem[] { };
            }

            List<ToolStripMenuItem> local = new List<ToolStripMenuItem>();

            // Each item's Tag holds the target element type that onMeasurementElementChange
            // switches to.
            ToolStripMenuItem item = new ToolStripMenuItem(Resources.strMuVCircularGauge, Resources.gauge_16, onMeasurementElementChange);
            item.Tag = typeof(MeasurementGaugeElement);
            local.Add(item);

            item = new ToolStripMenuItem(Resources.strMuVHorzGauge, Resources.horiz_bargraph_16, onMeasurementElementChange);
            item.Tag = typeof(MeasurementHorizBargraphElement);
            local.Add(item);

            item = new ToolStripMenuItem(Resources.strMuVTempGauge, Resources.temp_16, onMeasurementElementChange);
            item.Tag = typeof(MeasurementTempElement);
            local.Add(item);

            item = new ToolStripMenuItem(Resources.strMuVVertGauge, Resources.vert_bargraph_16, onMeasurementElementChange);
            item.Tag = typeof(MeasurementVertBargraphElement);
            local.Add(item);

            item = new ToolStripMenuItem(Resources.strMuVMeasLabel, Resources.muv_element_02_16x16, onMeasurementElementChange);
            item.Tag = typeof(MeasurementChannelElement);
            local.Add(item);

            item = new ToolStripMenuItem(Resources.strMuVNumGauge, Resources.numeric_indicator_16, onMeasurementElementChange);
            item.Tag = typeof(MeasurementNumericElement);
            local.Add(item);

            item = new ToolStripMenuItem(Resources.strMuVBitLED, Resources.fehlerbit_element_16x16, onMeasurementElementChange);
            item.Tag = typeof(MeasurementBitElement);
            local.Add(item);

            return local.ToArray();
        }

        /// <summary>
        /// Routes a property write by the runtime type of target. MeasurementElement and Control
        /// targets go to the overrides below. ChartMeasurement and Channel targets go to the
        /// private per-channel overloads. For any other target type nothing is called, false is
        /// returned and valueOld keeps whatever the caller passed in. The result tells callers such
        /// as onPropertyChangedCTRL whether a change happened and whether valueOld now holds the
        /// previous value.
        /// </summary>
        public override bool setProperty(Object target, String name, Object valueNew, ref Object valueOld)
        {
            bool result = false;
            if (target is MeasurementElement)
            {
                result = setPropertyMEAS(target as MeasurementElement, name, valueNew, ref valueOld);
            }
            else if (target is Control)
            {
                result = setPropertyCTRL(target as Control, name, valueNew, ref valueOld);
            }
            else if (target is MeasurementZGChartElement.ChartMeasurement)
            {
                // A ChartMeasurement is not a MeasurementElement, so the owning element is
                // notified explicitly after a successful change.
                result = setPropertyMEAS(target as MeasurementZGChartElement.ChartMeasurement, name, valueNew, ref valueOld);
                if (result)
                {
                    mMeasurementElement.changedBoxElementValue(mMeasurementElement);
                }
            }
            else if (target is Channel)
            {
                // Channel is not a Control, so per-channel control properties are routed to the
                // private overload.
                result = setPropertyCTRL(target as Channel, name, valueNew, ref valueOld);
            }

            return result;
        }

        /// <summary>
        /// Receives labels dropped onto the scope. mMouseButtonDrop, kept by the base, decides
        /// between the direct link and the add/replace menu.
        /// </summary>
        public override void addElementLABL(BoxElementSet labels)
        {
            // A right-button drop opens the add/replace menu instead of linking directly. Any
            // previous menu is disposed first.
            if (mMouseButtonDrop == MouseButtons.Right)
            {
                MenuContextManager?.Dispose();
                MenuContextManager = new ContextManagerOSCI(this, labels);
                return;
            }

            // A drop with any other button, including the left one, links the labels through the
            // base behaviour without asking.
            base.addElementLABL(labels);
        }
        #endregion

        //####################################################################################################
        #region Ribbon
        //====================================================================================================
        public override void RefreshRibbonContent(RibbonResource resources)
        {
            // The seven element types passed here are the same as the Tag types in
            // getElementAlternatives, so the ribbon and the context menu offer the same conversion
            // targets. The base runs first so its own ribbon state is in place before these items
            // are added.
            base.RefreshRibbonContent(resources);
            AddChangeToItem(typeof(MeasurementGaugeElement), resources.btnCMChangeToCircular);
            AddChangeToItem(typeof(MeasurementHorizBargraphElement), resources.btnCMChangeToHorzBarGraph);
            AddChangeToItem(typeof(MeasurementTempElement), resources.btnCMChangeToTemperatur);
            AddChangeToItem(typeof(MeasurementVertBargraphElement), resources.btnCMChangeToVertBarGraph);
            AddChangeToItem(typeof(MeasurementChannelElement), resources.btnCMChangeToChannel);
            AddChangeToItem(typeof(MeasurementNumericElement), resources.btnCMChangeToNumeric);
            AddChangeToItem(typeof(MeasurementBitElement), resources.btnCMChangeToBit);
            // The "change to" dropdown is enabled only if at least one item was linked into it
            // above.
            resources.btnCMArrangementChangeTo.Enabled = resources.btnCMArrangementChangeTo.ItemLinks.Count > 0;
        }

        public override void RegisterRibbonHandler(RibbonResource resources)
        {
            base.RegisterRibbonHandler(resources);
            // Every handler added here must be removed in UnregisterRibbonHandler, or repeated
            // registration would fire onChangeTo several times.
            resources.btnCMChangeToCircular.ItemClick += onChangeTo;
            resources.btnCMChangeToHorzBarGraph.ItemClick += onChangeTo;
            resources.btnCMChangeToTemperatur.ItemClick += onChangeTo;
            resources.btnCMChangeToVertBarGraph.ItemClick += onChangeTo;
            resources.btnCMChangeToBit.ItemClick += onChangeTo;
            resources.btnCMChangeToNumeric.ItemClick += onChangeTo;
            resources.btnCMChangeToChannel.ItemClick += onChangeTo;
        }

        /// <summary>
        /// Removes the seven handlers added in RegisterRibbonHandler, button for button. All of
        /// them share the single onChangeTo handler. Removing a delegate that was never added
        /// leaves a .NET event unchanged, so calling this without a prior registration does no harm
        /// to the event lists.
        /// </summary>
        public override void UnregisterRibbonHandler(RibbonResource resources)
        {
            base.UnregisterRibbonHandler(resources);
            resources.btnCMChangeToCircular.ItemClick -= onChangeTo;
            resources.btnCMChangeToHorzBarGraph.ItemClick -= onChangeTo;
            resources.btnCMChangeToTemperatur.ItemClick -= onChangeTo;
            resources.btnCMChangeToVertBarGraph.ItemClick -= onChangeTo;
            resources.btnCMChangeToBit.ItemClick -= onChangeTo;
            resources.btnCMChangeToNumeric.ItemClick -= onChangeTo;
            resources.btnCMChangeToChannel.ItemClick -= onChangeTo;
        }
        #endregion

        //####################################################################################################
        #region NORREFEN-Handling
        //====================================================================================================
        protected override void onPropertyChangedCTRL(object norrefenObj, String propertyName, object valueNew)
        {
            // Properties of the scope itself go to the base. Per-channel changes are written to
            // the matching ChartMeasurement and recorded with the old value in the sheet's
            // transaction list.
            if (norrefenObj == mNORREFENControl)
            {
                base.onPropertyChangedCTRL(norrefenObj, propertyName, valueNew);
            }
            else
            {
                // A sender that is neither the scope nor a Channel falls through both branches and
                // is ignored.
                Channel channel = norrefenObj as Channel;
                if (channel != null)
                {
                    MeasurementZGChartElement.ChartMeasurement cm = getChannelRepresenter(channel);
                    // A channel without a ChartMeasurement, such as an untagged one, is ignored.
                    if (cm != null)
                    {
                        // s is taken with an as-cast. The transaction entry is built only when
                        // setProperty reports a change, and it then holds both the new value and
                        // the old one captured through the ref parameter.
                        NORREFENMeasurementSheet s = mSheet as NORREFENMeasurementSheet;
                        Object old = null;
                        // setProperty routes cm to the private ChartMeasurement overload and, on
                        // success, calls changedBoxElementValue on the owning element. So a single
                        // channel edit on the control updates the model and notifies the element
                        // before the transaction is recorded.
                        if (setProperty(cm, propertyName, valueNew, ref old))
                        {
                            s.addToTransactionList(new CmdValueChangedByCtrl(this, cm, propertyName, valueNew, old));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the model onto the control in a fixed order. First every linked measurement gets
        /// a channel with current settings. Then channels with no matching ChartMeasurement are
        /// removed. Then scope-wide settings are written. Then axis indices are set, once all
        /// channels exist. Finally Running is reassigned. This ordering lets the axis step find
        /// every channel it needs.
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            // The base writes its common settings first. The oscilloscope-specific values below
            // are written after it, on top of whatever it set.
            base.SetPropertiesCtrl();

            Oscilloscope a2l = mNORREFENControl as Oscilloscope;
            MeasurementZGChartElement norrefenElement = mMeasurementElement as MeasurementZGChartElement;
            // When either cast fails, only the base settings are applied and the channel list is
            // left untouched.
            if ((a2l == null) || (norrefenElement == null))
            {
                return;
            }

            // First pass: make sure each linked measurement has a control channel, then copy the
            // stored per-channel settings onto it.
            for (int i = 0; i < norrefenElement.ChartMeasurements.Count(); i++)
            {
                MeasurementZGChartElement.ChartMeasurement cm = norrefenElement.ChartMeasurements.ElementAt(i);
                if ((cm != null) && (cm.Measurement != null))
                {
                    // name is used only to construct a new channel. The later assignment of
                    // cm.Name overwrites the channel name on every sync, for new and existing
                    // channels alike.
                    String name = ((IExtendedA2lName)cm.Measurement).getExtendedA2lName();
                    IChannelMeasurement toCreate = cm.Measurement;
                    if (toCreate != null)
                    {
                        bool create = false;
                        // Channels are matched to measurements by reference through Tag. A new
                        // channel must get its Tag before it is added, or the next lookup would
                        // create a duplicate.
                        Channel channel = getNORREFENChannel(toCreate);
                        if (channel == null)
                        {
                            channel = new Channel(name);
                            channel.Tag = toCreate;
                            create = true;
                        }

                        if (create)
                        {
                            a2l.ChannelsY.Add(channel);
                        }

                        // Every stored per-channel setting is copied on each sync, not only for
                        // new channels. After this block the control channel matches its
                        // ChartMeasurement field by field.
                        channel.ScaleBrush = cm.ScaleBrush;
                        channel.AlarmBrush = cm.AlarmBrush;
                        channel.AlarmHigh = cm.AlarmHigh;
                        channel.AlarmHighEnabled = cm.AlarmHighEnabled;
                        channel.AlarmLow = cm.AlarmLow;
                        channel.AlarmLowEnabled = cm.AlarmLowEnabled;
                        channel.DecimalPlaces = cm.DecimalPlaces;
                        channel.EllipseFill = cm.EllipseFill;
                        channel.EllipseSize = cm.EllipseSize;
                        channel.EllipseStroke = cm.EllipseStroke;
                        channel.EllipseStrokeThickness = cm.EllipseStrokeThickness;
                        channel.EllipseVisible = cm.EllipseVisible;
                        channel.HighlightLine = cm.HighlightLine;
                        channel.LineThickness = cm.LineThickness;
                        channel.Name = cm.Name;
                        channel.NameFontFamily = cm.NameFontFamily;
                        channel.NameFontSize = cm.NameFontSize;
                        channel.Opacity = cm.Opacity;
                        channel.Unit = cm.Unit;
                        channel.UnitFontFamily = cm.UnitFontFamily;
                        channel.UnitFontSize = cm.UnitFontSize;
                        channel.Enabled = cm.Enabled;
                        channel.Minimum = cm.Minimum;
                        channel.Maximum = cm.Maximum;
                    }
                }
            }

            // Remove all not needed measurments.
            for (int i = a2l.ChannelsY.Count - 1; i >= 0; i--)
            {
                // Walking from the end keeps the indices of channels not yet visited stable while
                // entries are removed. A channel is kept only when getMeasurementFromChannel finds
                // a ChartMeasurement for its Tag. A Tag that is not an IChannelMeasurement is
                // looked up as null, which matches only a ChartMeasurement whose Measurement is
                // null.
                Channel channel = a2l.ChannelsY[i];
                MeasurementZGChartElement.ChartMeasurement channelRepresenter = getMeasurementFromChannel(channel.Tag as IChannelMeasurement);
                if (channelRepresenter == null)
                {
                    a2l.ChannelsY.Remove(a2l.ChannelsY[i]);
                }
            }

            // Scope-wide settings are copied only after the channel list is settled. None of these
            // assignments depend on the channels.
            a2l.AutoScale = norrefenElement.AutoScale;
            // Only the X offset is stored on the element. Y is kept from the control.
            a2l.AutoScrollOffset = new Point(norrefenElement.AutoScrollOffsetX, a2l.AutoScrollOffset.Y);
            a2l.Cache = norrefenElement.Cache;
            a2l.DecimalPlaces = norrefenElement.DecimalPlaces;
            a2l.KeyboardOffsetX = norrefenElement.KeyboardOffsetX;
            a2l.KeyboardOffsetY = norrefenElement.KeyboardOffsetY;
            a2l.Reticle1Brush = norrefenElement.Reticle1Brush;
            a2l.Reticle1Thickness = norrefenElement.Reticle1Thickness;
            a2l.Reticle2Brush = norrefenElement.Reticle2Brush;
            a2l.Reticle2Thickness = norrefenElement.Reticle2Thickness;
            a2l.ReticleInfoBackground = norrefenElement.ReticleInfoBackground;
            a2l.ReticleInfoOpacity = norrefenElement.ReticleInfoOpacity;
            a2l.ReticleSnap = norrefenElement.ReticleSnap;
            a2l.ReticleSnapsToPoints = norrefenElement.ReticleSnapsToPoints;
            a2l.ScaleLineLength = norrefenElement.ScaleLineLength;
            a2l.ScaleSubLineLength = norrefenElement.ScaleSubLineLength;
            a2l.ScaleThickness = norrefenElement.ScaleThickness;
            a2l.XAxisScaleBrush = norrefenElement.XAxisScaleBrush;
            a2l.XAxisScaleName = norrefenElement.XAxisScaleName;
            a2l.XAxisScaleNameFontSize = norrefenElement.XAxisScaleNameFontSize;
            a2l.XAxisScaleSegments = norrefenElement.XAxisScaleSegments;
            a2l.XAxisScaleSubSegments = norrefenElement.XAxisScaleSubSegments;
            a2l.XAxisScaleUnit = norrefenElement.XAxisScaleUnit;
            a2l.XAxisScaleUnitFontSize = norrefenElement.XAxisScaleUnitFontSize;
            a2l.YAxisScaleSegments = norrefenElement.YAxisScaleSegments;
            a2l.YAxisScaleSubSegments = norrefenElement.YAxisScaleSubSegments;
            a2l.ScopeBackground = norrefenElement.ScopeBackground;
            a2l.ScopeGridBrush = norrefenElement.ScopeGridBrush;
            a2l.LegendBackground = norrefenElement.LegendBackground;
            a2l.ScopeGridOpacity = norrefenElement.ScopeGridOpacity;
            a2l.ScopeGridThickness = norrefenElement.ScopeGridThickness;
            a2l.ScopeSubGridBrush = norrefenElement.ScopeSubGridBrush;
            a2l.ScopeSubGridOpacity = norrefenElement.ScopeSubGridOpacity;
            a2l.ScopeSubGridThickness = norrefenElement.ScopeSubGridThickness;
            a2l.PlotStyle = norrefenElement.PlotStyle;
            a2l.ShowLegend = norrefenElement.ShowLegend;
            a2l.LegendOpacity = norrefenElement.LegendOpacity;
            a2l.XAxisScaleInterval = norrefenElement.XAxisScaleInterval;
            a2l.TitleVisible = norrefenElement.TitleVisible;
            a2l.Title = norrefenElement.Title;
            a2l.TitleFont = norrefenElement.TitleFont;
            a2l.TitleForeColor = norrefenElement.TitleForeColor;
            a2l.TitleBackColor = norrefenElement.TitleBackColor;

            // The axis is assigned after all channels exist. An AxisIndex of -1 leaves the
            // control's axis as it is, and equal values are not rewritten.
            for (int index = 0; index < norrefenElement.ChartMeasurements.Count(); index++)
            {
                MeasurementZGChartElement.ChartMeasurement channelRepresenter = norrefenElement.ChartMeasurements.ElementAt(index);
                IChannelMeasurement channel = channelRepresenter.Measurement;
                if (channel != null)
                {
                    Channel norrefenChannel = getNORREFENChannel(channel);
                    if ((channelRepresenter.AxisIndex > -1) && !Equals(norrefenChannel.AxisIndex, channelRepresenter.AxisIndex))
                    {
                        norrefenChannel.AxisIndex = channelRepresenter.AxisIndex;
                    }
                }
            }

            // Running should update running all references correctly.
            a2l.Running = a2l.Running;
        }

        /// <summary>
        /// Asks the base first, so names it handles never reach the switch below. Otherwise the
        /// value is written to this wrapper's chart element, which is mMeasurementElement and not
        /// the element parameter, and the previous value is returned through valueOld. Each case
        /// unboxes valueNew to an exact type. For example, a boxed int 3 sent for ReticleSnap
        /// throws InvalidCastException instead of returning false, because unboxing needs a double.
        /// An unknown name returns false.
        /// </summary>
        protected override bool setPropertyMEAS(MeasurementElement element, String name, Object valueNew, ref Object valueOld)
        {
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
            {
                return true;
            }

            MeasurementZGChartElement oscElement = mMeasurementElement as MeasurementZGChartElement;
            if (oscElement == null)
            {
                return false;
            }

            // The ScaleX* and XAxisScale* names are aliases, so names coming from either the
            // element or the control map to the same setting.
            switch (name)
            {
                case "AutoScale":
                    // Every case follows the same pattern: capture the old value for the caller,
                    // cast and assign the new one, and return true so no later case or fallback
                    // runs.
                    valueOld = oscElement.AutoScale;
                    oscElement.AutoScale = (bool)valueNew;
                    return true;
                // A Point value stores only its X component.
                case "AutoScrollOffset":
                    valueOld = oscElement.AutoScrollOffsetX;
                    oscElement.AutoScrollOffsetX = ((Point)valueNew).X;
                    return true;
                case "AutoScrollOffsetX":
                    valueOld = oscElement.AutoScrollOffsetX;
                    oscElement.AutoScrollOffsetX = (int)valueNew;
                    return true;
                case "Cache":
                    valueOld = oscElement.Cache;
                    oscElement.Cache = (int)valueNew;
                    return true;
                case "DecimalPlaces":
                    valueOld = oscElement.DecimalPlaces;
                    oscElement.DecimalPlaces = (int)valueNew;
                    return true;
                case "KeyboardOffsetX":
                    valueOld = oscElement.KeyboardOffsetX;
                    oscElement.KeyboardOffsetX = (int)valueNew;
                    return true;
                case "KeyboardOffsetY":
                    valueOld = oscElement.KeyboardOffsetY;
                    oscElement.KeyboardOffsetY = (int)valueNew;
                    return true;
                case "Reticle1Brush":
                    valueOld = oscElement.Reticle1Brush;
                    oscElement.Reticle1Brush = (Color)valueNew;
                    return true;
                case "Reticle1Thickness":
                    valueOld = oscElement.Reticle1Thickness;
                    oscElement.Reticle1Thickness = (double)valueNew;
                    return true;
                case "Reticle2Brush":
                    valueOld = oscElement.Reticle2Brush;
                    oscElement.Reticle2Brush = (Color)valueNew;
                    return true;
                case "Reticle2Thickness":
                    valueOld = oscElement.Reticle2Thickness;
                    oscElement.Reticle2Thickness = (double)valueNew;
                    return true;
                case "ReticleInfoBackground":
                    valueOld = oscElement.ReticleInfoBackground;
                    oscElement.ReticleInfoBackground = (Color)valueNew;
                    return true;
                case "ReticleInfoOpacity":
                    valueOld = oscElement.ReticleInfoOpacity;
                    oscElement.ReticleInfoOpacity = (double)valueNew;
                    return true;
                case "ReticleSnap":
                    valueOld = oscElement.ReticleSnap;
                    oscElement.ReticleSnap = (double)valueNew;
                    return true;
                case "ReticleSnapsToPoints":
                    valueOld = oscElement.ReticleSnapsToPoints;
                    oscElement.ReticleSnapsToPoints = (bool)valueNew;
                    return true;
                case "ScaleLineLength":
                    valueOld = oscElement.ScaleLineLength;
                    oscElement.ScaleLineLength = (double)valueNew;
                    return true;
                case "ScaleSubLineLength":
                    valueOld = oscElement.ScaleSubLineLength;
                    oscElement.ScaleSubLineLength = (double)valueNew;
                    return true;
                case "ScaleThickness":
                    valueOld = oscElement.ScaleThickness;
                    oscElement.ScaleThickness = (double)valueNew;
                    return true;
                case "ScaleXBrush":
                case "XAxisScaleBrush":
                    valueOld = oscElement.XAxisScaleBrush;
                    oscElement.XAxisScaleBrush = (Color)valueNew;
                    return true;
                case "ScaleXInterval":
                case "XAxisScaleInterval":
                    valueOld = oscElement.XAxisScaleInterval;
                    oscElement.XAxisScaleInterval = (double)valueNew;
                    return true;
                case "ScaleXName":
                case "XAxisScaleName":
                    valueOld = oscElement.XAxisScaleName;
                    oscElement.XAxisScaleName = (String)valueNew;
                    return true;
                case "ScaleXNameFontSize":
                case "XAxisScaleNameFontSize":
                    valueOld = oscElement.XAxisScaleNameFontSize;
                    oscElement.XAxisScaleNameFontSize = (double)valueNew;
                    return true;
                case "ScaleXSegments":
                case "XAxisScaleSegments":
                    valueOld = oscElement.XAxisScaleSegments;
                    oscElement.XAxisScaleSegments = (int)valueNew;
                    return true;
                case "ScaleXSubSegments":
                case "XAxisScaleSubSegments":
                    valueOld = oscElement.XAxisScaleSubSegments;
                    oscElement.XAxisScaleSubSegments = (int)valueNew;
                    return true;
                case "ScaleXUnit":
                case "XAxisScaleUnit":
                    valueOld = oscElement.XAxisScaleUnit;
                    oscElement.XAxisScaleUnit = (String)valueNew;
                    return true;
                case "ScaleXUnitFontSize":
                case "XAxisScaleUnitFontSize":
                    valueOld = oscElement.XAxisScaleUnitFontSize;
                    oscElement.XAxisScaleUnitFontSize = (double)valueNew;
                    return true;
                case "ScaleYSegments":
                case "YAxisScaleSegments":
                    valueOld = oscElement.YAxisScaleSegments;
                    oscElement.YAxisScaleSegments = (int)valueNew;
                    return true;
                case "ScaleYSubSegments":
                case "YAxisScaleSubSegments":
                    valueOld = oscElement.YAxisScaleSubSegments;
                    oscElement.YAxisScaleSubSegments = (int)valueNew;
                    return true;
                case "ScopeBackground":
                    valueOld = oscElement.ScopeBackground;
                    oscElement.ScopeBackground = (Color)valueNew;
                    return true;
                case "ScopeGridBrush":
                    valueOld = oscElement.ScopeGridBrush;
                    oscElement.ScopeGridBrush = (Color)valueNew;
                    return true;
                case "LegendBackground":
                    valueOld = oscElement.LegendBackground;
                    oscElement.LegendBackground = (Color)valueNew;
                    return true;
                case "ScopeGridOpacity":
                    valueOld = oscElement.ScopeGridOpacity;
                    oscElement.ScopeGridOpacity = (double)valueNew;
                    return true;
                case "ScopeGridThickness":
                    valueOld = oscElement.ScopeGridThickness;
                    oscElement.ScopeGridThickness = (double)valueNew;
                    return true;
                case "ScopeSubGridBrush":
                    valueOld = oscElement.ScopeSubGridBrush;
                    oscElement.ScopeSubGridBrush = (Color)valueNew;
                    return true;
                case "ScopeSubGridOpacity":
                    valueOld = oscElement.ScopeSubGridOpacity;
                    oscElement.ScopeSubGridOpacity = (double)valueNew;
                    return true;
                case "ScopeSubGridThickness":
                    valueOld = oscElement.ScopeSubGridThickness;
                    oscElement.ScopeSubGridThickness = (double)valueNew;
                    return true;
                case "PlotStyle":
                    valueOld = oscElement.PlotStyle;
                    oscElement.PlotStyle = (PlotStyles)valueNew;
                    return true;
                case "ShowLegend":
                    valueOld = oscElement.ShowLegend;
                    oscElement.ShowLegend = (bool)valueNew;
                    return true;
                case "LegendOpacity":
                    valueOld = oscElement.LegendOpacity;
                    oscElement.LegendOpacity = (double)valueNew;
                    return true;
                case "Axes":
                    // Axes is handled only on the element side. setPropertyCTRL has no Axes case,
                    // and SetPropertiesCtrl does not copy Axes onto the control, so this change
                    // stays in the model.
                    valueOld = oscElement.Axes;
                    oscElement.Axes = (ObservableCollection<Axis>)valueNew;
                    return true;
                case "Running":
                    // Running is stored on the element, but SetPropertiesCtrl does not copy it to
                    // the control. It only reassigns the control's own Running value.
                    valueOld = oscElement.Running;
                    oscElement.Running = (bool)valueNew;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Control-side counterpart of setPropertyMEAS. It uses the same base-first order and the
        /// same alias pairs, but writes to mNORREFENControl as an Oscilloscope instead of to the
        /// element. Only scope-wide names are handled here. Per-channel names arrive through the
        /// Channel overload selected in setProperty. Casts are strict unboxing as in the element
        /// version.
        /// </summary>
        protected override bool setPropertyCTRL(Control ctrl, String name, Object valueNew, ref Object valueOld)
        {
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
            {
                return true;
            }

            Oscilloscope a2l = mNORREFENControl as Oscilloscope;
            if (a2l == null)
            {
                return false;
            }

            switch (name)
            {
                case "AutoScale":
                    valueOld = a2l.AutoScale;
                    a2l.AutoScale = (bool)valueNew;
                    return true;
                // Setting X alone keeps the current Y of the offset.
                case "AutoScrollOffsetX":
                    // valueOld here is the whole previous Point, while valueNew is a single int.
                    // Undoing this change therefore hands back a Point for a name that expects an
                    // int.
                    valueOld = a2l.AutoScrollOffset;
                    a2l.AutoScrollOffset = new Point((int)valueNew, a2l.AutoScrollOffset.Y);
                    return true;
                // Here the whole Point is taken, unlike the element, which keeps only X.
                case "AutoScrollOffset":
                    valueOld = a2l.AutoScrollOffset;
                    a2l.AutoScrollOffset = (Point)valueNew;
                    return true;
                case "Cache":
                    valueOld = a2l.Cache;
                    a2l.Cache = (int)valueNew;
                    return true;
                case "DecimalPlaces":
                    valueOld = a2l.DecimalPlaces;
                    a2l.DecimalPlaces = (int)valueNew;
                    return true;
                case "KeyboardOffsetX":
                    valueOld = a2l.KeyboardOffsetX;
                    a2l.KeyboardOffsetX = (int)valueNew;
                    return true;
                case "KeyboardOffsetY":
                    valueOld = a2l.KeyboardOffsetY;
                    a2l.KeyboardOffsetY = (int)valueNew;
                    return true;
                case "Reticle1Brush":
                    valueOld = a2l.Reticle1Brush;
                    a2l.Reticle1Brush = (Color)valueNew;
                    return true;
                case "Reticle1Thickness":
                    valueOld = a2l.Reticle1Thickness;
                    a2l.Reticle1Thickness = (double)valueNew;
                    return true;
                case "Reticle2Brush":
                    valueOld = a2l.Reticle2Brush;
                    a2l.Reticle2Brush = (Color)valueNew;
                    return true;
                case "Reticle2Thickness":
                    valueOld = a2l.Reticle2Thickness;
                    a2l.Reticle2Thickness = (double)valueNew;
                    return true;
                case "ReticleInfoBackground":
                    valueOld = a2l.ReticleInfoBackground;
                    a2l.ReticleInfoBackground = (Color)valueNew;
                    return true;
                case "ReticleInfoOpacity":
                    valueOld = a2l.ReticleInfoOpacity;
                    a2l.ReticleInfoOpacity = (double)valueNew;
                    return true;
                case "ReticleSnap":
                    valueOld = a2l.ReticleSnap;
                    a2l.ReticleSnap = (double)valueNew;
                    return true;
                case "ReticleSnapsToPoints":
                    valueOld = a2l.ReticleSnapsToPoints;
                    a2l.ReticleSnapsToPoints = (bool)valueNew;
                    return true;
                case "ScaleLineLength":
                    valueOld = a2l.ScaleLineLength;
                    a2l.ScaleLineLength = (double)valueNew;
                    return true;
                case "ScaleSubLineLength":
                    valueOld = a2l.ScaleSubLineLength;
                    a2l.ScaleSubLineLength = (double)valueNew;
                    return true;
                case "ScaleThickness":
                    valueOld = a2l.ScaleThickness;
                    a2l.ScaleThickness = (double)valueNew;
                    return true;
                case "ScaleXBrush":
                case "XAxisScaleBrush":
                    valueOld = a2l.XAxisScaleBrush;
                    a2l.XAxisScaleBrush = (Color)valueNew;
                    return true;
                case "ScaleXInterval":
                case "XAxisScaleInterval":
                    valueOld = a2l.XAxisScaleInterval;
                    a2l.XAxisScaleInterval = (double)valueNew;
                    return true;
                case "ScaleXName":
                case "XAxisScaleName":
                    valueOld = a2l.XAxisScaleName;
                    a2l.XAxisScaleName = (String)valueNew;
                    return true;
                case "ScaleXNameFontSize":
                case "XAxisScaleNameFontSize":
                    valueOld = a2l.XAxisScaleNameFontSize;
                    a2l.XAxisScaleNameFontSize = (double)valueNew;
                    return true;
                case "ScaleXSegments":
                case "XAxisScaleSegments":
                    valueOld = a2l.XAxisScaleSegments;
                    a2l.XAxisScaleSegments = (int)valueNew;
                    return true;
                case "ScaleXSubSegments":
                case "XAxisScaleSubSegments":
                    valueOld = a2l.XAxisScaleSubSegments;
                    a2l.XAxisScaleSubSegments = (int)valueNew;
                    return true;
                case "ScaleXUnit":
                case "XAxisScaleUnit":
                    valueOld = a2l.XAxisScaleUnit;
                    a2l.XAxisScaleUnit = (String)valueNew;
                    return true;
                case "ScaleXUnitFontSize":
                case "XAxisScaleUnitFontSize":
                    valueOld = a2l.XAxisScaleUnitFontSize;
                    a2l.XAxisScaleUnitFontSize = (double)valueNew;
                    return true;
                case "ScaleYSegments":
                case "YAxisScaleSegments":
                    valueOld = a2l.YAxisScaleSegments;
                    a2l.YAxisScaleSegments = (int)valueNew;
                    return true;
                case "ScaleYSubSegments":
                case "YAxisScaleSubSegments":
                    valueOld = a2l.YAxisScaleSubSegments;
                    a2l.YAxisScaleSubSegments = (int)valueNew;
                    return true;
                case "ScopeBackground":
                    valueOld = a2l.ScopeBackground;
                    a2l.ScopeBackground = (Color)valueNew;
                    return true;
                case "ScopeGridBrush":
                    valueOld = a2l.ScopeGridBrush;
                    a2l.ScopeGridBrush = (Color)valueNew;
                    return true;
                case "LegendBackground":
                    valueOld = a2l.LegendBackground;
                    a2l.LegendBackground = (Color)valueNew;
                    return true;
                case "ScopeGridOpacity":
                    valueOld = a2l.ScopeGridOpacity;
                    a2l.ScopeGridOpacity = (double)valueNew;
                    return true;
                case "ScopeGridThickness":
                    valueOld = a2l.ScopeGridThickness;
                    a2l.ScopeGridThickness = (double)valueNew;
                    return true;
                case "ScopeSubGridBrush":
                    valueOld = a2l.ScopeSubGridBrush;
                    a2l.ScopeSubGridBrush = (Color)valueNew;
                    return true;
                case "ScopeSubGridOpacity":
                    valueOld = a2l.ScopeSubGridOpacity;
                    a2l.ScopeSubGridOpacity = (double)valueNew;
                    return true;
                case "ScopeSubGridThickness":
                    valueOld = a2l.ScopeSubGridThickness;
                    a2l.ScopeSubGridThickness = (double)valueNew;
                    return true;
                case "PlotStyle":
                    valueOld = a2l.PlotStyle;
                    a2l.PlotStyle = (PlotStyles)valueNew;
                    return true;
                case "ShowLegend":
                    valueOld = a2l.ShowLegend;
                    a2l.ShowLegend = (bool)valueNew;
                    return true;
                case "LegendOpacity":
                    valueOld = a2l.LegendOpacity;
                    a2l.LegendOpacity = (double)valueNew;
                    return true;
                case "Running":
                    valueOld = a2l.Running;
                    a2l.Running = (bool)valueNew;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Runs once per update cycle. For each linked channel that has a control channel, it
        /// fetches history newer than the last fetch and converts timestamps to seconds from
        /// mStartRunningTime. It then adds the points to the control and remembers the newest raw
        /// timestamp. After all channels, it sets the measurement state and draws only if some
        /// channel returned history.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            MeasurementZGChartElement oscElement = mMeasurementElement as MeasurementZGChartElement;
            Oscilloscope a2l = mNORREFENControl as Oscilloscope;

            // The whole cycle runs inside the try. Any exception, from a failed cast to a failing
            // history fetch, ends the cycle at that point and is not passed to the caller.
            try
            {
                // start is reassigned for each channel below, so this initial value is not used as
                // a channel's start.
                DateTime start = mStartRunningTime;
                // Set once any channel returns at least one history value. It is the only thing
                // that decides whether Draw runs this cycle.
                bool isAdded = false;
                for (int index = 0; index < oscElement.ChartMeasurements.Count(); index++)
                {
                    IChannelMeasurement channel = oscElement.ChartMeasurements.ElementAt(index).Measurement;
                    if (channel != null)
                    {
                        // Measurements that have no tagged channel on the control are skipped, get
                        // no mAddedTimeStamps entry, and so still fetch their full history once a
                        // channel appears.
                        Channel norrefenChannel = getNORREFENChannel(channel);
                        if (norrefenChannel != null)
                        {
                            // When the channel has no entry yet, TryGetValue overwrites start with
                            // DateTime.MinValue, so the whole history is requested. Otherwise
                            // start is the last fetched timestamp, raised to at least
                            // mStartRunningTime.
                            if (mAddedTimeStamps.TryGetValue(channel, out start))
                            {
                                // Example: with mStartRunningTime at T and a stored timestamp of
                                // T+3 s, start stays T+3 s. A stored timestamp of T-2 s would be
                                // raised to T.
                                start = start > mStartRunningTime ? start : mStartRunningTime;
                            }

                            HistoryValue[] historyValues = channel.GetHistoryValues(true, start);
                            DateTime last = start;
                            Double lastXValue = 0;

                            // The buffers are shared by all channels and cleared for each one.
                            // AddValueRange receives array copies, not the lists.
                            mXValues.Clear();
                            mYValues.Clear();
                            for (int idx = 0; idx < historyValues.Length; idx++)
                            {
                                HistoryValue historyValue = historyValues[idx];
                                // X is seconds since mStartRunningTime. Example: a value stamped
                                // 2.5 s after that moment plots at x = 2.5. Points at or before
                                // mStartRunningTime give x <= 0 and are dropped.
                                Double xValue = historyValue.Time.Subtract(mStartRunningTime).TotalSeconds;
                                if ((xValue <= 0) || (xValue <= lastXValue))
                                {
                                    // Drop none changes.
                                    continue;
                                }

                                mXValues.Add(xValue);
                                mYValues.Add(historyValue.Value);
                            }

                            // AddValueRange is called even with two empty arrays, for example when
                            // every fetched value lies at or before mStartRunningTime.
                            a2l.AddValueRange(norrefenChannel, mXValues.ToArray(), mYValues.ToArray());

                            // The stored timestamp comes from the last raw history value, even if
                            // the filter dropped it. The next cycle then starts after it.
                            if (historyValues.Length != 0)
                            {
                                last = historyValues[historyValues.Length - 1].Time;
                                mAddedTimeStamps[channel] = last;
                                // isAdded depends on raw history, not on points that passed the
                                // filter, so Draw still runs when every fetched value was dropped.
                                isAdded = true;
                            }
                        }
                    }
                }

                // Red whenever the element has any chart measurement, linked or not. None only
                // when the list is empty.
                if (0 < oscElement.ChartMeasurements.Count())
                {
                    a2l.MeasurementStateType = MeasurementStateTypes.Red;
                }
                else
                {
                    a2l.MeasurementStateType = MeasurementStateTypes.None;
                }

                // The measurement state is updated on every cycle. Draw only runs when at least
                // one channel returned history.
                if (!isAdded)
                {
                    return;
                }

                // Draw runs at most once per cycle, after every channel has added its points, so
                // the control redraws with all channels updated together.
                a2l.Draw();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the caller's lists with the acquisition work this element needs. Every linked
        /// channel goes into toAdd with its desired rate. Channels linked on the previous call but
        /// gone now go into toRemove. toChange is not written. The result is true when either list
        /// ends up non-empty or a rate was taken over from another element. Entries already present
        /// in the caller's lists also count toward that result.
        /// </summary>
        internal override bool CheckMeasurements(List<IMeasurement> toRemove, List<MeasChannelAndRate> toAdd, List<MeasChannelAndRate> toChange)
        {
            MeasurementZGChartElement oscElement = mMeasurementElement as MeasurementZGChartElement;
            // Becomes mLinkedSources at the end, so the next call compares against exactly the
            // channels reported in this one.
            List<IMeasurement> cmsToHold = new List<IMeasurement>();
            bool changedToElement = false;

            if (oscElement == null)
            {
                return false;
            }

            for (int i = 0; i < oscElement.ChartMeasurements.Count(); i++)
            {
                MeasurementZGChartElement.ChartMeasurement cm = oscElement.ChartMeasurements.ElementAt(i);
                IChannelMeasurement channel = cm.Measurement;
                if (channel != null)
                {
                    // A rate taken from another element is adopted only while the desired rate on
                    // this element is unchanged. -1 means no other element measures the channel.
                    if (!oscElement.IsDesiredMeasurementRateChanged)
                    {
                        // Example: another element measures the channel at rate 100 and cm has 10,
                        // so cm becomes 100 and changedToElement is set. A returned -1, or an
                        // equal rate, leaves cm as it is.
                        int measurementRateFromExistingMeasurementElement = mSheet.getMeasurementRateFromExistingMeasurementElement(channel);
                        if ((measurementRateFromExistingMeasurementElement > -1) && !Equals(cm.DesiredMeasurementRate, measurementRateFromExistingMeasurementElement))
                        {
                            // Update change to if this element was changed.
                            cm.DesiredMeasurementRate = measurementRateFromExistingMeasurementElement;
                            changedToElement = true;
                        }
                    }

                    // Every linked channel is reported on each call, not just new ones.
                    toAdd.Add(new MeasChannelAndRate(channel, cm.DesiredMeasurementRate));
                    // A measurement linked on two ChartMeasurements is added twice to both toAdd
                    // and cmsToHold, once with each entry's rate.
                    cmsToHold.Add(channel);
                }
            }

            // Sources linked on the previous call but no longer present are reported for removal.
            // mLinkedSources is then replaced by the current set.
            foreach (IMeasurement source in mLinkedSources)
            {
                // Example: the last call held A and B and this call holds B and C. A goes to
                // toRemove, while C is already in toAdd because every current channel is.
                if (!cmsToHold.Contains(source))
                {
                    toRemove.Add(source);
                }
            }

            mLinkedSources = cmsToHold;
            // && binds tighter than ||, so this is (toAdd non-empty) or (toRemove non-empty), then
            // or-ed with changedToElement. Every linked channel is added to toAdd on each call, so
            // this returns true whenever any channel is linked.
            return ((toAdd != null) && (toAdd.Count > 0) || (toRemove != null) && (toRemove.Count > 0)) | changedToElement;
        }

        /// <summary>
        /// Gets the NORREFEN channel of a measurement.
        /// </summary>
        /// <param name="channel"></param>
        /// <returns>null if not found.</returns>
        private Channel getNORREFENChannel(IChannelMeasurement channel)
        {
            // Direct cast: this throws if the control is not an Oscilloscope.
            Oscilloscope a2l = (Oscilloscope)mNORREFENControl;
            // Matching is by reference between the measurement and each channel's Tag, and the
            // first match wins. A null argument matches the first channel whose Tag is null.
            foreach (Channel i in a2l.ChannelsY)
            {
                if (channel == i.Tag)
                {
                    return i;
                }
            }

            return null;
        }

        /// <summary>
        /// Return the channel representers measurement.
        /// </summary>
        /// <param name="channel">Measurement to find on the elements.</param>
        /// <returns>null if channel not found.</returns>
        private MeasurementZGChartElement.ChartMeasurement getMeasurementFromChannel(IChannelMeasurement channel)
        {
            MeasurementZGChartElement oscElement = mMeasurementElement as MeasurementZGChartElement;
            // The search runs backwards, so with duplicate measurements the last matching entry is
            // returned.
            for (int i = oscElement.ChartMeasurements.Count() - 1; i >= 0; i--)
            {
                MeasurementZGChartElement.ChartMeasurement cm = oscElement.ChartMeasurements.ElementAt(i);
                if (channel == cm.Measurement)
                {
                    return cm;
                }
            }

            return null;
        }

        /// <summary>
        /// Maps a control channel back to its model entry for onPropertyChangedCTRL. Unlike
        /// getMeasurementFromChannel, it searches forwards with Equals, so with duplicate
        /// measurements the first matching ChartMeasurement is returned.
        /// </summary>
        private MeasurementZGChartElement.ChartMeasurement getChannelRepresenter(Channel norrefenChannel)
        {
            if (norrefenChannel == null)
            {
                return null;
            }
            IChannelMeasurement channel = norrefenChannel.Tag as IChannelMeasurement;
            MeasurementZGChartElement oscElement = mMeasurementElement as MeasurementZGChartElement;
            if ((channel == null) || (oscElement == null))
            {
                return null;
            }

            // The lookup goes by the measurement in the Tag. A null Tag or a non-chart element
            // gives null.
            return oscElement.ChartMeasurements.FirstOrDefault(x => Equals(x.Measurement, channel));
        }

        /// <summary>
        /// Per-channel control setter, reached from setProperty when the target is a Channel. It
        /// uses the same capture-then-assign pattern as the scope-level setters. Colors, brushes
        /// and fonts here are System.Windows.Media types, so values must already be of those types
        /// or unboxing fails.
        /// </summary>
        private bool setPropertyCTRL(Channel channel, String name, Object valueNew, ref Object valueOld)
        {
            if (channel == null)
            {
                return false;
            }
            switch (name)
            {
                case "ScaleBrush":
                    valueOld = channel.ScaleBrush;
                    channel.ScaleBrush = (System.Windows.Media.Color)valueNew;
                    return true;
                case "AlarmBrush":
                    valueOld = channel.AlarmBrush;
                    channel.AlarmBrush = (System.Windows.Media.Brush)valueNew;
                    return true;
                case "AlarmHigh":
                    valueOld = channel.AlarmHigh;
                    channel.AlarmHigh = (Double)valueNew;
                    return true;
                case "AlarmHighEnabled":
                    valueOld = channel.AlarmHighEnabled;
                    channel.AlarmHighEnabled = (bool)valueNew;
                    return true;
                case "AlarmLow":
                    valueOld = channel.AlarmLow;
                    channel.AlarmLow = (Double)valueNew;
                    return true;
                case "AlarmLowEnabled":
                    valueOld = channel.AlarmLowEnabled;
                    channel.AlarmLowEnabled = (bool)valueNew;
                    return true;
                case "DecimalPlaces":
                    valueOld = channel.DecimalPlaces;
                    channel.DecimalPlaces = (int)valueNew;
                    return true;
                case "EllipseFill":
                    valueOld = channel.EllipseFill;
                    channel.EllipseFill = (System.Windows.Media.Color)valueNew;
                    return true;
                case "EllipseSize":
                    valueOld = channel.EllipseSize;
                    channel.EllipseSize = (Double)valueNew;
                    return true;
                case "EllipseStroke":
                    valueOld = channel.EllipseStroke;
                    channel.EllipseStroke = (System.Windows.Media.Color)valueNew;
                    return true;
                case "EllipseStrokeThickness":
                    valueOld = channel.EllipseStrokeThickness;
                    channel.EllipseStrokeThickness = (Double)valueNew;
                    return true;
                case "EllipseVisible":
                    valueOld = channel.EllipseVisible;
                    channel.EllipseVisible = (bool)valueNew;
                    return true;
                case "HighlightLine":
                    valueOld = channel.HighlightLine;
                    channel.HighlightLine = (bool)valueNew;
                    return true;
                case "LineThickness":
                    valueOld = channel.LineThickness;
                    channel.LineThickness = (Double)valueNew;
                    return true;
                case "Maximum":
                    valueOld = channel.Maximum;
                    channel.Maximum = (Double)valueNew;
                    return true;
                case "Minimum":
                    valueOld = channel.Minimum;
                    channel.Minimum = (Double)valueNew;
                    return true;
                case "Name":
                    valueOld = channel.Name;
                    channel.Name = (String)valueNew;
                    return true;
                case "NameFontFamily":
                    valueOld = channel.NameFontFamily;
                    channel.NameFontFamily = (System.Windows.Media.FontFamily)valueNew;
                    return true;
                case "NameFontSize":
                    valueOld = channel.NameFontSize;
                    channel.NameFontSize = (Double)valueNew;
                    return true;
                case "Opacity":
                    valueOld = channel.Opacity;
                    channel.Opacity = (Double)valueNew;
                    return true;
                case "Unit":
                    valueOld = channel.Unit;
                    channel.Unit = (String)valueNew;
                    return true;
                case "UnitFontFamily":
                    valueOld = channel.UnitFontFamily;
                    channel.UnitFontFamily = (System.Windows.Media.FontFamily)valueNew;
                    return true;
                case "UnitFontSize":
                    valueOld = channel.UnitFontSize;
                    channel.UnitFontSize = (Double)valueNew;
                    return true;
                case "Enabled":
                    valueOld = channel.Enabled;
                    channel.Enabled = (bool)valueNew;
                    return true;
                case "AxisIndex":
                    // Any int is passed on here, including -1. The -1 filter and the equality
                    // check exist only in the axis step of SetPropertiesCtrl.
                    valueOld = channel.AxisIndex;
                    channel.AxisIndex = (int)valueNew;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// AlarmBrush must be a SolidColorBrush here, while the control overload accepts any Brush.
        /// </summary>
        private bool setPropertyMEAS(MeasurementZGChartElement.ChartMeasurement channel, String name, Object valueNew, ref Object valueOld)
        {
            // Writes only to the given ChartMeasurement. The caller setProperty notifies the
            // owning element when true is returned. The case names match the Channel overload one
            // for one, so a control channel property named in this list is mirrored into the
            // model. Any other name returns false, and onPropertyChangedCTRL then records no
            // transaction.
            if (channel == null)
            {
                return false;
            }
            switch (name)
            {
                case "ScaleBrush":
                    valueOld = channel.ScaleBrush;
                    channel.ScaleBrush = (System.Windows.Media.Color)valueNew;
                    return true;
                case "AlarmBrush":
                    valueOld = channel.AlarmBrush;
                    channel.AlarmBrush = (System.Windows.Media.SolidColorBrush)valueNew;
                    return true;
                case "AlarmHigh":
                    valueOld = channel.AlarmHigh;
                    channel.AlarmHigh = (Double)valueNew;
                    return true;
                case "AlarmHighEnabled":
                    valueOld = channel.AlarmHighEnabled;
                    channel.AlarmHighEnabled = (bool)valueNew;
                    return true;
                case "AlarmLow":
                    valueOld = channel.AlarmLow;
                    channel.AlarmLow = (Double)valueNew;
                    return true;
                case "AlarmLowEnabled":
                    valueOld = channel.AlarmLowEnabled;
                    channel.AlarmLowEnabled = (bool)valueNew;
                    return true;
                case "DecimalPlaces":
                    valueOld = channel.DecimalPlaces;
                    channel.DecimalPlaces = (int)valueNew;
                    return true;
                case "EllipseFill":
                    valueOld = channel.EllipseFill;
                    channel.EllipseFill = (System.Windows.Media.Color)valueNew;
                    return true;
                case "EllipseSize":
                    valueOld = channel.EllipseSize;
                    channel.EllipseSize = (Double)valueNew;
                    return true;
                case "EllipseStroke":
                    valueOld = channel.EllipseStroke;
                    channel.EllipseStroke = (System.Windows.Media.Color)valueNew;
                    return true;
                case "EllipseStrokeThickness":
                    valueOld = channel.EllipseStrokeThickness;
                    channel.EllipseStrokeThickness = (Double)valueNew;
                    return true;
                case "EllipseVisible":
                    valueOld = channel.EllipseVisible;
                    channel.EllipseVisible = (bool)valueNew;
                    return true;
                case "HighlightLine":
                    valueOld = channel.HighlightLine;
                    channel.HighlightLine = (bool)valueNew;
                    return true;
                case "LineThickness":
                    valueOld = channel.LineThickness;
                    channel.LineThickness = (Double)valueNew;
                    return true;
                case "Maximum":
                    valueOld = channel.Maximum;
                    channel.Maximum = (Double)valueNew;
                    return true;
                case "Minimum":
                    valueOld = channel.Minimum;
                    channel.Minimum = (Double)valueNew;
                    return true;
                case "Name":
                    valueOld = channel.Name;
                    channel.Name = (String)valueNew;
                    return true;
                case "NameFontFamily":
                    valueOld = channel.NameFontFamily;
                    channel.NameFontFamily = (System.Windows.Media.FontFamily)valueNew;
                    return true;
                case "NameFontSize":
                    valueOld = channel.NameFontSize;
                    channel.NameFontSize = (Double)valueNew;
                    return true;
                case "Opacity":
                    valueOld = channel.Opacity;
                    channel.Opacity = (Double)valueNew;
                    return true;
                case "Unit":
                    valueOld = channel.Unit;
                    channel.Unit = (String)valueNew;
                    return true;
                case "UnitFontFamily":
                    valueOld = channel.UnitFontFamily;
                    channel.UnitFontFamily = (System.Windows.Media.FontFamily)valueNew;
                    return true;
                case "UnitFontSize":
                    valueOld = channel.UnitFontSize;
                    channel.UnitFontSize = (Double)valueNew;
                    return true;
                case "Enabled":
                    valueOld = channel.Enabled;
                    channel.Enabled = (bool)valueNew;
                    return true;
                case "AxisIndex":
                    valueOld = channel.AxisIndex;
                    channel.AxisIndex = (int)valueNew;
                    return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Menu shown after a right-button drop onto the scope. Add creates new chart elements for
        /// the dropped labels. Replace first unlinks the current channels of this scope and then
        /// does the same as Add.
        /// </summary>
        private sealed class ContextManagerOSCI : ContextManager
        {
            internal ContextManagerOSCI(NORREFENBase norrefenBase, BoxElementSet labels)
                : base(norrefenBase, labels)
            {
            }

            protected override ContextMenuStrip BuildMenu()
            {
                ContextMenuStrip strip = base.BuildMenu();
                // With a single dropped label, the Replace entry is disposed and removed, leaving
                // only Add.
                if (Labels.Count == 1)
                {
                    strip.Items[ReplaceMenuName]?.Dispose();
                    // RemoveByKey leaves the collection unchanged when no item has that key, and
                    // the null-conditional call skips Dispose in that case, so a menu without a
                    // Replace entry passes through.
                    strip.Items.RemoveByKey(ReplaceMenuName);
                }

                return strip;
            }

            private void addElement()
            {
                // New elements are created as MeasurementZGChartElement at Point.Empty for all
                // dropped labels.
                NorrefenBase.MeasurementElement.createElements(Labels, Point.Empty, typeof(MeasurementZGChartElement));
            }

            private void replaceElement()
            {
                // The remove commands are gathered into a list before any is added to CmdStack.
                // clearOSCI therefore walks ChartMeasurements completely before any removal is
                // pushed, and new elements are created only after every removal.
                List<ICmd> list = new List<ICmd>();
                clearOSCI(list);
                foreach (ICmd cmd in list)
                {
                    CmdStack.add(cmd, true);
                }
                addElement();
            }

            private void clearOSCI(List<ICmd> commandList)
            {
                MeasurementZGChartElement element = (MeasurementZGChartElement)NorrefenBase.MeasurementElement;
                // Measurements that are not IDragDropChannelType get no command and stay linked
                // after Replace.
                for (int i = 0; i < element.ChartMeasurements.Count(); i++)
                {
                    // Only measurements that are IDragDropChannelType get a remove-link command.
                    IDragDropChannelType test = element.ChartMeasurements.ElementAt(i).Measurement as IDragDropChannelType;
                    if (test != null)
                    {
                        commandList.Add(new CmdRemoveLink(element, test as BoxElement));
                    }
                }
            }

            /// <summary>
            /// Overrides the base menu handler so that Add always creates chart elements through
            /// addElement.
            /// </summary>
            protected override void mnuItemAdd(object sender, EventArgs e)
            {
                addElement();
            }

            /// <summary>
            /// Overrides the base menu handler so that Replace runs the unlink-then-add sequence in
            /// replaceElement.
            /// </summary>
            protected override void mnuItemReplace(object sender, EventArgs e)
            {
                replaceElement();
            }
        }
    }
}
