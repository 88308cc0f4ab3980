/*
 * Models a computed measurement source that switches display pages. The wizard constructor builds
 * a graph of box elements (page-up, page-down and max-pages channel references, edge selectors, a
 * page count, two concentrators and a wrap-around flag) and links it to the module's output
 * channels. CreateAWM and CreateCharacteristics read those same elements back through
 * getDirectBoxElement and write their settings as named parameters. CreateAWM writes them as AWM
 * variable parameters; CreateCharacteristics writes them as characteristic values under a module
 * prefix. updateFromWizard compares the current elements with new wizard data and turns each
 * difference into a command, then pushes the commands as one undoable action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using App.Properties;

using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.DLPToXML.ConfigBase;

using RaceCon.Core.Variables;

using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;

using RaceCon.GuiLayer;

using AWM = RaceCon.Common.DLPToXML.AWMConfig.AWM;
using HwConfig = RaceCon.Common.DLPToXML.AWMConfig.hwConfig;


namespace RaceCon.Model.Signals
{
   public sealed class DisplaySwitchSource : PinLessMeasurementSource
   {
      #region local constants
      /// <summary>
      /// These names are written as AWM parameter names, and they are appended to the module prefix
      /// to find characteristics. A renamed constant therefore has to match on both sides.
      /// </summary>
      private const           string                     ParInUp =                 @"IN_UP";
      private const           string                     ParInDn =                 @"IN_DN";
      private const           string                     ParInMax =                @"IN_MAX";
      private const           string                     ParEdgeUp =               @"EDGE_UP";
      private const           string                     ParEdgeDn =               @"EDGE_DN";
      private const           string                     ParWrap =                 @"WRAP_AROUND";
      private const           string                     ParNvIdx =                @"NVINDEX";
      #endregion


      /// <summary>
      /// Provides the name of the display type.
      /// </summary>
      /// <returns></returns>
      public static string getDisplayTypeName()
      {
         return Resources.strDisplayTypeSensorPageSwitch;
      }
      #region local members
      /// <summary>
      /// ExpandedSize returns this fixed size whatever the content of the element graph.
      /// </summary>
      private static readonly  Size                       mDefaultSize =            new Size(574, 298);
      #endregion

      #region construtors
      /// <summary>
      /// Instantiate a object of this class.
      /// </summary>
      public DisplaySwitchSource()
      {
      }

      /// <summary>
      /// Instantiate a object of this class.
      /// </summary>
      /// <param name="name">The name of the object</param>
      /// <param name="description">The description of the object</param>
      public DisplaySwitchSource(string name, string description) : base(name, description) { }

      /// <summary>
      /// Instantiate a object of this class.
      /// </summary>
      /// <param name="wizardData">The data from the wizard.</param>
      /// <param name="name">The name of the object</param>
      /// <param name="description">The description of the object</param>
      internal DisplaySwitchSource(DisplaySwitchWizardData wizardData, string name, string description, int nvRamValue)
         : base(name, description)
      {
         // This index is written later as the NVINDEX parameter in both CreateAWM and
         // CreateCharacteristics.
         NvRamValue = nvRamValue;
         mMeasSheet = wizardData.MeasSheet;

         // If the device is not a Platform, no box elements or channels are created, and the
         // source stays empty apart from its name and description.
         Platform platform = wizardData.Device as Platform;
         if (platform != null)
         {
            PageUpChannelRef pageUpSignalSource = new PageUpChannelRef(wizardData.SignalSourcePageUp, new Rectangle(10, 127, 140, 50));
            // The page-down reference is mandatory only when wrap-around is off. updateFromWizard
            // flips this same flag when the wrap setting changes.
            PageDownChannelRef pageDownSignalSource = new PageDownChannelRef(wizardData.SignalSourcePageDown, new Rectangle(10, 183, 140, 50), !wizardData.DisplaySwitchDoesWrapAround);
            MaxPagesChannelRef maxPages = new MaxPagesChannelRef(wizardData.SignalSourceMaxPages, new Rectangle(10, 238, 140, 50));

            PageUpSignalEdge pageUpSignalEdge = new PageUpSignalEdge(wizardData.SignalPageUpRising, new Rectangle(183, 127, 50, 50));
            PageDownSignalEdge pageDownSignalEdge = new PageDownSignalEdge(wizardData.SignalPageDownRising, new Rectangle(183, 183, 50, 50));
            WrapAround doesWrapAround = new WrapAround(wizardData.DisplaySwitchDoesWrapAround, new Rectangle(358, 127, 50, 50));

            MaxPagesCount displayMaxPages = new MaxPagesCount(wizardData.MaxPages, new Rectangle(283, 238, 50, 50));

            Concentrator concentratorUp = new Concentrator(new Rectangle(306, 150, 0, 0));
            Concentrator concentratorDn = new Concentrator(new Rectangle(306, 206, 0, 0));

            // The links form a tree that ends in the wrap-around element. With wrap on and no
            // max-pages signal, only these links remain: up reference to up edge to concentratorUp
            // to wrap-around, and page count to concentratorDn to concentratorUp. The page-down
            // elements are then present but unlinked.
            this.addLink(pageUpSignalSource, pageUpSignalEdge);
            if (!wizardData.DisplaySwitchDoesWrapAround)
            {
               this.addLink(pageDownSignalSource, pageDownSignalEdge);
            }
            this.addLink(pageUpSignalEdge, concentratorUp);
            if (!wizardData.DisplaySwitchDoesWrapAround)
            {
               this.addLink(pageDownSignalEdge, concentratorDn);
            }
            if (wizardData.SignalSourceMaxPages != null)
            {
               this.addLink(maxPages, displayMaxPages);
            }
            // The page count always feeds concentratorDn, even with no max-pages signal.
            // updateFromWizard uses this link to find the down concentrator when it re-links the
            // page-down edge.
            this.addLink(displayMaxPages, concentratorDn);
            this.addLink(concentratorDn, concentratorUp);
            this.addLink(concentratorUp, doesWrapAround);

            // All nine elements are added whether or not they were linked. Later lookups by type
            // through getDirectBoxElement therefore find each one.
            AddBoxElement(new BoxElement[] { pageUpSignalSource, pageDownSignalSource, maxPages, pageUpSignalEdge, pageDownSignalEdge, doesWrapAround, displayMaxPages, concentratorUp, concentratorDn }, false);

            // Only the output channel without a suffix is linked, and it is linked to the
            // wrap-around element, the end of the tree.
            CreateChannel(platform, doesWrapAround);
         }
      }

      /// <summary>
      /// Builds a template with an empty name and description. It holds only the output channels
      /// and has no box graph, so the edge, count and wrap elements are absent.
      /// </summary>
      internal DisplaySwitchSource(DisplaySwitchWizardData wizardData)
         : base(string.Empty, string.Empty)
      {
         Platform platform = wizardData.Device as Platform;
         if (platform != null)
         {
            CreateTemplateChannel(platform);
         }
      }

      [XmlIgnore]
      [Browsable(false)]
      public override Size ExpandedSize
      {
         get
         {
            return mDefaultSize;
         }
      }
      #endregion

      #region properties

      [Browsable(true)]
      public override string MeasSheet
      {
         get
         {
            return mMeasSheet;
         }
         set
         {
            SetValue(ref mMeasSheet, value, false);
         }
      }

      #endregion
      #region methods

      /// <summary>
      /// Always false, so this source cannot be copied.
      /// </summary>
      public override bool canCopy()
      {
         return false;
      }

      public override int getEvaluationModule(Platform logger, Pin pin)
      {
         // The module number is fixed and ignores both the logger and the pin. The same number
         // drives getPrefix and the getOutputChannel lookups, so all of them refer to one module.
         return 21;
      }

      protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, HwConfig> configDict, IList<BoxElement> inputChannels)
      {
         // The base AWM is built first; its config is then reset to the display-switch default
         // before the parameters are added.
         AWM awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);
         awm.config.SetToDefault(Unit, DataType.UWORD); // Special for Displayswitch, it has a mixed type in Characteristic-List. CalibrationDynamicList writes a fixed value and the channels are sometimes a fixed value as well.

         // The three inputs are initialized in the order up, down, max. Only the page-up input is
         // passed true as its first flag.
         InitInput<PageUpChannelRef>(awm, true, false, ParInUp);
         InitInput<PageDownChannelRef>(awm, false, false, ParInDn);
         InitInput<MaxPagesChannelRef>(awm, false, false, ParInMax);

         PageUpSignalEdge pageUpSignalEdge = getDirectBoxElement<PageUpSignalEdge>();
         // Boolean settings are encoded as 1.0 or 0.0, because AddVariableParameter takes a
         // double.
         AddVariableParameter(awm, ParEdgeUp, pageUpSignalEdge.RisingEdge ? 1.0 : 0.0);

         PageDownSignalEdge pageDownSignalEdge = getDirectBoxElement<PageDownSignalEdge>();
         AddVariableParameter(awm, ParEdgeDn, pageDownSignalEdge.RisingEdge ? 1.0 : 0.0);

         MaxPagesCount maxPagesCount = getDirectBoxElement<MaxPagesCount>();
         // The page count goes in as a double, so 8 pages becomes 8.0.
         AddVariableParameter(awm, ParMax, (double)maxPagesCount.MaxPages);

         WrapAround doesWrapAround = getDirectBoxElement<WrapAround>();
         AddVariableParameter(awm, ParWrap, doesWrapAround.DoesWrapAround ? 1.0 : 0.0);

         // The NV index is written last, and it comes from the property rather than from a box
         // element.
         AddVariableParameter(awm, ParNvIdx, (double)NvRamValue);

         return awm;
      }

      /// <summary>
      /// Fills the characteristics created by the base method. Each setting is written as a raw
      /// function value into the characteristic named prefix plus parameter. For example, the
      /// page-up edge goes into the entry found by prefix + "EDGE_UP". A missing element or
      /// characteristic is skipped silently.
      /// </summary>
      internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
      {
         // Creation of the standard signal characteristics
         CharacteristicDynamicList childs = base.CreateCharacteristics(logger, out sensorSizeInBytes);

         // Parameterization of those characteristics
         string prefix = MeasurementSourceBase.getPrefix(getEvaluationModule(logger, null));

         // Applies the standard output coefficients to the first output before the inputs and
         // parameters are filled.
         MeasurementSourceBase.SetOutputCoeffs(childs, prefix, 0, StandardCoeffs);

         // Page-up and page-down inputs are initialized here; the max-pages input follows after
         // the edge values.
         MeasurementSourceBase.InitInput<PageUpChannelRef>(this, childs, prefix, ParInUp, true, true);
         MeasurementSourceBase.InitInput<PageDownChannelRef>(this, childs, prefix, ParInDn, false, true);

         PageUpSignalEdge pageUpSignalEdge = getDirectBoxElement<PageUpSignalEdge>();
         if (pageUpSignalEdge != null)
         {
            // A characteristic that the base list does not contain is left out without an error.
            CharacteristicDynamic paramOut = childs.find(prefix + ParEdgeUp);
            if (paramOut != null)
            {
               paramOut.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, pageUpSignalEdge.RisingEdge ? 1.0 : 0.0);
            }
         }

         PageDownSignalEdge pageDownSignalEdge = getDirectBoxElement<PageDownSignalEdge>();
         if (pageDownSignalEdge != null)
         {
            CharacteristicDynamic paramOut = childs.find(prefix + ParEdgeDn);
            if (paramOut != null)
            {
               paramOut.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, pageDownSignalEdge.RisingEdge ? 1.0 : 0.0);
            }
         }

         MeasurementSourceBase.InitInput<MaxPagesChannelRef>(this, childs, prefix, ParInMax, false, true);
         // Template sources built by the single-argument constructor have no page count, so this
         // lookup can return null and the step is skipped.
         var maxPages = getDirectBoxElement<MaxPagesCount>();
         if (maxPages != null)
         {
            CharacteristicDynamic paramOut = childs.find(prefix + ParMax);
            if (paramOut != null)
            {
               paramOut.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)maxPages.MaxPages);
            }
         }

         WrapAround doesWrapAround = getDirectBoxElement<WrapAround>();
         if (doesWrapAround != null)
         {
            CharacteristicDynamic paramOut = childs.find(prefix + ParWrap);
            if (paramOut != null)
            {
               paramOut.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, doesWrapAround.DoesWrapAround ? 1.0 : 0.0);
            }
         }

         // Unlike the other parameters, the NV index needs no box element; it only needs the
         // characteristic to exist.
         CharacteristicDynamic paramIdx = childs.find(prefix + ParNvIdx);
         if (paramIdx != null)
         {
            paramIdx.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)NvRamValue);
         }

         return childs;
      }

      /// <summary>
      /// Returns the output channels, sorted by channel type, and four characteristics: both edges,
      /// the page count and the wrap flag. The NV index and the input references are not listed.
      /// The calibration array and its index are left unchanged.
      /// </summary>
      public override void getItemsForMeasPage(out List<PinChannelMsi> channels, out List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray)
      {
         // Without a Platform device, channels are still returned, but the characteristic list
         // stays empty.
         channels = getDirectBoxElementList<PinChannelMsi>();
         characteristics = new List<Characteristic>();

         channels.Sort(MeasurementSourceBase.channelTypeSorter);

         Platform platform = getDevice() as Platform;
         if (platform != null)
         {
            // The pin is passed along, but getEvaluationModule ignores it, so the prefix matches
            // the one used in CreateCharacteristics.
            int module = getEvaluationModule(platform, getParent<Pin>());
            string prefix = getPrefix(module);

            // Wraps the characteristics that are direct children of this source, so the names can
            // be looked up with find.
            CharacteristicDynamicList childs = new CharacteristicDynamicList(getDirectBoxElementList<CharacteristicDynamic>());
            AddCharacteristicToMeasruementPage(childs, characteristics, prefix + ParEdgeUp);
            AddCharacteristicToMeasruementPage(childs, characteristics, prefix + ParEdgeDn);
            AddCharacteristicToMeasruementPage(childs, characteristics, prefix + ParMax);
            AddCharacteristicToMeasruementPage(childs, characteristics, prefix + ParWrap);
            // no calibration data for display switch
         }
      }

      /// <summary>
      /// Always null, so no macro characteristic is offered for any characteristic.
      /// </summary>
      public override Characteristic getMacroCharacteristic(Characteristic characteristic)
      {
         return null;
      }

      public override WizardMeasurementSourceBase getWizard(BoxElement be)
      {
         return new WizardDisplaySwitchSource(this, be);
      }

      public override Image getImageSmall2D()
      {
         return App.Properties.Resources.display_switch_16px;
      }

      public override Image getImageSmall3D()
      {
         return App.Properties.Resources.display_switch_48px;
      }

      public override FilterElementType getFilterType()
      {
         return FilterElementType.SensorComputed;
      }

      public override bool isComputedSource()
      {
         return true;
      }

      /// <summary>
      /// Wizard data of any other type produces no change. Otherwise each difference from the
      /// current elements becomes a command. Nothing is changed directly here, so one undo reverts
      /// the whole wizard edit.
      /// </summary>
      internal override void updateFromWizard(WizardData wizardData)
      {
         DisplaySwitchWizardData wizardRespDisplay = wizardData as DisplaySwitchWizardData;
         if (wizardRespDisplay == null)
         {
            return;
         }

         List<ICmd> cmdList = new List<ICmd>();

         if (!Equals(mMeasSheet, wizardData.MeasSheet))
         {
            cmdList.Add(new CmdValueChanged(this, "MeasSheet", mMeasSheet, wizardRespDisplay.MeasSheet));
         }

         PageUpChannelRef pageChannelUp = getDirectBoxElement<PageUpChannelRef>();
         // The page-up and page-down channels are compared by Equals, so an unchanged selection
         // adds no command.
         if (pageChannelUp == null || !Equals(wizardRespDisplay.SignalSourcePageUp, pageChannelUp.Channel))
         {
            cmdList.Add(new CmdValueChanged(pageChannelUp, "Channel", pageChannelUp?.Channel, wizardRespDisplay.SignalSourcePageUp));
         }

         PageDownChannelRef pageChannelDown = getDirectBoxElement<PageDownChannelRef>();
         if (pageChannelDown == null || !Equals(wizardRespDisplay.SignalSourcePageDown, pageChannelDown.Channel))
         {
            cmdList.Add(new CmdValueChanged(pageChannelDown, "Channel", pageChannelDown?.Channel, wizardRespDisplay.SignalSourcePageDown));
         }

         PageUpSignalEdge pageEdgeUp = getDirectBoxElement<PageUpSignalEdge>();
         // Edge changes are recorded only when the edge element exists and its direction differs
         // from the wizard value.
         if (pageEdgeUp != null && wizardRespDisplay.SignalPageUpRising != pageEdgeUp.RisingEdge)
         {
            cmdList.Add(new CmdValueChanged(pageEdgeUp, "RisingEdge", pageEdgeUp.RisingEdge, wizardRespDisplay.SignalPageUpRising));
         }

         PageDownSignalEdge pageEdgeDown = getDirectBoxElement<PageDownSignalEdge>();
         if (pageEdgeDown != null && wizardRespDisplay.SignalPageDownRising != pageEdgeDown.RisingEdge)
         {
            cmdList.Add(new CmdValueChanged(pageEdgeDown, "RisingEdge", pageEdgeDown.RisingEdge, wizardRespDisplay.SignalPageDownRising));
         }

         MaxPagesChannelRef maxPagesChannel = getDirectBoxElement<MaxPagesChannelRef>();
         MaxPagesCount maxPagesCount = getDirectBoxElement<MaxPagesCount>();
         // The max-pages link follows whether a source is set. With no source, an existing link
         // from the reference to the count is removed. With a source, a missing link is added.
         // This mirrors the constructor, which links them only when a source is given.
         if (maxPagesChannel != null && maxPagesCount != null)
         {
            if (!Equals(maxPagesChannel.Channel, wizardRespDisplay.SignalSourceMaxPages))
            {
               cmdList.Add(new CmdValueChanged(maxPagesChannel, "Channel", maxPagesChannel.Channel, wizardRespDisplay.SignalSourceMaxPages));
            }
            if (wizardRespDisplay.SignalSourceMaxPages == null)
            {
               if (Equals(maxPagesChannel.getLinkedElement<MaxPagesCount>(), maxPagesCount))
               {
                  cmdList.Add(new CmdRemoveLink(maxPagesChannel, maxPagesCount));
               }
            }
            else
            {
               if (!Equals(maxPagesChannel.getLinkedElement<MaxPagesCount>(), maxPagesCount))
               {
                  cmdList.Add(new CmdAddLink(maxPagesChannel, maxPagesCount));
               }
            }
         }
         // The page count is compared on its own, so the value can change even when the max-pages
         // channel reference is missing.
         if (maxPagesCount != null && maxPagesCount.MaxPages != wizardRespDisplay.MaxPages)
         {
            cmdList.Add(new CmdValueChanged(maxPagesCount, "MaxPages", maxPagesCount.MaxPages, wizardRespDisplay.MaxPages));
         }

         WrapAround wrapAround = getDirectBoxElement<WrapAround>();
         // Toggling wrap-around also sets the page-down reference's IsMandatory flag to the
         // opposite of the new wrap value.
         if (wrapAround != null && wrapAround.DoesWrapAround != wizardRespDisplay.DisplaySwitchDoesWrapAround)
         {
            cmdList.Add(new CmdValueChanged(wrapAround, "DoesWrapAround", wrapAround.DoesWrapAround, wizardRespDisplay.DisplaySwitchDoesWrapAround));
            if (pageChannelDown != null)
            {
               cmdList.Add(new CmdValueChanged(pageChannelDown, "IsMandatory", pageChannelDown.IsMandatory, !wizardRespDisplay.DisplaySwitchDoesWrapAround));
               // Turning wrap on clears the page-down channel and unlinks the page-down edge from
               // its concentrator, which matches the constructor omitting those links.
               if (wizardRespDisplay.DisplaySwitchDoesWrapAround && pageChannelDown.Channel != null)
               {
                  cmdList.Add(new CmdValueChanged(pageChannelDown, "Channel", pageChannelDown.Channel, null));
                  if (Equals(pageChannelDown.getLinkedElement<PageDownSignalEdge>(), pageEdgeDown) && pageEdgeDown != null)
                  {
                     Concentrator concentratorDown = pageEdgeDown.getLinkedElement<Concentrator>();
                     if (concentratorDown != null)
                     {
                        cmdList.Add(new CmdRemoveLink(pageEdgeDown, concentratorDown));
                     }
                  }
               }
               else if (pageEdgeDown != null && maxPagesCount != null)
               {
                  if (pageEdgeDown.getLinkedElement<Concentrator>() == null)
                  {
                     Concentrator concentratorDown = maxPagesCount.getLinkedElement<Concentrator>();
                     if (concentratorDown != null)
                     {
                        cmdList.Add(new CmdAddLink(pageEdgeDown, concentratorDown));
                     }
                  }
               }
            }
         }
         
         // With no differences, no empty action goes onto the command stack.
         if (cmdList.Count > 0)
         {
            // The action description is formatted with this source's name.
            CmdStack.add(new CmdActionList(cmdList, string.Format(Resources.strChgPageSwitch, Name)), true);
         }
      }

      #region for serialization
      /// <summary>
      /// Get / set the index of the sensor value in the nv ram list.
      /// </summary>
      [XmlAttribute]
      [Browsable(false)]
      public int NvRamValue { get; set; }
      #endregion
      #endregion

      #region private methods

      /// <summary>
      /// Asks the module for three output channels, with the suffixes "", "_up" and "_dn". Each
      /// channel the logger returns is placed at a fixed layout position, and any channel that is
      /// not found is skipped. Only the unsuffixed channel is linked to itemToLink.
      /// </summary>
      private void CreateChannel(Platform logger, TransformationItem itemToLink)
      {
         int module = getEvaluationModule(logger, null);
         BCOutput channel0 = logger.getOutputChannel(module, ChannelType.Other, string.Empty, string.Empty);
         if (channel0 != null)
         {
            PinChannelMsi pinChannelMsi0 = new PinChannelMsi(ChannelType.Other, channel0, new Point(449, 127), new Point(6, 27), new Rectangle(449, 127, 150, 50));
            AddBoxElement(new BoxElement[] { pinChannelMsi0 }, false);
            this.addLink(itemToLink, pinChannelMsi0);
         }
         BCOutput channelUp = logger.getOutputChannel(module, ChannelType.Other, @"_up", string.Empty);
         if (channelUp != null)
         {
            PinChannelMsi pinChannelMsiUp = new PinChannelMsi(ChannelType.Other, channelUp, new Point(449, 183), new Point(137, 27), new Rectangle(449, 183, 150, 50));
            AddBoxElement(new BoxElement[] { pinChannelMsiUp }, false);
         }
         BCOutput channelDn = logger.getOutputChannel(module, ChannelType.Other, @"_dn", string.Empty);
         if (channelDn != null)
         {
            PinChannelMsi pinChannelMsiDn = new PinChannelMsi(ChannelType.Other, channelDn, new Point(449, 238), new Point(268, 27), new Rectangle(449, 238, 150, 50));
            AddBoxElement(new BoxElement[] { pinChannelMsiDn }, false);
         }
      }

      /// <summary>
      /// Requests the same three channels as CreateChannel but gives them no layout and no links.
      /// They are added straight to mChildElements.
      /// </summary>
      private void CreateTemplateChannel(Platform logger)
      {
         int module = getEvaluationModule(logger, null);
         BCOutput channel0 = logger.getOutputChannel(module, ChannelType.Other, string.Empty, string.Empty);
         if (channel0 != null)
         {
            mChildElements.Add(new PinChannelMsi(ChannelType.Other, channel0));
         }
         BCOutput channelUp = logger.getOutputChannel(module, ChannelType.Other, @"_up", string.Empty);
         if (channelUp != null)
         {
            mChildElements.Add(new PinChannelMsi(ChannelType.Other, channelUp));
         }
         BCOutput channelDn = logger.getOutputChannel(module, ChannelType.Other, @"_dn", string.Empty);
         if (channelDn != null)
         {
            mChildElements.Add(new PinChannelMsi(ChannelType.Other, channelDn));
         }
      }

      /// <summary>
      /// Empty names, null arguments and names with no matching characteristic add nothing. A found
      /// characteristic has its ReadOnly flag overwritten from the settings before it is listed.
      /// </summary>
      private void AddCharacteristicToMeasruementPage(CharacteristicDynamicList childs, List<Characteristic> list, string charName)
      {
         if (!string.IsNullOrEmpty(charName) && childs != null && list != null)
         {
            CharacteristicDynamic item = childs.find(charName);
            if (item != null)
            {
               item.ReadOnly = RcSettings.Default.ShCreateReadonlyCharacteristics;
               list.Add(item);
            }
         }
      }

      #endregion
   }
}
