using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using App.Properties;

using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.DLPToXML.AWMConfig;
using static RaceCon.Common.ECC;
using RaceCon.Core.Variables;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;


namespace RaceCon.Model.Signals
{
  public class PWMOutSource : MeasurementSource, IChannelRefObserver
  {
    /// <summary>
    /// base frequency parameter name
    /// </summary>
    private const string ParBaseFreq = "BASEFREQ";

    /// <summary>Gets the type name for the display.</summary>
    /// <returns>The type name.</returns>
    public static string getDisplayTypeName()
    {
      return Resources.strDisplayTypeSensorPWMOut;
    }

    /// <summary>Default size</summary>
    private static readonly Size mDefaultSize = new Size(524, 239);

    /// <summary>
    /// Initializes a new instance of the <see cref="PWMOutSource"/> class.
    /// </summary>
    public PWMOutSource()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PWMOutSource"/> class.
    /// </summary>
    /// <param name="type">The measuring point type.</param>
    /// <param name="name">The measuring point name.</param>
    /// <param name="description">The measuring point description.</param>
    public PWMOutSource(PinType type, string name, string description)
      : base(type, name, description)
    {
      mCategoryIndex = 2;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PWMOutSource"/> class cloned from the wizard.
    /// </summary>
    /// <param name="wizardData">The wizard data.</param>
    /// <param name="type">The measurement sheet type.</param>
    /// <param name="name">Name of the measurement sheet.</param>
    /// <param name="description">The description.</param>
    internal PWMOutSource(PWMOutSourceWizardData wizardData, PinType type, string name, string description)
      : base(type, name, description)
    {
      Platform logger = wizardData.Pin.getDevice() as Platform;
      mMeasSheet = wizardData.MeasSheet;
      // Setting Input below marks this reference as the source end of the chain. The links built
      // later run from input to curve to output channel.
      ChannelRef inputChannelRef = new PwmInputChannelRef(wizardData.InputChannel, new Rectangle(10, 127, 140, 50));
      Curve curve = new Curve(wizardData.SamplingPointList, new Rectangle(190, 127, 50, 50));
      PinChannelMsi inputPinChannelMsi;


      PwmOutFrequency frequency = new PwmOutFrequency(wizardData.Frequency, new Rectangle(399, 183, 150, 50));


      inputChannelRef.Input = true;


      AddBoxElement(new BoxElement[] { inputChannelRef, curve });

      if (logger != null)
      {
        AddBoxElement(new BoxElement[] { frequency });
      }

      addLink(inputChannelRef, curve);

     
      if (logger != null)
      {
        int module = getEvaluationModule(logger, wizardData.Pin);
        const ChannelType ctype = ChannelType.Physical;
        BCOutput output = logger.getOutputChannel(module, ctype, string.Empty, string.Empty);
        Point location = new Point(399, 127);
        Point pos = new Point(6, 27);
        // The output channel is placed at the same X position as the frequency box (399), at a Y
        // of 127, so the two stack in one column.
        inputPinChannelMsi = new PinChannelMsi(ctype, output, location, pos, new Rectangle(399, 127, 150, 50));
        AddBoxElement(new BoxElement[] { inputPinChannelMsi });
        addLink(curve, inputPinChannelMsi);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PWMOutSource"/> class cloned from the wizard.
    /// </summary>
    /// <param name="wizardData">The wizard data.</param>
    /// <param name="type">The measurement sheet type.</param>
    internal PWMOutSource(PWMOutSourceWizardData wizardData, PinType type)
      : base(type, string.Empty, string.Empty)
    {
      Platform logger = wizardData.Pin.getDevice() as Platform;
      if (logger != null)
      {
        int module = getEvaluationModule(logger, wizardData.Pin);
        const ChannelType ctype = ChannelType.Physical;
        BCOutput output = logger.getOutputChannel(module, ctype, string.Empty, string.Empty);
        mChildElements.Add(new PinChannelMsi(ctype, output));
      }
    }

    /// <summary>
    /// Notifies about a ref channel change.
    /// </summary>
    /// <param name="channelRef">The changed reference.</param>
    /// <param name="logMsg">If set to <c>true</c> write a log message.</param>
    public void channelRefChannelChanged(ChannelRef channelRef, bool logMsg)
    {
      Channel channel = channelRef.Channel;
      if (channel != null)
      {
        SamplingPointListType old = null;

        double min = channel.Min;
        double max = channel.Max;
        
        Curve curve = getBoxElement<Curve>();
        // The old points are cloned before the reset so the log message below is written only when
        // the rebuilt curve actually differs.
        old = curve.SamplingPoints.Clone() as SamplingPointListType;
        // The curve is always rebuilt as exactly two points, from (0, 0) up to (y100, 100), and
        // any points edited earlier are dropped.
        curve.SamplingPoints.Clear();
        curve.SamplingPoints.Add(new SamplingPoint(0d, 0d));
        // For a channel whose range starts at zero or above, 100 % duty cycle is reached at the
        // channel maximum.
        double y100 = max;
        // For a signed range the 100 % point is the half-width of the range. Example: min -10 and
        // max 30 give (30 + -10) / 2 = 10, then 10 - (-10) = 20.
        if (min < 0d)
        {
          y100 = (max + min) / 2;
          y100 -= min;
        }
        curve.SamplingPoints.Add(new SamplingPoint(y100, 100d));

        if (logMsg)
        {
          if (!curve.SamplingPoints.Equals(old))
          {
            MessageModel.AddLogMessage(LogLevel.Message, "Updated curve values (min/max of referenced channel " + channel.Name + " changed)", this, false);
          }
        }
      }
    }

    /// <summary>
    /// Gets the Unit of the X-axis.
    /// </summary>
    [XmlIgnore]
    public override string XAxisUnit
    {
      get
      {
        PwmInputChannelRef channelRef = getDirectBoxElement<PwmInputChannelRef>();
        if (channelRef != null)
        {
          Channel channel = channelRef.Channel;
          if (channel != null)
          {
            string unit = channel.Unit;
            // The unit is passed by ref, so the name returned here is the one produced by the unit
            // group lookup, which may differ from the channel's own unit text.
            string unitGroup = RaceCon.Common.ECCFile.Instance.BaseCon.getNearestUnitGroupFromUnitName(ref unit);
            if (!string.IsNullOrEmpty(unitGroup))
            {
              // PWM-in with unit available
              return unit;
            }
          }
        }
        // Use default unit
        return RaceCon.Common.ECCFile.Instance.BaseCon.getDefaultUnitGroup().getDefaultUnit().Name;
      }
      set
      {
      }
    }

    /// <summary>Gets or sets the Unit for double values.</summary>
    /// <value>The Unit.</value>
    [PrintAttribute(false)]
    [XmlIgnore]
    [ReadOnly(true)]
    public override string Unit
    {
      // The output is always a duty cycle in percent. The setter is empty so a value written to it
      // cannot change that.
      get { return "%"; }
      set
      {
      }
    }

    /// <summary>
    /// Gets or sets the unit group.
    /// </summary>
    /// <value>
    /// The unit group.
    /// </value>
    [PrintAttribute(false)]
    [XmlIgnore]
    [ReadOnly(true)]
    public override string UnitGroup
    {
      get { return "percentage"; }
      set
      {
      }
    }

    /// <summary>Gets or sets the minimum.</summary>
    [XmlIgnore]
    [ReadOnly(true)]
    public override double Min
    {
      // The output range is fixed at 0 to 100 percent, so the setters below discard any value
      // written to them.
      get
      {
        return GetMinPhys();
      }
      set
      {
      }
    }

    /// <summary>Gets or sets the maximum.</summary>
    [XmlIgnore]
    [ReadOnly(true)]
    public override double Max
    {
      get
      {
        return GetMaxPhys();
      }
      set
      {
      }
    }

    /// <summary>
    /// Returns the default size of the element in expanded mode.
    /// </summary>
    public override Size ExpandedSize
    {
      get
      {
        return mDefaultSize;
      }
    }

    /// <summary>
    /// Gets the evaluation module (e.g. to be used for determining a variant code).
    /// </summary>
    /// <returns></returns>
    public override int getEvaluationModule(Platform logger, Pin pin)
    {
      // The module is always 9 whatever the logger and pin, so every prefix built from it in this
      // class is the same.
      return 9;
    }

    /// <summary>Gets the type of the data.</summary>
    /// <param name="channel"></param>
    /// <returns></returns>
    internal override DataTypes getDataType(UserChannel channel)
    {
      return DataTypes.WORD;
    }

    /// <summary>
    /// Gets the minimum physical value.
    /// </summary>
    /// <returns></returns>
    public override double GetMinPhys()
    {
      return 0;
    }

    /// <summary>
    /// Gets the maximum physical value.
    /// </summary>
    /// <returns></returns>
    public override double GetMaxPhys()
    {
      return 100;
    }

    /// <summary>
    /// Creates the AWM configuration of this element.
    /// </summary>
    /// <param name="platform">The platform.</param>
    /// <param name="pin">The pin.</param>
    /// <returns></returns>
    protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
    {
      AWM awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);

      awm.config.SetToDefault(Unit, ConfigBase.DataType.Float);
      InitInput<PwmInputChannelRef>(awm, true, true, "IN");

      // Base frequency
      uint freq = getDirectBoxElement<PwmOutFrequency>().Frequency;
      AddVariableParameter(awm, PWMOutSource.ParBaseFreq, (double)freq);

      // curve      
      Curve curve = getDirectBoxElement<Curve>();
      awm.curve = new AWM.Curve();
      // Points are numbered from 0 in list order, and num ends equal to the number of points
      // written.
      ushort cnt = 0;
      foreach (SamplingPoint sp in curve.SamplingPoints)
      {
        awm.curve.value.Add(new AWM.Curve.Value(cnt++, sp.XValue, sp.YValue));
      }
      awm.curve.num = cnt;
      return awm;
    }

    /// <summary>
    /// Creates the characteristics of this element.
    /// </summary>
    internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
    {
      CharacteristicDynamicList result = base.CreateCharacteristics(logger, out sensorSizeInBytes, null);

      string prefix = MeasurementSourceBase.getPrefix(getEvaluationModule(logger, null));

      // The output uses the standard coefficients over the raw range 0 to 65535, which matches the
      // UInt16 data type returned by getDataType.
      double[] coeffs = ECC.StandardCoeffs; // [0...65535]
      SetOutputCoeffs(result, prefix, 2, coeffs);

      InitInput<PwmInputChannelRef>(this, result, prefix, "IN", true, true);

      // ----------------------------

      // Base frequency
      double freq = getDirectBoxElement<PwmOutFrequency>().Frequency;

      CharacteristicDynamic cd = result.find(prefix + ParBaseFreq);
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, freq);

      // curve
      Curve curve = getDirectBoxElement<Curve>();

      cd = result.find(prefix + ParCurve);
      A2LAxisDescription axDesc = cd.getA2LAxisDescription(0);

      double[] xAxis = new double[axDesc.MaxAxisPoints];
      double[,,] yAxis = new double[axDesc.MaxAxisPoints, 1, 1];

      // fill the rest of the channels with zero
      for (int n = curve.SamplingPoints.Count - 1; n >= 0; n--)
      {
        xAxis[n] = curve.SamplingPoints[n].XValue;
        yAxis[n, 0, 0] = curve.SamplingPoints[n].YValue;
      }

      // Only the first Count axis points are declared valid, so the zero padding is not treated as
      // curve data.
      cd.ValueWP.setAxisPtsValue(ValueObjectFormat.Raw, ValueRequestType.XAxis, xAxis, curve.SamplingPoints.Count);
      cd.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, yAxis, false);

      // ----------------------------

      return result;
    }

