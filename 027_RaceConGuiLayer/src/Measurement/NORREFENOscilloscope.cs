/*
 * Connects a chart measurement element with an oscilloscope control, keeps the two in step in both
 * directions, and feeds the control with recorded samples. SetPropertiesCtrl pushes the model's
 * settings and its list of measured channels into the control. Each control channel carries its
 * source Channel in Tag, and every lookup in this class uses that Tag to map back to the model.
 * setProperty routes each edit by target type to a model or control setter, and that setter hands
 * back the previous value; edits made on the control's own channels return through
 * onPropertyChangedCTRL into the model and the sheet's transaction list. cyclicUpdateData pulls
 * each channel's history since the last sample it plotted and turns timestamps into seconds after
 * mStartRunningTime, while CheckMeasurements compares the measured channels with those of its
 * previous call to report added, removed and changed rates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using System.Collections.ObjectModel;
using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Controls.Helpers;
using NORREFEN.Ixdalin.XamlControls;
using Brush = System.Windows.Media.Brush;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Visibility = System.Windows.Visibility;
using Channel = RaceCon.Model.Signals.Channel;
using NorrefenChannel = NORREFEN.Ixdalin.XamlControls.Channel;
using System.Windows.Media;
using RaceCon.GuiLayer.ElementProperties;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// Pairs a MeasurementZGChartElement (the model, mMeasurementElement) with an Oscilloscope
    /// control (mNORREFENControl); the methods below cast both fields to these types without
    /// checking.
    /// </summary>
    sealed class NORREFENOscilloscope : NORREFENCommonContainer
    {
        #region ---  private fields  ---

        /// <summary>
        /// Reused buffers for one channel's X values (seconds after mStartRunningTime) in each
        /// cyclicUpdateData pass; they are cleared before every channel so samples never carry over
        /// between channels.
        /// </summary>
        readonly List<double> mXValues       = new List<double>();
        /// <summary>
        /// Y values that pair index by index with mXValues; both lists are filled together and
        /// always have the same length.
        /// </summary>
        readonly List<double> mYValues       = new List<double>();
        /// <summary>
        /// Time of the newest sample already passed to the control for each channel, so the next
        /// update asks only for later history. A channel has no entry until its first non-empty
        /// history read.
        /// </summary>
        readonly Dictionary<Channel, DateTime> mAddedTimeStamps = new Dictionary<Channel, DateTime>();

        /// <summary>
        /// Zero point of the X axis. It starts at construction time and is pulled back to the
        /// oldest recorded sample of any chart measurement, so earlier history can still be plotted
        /// at positive times.
        /// </summary>
        readonly DateTime mStartRunningTime = DateTime.MinValue;
        /// <summary>
        /// Channels that were measured at the last CheckMeasurements call; the next call compares
        /// against this set and then replaces it.
        /// </summary>
        HashSet<Channel> mCurrMeasurements = new HashSet<Channel>();
        
        #endregion --- private fields ---

        /// <summary>
        /// Sets the X-axis origin before pushing the properties to the control, then subscribes to
        /// channel removals in the control. Dispose undoes that subscription.
        /// </summary>
        public NORREFENOscilloscope(NORREFENMeasurementSheet sheet, MeasurementZGChartElement me, Oscilloscope osci) : base(sheet, me, osci)
        {
            // Example: built at 12:00:10 with a channel whose oldest stored value is from
            // 12:00:02, the origin becomes 12:00:02, and a sample from 12:00:05 is plotted at x =
            // 3 s.
            mStartRunningTime = DateTime.Now;

            foreach (var chartmeasurement in me.ChartMeasurements)
            {
                if (chartmeasurement.Measurement != null)
                {
                    var time = chartmeasurement.Measurement.GetOldestHistoricValue();
                    // A result of DateTime.MinValue is ignored, so a channel with no history
                    // cannot move the origin back to the earliest possible date.
                    if(time > DateTime.MinValue)
                    {
                        if(time < mStartRunningTime)
                            mStartRunningTime = time;
                    }
                } else
                {
                    // A chart measurement whose channel reference could not be restored only
                    // produces a warning in the log; construction continues and the entry is
                    // skipped wherever Measurement is checked for null.
                    var text = "Unable to restore a channel reference of the Measurement Element \"" +
                               (me.Name ?? Resources.strUnknown) + "\".";

                    MessageModel.AddLogMessage(LogLevel.Warning, text, me, false);
                }
            }

            // Runs only after mStartRunningTime is final and the history scan is done, so the
            // control starts out with the model's current channels and settings.
            TrySetPropertiesCtrl();
           
            // The handler turns removals made in the control into undoable model commands; Dispose
            // must detach it again.
            osci.ChannelRemoved += Oscilloscope_ChannelRemoved;
        }

        
        /// <summary>
        /// Offers one "change to" menu item for each entry of ChannelCanChangeTo whose element type
        /// differs from this element's own type, so the element is never offered a conversion into
        /// its own type.
        /// </summary>
        private protected override IEnumerable<ToolStripMenuItem> getElementAlternatives()
        {
            return (from x in NORREFENChannel.ChannelCanChangeTo where x.Item1 != mMeasurementElement.GetType() select CreateChangeTo(x.Item1, x.Item2, x.Item3));
        }

        #region ---  public functions  ---

        /// <summary>
        /// Routes an edit by the runtime type of target: the element model, a WinForms control, one
        /// chart measurement, or one oscilloscope channel. Any other target returns false and
        /// leaves valueOld untouched.
        /// </summary>
        public override bool setProperty(object target, string name, object valueNew, ref object valueOld)
        {
            bool result = false;
            if (target is MeasurementElement)
            {
                result = setPropertyMEAS(target as MeasurementElement, name, valueNew, ref valueOld);
            } else if(target is System.Windows.Forms.Control)
            {
                result = setPropertyCTRL(target as System.Windows.Forms.Control, name, valueNew, ref valueOld);
            }
            else if(target is MeasurementZGChartElement.ChartMeasurement)
            {
                // Editing a single chart measurement does not go through the element's own setter,
                // so the element is told about the change explicitly, and only when the property
                // name was recognised.
                result = setPropertyMEAS(target as MeasurementZGChartElement.ChartMeasurement, name, valueNew, ref valueOld);
                if(result)
                {
                    mMeasurementElement.changedBoxElementValue(mMeasurementElement);
                }
            } else if(target is NorrefenChannel)
            {
                result = setPropertyCTRL(target as NorrefenChannel, name, valueNew, ref valueOld);
            }

            return result;
        }


        /// <summary>
        /// A drop made with the right mouse button opens this class's own context menu for the
        /// dropped labels instead of adding them at once. Any earlier menu manager is disposed
        /// first so that only one exists.
        /// </summary>
        public override void addElementLABL(BoxElementSet labels)
        {
            if (mMouseButtonDrop == MouseButtons.Right)
            {
                MenuContextManager?.Dispose();
                MenuContextManager = new ContextManagerOSCI(this, labels);
            }
            else
            {
                base.addElementLABL(labels);
            }
        }
        
        #endregion --- public functions ---
        
        #region  ---  protected functions  ---


        /// <summary>
        /// Changes raised by the oscilloscope itself go to the base handling. Changes raised by one
        /// of its channels are mapped to the matching chart measurement through the channel's Tag
        /// and written into the model.
        /// </summary>
        protected override void onPropertyChangedCTRL(object norrefenObj, string propertyName, object valueNew)
        {
            if (norrefenObj == mNORREFENControl)
            {
                base.onPropertyChangedCTRL(norrefenObj, propertyName, valueNew);
            }
            else
            {
                var norrefenChannel = norrefenObj as NorrefenChannel;
                if(norrefenChannel != null)
                {
                    // Null when the channel's Tag is not a Channel, or when no chart measurement
                    // uses that Channel any more; in both cases the change is dropped.
                    var channelRepresenter = getChannelRepresenter(norrefenChannel);
                    if(channelRepresenter != null)
                    {
                        object valueOld = null;
                        // setProperty calls the ChartMeasurement setter here, so control-side
                        // names such as LineThickness reach the model's Width. A command is
                        // recorded only when the name was recognised, and it carries both values
                        // so the change can be undone.
                        if (setProperty(channelRepresenter, propertyName, valueNew, ref valueOld))
                        {
                            mSheet.addToTransactionList(new CmdValueChangedByCtrl(this, channelRepresenter, propertyName, valueNew, valueOld));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the whole model into the control in three passes: create or update one channel
        /// per measured chart measurement, remove channels that no longer have a model entry, then
        /// apply the settings of the whole scope and the axis indices.
        /// </summary>
        protected override void SetPropertiesCtrl()
        {
            base.SetPropertiesCtrl();

            var osci = (Oscilloscope)mNORREFENControl;
            var me   = (MeasurementZGChartElement)mMeasurementElement;

            foreach (var chartMeasurement in me.ChartMeasurements)
            {
                // Chart measurements whose channel reference is missing get no channel in the
                // control; the removal pass below also drops any control channel still tagged for
                // them.
                if (chartMeasurement != null && chartMeasurement.Measurement != null)
                {
                    var surrogateName = chartMeasurement.Measurement.getExtendedA2lName();
                    var channel       = chartMeasurement.Measurement;
                    if (channel != null)
                    {
                        var isNewChannel = false;
                        // Looks the control channel up by Tag identity, so calling this method
                        // again updates existing channels instead of adding duplicates.
                        var yAxisChannel = getNORREFENChannel(channel);

                        if (yAxisChannel == null)
                        {
                            // Tag stores the model Channel; getNORREFENChannel,
                            // getChannelRepresenter and the removal handler all depend on it. The
                            // display name given to the constructor comes from getExtendedA2lName.
                            yAxisChannel = new NorrefenChannel(surrogateName) { Tag = channel };
                            isNewChannel = true;
                        }

                        if (isNewChannel)
                            osci.ChannelsY.Add(yAxisChannel);
                        
                        //apply channel property changes to osci
                        yAxisChannel.ScaleBrush                 = chartMeasurement.ScaleBrush;
                        yAxisChannel.AlarmBrush                 = chartMeasurement.AlarmBrush;
                        yAxisChannel.AlarmHigh                  = chartMeasurement.AlarmHigh;
                        yAxisChannel.AlarmHighEnabled           = chartMeasurement.AlarmHighEnabled;
                        yAxisChannel.AlarmLow                   = chartMeasurement.AlarmLow;
                        yAxisChannel.AlarmLowEnabled            = chartMeasurement.AlarmLowEnabled;
                        yAxisChannel.DecimalPlaces              = chartMeasurement.DecimalPlaces;
                        yAxisChannel.EllipseFill                = chartMeasurement.EllipseFill;
                        yAxisChannel.EllipseSize                = chartMeasurement.EllipseSize;
                        yAxisChannel.EllipseStroke              = chartMeasurement.EllipseStroke;
                        yAxisChannel.EllipseStrokeThickness     = chartMeasurement.EllipseStrokeThickness;
                        yAxisChannel.EllipseVisible             = chartMeasurement.EllipseVisible;
                        yAxisChannel.HighlightLine              = chartMeasurement.HighlightLine;
                        // The model keeps line thickness in Width; this is the only per-channel
                        // property whose name differs between the two sides.
                        yAxisChannel.LineThickness              = chartMeasurement.Width;
                        yAxisChannel.Name                       = chartMeasurement.Name;
                        yAxisChannel.NameFontFamily             = chartMeasurement.NameFontFamily;
                        yAxisChannel.NameFontSize               = chartMeasurement.NameFontSize;
                        yAxisChannel.Opacity                    = chartMeasurement.Opacity;
                        yAxisChannel.Unit                       = chartMeasurement.Unit;
                        yAxisChannel.UnitFontFamily             = chartMeasurement.UnitFontFamily;
                        yAxisChannel.UnitFontSize               = chartMeasurement.UnitFontSize;
                        yAxisChannel.Enabled                    = chartMeasurement.Enabled;
                        yAxisChannel.Minimum                    = chartMeasurement.Minimum;
                        yAxisChannel.Maximum                    = chartMeasurement.Maximum;
                    }
                }
            }

            // remove channels from ChannelsY that are not measured anymore
            for(int i = osci.ChannelsY.Count - 1; i >= 0; --i)
            {
                // Walks backwards so that removing an entry does not shift the indices still to be
                // visited. A channel whose Tag is not a Channel passes null to the lookup, and is
                // removed unless some chart measurement itself has a null Measurement.
                var channel = osci.ChannelsY[i];
                if(getMeasurementFromChannel(channel.Tag as Channel) == null)
                    osci.ChannelsY.Remove(osci.ChannelsY[i]);
            }

            osci.AutoScale             = me.AutoScale;
            // The model stores only the X offset; the control's current Y offset is kept.
            osci.AutoScrollOffset      = new Point(me.AutoScrollOffsetX, osci.AutoScrollOffset.Y);
            osci.Cache                 = me.Cache;
            osci.DecimalPlaces         = me.DecimalPlaces;
            osci.KeyboardOffsetX       = me.KeyboardOffsetX;
            osci.KeyboardOffsetY       = me.KeyboardOffsetY;
            osci.Reticle1Brush         = me.Reticle1Brush;
            osci.Reticle1Thickness     = me.Reticle1Thickness;
            osci.Reticle2Brush         = me.Reticle2Brush;
            osci.Reticle2Thickness     = me.Reticle2Thickness;
            osci.ReticleInfoBackground = me.ReticleInfoBackground;
            osci.ReticleInfoOpacity    = me.ReticleInfoOpacity;
            osci.ReticleSnap           = me.ReticleSnap;
            osci.ReticleSnapsToPoints  = me.ReticleSnapsToPoints;
            osci.ScaleLineLength       = me.ScaleLineLength;
            osci.ScaleSubLineLength    = me.ScaleSubLineLength;
            osci.ScaleThickness        = me.ScaleThickness;
            osci.XAxisScaleBrush       = me.ScaleXBrush;
            osci.XAxisScaleName        = me.ScaleXName;
            osci.XAxisScaleNameFontSize = me.ScaleXNameFontSize;
            osci.XAxisScaleSegments    = me.ScaleXSegments;
            osci.XAxisScaleSubSegments = me.ScaleXSubSegments;
            osci.XAxisScaleUnit        = me.ScaleXUnit;
            osci.XAxisScaleUnitFontSize = me.ScaleXUnitFontSize;
            osci.YAxisScaleSegments    = me.ScaleYSegments;
            osci.YAxisScaleSubSegments = me.ScaleYSubSegments;
            osci.ScopeBackground       = me.ScopeBackground;
            osci.ScopeGridBrush        = me.ScopeGridBrush;
            osci.LegendBackground      = me.LegendBackground;
            osci.ScopeGridOpacity      = me.ScopeGridOpacity;
            osci.ScopeGridThickness    = me.ScopeGridThickness;
            osci.ScopeSubGridBrush     = me.ScopeSubGridBrush;
            osci.ScopeSubGridOpacity   = me.ScopeSubGridOpacity;
            osci.ScopeSubGridThickness = me.ScopeSubGridThickness;
            osci.PlotStyle             = me.PlotStyle;
            osci.ShowLegend            = me.ShowLegend;
            osci.LegendOpacity         = me.LegendOpacity;
            osci.XAxisScaleInterval    = me.ScaleXInterval;
            osci.TitleVisible          = me.TitleBarVisible;
            osci.Title                 = me.Title;
            osci.TitleFont             = me.TitleFont;
            osci.TitleForeColor        = me.ForeColorTitleBar;
            osci.TitleBackColor        = me.BackColorTitleBar;

            // Runs after the removal pass. The first loop created a control channel for every
            // non-null Measurement, so secondChannel is found here.
            foreach (var chartMeasurement in me.ChartMeasurements)
            {
                var channel = chartMeasurement.Measurement;
                if (channel != null)
                {
                    var secondChannel = getNORREFENChannel(channel);
                    // An AxisIndex of -1 or below in the model leaves the control's axis
                    // assignment unchanged, and an equal value is not written again.
                    if (chartMeasurement.AxisIndex > -1 && !Equals(secondChannel.AxisIndex, chartMeasurement.AxisIndex))
                    {
                        secondChannel.AxisIndex = chartMeasurement.AxisIndex;
                    }
                }
            }

            osci.Running               = osci.Running;
        }

        /// <summary>
        /// Writes one setting of the whole chart into the model and returns the previous value
        /// through valueOld. Base names are tried first; a name the base handles never reaches this
        /// switch. A valueNew of the wrong type throws InvalidCastException at the unboxing cast.
        /// </summary>
        protected override bool setPropertyMEAS(MeasurementElement element, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyMEAS(element, name, valueNew, ref valueOld))
                return true;

            var me   = (MeasurementZGChartElement)mMeasurementElement;

            switch (name)
            {
                case "AutoScale":
                    valueOld    = me.AutoScale;
                    me.AutoScale = (bool)valueNew;
                    return true;
                // Takes a whole Point but keeps only its X, and valueOld receives the old X as an
                // int, not a Point.
                case "AutoScrollOffset":
                    valueOld = me.AutoScrollOffsetX;
                    me.AutoScrollOffsetX = ((Point) valueNew).X;
                    return true;
                case "AutoScrollOffsetX":
                    valueOld = me.AutoScrollOffsetX;
                    me.AutoScrollOffsetX = (int)valueNew;
                    return true;
                case "Cache":
                    valueOld = me.Cache;
                    me.Cache = (int)valueNew;
                    return true;
                case "DecimalPlaces":
                    valueOld = me.DecimalPlaces;
                    me.DecimalPlaces = (int)valueNew;
                    return true;
                case "KeyboardOffsetX":
                    valueOld = me.KeyboardOffsetX;
                    me.KeyboardOffsetX = (int)valueNew;
                    return true;
                case "KeyboardOffsetY":
                    valueOld = me.KeyboardOffsetY;
                    me.KeyboardOffsetY = (int)valueNew;
                    return true;
                case "Reticle1Brush":
                    valueOld = me.Reticle1Brush;
                    me.Reticle1Brush = (Color)valueNew;
                    return true;
                case "Reticle1Thickness":
                    valueOld = me.Reticle1Thickness;
                    me.Reticle1Thickness = (double)valueNew;
                    return true;
                case "Reticle2Brush":
                    valueOld = me.Reticle2Brush;
                    me.Reticle2Brush = (Color)valueNew;
                    return true;
                case "Reticle2Thickness":
                    valueOld = me.Reticle2Thickness;
                    me.Reticle2Thickness = (double)valueNew;
                    return true;
                case "ReticleInfoBackground":
                    valueOld = me.ReticleInfoBackground;
                    me.ReticleInfoBackground = (Color)valueNew;
                    return true;
                case "ReticleInfoOpacity":
                    valueOld = me.ReticleInfoOpacity;
                    me.ReticleInfoOpacity = (double)valueNew;
                    return true;
                case "ReticleSnap":
                    valueOld = me.ReticleSnap;
                    me.ReticleSnap = (double)valueNew;
                    return true;
                case "ReticleSnapsToPoints":
                    valueOld = me.ReticleSnapsToPoints;
                    me.ReticleSnapsToPoints = (bool)valueNew;
                    return true;
                case "ScaleLineLength":
                    valueOld = me.ScaleLineLength;
                    me.ScaleLineLength = (double)valueNew;
                    return true;
                case "ScaleSubLineLength":
                    valueOld = me.ScaleSubLineLength;
                    me.ScaleSubLineLength = (double)valueNew;
                    return true;
                case "ScaleThickness":
                    valueOld = me.ScaleThickness;
                    me.ScaleThickness = (double)valueNew;
                    return true;
                // Each paired label lets both the control's name (XAxisScale...) and the model's
                // name (ScaleX...) reach the same model property, because changes can come from
                // either side.
                case "XAxisScaleBrush":
                case "ScaleXBrush":
                    valueOld = me.ScaleXBrush;
                    me.ScaleXBrush = (Color)valueNew;
                    return true;
                case "XAxisScaleInterval":
                case "ScaleXInterval":
                    valueOld = me.ScaleXInterval;
                    me.ScaleXInterval = (double)valueNew;
                    return true;
                case "XAxisScaleName":
                case "ScaleXName":
                    valueOld = me.ScaleXName; 
                    me.ScaleXName = (string)valueNew;
                    return true;
                case "ScaleXNameFontSize":
                case "XAxisScaleNameFontSize":
                    valueOld = me.ScaleXNameFontSize;
                    me.ScaleXNameFontSize = (double)valueNew;
                    return true;
                case "XAxisScaleSegments":
                case "ScaleXSegments":
                    valueOld = me.ScaleXSegments;
                    me.ScaleXSegments = (int)valueNew;
                    return true;
                case "ScaleXSubSegments":
                case "XAxisScaleSubSegments":
                    valueOld = me.ScaleXSubSegments;
                    me.ScaleXSubSegments = (int)valueNew;
                    return true;
                case "XAxisScaleUnit":
                case "ScaleXUnit":
                    valueOld = me.ScaleXUnit;
                    me.ScaleXUnit = (string)valueNew;
                    return true;
                case "ScaleXUnitFontSize":
                case "XAxisScaleUnitFontSize":
                    valueOld = me.ScaleXUnitFontSize;
                    me.ScaleXUnitFontSize = (double)valueNew;
                    return true;
                case "YAxisScaleSegments":
                case "ScaleYSegments":
                    valueOld = me.ScaleYSegments;
                    me.ScaleYSegments = (int)valueNew;
                    return true;
                case "ScaleYSubSegments":
                case "YAxisScaleSubSegments":
                    valueOld = me.ScaleYSubSegments;
                    me.ScaleYSubSegments = (int)valueNew;
                    return true;
                case "ScopeBackground":
                    valueOld = me.ScopeBackground;
                    me.ScopeBackground = (Color)valueNew;
                    return true;
                case "ScopeGridBrush":
                    valueOld = me.ScopeGridBrush;
                    me.ScopeGridBrush = (Color)valueNew;
                    return true;
                case "LegendBackground":
                    valueOld = me.LegendBackground;
                    me.LegendBackground = (Color)valueNew;
                    return true;
                case "ScopeGridOpacity":
                    valueOld = me.ScopeGridOpacity;
                    me.ScopeGridOpacity = (double)valueNew;
                    return true;
                case "ScopeGridThickness":
                    valueOld = me.ScopeGridThickness;
                    me.ScopeGridThickness = (double)valueNew;
                    return true;
                case "ScopeSubGridBrush":
                    valueOld = me.ScopeSubGridBrush;
                    me.ScopeSubGridBrush = (Color)valueNew;
                    return true;
                case "ScopeSubGridOpacity":
                    valueOld = me.ScopeSubGridOpacity;
                    me.ScopeSubGridOpacity = (double)valueNew;
                    return true;
                case "ScopeSubGridThickness":
                    valueOld = me.ScopeSubGridThickness;
                    me.ScopeSubGridThickness = (double)valueNew;
                    return true;
                case "PlotStyle":
                    valueOld = me.PlotStyle;
                    me.PlotStyle = (PlotStyles)valueNew;
                    return true;
                case "ShowLegend":
                    valueOld = me.ShowLegend;
                    me.ShowLegend = (bool)valueNew;
                    return true;
                case "LegendOpacity":
                    valueOld = me.LegendOpacity;
                    me.LegendOpacity = (double)valueNew;
                    return true;
                // Only the model setter handles Axes; setPropertyCTRL has no such case and returns
                // false for it.
                case "Axes":
                    valueOld = me.Axes;
                    me.Axes = (ObservableCollection<Axis>)valueNew;
                    return true;
                case "Running":
                    valueOld = me.Running;
                    me.Running = (bool)valueNew;
                    return true;
            }

            return false;
        }
        
        /// <summary>
        /// Counterpart of the model setter for the oscilloscope control: base names first, then the
        /// same names and aliases. A wrong value type throws at the cast.
        /// </summary>
        protected override bool setPropertyCTRL(System.Windows.Forms.Control ctrl, string name, object valueNew, ref object valueOld)
        {
            if (base.setPropertyCTRL(ctrl, name, valueNew, ref valueOld))
                return true;

            var osci = (Oscilloscope)mNORREFENControl;

            switch (name)
            {
                case "AutoScale":
                    valueOld = osci.AutoScale;
                    osci.AutoScale = (bool) valueNew;
                    return true;
                // Replaces only X and keeps the current Y. valueOld is the whole old Point, unlike
                // the model setter, which reports only the old X.
                case "AutoScrollOffsetX":
                    valueOld = osci.AutoScrollOffset;
                    osci.AutoScrollOffset = new Point((int)valueNew, osci.AutoScrollOffset.Y);
                    return true;
                case "AutoScrollOffset":
                    valueOld = osci.AutoScrollOffset;
                    osci.AutoScrollOffset = (Point)valueNew;
                    return true;
                case "Cache":
                    valueOld = osci.Cache;
                    osci.Cache = (int)valueNew;
                    return true;
                case "DecimalPlaces":
                    valueOld = osci.DecimalPlaces;
                    osci.DecimalPlaces = (int)valueNew;
                    return true;
                case "KeyboardOffsetX":
                    valueOld = osci.KeyboardOffsetX;
                    osci.KeyboardOffsetX = (int)valueNew;
                    return true;
                case "KeyboardOffsetY":
                    valueOld = osci.KeyboardOffsetY;
                    osci.KeyboardOffsetY = (int)valueNew;
                    return true;
                case "Reticle1Brush":
                    valueOld = osci.Reticle1Brush;
                    osci.Reticle1Brush = (Color)valueNew;
                    return true;
                case "Reticle1Thickness":
                    valueOld = osci.Reticle1Thickness;
                    osci.Reticle1Thickness = (double)valueNew;
                    return true;
                case "Reticle2Brush":
                    valueOld = osci.Reticle2Brush;
                    osci.Reticle2Brush = (Color)valueNew;
                    return true;
                case "Reticle2Thickness":
                    valueOld = osci.Reticle2Thickness;
                    osci.Reticle2Thickness = (double)valueNew;
                    return true;
                case "ReticleInfoBackground":
                    valueOld = osci.ReticleInfoBackground;
                    osci.ReticleInfoBackground = (Color)valueNew;
                    return true;
                case "ReticleInfoOpacity":
                    valueOld = osci.ReticleInfoOpacity;
                    osci.ReticleInfoOpacity = (double)valueNew;
                    return true;
                case "ReticleSnap":
                    valueOld = osci.ReticleSnap;
                    osci.ReticleSnap = (double)valueNew;
                    return true;
                case "ReticleSnapsToPoints":
                    valueOld = osci.ReticleSnapsToPoints;
                    osci.ReticleSnapsToPoints = (bool)valueNew;
                    return true;
                case "ScaleLineLength":
                    valueOld = osci.ScaleLineLength;
                    osci.ScaleLineLength = (double)valueNew;
                    return true;
                case "ScaleSubLineLength":
                    valueOld = osci.ScaleSubLineLength;
                    osci.ScaleSubLineLength = (double)valueNew;
                    return true;
                case "ScaleThickness":
                    valueOld = osci.ScaleThickness;
                    osci.ScaleThickness = (double)valueNew;
                    return true;
                case "XAxisScaleBrush":
                case "ScaleXBrush":
                    valueOld = osci.XAxisScaleBrush;
                    osci.XAxisScaleBrush = (Color)valueNew;
                    return true;
                case "XAxisScaleInterval":
                case "ScaleXInterval":
                    valueOld = osci.XAxisScaleInterval;
                    osci.XAxisScaleInterval = (double)valueNew;
                    return true;
                case "XAxisScaleName":
                case "ScaleXName":
                    valueOld = osci.XAxisScaleName;
                    osci.XAxisScaleName = (string)valueNew;
                    return true;
                case "ScaleXNameFontSize":
                case "XAxisScaleNameFontSize":
                    valueOld = osci.XAxisScaleNameFontSize;
                    osci.XAxisScaleNameFontSize = (double)valueNew;
                    return true;
                case "XAxisScaleSegments":
                case "ScaleXSegments":
                    valueOld = osci.XAxisScaleSegments;
                    osci.XAxisScaleSegments = (int)valueNew;
                    return true;
                case "ScaleXSubSegments":
                case "XAxisScaleSubSegments":
                    valueOld = osci.XAxisScaleSubSegments;
                    osci.XAxisScaleSubSegments = (int)valueNew;
                    return true;
                case "XAxisScaleUnit":
                case "ScaleXUnit":
                    valueOld = osci.XAxisScaleUnit;
                    osci.XAxisScaleUnit = (string)valueNew;
                    return true;
                case "ScaleXUnitFontSize":
                case "XAxisScaleUnitFontSize":
                    valueOld = osci.XAxisScaleUnitFontSize;
                    osci.XAxisScaleUnitFontSize = (double)valueNew;
                    return true;
                case "YAxisScaleSegments":
                case "ScaleYSegments":
                    valueOld = osci.YAxisScaleSegments;
                    osci.YAxisScaleSegments = (int)valueNew;
                    return true;
                case "ScaleYSubSegments":
                case "YAxisScaleSubSegments":
                    valueOld = osci.YAxisScaleSubSegments;
                    osci.YAxisScaleSubSegments = (int)valueNew;
                    return true;
                case "ScopeBackground":
                    valueOld = osci.ScopeBackground;
                    osci.ScopeBackground = (Color)valueNew;
                    return true;
                case "ScopeGridBrush":
                    valueOld = osci.ScopeGridBrush;
                    osci.ScopeGridBrush = (Color)valueNew;
                    return true;
                case "LegendBackground":
                    valueOld = osci.LegendBackground;
                    osci.LegendBackground = (Color)valueNew;
                    return true;
                case "ScopeGridOpacity":
                    valueOld = osci.ScopeGridOpacity;
                    osci.ScopeGridOpacity = (double)valueNew;
                    return true;
                case "ScopeGridThickness":
                    valueOld = osci.ScopeGridThickness;
                    osci.ScopeGridThickness = (double)valueNew;
                    return true;
                case "ScopeSubGridBrush":
                    valueOld = osci.ScopeSubGridBrush;
                    osci.ScopeSubGridBrush = (Color)valueNew;
                    return true;
                case "ScopeSubGridOpacity":
                    valueOld = osci.ScopeSubGridOpacity;
                    osci.ScopeSubGridOpacity = (double)valueNew;
                    return true;
                case "ScopeSubGridThickness":
                    valueOld = osci.ScopeSubGridThickness;
                    osci.ScopeSubGridThickness = (double)valueNew;
                    return true;
                case "PlotStyle":
                    valueOld = osci.PlotStyle;
                    osci.PlotStyle = (PlotStyles)valueNew;
                    return true;
                case "ShowLegend":
                    valueOld = osci.ShowLegend;
                    osci.ShowLegend = (bool)valueNew;
                    return true;
                case "LegendOpacity":
                    valueOld = osci.LegendOpacity;
                    osci.LegendOpacity = (double)valueNew;
                    return true;
                case "Running":
                    valueOld = osci.Running;
                    osci.Running = (bool)valueNew;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Plots, for each chart measurement that has a control channel, only the history that is
        /// newer than what was already drawn, then redraws once if any channel produced samples.
        /// </summary>
        internal override void cyclicUpdateData()
        {
            var me = (MeasurementZGChartElement)mMeasurementElement;
            var osci = (Oscilloscope)mNORREFENControl;
            // This start value is overwritten by TryGetValue below for every channel, including
            // channels with no entry.
            var lastHistoricTimeStamp = mStartRunningTime;
            var redraw = false;


            foreach (var measurement in me.ChartMeasurements)
            {
                var channel = measurement.Measurement;
                if(channel != null)
                {
                    var yAxisChannel = getNORREFENChannel(channel);
                    if(yAxisChannel != null)
                    {

                        // When the channel has no entry yet, TryGetValue sets the timestamp to
                        // default(DateTime), the minimum value, so the first read asks for the
                        // channel's whole history. Later reads start at the stored time, but never
                        // before the origin.
                        if (mAddedTimeStamps.TryGetValue(channel, out lastHistoricTimeStamp))
                        {
                            lastHistoricTimeStamp = lastHistoricTimeStamp > mStartRunningTime ? lastHistoricTimeStamp : mStartRunningTime;
                        }

                        var historicValues = channel.GetHistoryValues(true, lastHistoricTimeStamp);
                        var historicTimeStamp = lastHistoricTimeStamp;
                        var lastDrawTimeStamp = 0.0;

                        mXValues.Clear();
                        mYValues.Clear();

                        for (int i = 0; i < historicValues.Length; i++)
                        {
                            var historicValue   = historicValues[i];
                            // Converts each sample to seconds after the origin, e.g. origin
                            // 12:00:00 and sample 12:00:01.500 give x = 1.5.
                            double time = historicValue.Time.Subtract(mStartRunningTime).TotalSeconds;

                            // Samples at or before the origin (x <= 0) are skipped, so history
                            // from before the origin is never plotted.
                            if (time <= 0 || time <= lastDrawTimeStamp)
                                continue;

                            mXValues.Add(time);
                            mYValues.Add(historicValue.Value);
                        }

                        // Called for every channel, even when both arrays are empty; the buffers
                        // are copied to arrays because they are reused for the next channel.
                        osci.AddValueRange(yAxisChannel, mXValues.ToArray(), mYValues.ToArray());
                        if (historicValues.Length > 0)
                        {
                            // The last array element is stored as the newest time plotted for this
                            // channel, and the next cycle asks for history from that point.
                            historicTimeStamp = historicValues[historicValues.Length-1].Time;
                            mAddedTimeStamps[channel] = historicTimeStamp;
                            redraw = true;
                        }
                    }
                }
            }

            // The state is Running whenever the element has any chart measurements, including ones
            // whose channel reference is missing.
            osci.MeasurementStateType = me.ChartMeasurements.Any() ? MeasurementStateTypes.Running : MeasurementStateTypes.None;

            if(redraw)
                osci.Draw();
        }

        /// <summary>
        /// Compares the channels the element measures now with the set from the previous call. It
        /// appends to the caller's lists and returns true if any of them has entries, including
        /// entries added before this call.
        /// </summary>
        internal override bool CheckMeasurements(List<IMeasurement> removed, List<MeasChannelAndRate> added, List<MeasChannelAndRate> changed)
        {
            var me = (MeasurementZGChartElement)mMeasurementElement;

            // Keyed by Channel. ToDictionary throws ArgumentException if two chart measurements
            // point to the same Channel.
            var realMeasurements = me.ChartMeasurements.Where(x => x.Measurement != null).ToDictionary(key => key.Measurement, Value => Value.DesiredMeasurementRate);

            // Channels measured at the last call but no longer referenced now.
            removed.AddRange(mCurrMeasurements.Except(realMeasurements.Keys));

            var newMeasurements = realMeasurements.Where(x => !mCurrMeasurements.Contains(x.Key));


            foreach (var pair in newMeasurements)
            {
                var channel = pair.Key;
                var desiredRate = pair.Value;

                // A sheet rate of -1 means the sheet has no rate for this channel yet. The channel
                // is then added with the rate from GetRate, and that rate is also stored silently
                // on the element.
                if (mSheet.MeasurementChannels.getMeasRate(channel) == -1)
                {
                    var rate = GetRate(channel, desiredRate);
                    mMeasurementElement.SetRateSilent(rate);
                    added.Add(new MeasChannelAndRate(channel, rate));
                }
                else
                {
                    // The sheet already measures this channel. If GetRate gives something other
                    // than the desired rate, the channel is reported as changed with its desired
                    // rate; otherwise it is reported as added.
                    var rate = GetRate(channel, desiredRate);
                    if (rate != desiredRate)
                    {
                        changed.Add(new MeasChannelAndRate(channel, desiredRate));
                    }
                    else
                    {
                        added.Add(new MeasChannelAndRate(channel, rate));
                    }
                }
            }

            // Replaced only after the comparison is complete, so the next call measures its
            // changes against this snapshot.
            mCurrMeasurements = realMeasurements.Keys.ToHashSet();

            return added.Any() || removed.Any() || changed.Any();
        }


        #endregion --- protected functions ---

        #region ---  private  functions  ---

        /// <summary>
        /// Finds the control channel whose Tag is exactly this Channel (reference equality), or
        /// null if none exists.
        /// </summary>
        private NorrefenChannel getNORREFENChannel(Channel channel)
        {
            return ((Oscilloscope)mNORREFENControl).ChannelsY.FirstOrDefault(x => x.Tag == channel);
        }

        /// <summary>
        /// Finds the first chart measurement that uses this Channel; a null argument matches a
        /// chart measurement whose Measurement is null.
        /// </summary>
        private MeasurementZGChartElement.ChartMeasurement getMeasurementFromChannel(Channel channel)
        {
            return ((MeasurementZGChartElement) mMeasurementElement).ChartMeasurements.FirstOrDefault(x => x.Measurement == channel);
        }

        /// <summary>
        /// Returns null when the control channel's Tag is not a Channel, so untagged channels never
        /// reach the model.
        /// </summary>
        private MeasurementZGChartElement.ChartMeasurement getChannelRepresenter(NorrefenChannel norrefenChannel)
        {
            var driftSegment = norrefenChannel.Tag as Channel;
            if (driftSegment != null)
            {
                return getMeasurementFromChannel(driftSegment);
            }

            return null;
        }

        /// <summary>
        /// Sets one property on a single oscilloscope channel and returns its old value. It returns
        /// false for a null channel or an unknown name. AlarmBrush accepts any Brush here, while
        /// the model side expects a SolidColorBrush.
        /// </summary>
        private bool setPropertyCTRL(NorrefenChannel channel, string name, object valueNew, ref object valueOld)
        {
            if (channel == null) return false;
            
            switch (name)
            {
                case "ScaleBrush":
                    valueOld = channel.ScaleBrush;
                    channel.ScaleBrush = (System.Windows.Media.Color)valueNew;
                    return true;
                case "AlarmBrush":
                    valueOld = channel.AlarmBrush;
                    channel.AlarmBrush = (Brush)valueNew;
                    return true;
                case "AlarmHigh":
                    valueOld = channel.AlarmHigh;
                    channel.AlarmHigh = (double)valueNew;
                    return true;
                case "AlarmHighEnabled":
                    valueOld = channel.AlarmHighEnabled;
                    channel.AlarmHighEnabled = (bool)valueNew;
                    return true;
                case "AlarmLow":
                    valueOld = channel.AlarmLow;
                    channel.AlarmLow = (double)valueNew;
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
                    channel.EllipseSize = (double)valueNew;
                    return true;
                case "EllipseStroke":
                    valueOld = channel.EllipseStroke;
                    channel.EllipseStroke = (System.Windows.Media.Color)valueNew;
                    return true;
                case "EllipseStrokeThickness":
                    valueOld = channel.EllipseStrokeThickness;
                    channel.EllipseStrokeThickness = (double)valueNew;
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
                    channel.LineThickness = (double)valueNew;
                    return true;
                case "Maximum":
                    valueOld = channel.Maximum;
                    channel.Maximum = (double)valueNew;
                    return true;
                case "Minimum":
                    valueOld = channel.Minimum;
                    channel.Minimum = (double)valueNew;
                    return true;
                case "Name":
                    valueOld = channel.Name; 
                    channel.Name = (string)valueNew;
                    return true;
                case "NameFontFamily":
                    valueOld = channel.NameFontFamily;
                    channel.NameFontFamily = (System.Windows.Media.FontFamily)valueNew;
                    return true;
                case "NameFontSize":
                    valueOld = channel.NameFontSize;
                    channel.NameFontSize = (double)valueNew;
                    return true;
                case "Opacity":
                    valueOld = channel.Opacity;
                    channel.Opacity = (double)valueNew;
                    return true;
                case "Unit":
                    valueOld = channel.Unit;
                    channel.Unit = (string)valueNew;
                    return true;
                case "UnitFontFamily":
                    valueOld = channel.UnitFontFamily;
                    channel.UnitFontFamily = (System.Windows.Media.FontFamily)valueNew;
                    return true;
                case "UnitFontSize":
                    valueOld = channel.UnitFontSize;
                    channel.UnitFontSize = (double)valueNew;
                    return true;
                case "Enabled":
                    valueOld = channel.Enabled;
                    channel.Enabled = (bool)valueNew;
                    return true;
                // AxisIndex is set here without the -1 check that SetPropertiesCtrl applies.
                case "AxisIndex":
                    valueOld = channel.AxisIndex;
                    channel.AxisIndex = (int)valueNew;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Model counterpart of the channel setter, used for edits aimed at a ChartMeasurement. It
        /// uses the same names, so a name coming from the control maps directly.
        /// </summary>
        private bool setPropertyMEAS(MeasurementZGChartElement.ChartMeasurement channel, string name, object valueNew, ref object valueOld)
        {
            if (channel == null) return false;

            switch (name)
            {
                case "ScaleBrush":
                    valueOld = channel.ScaleBrush;
                    channel.ScaleBrush = (System.Windows.Media.Color)valueNew;
                    return true;
                case "AlarmBrush":
                    valueOld = channel.AlarmBrush;
                    channel.AlarmBrush = (SolidColorBrush)valueNew;
                    return true;
                case "AlarmHigh":
                    valueOld = channel.AlarmHigh;
                    channel.AlarmHigh = (double)valueNew;
                    return true;
                case "AlarmHighEnabled":
                    valueOld = channel.AlarmHighEnabled;
                    channel.AlarmHighEnabled = (bool)valueNew;
                    return true;
                case "AlarmLow":
                    valueOld = channel.AlarmLow;
                    channel.AlarmLow = (double)valueNew;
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
                    channel.EllipseSize = (double)valueNew;
                    return true;
                case "EllipseStroke":
                    valueOld = channel.EllipseStroke;
                    channel.EllipseStroke = (System.Windows.Media.Color)valueNew;
                    return true;
                case "EllipseStrokeThickness":
                    valueOld = channel.EllipseStrokeThickness;
                    channel.EllipseStrokeThickness = (double)valueNew;
                    return true;
                case "EllipseVisible":
                    valueOld = channel.EllipseVisible;
                    channel.EllipseVisible = (bool)valueNew;
                    return true;
                case "HighlightLine":
                    valueOld = channel.HighlightLine;
                    channel.HighlightLine = (bool)valueNew;
                    return true;
                // The control's LineThickness is stored in the model's Width, which keeps this
                // name in line with the mapping in SetPropertiesCtrl.
                case "LineThickness":
                    valueOld = channel.Width;
                    channel.Width = (double)valueNew;
                    return true;
                case "Maximum":
                    valueOld = channel.Maximum;
                    channel.Maximum = (double)valueNew;
                    return true;
                case "Minimum":
                    valueOld = channel.Minimum;
                    channel.Minimum = (double)valueNew;
                    return true;
                case "Name":
                    valueOld = channel.Name; 
                    channel.Name = (string)valueNew;
                    return true;
                case "NameFontFamily":
                    valueOld = channel.NameFontFamily;
                    channel.NameFontFamily = (System.Windows.Media.FontFamily)valueNew;
                    return true;
                case "NameFontSize":
                    valueOld = channel.NameFontSize;
                    channel.NameFontSize = (double)valueNew;
                    return true;
                case "Opacity":
                    valueOld = channel.Opacity;
                    channel.Opacity = (double)valueNew;
                    return true;
                case "Unit":
                    valueOld = channel.Unit;
                    channel.Unit = (string)valueNew;
                    return true;
                case "UnitFontFamily":
                    valueOld = channel.UnitFontFamily;
                    channel.UnitFontFamily = (System.Windows.Media.FontFamily)valueNew;
                    return true;
                case "UnitFontSize":
                    valueOld = channel.UnitFontSize;
                    channel.UnitFontSize = (double)valueNew;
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
        #endregion --- private functions ---

        #region ---  EventHandling  ---

        /// <summary>
        /// Turns a removal made in the oscilloscope into an undoable removal of the matching chart
        /// measurement. It returns at once while NORREFENMeasurementSheet.InEvents is set.
        /// </summary>
        private void Oscilloscope_ChannelRemoved(object sender, ChannelEventArgs e)
        {
            if (NORREFENMeasurementSheet.InEvents)
                return;

            var measurement = e.Channel.Tag as Channel;
            if (measurement == null)
            {
                // A removed channel whose Tag is not a Channel has no model entry to remove, so
                // the mismatch is only logged.
                RcLogger.Error(this, "Osci and RaceCon not in sync for " + e.Channel.Name);
                return;
            }

            var chtMeasurement = ((MeasurementZGChartElement) mMeasurementElement).ChartMeasurements.FirstOrDefault(x => x.Measurement == measurement);
            if (chtMeasurement != null)
            {
                // The model entry is removed through a command in the sheet's undo group rather
                // than directly, so the removal can be undone; the next SetPropertiesCtrl then
                // drops the channel from the control.
                CmdStack.add(new CmdRemoveNode(chtMeasurement, chtMeasurement.Parent) {Group = mSheet.TransactionUndoStackGroup});
            }
        }
        #endregion --- EventHandling ---

        #region ---  Dispose  ---

        /// <summary>
        /// Detaches the handler attached in the constructor before the base class releases the
        /// control.
        /// </summary>
        protected override void Dispose()
        {
            ((Oscilloscope)mNORREFENControl).ChannelRemoved -= Oscilloscope_ChannelRemoved;
            base.Dispose();
        }
        #endregion --- Dispose ---


        #region ---  ContextManagerOSCI Class  ---

        /// <summary>
        /// Context menu for labels dropped with the right mouse button onto the oscilloscope: it
        /// can add the labels as chart channels or replace the current ones.
        /// </summary>
        sealed class ContextManagerOSCI : NORREFENBase.ContextManager
        {
            #region --- methods ---

            /// <summary>
            /// Creates chart elements for the dropped labels. Without a list a fresh one is used;
            /// replaceElement passes its own list so that the removals and the additions end up in
            /// the same command list.
            /// </summary>
            private void addElement(List<ICmd> cmds = null)
            {
                NorrefenBase.MeasurementElement.createElements(Labels, Point.Empty, 
                                                  typeof(MeasurementZGChartElement),
                                                  cmds ?? new List<ICmd>(), null);
            }

            /// <summary>
            /// Queues the removal of every current chart measurement first, then the additions, so
            /// the old channels are cleared before the new ones are created.
            /// </summary>
            private void replaceElement()
            {

                var commandlist = new List<ICmd>();

                clearOSCI(commandlist);

                addElement(commandlist);
            }

            /// <summary>
            /// Queues one CmdRemoveNode for each chart measurement of the element; nothing is
            /// removed until the commands run.
            /// </summary>
            private void clearOSCI(List<ICmd> commandList)
            {
                var me = (MeasurementZGChartElement)NorrefenBase.MeasurementElement;

                foreach (var chartMeasurement in me.ChartMeasurements)
                {
                    commandList.Add(new CmdRemoveNode(chartMeasurement, me, true));
                }
            }

            #endregion -- methods --

            #region --- C/Dtor ---

            internal ContextManagerOSCI(NORREFENBase norrefenBase, BoxElementSet labels)
                : base(norrefenBase, labels)
            {

            }
            #endregion -- C/Dtor --
            #region --- methods ---

            /// <summary>
            /// With exactly one dropped label the Replace item is taken out of the menu. It is
            /// disposed before removal; the null-conditional call covers a menu that has no such
            /// item.
            /// </summary>
            protected override ContextMenuStrip BuildMenu()
            {
                var strip = base.BuildMenu();

                if (Labels.Count == 1)
                {
                    strip.Items[ReplaceMenuName]?.Dispose();
                    strip.Items.RemoveByKey(ReplaceMenuName);
                }

                return strip;
            }

            /// <summary>
            /// Add passes no list, so addElement creates its own new command list.
            /// </summary>
            protected override void mnuItemAdd(object sender, EventArgs e)
            {
                addElement();
            }

            protected override void mnuItemReplace(object sender, EventArgs e)
            {
                replaceElement();
            }
            #endregion -- methods --
        }
        #endregion --- ContextManagerOSCI Class ---

    }

}
