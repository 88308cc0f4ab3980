/*
 * Defines a measurement source that turns a pin reading into a physical value with a linear
 * sensitivity and offset. The wizard constructor lays out and links a chain of transformation
 * boxes, plus a direct path from the input to a computed output. The Offset and Sensitivity values
 * in that chain are written as parameters and characteristics whose names join an
 * evaluation-module prefix with fixed constants. The same names are later used to list items for
 * the measurement page and to read values back after saving. Wizard edits become commands on the
 * command stack, and the HTML view embeds a chart that is saved as a PNG file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.Common;
using static RaceCon.Common.DLPToXML.AWMConfig;
using RaceCon.Core.Variables;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using ZedGraph;
using RaceCon.Licensing;
using RaceCon.GuiLayer.Ribbon;

#pragma warning disable 1591

namespace RaceCon.Model.Signals
{
   /// <summary>
   /// XML type name used when serializing; it differs from the class name, so changing this string
   /// changes the element name written to and expected in stored projects.
   /// </summary>
   [XmlType("SensOffsSource")]
   public class SensOffsetSource : AnalogInputSource
   {
      #region Constants

      /// <summary>
      /// Parameter names that are joined to the evaluation-module prefix; CreateAWM,
      /// CreateCharacteristics, getItemsForMeasPage and updateAfterSave must all use the same
      /// strings to find the same entries.
      /// </summary>
      private const string ParSensitivity = "SENSITIVITY";
      private const string ParOffset = "OFFSET";

      #endregion Constants


      /// <summary>
      /// return a display type for the object
      /// it can be multiple languages defined in the resource (strDisplayTypeSensorSensOffset)
      /// </summary>
      public static string getDisplayTypeName()
      {
         return App.Properties.Resources.strDisplayTypeSensorSensOffset;
      } // End of getDisplayTypeName


      /// <summary>
      /// XmlSerializer needs a public parameterless constructor such as this one; it builds no
      /// transformation chain.
      /// </summary>
      public SensOffsetSource()
         : base()
      { }


      public SensOffsetSource(PinType type, string name, string description)
         : base(type, name, description)
      {
         // Unlike the wizard constructors, this one sets category index 1 and builds no
         // transformation chain.
         mCategoryIndex = 1;
      } // End of SensOffsetSource ctor


      internal SensOffsetSource(SensOffsetSourceWizardData wizardData, PinType type, string name, string description)
         : base(type, name, description)
      {
         var ixdalin = wizardData.IxdalinSensor;
         // Sensor identity is copied only when a sensor is given and has at least one definition;
         // otherwise these fields keep the values set by the base constructor.
         if ((ixdalin != null) && (ixdalin.SensorDefinitionList.Count > 0))
         {
            mSensorType = ixdalin.Category.Name;
            mSensorTemplate = ixdalin.FamilyName;
            mBNumber = ixdalin.BNumber;
         } // End of if
         mXAxisUnit = wizardData.XAxisUnit;
         mUnitGroup = wizardData.UnitGroup.Name;
         mUnit = wizardData.Unit.Name;
         // Min and Max are ordered so that mMin is never above mMax, even if the wizard swapped
         // them: Min 10 and Max 2 give mMin 2 and mMax 10. Saturation is then built from the
         // ordered pair.
         mMin = Math.Min(wizardData.Min, wizardData.Max);
         mMax = Math.Max(wizardData.Max, wizardData.Min);
         mMeasSheet = wizardData.MeasSheet;

         TransformationItem item;

         // The rectangles are the box positions in the diagram; concentrators get zero size and
         // act only as junction points.
         var sensitivity = new Sensitivity(wizardData.SensitivityValue, new Rectangle(98, 127, 50, 50));
         var offset = new Offset(wizardData.OffsetValue, new Rectangle(98, 183, 50, 50));
         var saturation = new Saturation(mMin, mMax, new Rectangle(162, 127, 50, 50));
         var adjustmentOffsetSwitch = new AdjustmentOffsetSwitch(wizardData.UseAdjustmentOffset, new Rectangle(226, 183, 50, 50));
         var adjustmentOffsetValue = new AdjustmentOffset(wizardData.AdjustmentOffsetValue, new Rectangle(162, 183, 50, 50));
         var concenInput = new Concentrator(new Rectangle(50, 150, 0, 0));
         var concScaleInput = new Concentrator(new Rectangle(77, 150, 0, 0));
         var concScaleOutput = new Concentrator(new Rectangle(293, 150, 0, 0));
         var concItemOutput = new Concentrator(new Rectangle(346, 150, 0, 0));
         var Computed_InputA2 = new Concentrator(new Rectangle(50, 274, 0, 0));
         var Computed_OutputA2 = new Concentrator(new Rectangle(346, 274, 0, 0));

         item = new OutputDataType(wizardData.OutputType, new Rectangle(226, 127, 50, 50));

         // Marks the first concentrator as the entry point of the chain.
         concenInput.Input = true;

         AddBoxElement(new BoxElement[]
                     {
                        sensitivity,
                        offset,
                        saturation,
                        item,
                        adjustmentOffsetSwitch,
                        adjustmentOffsetValue,
                        concenInput,
                        concScaleInput,
                        concScaleOutput,
                        concItemOutput,
                        Computed_InputA2,
                        Computed_OutputA2
                     });

         // Main path: input, scale input, sensitivity, saturation, output type, scale output, item
         // output. Offset also feeds the scale input, and the adjustment value feeds the scale
         // output through its switch. The last two links form a second path that carries the input
         // straight to the computed output.
         addLink(concenInput, concScaleInput);
         addLink(concScaleInput, sensitivity);
         addLink(offset, concScaleInput);
         addLink(sensitivity, saturation);
         addLink(saturation, item);
         addLink(item, concScaleOutput);
         addLink(adjustmentOffsetValue, adjustmentOffsetSwitch);
         addLink(adjustmentOffsetSwitch, concScaleOutput);
         addLink(concScaleOutput, concItemOutput);
         addLink(concenInput, Computed_InputA2);
         addLink(Computed_InputA2, Computed_OutputA2);

         // Channels are created on both end concentrators, one for the scaled chain and one for
         // the direct computed path.
         CreateChannels(wizardData.Pin, concItemOutput, Computed_OutputA2);
      } // End of SensOffsetSource ctor

      /// <summary>
      /// Template constructor with empty name and description; it creates only template channels
      /// and no Offset or Sensitivity boxes.
      /// </summary>
      internal SensOffsetSource(SensOffsetSourceWizardData wizardData, PinType type) : base(type, string.Empty, string.Empty)
      {
         CreateTemplateChannels(wizardData.Pin);
      }

      #region Attributes

      /// <summary>
      /// These overrides only forward to the base so that FilterAttribute can be attached to the
      /// properties.
      /// </summary>
      [FilterAttribute]
      public override string SensorTemplate
      {
         get { return base.SensorTemplate; }
         set { base.SensorTemplate = value; }
      }

      [FilterAttribute]
      public override string SensorTemplateType
      {
         get { return base.SensorTemplateType; }
         set { base.SensorTemplateType = value; }
      }

      [FilterAttribute]
      public override string SensorTemplateBNumber
      {
         get { return base.SensorTemplateBNumber; }
         set { base.SensorTemplateBNumber = value; }
      }

      #endregion

      #region Methods

      /// <summary>
      /// Gets the number of the evaluation module used for this measurement source.
      /// </summary>
      /// <returns>Number of the evaluation module used for this measurement source.</returns>
      public override int getEvaluationModule(Platform logger, Pin pin)
      {
         // Always 1, so getPrefix gives the same prefix whether callers pass a pin or null.
         return 1;
      } // End of getEvaluationModule


      [CoverageExclude]
      public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
      {
         var ret = base.getCMItems(ribbonView);
         // The SDF export entry is offered only for sources that are neither protected nor
         // computed.
         if ((!IsProtected(false)) && (!isComputedSource()))
         {
            ret.Add(new ToolStripSeparator());
            var tsmi = new ToolStripMenuItem(App.Properties.Resources.strExport2SDFFile, App.Properties.Resources.MoveToFolder, onExportToSDFFile);
            // The tag marks the entry as not available when several elements are selected.
            tsmi.Tag = TaskCapability.NotMultiSelect;
            ret.Add(tsmi);
         } // End of if
         return ret;
      } // End of getCMItems

      public override bool saveAsSDFSensor()
      {
         // Finds the open form named "MainView"; returns false when it is not open or does not
         // implement IExportAsSDF.
         var MainDialog = Application.OpenForms["MainView"] as IExportAsSDF;
         if (MainDialog == null)
         { 
            return false;
         }

         return MainDialog.exportMeasurementSourceAsSDF(this);
      }

      public override WizardMeasurementSourceBase getWizard(BoxElement be)
      {
         return new WizardSensOffsetSource(this, be);
      } // End of getWizard

      protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
      {
         var ret = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
         // Expects the chain to contain an Offset and a Sensitivity box, as the wizard constructor
         // creates.
         AddVariableParameter(ret, ParOffset, getDirectBoxElement<Offset>().OffsetValue);
         AddVariableParameter(ret, ParSensitivity, getDirectBoxElement<Sensitivity>().SensitivityValue);
         return ret;
      } // End of CreateAWM

      internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
      {
         var ret = base.CreateCharacteristics(logger, out sensorSizeInBytes, channelCache);
         var offset = getDirectBoxElement<Offset>();
         var sensitivity = getDirectBoxElement<Sensitivity>();
         // The base call must already have created characteristics named prefix plus OFFSET and
         // prefix plus SENSITIVITY; their raw function values are overwritten with the current box
         // values.
         var prefix = getPrefix(getEvaluationModule(logger, null));
         var prop = ret.find(prefix + ParOffset);
         prop.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, offset.OffsetValue);
         prop = ret.find(prefix + ParSensitivity);
         prop.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, sensitivity.SensitivityValue);
         return ret;
      } // End of CreateCharacteristics


      public override void getItemsForMeasPage(out List<PinChannelMsi> channels, out List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray)
      {
         // Channels are sorted by type so the page shows them in a stable order.
         channels = getDirectBoxElementList<PinChannelMsi>();
         channels.Sort(channelTypeSorter);

         var platform = getDevice() as Platform;
         var prefix = getPrefix(getEvaluationModule(platform, getParent<Pin>()));
         
         characteristics = new List<Characteristic>();
         var charList = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());

         // True only when a switch box exists and its AdjustmentOffset flag is set; in that case
         // the adjustment characteristic and calibration array are also returned.
         var useAdjustVal = getDirectBoxElement<AdjustmentOffsetSwitch>() != null && getDirectBoxElement<AdjustmentOffsetSwitch>().AdjustmentOffset;

         var item = charList.find(prefix + ParSensitivity);
         // Whether these characteristics are read-only comes from the application settings, not
         // from this source.
         item.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
         characteristics.Add(item);

         item = charList.find(prefix + ParOffset);
         item.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
         characteristics.Add(item);

         if (useAdjustVal)
         {
            characteristics.Add(charList.find(prefix + ParAdjVal));
            calibrationDataArray = platform.findCharacteristicECU("adjust_data_nv_copy");
            // The start index is CalibIndex times 7; for example, CalibIndex 2 gives index 14 into
            // the calibration array.
            arrayIndexIntoDataArray = CalibIndex * 7;
         } // End of if
      } // End of getItemsForMeasPage

      /// <summary>
      /// update elements parameters after save A2L (to set matching addresses)
      /// </summary>
      internal override void updateAfterSave()
      {
         var platform = getDevice() as Platform;
         var prefix = getPrefix(getEvaluationModule(platform, getParent<Pin>()));

         var charList = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());

         // Each characteristic is optional here; a name that is not found is skipped, and the
         // matching box keeps its current values.
         var ch = charList.find(prefix + ParSensitivity);
         if (ch != null)
         {
            var sensitivity = getDirectBoxElement<Sensitivity>();
            sensitivity.updateFromChar(ch);
         } // End of if
         ch = charList.find(prefix + ParOffset);
         if (ch != null)
         {
            var offset = getDirectBoxElement<Offset>();
            offset.updateFromChar(ch);
         } // End of if
         ch = charList.find(prefix + ParAdjVal);
         if (ch != null)
         {
            var adjust = getDirectBoxElement<AdjustmentOffset>();
            adjust.updateFromChar(ch);
         } // End of if
      } // End of updateAfterSave

      public override void getHTMLRepresentation(StringBuilder htmlRepresentation)
      {
         // When the data is not visible, only the base representation is written.
         if (!isDataVisible(true))
         {
            base.getHTMLRepresentation(htmlRepresentation);
            return;
         } // End of if

         htmlRepresentation.Append(getHTMLNameRepresentation());

         htmlRepresentation.Append("<br><div>" + App.Properties.Resources.strHTMLTableStart);

         htmlRepresentation.Append("<tr>");
         htmlRepresentation.Append("<td valign=\"top\">");
         // The chart image is skipped under unit tests, because getImageFile creates a control and
         // writes a file.
         if (!UnitTestDetector.IsRunningFromUnitTest)
         {
            htmlRepresentation.Append(BoxElement.getHTMLImageRepresentation(getImageFile(), string.Empty));
         } // End of if
         htmlRepresentation.Append("</td>");
         htmlRepresentation.Append("<td valign=\"top\">");
         getHTMLPropertiesRepresentation(htmlRepresentation, false);
         htmlRepresentation.Append("</td>");
         htmlRepresentation.Append("</tr>");

         htmlRepresentation.Append("</table></div>");
      } // End of getHTMLRepresentation

      public override Image getImageSmall2D()
      {
         // Sources on frequency pins show the digital icon; all others show the analog icon.
         if (Parent is PinFrequency) return App.Properties.Resources.sensor_digital_16;
         return App.Properties.Resources.sensor_analog_16;
      } // End of getImageSmall

      public override Image getImageSmall3D()
      {
         if (Parent is PinFrequency) return App.Properties.Resources.sensor_digital_48;
         return App.Properties.Resources.sensor_analog_48;
      } // End of getImageSmall3D

      public override FilterElementType getFilterType()
      {
          if (Parent is PinFrequency)
          {
              return FilterElementType.SensorFrequency;
          }
          return FilterElementType.SensorAnalog;
      }

      protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
      {
         bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
         if (versionLastWritten < mRCVersion2_1_0_0)
         {
            foreach (Concentrator conc in getDirectBoxElementList<Concentrator>())
            {
               if (conc.Visible)
               {
                  conc.Visible = false;
                  // Computed sources place the hidden junction further right than normal sources.
                  conc.Bounds = (isComputedSource())? new Rectangle(192, 50, 0, 0) : new Rectangle(77, 50, 0, 0);
                  ret = true;
               } // End of if
            } // End of foreach
         } // End of if

         return ret;
      } // End of checkProjectLoadState

      internal override void updateFromWizard(WizardData wizardData)
      {
          // All changes are grouped into one command list, so they form a single entry on the
          // command stack; nothing is added when the wizard changed nothing.
          System.Collections.Generic.List<ICmd> cmds = GetCommands(wizardData);
          if(cmds.Count > 0)
          {
              CmdStack.add(new CmdActionList(cmds, string.Format("Changed sensitivity/offset source \"{0}\".", Name)), true);
          }
      }

      internal override System.Collections.Generic.List<ICmd> GetCommands(WizardData wizardData)
      {
          // Expects a SensOffsetSourceWizardData; the fields below are read from it without a null
          // check.
          SensOffsetSourceWizardData data = wizardData as SensOffsetSourceWizardData;
          System.Collections.Generic.List<ICmd> cmds = base.GetCommands(wizardData);
          if(data.XAxisUnit != this.mXAxisUnit)
          {
              cmds.Add(new CmdValueChanged(this, "XAxisUnit", XAxisUnit, data.XAxisUnit));
          }
          // A command is added only for values that differ, and each command keeps the old and new
          // value.
          foreach(TransformationItem item in getDirectBoxElementList<TransformationItem>())
          {
              if(item is Sensitivity)
              {
                  Sensitivity sens = item as Sensitivity;
                  if(data.SensitivityValue != sens.SensitivityValue)
                  {
                      cmds.Add(new CmdValueChanged(sens, "SensitivityValue", sens.SensitivityValue, data.SensitivityValue));
                  }
              }
              else if (item is Offset)
              {
                  Offset off = item as Offset;
                  if (data.OffsetValue != off.OffsetValue)
                  {
                      cmds.Add(new CmdValueChanged(off, "OffsetValue", off.OffsetValue, data.OffsetValue));
                  }

              }

          }
          return cmds;
      }

      /// <summary>
      /// Save a diagramm as a *.png file
      /// The content is of the diagramm is the results of the sensitivity, offset, saturation curves
      /// </summary>
      private string getImageFile()
      {
         // The chart is built off screen at a fixed size only to render an image.
         var chart = new ZedGraphControl();
         chart.GraphPane.Border.IsVisible = false;
         chart.Size = new Size(395, 315);
         chart.GraphPane.Title.Text = "";
         chart.GraphPane.XAxis.Title.Text = mXAxisUnit;
         chart.GraphPane.YAxis.Title.Text = mUnit;
         chart.GraphPane.XAxis.MajorGrid.IsVisible = chart.GraphPane.YAxis.MajorGrid.IsVisible = true;
         chart.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
         chart.GraphPane.XAxis.MajorGrid.Color = chart.GraphPane.YAxis.MajorGrid.Color = Color.Gray;

         var sensitivity = getDirectBoxElement<Sensitivity>().SensitivityValue;
         var offset = getDirectBoxElement<Offset>().OffsetValue;

         var gp = chart.GraphPane;
         PointPairList list = null;
         gp.CurveList.Clear();
         // With sensitivity 0 the line is skipped, since each point divides by it.
         if (sensitivity != 0.0)
         {
            var transformation = getDirectBoxElement<InputChannelRef>();
            var chanel = transformation != null ? transformation.Channel : null;
            // A computed source is plotted only when it has an input channel to take its X range
            // from.
            if ((!isComputedSource()) || (chanel != null))
            {
               // The default X range is 0 to 5000. A channel's Min and Max replace it, and on a
               // dual analog pin the raw limits of the electrical offset replace it.
               double minX = 0.0;
               double maxX = 5000.0;
               if (chanel != null)
               {
                  minX = chanel.Min;
                  maxX = chanel.Max;
               }
               else
               {
                  var parent = getParent<Pin>();
                  if (parent is PinAnalogDual)
                  {
                     var electoff = parent.getDirectBoxElement<ElectricalOffsetBase>();
                     minX = electoff.getRawMin();
                     maxX = electoff.getRawMax();
                  }
               }
               list = new PointPairList();
               // y = (x - offset) / sensitivity. With offset 500 and sensitivity 2, x = 0 gives
               // -250 and x = 5000 gives 2250.
               list.Add(new PointPair(minX, (minX - offset) / sensitivity));
               list.Add(new PointPair(maxX, (maxX - offset) / sensitivity));
               gp.AddCurve("", list, Color.Red, SymbolType.Diamond);
            }
         }

         // An invisible vertical curve from mMin to mMax at x = 0 makes the Y autoscale include
         // the configured range.
         list = new PointPairList();
         list.Add(0.0, mMin);
         list.Add(0.0, mMax);
         gp.AddCurve("", list, Color.Transparent, SymbolType.None);

         // With XChartFractionYScale, X runs from 0 to 1 across the full chart width, and Y starts
         // at mMax with height mMax - mMin. This gives a green band behind the grid that covers
         // the configured range.
         var box = new BoxObj(0.0, mMax, 1.0, mMax - mMin, Color.Empty, Color.FromArgb(255, Color.LightGreen));
         gp.GraphObjList.Clear();
         box.ZOrder = ZOrder.F_BehindGrid;
         box.Location.CoordinateFrame = CoordType.XChartFractionYScale;
         box.IsClippedToChartRect = true;
         gp.GraphObjList.Add(box);
         // AxisChange recomputes the axis scales from the curves; without it the curves would be
         // drawn on the default scales.
         chart.AxisChange();
         chart.Refresh();

         // The file name comes from the source name and is relative to the working directory, so
         // each call overwrites the previous image of a source with the same name.
         var imagefile = mName + "_chart.png";
         chart.GetImage().Save(imagefile, ImageFormat.Png);
         return imagefile;
      } // End of getImageFile

      #endregion
   } // End of class SensOffsSource

} // End of namespace RaceCon.Model.Signals

#pragma warning restore 1591