    /// <summary>
    /// Returns a wizard which is suitable to create or edit elements by using UI.
    /// </summary>
    /// <returns>An wizard to create or edit elements by using UI.</returns>
    public override WizardMeasurementSourceBase getWizard(BoxElement be)
    {
      return new WizardPWMOutSource(this, be);
    }

    /// <summary>
    /// Gets the items for the measurement page (channels and characteristics).
    /// </summary>
    /// <param name="channels"></param>
    /// <param name="characteristics"></param>
    /// <param name="calibrationDataArray"></param>
    /// <param name="arrayIndexIntoDataArray"></param>
    public override void getItemsForMeasPage(out List<PinChannelMsi> channels, out List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray)
    {
      channels = getDirectBoxElementList<PinChannelMsi>();
      channels.Sort(channelTypeSorter);

      Platform logger = getDevice() as Platform;
      string prefix = MeasurementSourceBase.getPrefix(getEvaluationModule(logger, this.getParent<Pin>()));

      characteristics = new List<Characteristic>();

      // Only the base frequency characteristic is offered on the measurement page, and only when
      // the element sits on a Platform device.
      CharacteristicDynamicList list = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());
      if (logger != null)
      {
        CharacteristicDynamic cd = list.find(prefix + ParBaseFreq);
        // Whether the characteristic is read-only comes from the global settings, not from this
        // element.
        cd.ReadOnly = RaceCon.Common.RcSettings.Default.ShCreateReadonlyCharacteristics;
        characteristics.Add(cd);
      }
    }

    /// <summary>
    /// This copies the base frequency from the saved characteristic back into the frequency box, so
    /// values edited as calibration data reach the diagram.
    /// </summary>
    internal override void updateAfterSave()
    {
      Platform logger = getDevice() as Platform;
      string prefix = MeasurementSourceBase.getPrefix(getEvaluationModule(logger, this.getParent<Pin>()));

      CharacteristicDynamicList list = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());
      CharacteristicDynamic cd = list.find(prefix + ParBaseFreq);
      if (cd != null)
      {
        PwmOutFrequency freq = getDirectBoxElement<PwmOutFrequency>();
        freq.updateFromChar(cd);
      }
    }

    /// <summary>
    /// Appends a html representation of the module.
    /// </summary>
    /// <param name="htmlRepresentation">The html description to append to.</param>
    public override void getHTMLRepresentation(StringBuilder htmlRepresentation)
    {
      if (!isDataVisible(true))
      {
        base.getHTMLRepresentation(htmlRepresentation);
        return;
      }

      // Name
      htmlRepresentation.Append(getHTMLNameRepresentation());

      htmlRepresentation.Append("<br><div>" + Resources.strHTMLTableStart);
      htmlRepresentation.Append("<tr>");

      // Preview
      htmlRepresentation.Append("<td valign=\"top\">");
      // The chart is skipped under unit tests because building the preview creates a ZedGraph
      // control and writes a PNG file.
      if (!UnitTestDetector.IsRunningFromUnitTest)
      {
        htmlRepresentation.Append(BoxElement.getHTMLImageRepresentation(getImageFile(), string.Empty));
      }
      htmlRepresentation.Append("</td>");

      // Table
      htmlRepresentation.Append("<td valign=\"top\">");

      htmlRepresentation.Append(Resources.strHTMLTableStart);
      htmlRepresentation.Append("<th></th>");
      htmlRepresentation.Append("<th>" + XAxisUnit + "</th>");
      htmlRepresentation.Append("<th>" + Unit + "</th>");

      SamplingPointListType thisXY = getDirectBoxElement<Curve>().SamplingPoints;
      // The X values are formatted with the decimal places of column 0, while the Y values use the
      // default double formatting.
      string format = "f" + thisXY.getNumDecimalPlaces(0).ToString();
      for (int i = 0; i < thisXY.Count; i++)
      {
        htmlRepresentation.Append("<tr>");
        htmlRepresentation.Append("<td>" + (i + 1).ToString() + "</td>");
        htmlRepresentation.Append("<td>" + thisXY[i].XValue.ToString(format) + "</td>");
        htmlRepresentation.Append("<td>" + thisXY[i].YValue.ToString() + "</td>");
        htmlRepresentation.Append("</tr>");
      }

      htmlRepresentation.Append(Resources.strHTMLCloseTable);

      htmlRepresentation.Append("</td>");

      // Properties
      htmlRepresentation.Append("<td valign=\"top\">");
      getHTMLPropertiesRepresentation(htmlRepresentation, false);
      htmlRepresentation.Append("</td>");

      htmlRepresentation.Append("</tr>");
      htmlRepresentation.Append(@"</table></div>");
    }

    /// <summary>Gets the small image for use in 2D picture boxes.</summary>
    public override Image getImageSmall2D()
    {
      return App.Properties.Resources.rcfl_cs_pwmout_16px;
    }

    /// <summary>Gets the small image for use in 3D picture boxes.</summary>
    public override Image getImageSmall3D()
    {
      return App.Properties.Resources.rcfl_cs_pwmout_48px;
    }

    /// <summary>
    /// Gets the filter type.
    /// </summary>
    /// <returns></returns>
    public override FilterElementType getFilterType()
    {
      return FilterElementType.SensorComputed;
    }

    /// <summary>
    /// Commits any changes done in the wizard back to the element.
    /// </summary>
    /// <param name="wizardData">The wizard data.</param>
    internal override void updateFromWizard(WizardData wizardData)
    {
      // The wizard data must be a PWMOutSourceWizardData, because the as-cast result is used
      // without a null check.
      PWMOutSourceWizardData data = wizardData as PWMOutSourceWizardData;
      List<ICmd> cmdList = new List<ICmd>();

      if (data.MeasSheet != this.mMeasSheet)
      {
        cmdList.Add(new CmdValueChanged(this, "MeasSheet", this.MeasSheet, data.MeasSheet, null));
      }

      foreach (TransformationItem editable in getDirectBoxElementList<TransformationItem>())
      {
        if (editable is ChannelRef)
        {
          ChannelRef channelRef = editable as ChannelRef;
          if (data.InputChannel != channelRef.Channel)
          {
            cmdList.Add(
              new CmdValueChanged(channelRef, "Channel", channelRef.Channel, data.InputChannel, null));
          }
        }
        else if (editable is Curve)
        {
          Curve curve = editable as Curve;
          if (!data.SamplingPointList.Equals(curve.SamplingPoints))
          {
            cmdList.Add(
              new CmdValueChanged(curve, "SamplingPoints", curve.SamplingPoints,
                (SamplingPointListType)data.SamplingPointList.Clone(), null));
          }
        }
        else if (editable is PwmOutFrequency)
        {
          PwmOutFrequency freqs = editable as PwmOutFrequency;
          if (data.Frequency != freqs.Frequency)
          {
            cmdList.Add(
              new CmdValueChanged(freqs, "Frequency", freqs.Frequency, data.Frequency, null));
          }
        }
      }

      if (cmdList.Count > 0)
      {
        // All changes are pushed as one command, so a single undo reverts the whole wizard edit.
        // When nothing changed, no command is pushed.
        CmdStack.add(new CmdActionList(cmdList, string.Format("Changed PWM out \"{0}\".", Name)), true);
      }
    }

    /// <summary>
    /// Performs the action in a concrete visitor for import.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    /// <returns>the result</returns>
    public override T Accept<T>(IImportVisitor<T> visitor)
    {
      return visitor.Visit(this);
    }

    #region private_methods

    private string getImageFile()
    {
      // The control exists only to render the image and is disposed when the method returns.
      using (ZedGraph.ZedGraphControl zedGraph = new ZedGraph.ZedGraphControl())
      {
        zedGraph.GraphPane.Border.IsVisible = false;
        zedGraph.Size = new Size(395, 315);
        zedGraph.GraphPane.Title.Text = string.Empty;
      
        zedGraph.GraphPane.XAxis.Title.Text = this.XAxisUnit;
        zedGraph.GraphPane.YAxis.Title.Text = this.Unit;

        zedGraph.GraphPane.XAxis.MajorGrid.IsVisible = true;
        zedGraph.GraphPane.YAxis.MajorGrid.IsVisible = true;
        zedGraph.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
        zedGraph.GraphPane.XAxis.MajorGrid.Color = zedGraph.GraphPane.YAxis.MajorGrid.Color = Color.Gray;

        SamplingPointListType points = getDirectBoxElement<Curve>().SamplingPoints;

        ZedGraph.GraphPane pane = zedGraph.GraphPane;

        // Generate a red curve with diamond symbols
        ZedGraph.PointPairList curveData = new ZedGraph.PointPairList();
        pane.CurveList.Clear();
        foreach (SamplingPoint spt in points)
        {
          // The coordinates are rounded to 8 decimal places before plotting.
          curveData.Add(new ZedGraph.PointPair(Conversion.round(spt.XValue, 8), Conversion.round(spt.YValue, 8)));
        }

        pane.AddCurve(string.Empty, curveData, Color.Red, ZedGraph.SymbolType.Diamond);
        zedGraph.AxisChange();
        zedGraph.Refresh();

        // The file name is relative, so the PNG is written to the current working directory and
        // overwrites any earlier chart with the same element name.
        string filename = mName + @"_chart.png";
        zedGraph.GetImage().Save(filename, System.Drawing.Imaging.ImageFormat.Png);

        return filename;
      }
    }

    #endregion private_methods
  }
}
