using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Core.MathSourceModule.GuiLayer;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Core.MathSourceModule
{
  /// <summary>
  /// Maps a ConditionalSourceFunction to and from its editing model, and turns dialog edits into
  /// undoable commands.
  /// </summary>
  public static class ConditionalSourceFunctionConverter
  {
    /// <summary>
    /// Returns null for a null function. Each formula is turned into hashtag form with all four
    /// reference types resolved, so IF, THEN and OTHER can all display references of any of these
    /// kinds.
    /// </summary>
    public static ConditionalSourceFunctionModel ConvertToConditionalSourceFunctionModel(this ConditionalSourceFunction boxElement)
    {
      return boxElement == null ? null : new ConditionalSourceFunctionModel
      {
        Name = boxElement.DisplayName,
        Description = boxElement.Description,
        FormulaIf = MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern((PinLessMeasurementSource) boxElement, boxElement.FormulaIF, new List<Type>
        {
          typeof (MathChannelRef),
          typeof (ConditionSourceFunctionIFChannelRef),
          typeof (ConditionSourceFunctionTHENChannelRef),
          typeof (ConditionSourceFunctionOTHERChannelRef)
        }),
        FormulaThen = MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern((PinLessMeasurementSource) boxElement, boxElement.FormulaTHEN, new List<Type>
        {
          typeof (MathChannelRef),
          typeof (ConditionSourceFunctionIFChannelRef),
          typeof (ConditionSourceFunctionTHENChannelRef),
          typeof (ConditionSourceFunctionOTHERChannelRef)
        }),
        FormulaOther = MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern((PinLessMeasurementSource) boxElement, boxElement.FormulaOTHER, new List<Type>
        {
          typeof (MathChannelRef),
          typeof (ConditionSourceFunctionIFChannelRef),
          typeof (ConditionSourceFunctionTHENChannelRef),
          typeof (ConditionSourceFunctionOTHERChannelRef)
        }),
        DefaultValue = boxElement.DefaultValue,
        Factor = boxElement.Factor,
        ForceQuantization = boxElement.ForceQuantization,
        MathOutputType = boxElement.MathOutputType,
        MathRaster = boxElement.MathRaster,
        Min = boxElement.Min,
        Max = boxElement.Max,
        Offset = boxElement.Offset,
        Unit = boxElement.Unit,
        UnitGroup = boxElement.UnitGroup
      };
    }

    /// <summary>
    /// Builds a complete function from the model: a physical output, a boolean output, four channel
    /// references for each of IF, THEN and OTHER, and then the formulas and scaling values.
    /// </summary>
    public static ConditionalSourceFunction ConvertToNewConditionalSourceFunction(
      this ConditionalSourceFunctionModel conditionalSourceFunctionModel,
      MathSourceContainer mathSourceContainer)
    {
      ConditionalSourceFunction boxElement1 = new ConditionalSourceFunction();
      boxElement1.Name = conditionalSourceFunctionModel.Name;
      boxElement1.Description = conditionalSourceFunctionModel.Description;
      Platform parent = mathSourceContainer.getParent<Platform>();
      // Both output channels below are requested for this module id, so the physical and the
      // boolean output come from the same evaluation module.
      int moduleId = boxElement1.getEvaluationModule(parent, null);
      RaceCon.Common.ECC.BCOutput outputChannel1 = parent.getOutputChannel(moduleId, ChannelType.Physical, string.Empty, string.Empty);
      PinChannelMsi boxElement2 = new PinChannelMsi(ChannelType.Physical, outputChannel1);
      boxElement1.AddBoxElement(new BoxElement[1] { (BoxElement) boxElement2 }, false, -1);
      RaceCon.Common.ECC.BCOutput outputChannel2 = parent.getOutputChannel(moduleId, ChannelType.Other, "_boolean", string.Empty);
      // Without a boolean output channel no function is created and null is returned, even though
      // the physical output pin was already added to the discarded object.
      if (outputChannel2 == null)
        return null;
      PinChannelMsi pinChannelMsi = new PinChannelMsi(ChannelType.Other, outputChannel2);
      boxElement1.AddBoxElement(new BoxElement[1] { (BoxElement) pinChannelMsi }, false, -1);
      // The same channel list is used both to resolve formula references and to bind the reference
      // slots, so the ids found by parsing match the elements that get bound.
      List<BoxElement> availableInputChannels = parent.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, true, true, null);
      List<string> vehicleSourceChannelNames = MathSourceModelConverter.getVehicleSourceChannelNames(mathSourceContainer);
      Box box = (Box) parent.getBox();
      List<MathSourceChannelModel> channelRefs1;
      List<MathSourceChannelModel> channelRefs2;
      List<MathSourceChannelModel> channelRefs3;
      string errorMessage;
      MathSourceModule.getFormulaReferencedChannels(new string[1]
      {
        conditionalSourceFunctionModel.FormulaIf
      }, out channelRefs1, vehicleSourceChannelNames, out errorMessage, availableInputChannels, box.MathConstants, true);
      ConditionalSourceFunctionConverter.InitializeChannelReferences(typeof (ConditionSourceFunctionIFChannelRef), boxElement1, availableInputChannels, channelRefs1);
      MathSourceModule.getFormulaReferencedChannels(new string[1]
      {
        conditionalSourceFunctionModel.FormulaThen
      }, out channelRefs2, vehicleSourceChannelNames, out errorMessage, availableInputChannels, box.MathConstants, true);
      ConditionalSourceFunctionConverter.InitializeChannelReferences(typeof (ConditionSourceFunctionTHENChannelRef), boxElement1, availableInputChannels, channelRefs2);
      MathSourceModule.getFormulaReferencedChannels(new string[1]
      {
        conditionalSourceFunctionModel.FormulaOther
      }, out channelRefs3, vehicleSourceChannelNames, out errorMessage, availableInputChannels, box.MathConstants, true);
      ConditionalSourceFunctionConverter.InitializeChannelReferences(typeof (ConditionSourceFunctionOTHERChannelRef), boxElement1, availableInputChannels, channelRefs3);
      // Runs only after all three InitializeChannelReferences calls, so the IF, THEN and OTHER
      // references of each type are already children of the function when its hashtag pattern is
      // turned back into channel references.
      boxElement1.FormulaIF = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs((PinLessMeasurementSource) boxElement1, conditionalSourceFunctionModel.FormulaIf, typeof (ConditionSourceFunctionIFChannelRef));
      boxElement1.FormulaOTHER = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs((PinLessMeasurementSource) boxElement1, conditionalSourceFunctionModel.FormulaOther, typeof (ConditionSourceFunctionOTHERChannelRef));
      boxElement1.FormulaTHEN = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs((PinLessMeasurementSource) boxElement1, conditionalSourceFunctionModel.FormulaThen, typeof (ConditionSourceFunctionTHENChannelRef));
      boxElement1.DefaultValue = conditionalSourceFunctionModel.DefaultValue;
      boxElement1.Factor = conditionalSourceFunctionModel.Factor;
      boxElement1.ForceQuantization = conditionalSourceFunctionModel.ForceQuantization;
      boxElement1.MathOutputType = conditionalSourceFunctionModel.MathOutputType;
      boxElement1.MathRaster = conditionalSourceFunctionModel.MathRaster;
      boxElement1.Min = conditionalSourceFunctionModel.Min;
      boxElement1.Max = conditionalSourceFunctionModel.Max;
      boxElement1.Offset = conditionalSourceFunctionModel.Offset;
      boxElement1.Unit = conditionalSourceFunctionModel.Unit;
      boxElement1.UnitGroup = conditionalSourceFunctionModel.UnitGroup;
      return boxElement1;
    }

    public static void InitializeChannelReferences(
      Type channelRefType,
      ConditionalSourceFunction src,
      List<BoxElement> boxModelChannels,
      List<MathSourceChannelModel> channelRefs)
    {
      // Always creates exactly four references of the given type, whether or not the formula uses
      // them. Slot i is bound to the i-th referenced channel, and slots past channelRefs.Count
      // stay without a channel. The edit path indexes these lists at positions 0..3, so the count
      // must stay in step with it.
      for (int index = 0; index < 4; ++index)
      {
        // The reference type must have a constructor taking a single int. It is built through
        // reflection with -1.
        BaseChannelRef boxElement = Activator.CreateInstance(channelRefType, new object[1]
        {
          -1
        }) as BaseChannelRef;
        boxElement.Id = BoxElement.getNewId();
        boxElement.Parent = (BoxElement) src;
        if (channelRefs.Count > index)
          boxElement.Channel = boxModelChannels.Find((Predicate<BoxElement>) (x => x.Id.Id == channelRefs[index].BoxModelId)) as Channel;
        src.AddBoxElement(new BoxElement[1] { (BoxElement) boxElement }, false, -1);
      }
    }

    /// <summary>
    /// Appends one command per changed property of the existing function and changes nothing
    /// directly. The order of the commands follows the order of the checks below.
    /// </summary>
    public static void GetConditionSourceChanges(
      List<ICmd> commandList,
      ConditionalSourceFunctionModel sourceModel,
      ConditionalSourceFunction conditionalSourceFunctionOld,
      IReadOnlyConstantItemCollection constants)
    {
      List<MathSourceChannelModel> channelRefs;
      string errorMessage;
      // Only a differing name is recorded. Each command keeps the old and new value so it can be
      // undone.
      if (sourceModel.Name != conditionalSourceFunctionOld.Name)
        commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "Name", (object) conditionalSourceFunctionOld.Name, (object) sourceModel.Name, (string) null));
      Platform parent1 = conditionalSourceFunctionOld.getDevice() as Platform;
      // The channel lookup here passes true as the second flag, the same as in creation, while the
      // dialog's channel list passes false.
      List<BoxElement> availableInputChannels = parent1.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, true, true, null);
      List<string> vehicleSourceChannelNames = MathSourceModelConverter.getVehicleSourceChannelNames(conditionalSourceFunctionOld.getParent<MathSourceContainer>());
      List<ConditionSourceFunctionIFChannelRef> directBoxElementList1 = conditionalSourceFunctionOld.getDirectBoxElementList<ConditionSourceFunctionIFChannelRef>();
      // Normalises the indexes of the existing IF references before they are read by position, so
      // slot i lines up with the i-th channel in the parsed formula.
      MathSourceModelConverter.FixRefIndexes((IEnumerable<ConditionSourceFunctionBaseChannelRef>) directBoxElementList1);
      // If the new IF formula cannot be parsed, nothing is recorded for this branch: the formula
      // text and its channel slots keep their old values. The THEN and OTHER branches below follow
      // the same rule.
      if (MathSourceModule.getFormulaReferencedChannels(new string[1]
      {
        sourceModel.FormulaIf
      }, out channelRefs, vehicleSourceChannelNames, out errorMessage, availableInputChannels, constants, true))
      {
        // Compares against the stored formula turned into hashtag form with only IF references
        // resolved. A text that reads the same after that conversion records no command.
        if (sourceModel.FormulaIf != MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern((PinLessMeasurementSource) conditionalSourceFunctionOld, conditionalSourceFunctionOld.FormulaIF, typeof (ConditionSourceFunctionIFChannelRef)))
          commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "FormulaIF", (object) conditionalSourceFunctionOld.FormulaIF, (object) sourceModel.FormulaIf, (string) null));
        // Walks the four fixed slots. A slot past the referenced count is cleared only if it
        // currently holds a channel, and a slot in range changes only when the resolved channel is
        // a different object.
        for (int i = 0; i < 4; ++i)
        {
          ConditionSourceFunctionIFChannelRef refObj = directBoxElementList1[i];
          if (i >= channelRefs.Count)
          {
            if (refObj.Channel != null)
              commandList.Add((ICmd) new CmdValueChanged((BoxElement) refObj, "Channel", (object) refObj.Channel, (object) null, (string) null));
          }
          else
          {
            MathSourceChannelModel item = channelRefs[i];
            // If the id is not among the available input channels, Find yields null, so the slot
            // is set to no channel.
            BoxElement boxElement = availableInputChannels.Find((Predicate<BoxElement>) (x => x.Id.Id == item.BoxModelId));
            if ((object) refObj.Channel != (object) boxElement)
              commandList.Add((ICmd) new CmdValueChanged((BoxElement) refObj, "Channel", (object) refObj.Channel, (object) (boxElement as Channel), (string) null));
          }
        }
      }
      List<ConditionSourceFunctionTHENChannelRef> directBoxElementList2 = conditionalSourceFunctionOld.getDirectBoxElementList<ConditionSourceFunctionTHENChannelRef>();
      MathSourceModelConverter.FixRefIndexes((IEnumerable<ConditionSourceFunctionBaseChannelRef>) directBoxElementList2);
      if (MathSourceModule.getFormulaReferencedChannels(new string[1]
      {
        sourceModel.FormulaThen
      }, out channelRefs, vehicleSourceChannelNames, out errorMessage, availableInputChannels, constants, true))
      {
        if (sourceModel.FormulaThen != MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern((PinLessMeasurementSource) conditionalSourceFunctionOld, conditionalSourceFunctionOld.FormulaTHEN, typeof (ConditionSourceFunctionTHENChannelRef)))
          commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "FormulaTHEN", (object) conditionalSourceFunctionOld.FormulaTHEN, (object) sourceModel.FormulaThen, (string) null));
        for (int i = 0; i < 4; ++i)
        {
          ConditionSourceFunctionTHENChannelRef refObj = directBoxElementList2[i];
          if (i >= channelRefs.Count)
          {
            if (refObj.Channel != null)
              commandList.Add((ICmd) new CmdValueChanged((BoxElement) refObj, "Channel", (object) refObj.Channel, (object) null, (string) null));
          }
          else
          {
            MathSourceChannelModel item = channelRefs[i];
            BoxElement boxElement = availableInputChannels.Find((Predicate<BoxElement>) (x => x.Id.Id == item.BoxModelId));
            if ((object) refObj.Channel != (object) boxElement)
              commandList.Add((ICmd) new CmdValueChanged((BoxElement) refObj, "Channel", (object) refObj.Channel, (object) (boxElement as Channel), (string) null));
          }
        }
      }
      List<ConditionSourceFunctionOTHERChannelRef> directBoxElementList3 = conditionalSourceFunctionOld.getDirectBoxElementList<ConditionSourceFunctionOTHERChannelRef>();
      MathSourceModelConverter.FixRefIndexes((IEnumerable<ConditionSourceFunctionBaseChannelRef>) directBoxElementList3);
      if (MathSourceModule.getFormulaReferencedChannels(new string[1]
      {
        sourceModel.FormulaOther
      }, out channelRefs, vehicleSourceChannelNames, out errorMessage, availableInputChannels, constants, true))
      {
        if (sourceModel.FormulaOther != MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern((PinLessMeasurementSource) conditionalSourceFunctionOld, conditionalSourceFunctionOld.FormulaOTHER, typeof (ConditionSourceFunctionOTHERChannelRef)))
          commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "FormulaOTHER", (object) conditionalSourceFunctionOld.FormulaOTHER, (object) sourceModel.FormulaOther, (string) null));
        for (int i = 0; i < 4; ++i)
        {
          ConditionSourceFunctionOTHERChannelRef refObj = directBoxElementList3[i];
          if (i >= channelRefs.Count)
          {
            if (refObj.Channel != null)
              commandList.Add((ICmd) new CmdValueChanged((BoxElement) refObj, "Channel", (object) refObj.Channel, (object) null, (string) null));
          }
          else
          {
            MathSourceChannelModel item = channelRefs[i];
            BoxElement boxElement = availableInputChannels.Find((Predicate<BoxElement>) (x => x.Id.Id == item.BoxModelId));
            if ((object) refObj.Channel != (object) boxElement)
              commandList.Add((ICmd) new CmdValueChanged((BoxElement) refObj, "Channel", (object) refObj.Channel, (object) (boxElement as Channel), (string) null));
          }
        }
      }
      // Doubles count as changed on any difference above double.Epsilon, so for example 1.0
      // against 1.0000001 records a command.
      if (Math.Abs(sourceModel.DefaultValue - conditionalSourceFunctionOld.DefaultValue) > double.Epsilon)
        commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "DefaultValue", (object) conditionalSourceFunctionOld.DefaultValue, (object) sourceModel.DefaultValue, (string) null));
      if (Math.Abs(sourceModel.Min - conditionalSourceFunctionOld.Min) > double.Epsilon)
        commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "Min", (object) conditionalSourceFunctionOld.Min, (object) sourceModel.Min, (string) null));
      if (Math.Abs(sourceModel.Max - conditionalSourceFunctionOld.Max) > double.Epsilon)
        commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "Max", (object) conditionalSourceFunctionOld.Max, (object) sourceModel.Max, (string) null));
      if (sourceModel.ForceQuantization != conditionalSourceFunctionOld.ForceQuantization)
        commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "ForceQuantization", (object) conditionalSourceFunctionOld.ForceQuantization, (object) sourceModel.ForceQuantization, (string) null));
      if (Math.Abs(sourceModel.Factor - conditionalSourceFunctionOld.Factor) > double.Epsilon)
        commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "Factor", (object) conditionalSourceFunctionOld.Factor, (object) sourceModel.Factor, (string) null));
      if (Math.Abs(sourceModel.Offset - conditionalSourceFunctionOld.Offset) > double.Epsilon)
        commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "Offset", (object) conditionalSourceFunctionOld.Offset, (object) sourceModel.Offset, (string) null));
      if (sourceModel.MathOutputType != conditionalSourceFunctionOld.MathOutputType)
        commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "MathOutputType", (object) conditionalSourceFunctionOld.MathOutputType, (object) sourceModel.MathOutputType, (string) null));
      if (sourceModel.MathRaster != conditionalSourceFunctionOld.MathRaster)
        commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "MathRaster", (object) conditionalSourceFunctionOld.MathRaster, (object) sourceModel.MathRaster, (string) null));
      // object.Equals treats two null unit groups as equal and does not throw when one side is
      // null.
      if (!object.Equals((object) conditionalSourceFunctionOld.UnitGroup, (object) sourceModel.UnitGroup))
        commandList.Add((ICmd) new CmdValueChanged((BoxElement) conditionalSourceFunctionOld, "UnitGroup", (object) conditionalSourceFunctionOld.UnitGroup, (object) sourceModel.UnitGroup, (string) null));
      // Unit is handled last and only when it differs. HandleUnitChanged appends its own commands
      // to the same list.
      if (object.Equals((object) conditionalSourceFunctionOld.Unit, (object) sourceModel.Unit))
        return;
      MathSourceModelConverter.HandleUnitChanged(conditionalSourceFunctionOld, sourceModel.Unit, commandList);
    }

    public static ConditionalSourceFunction showConditionalSourceFunctionDialog(
      List<ICmd> commandList,
      ConditionalSourceFunction source,
      MathSourceContainer mathSrcContainer)
    {
      Box device = (Box) mathSrcContainer.getBox();
      using (ConditionalFunctionSourceDlg dlg = new ConditionalFunctionSourceDlg(source.ConvertToConditionalSourceFunctionModel(), (IConstantsStorage) new Box.ConstantsStorage(device), (IEnumerable<MathSourceChannelModel>) mathSrcContainer.getParent<Platform>().getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true, null), MathSourceModelConverter.getVehicleSourceChannelNames(mathSrcContainer), (object) mathSrcContainer))
      {
        // A throwaway instance is created only to supply the header image, so this also works when
        // source is null.
        dlg.HeaderImage = new ConditionalSourceFunction().getImageSmall3D();
        // Any result other than OK returns null and leaves commandList untouched.
        if (DialogUtils.RunDialog<ConditionalFunctionSourceDlg>((Func<ConditionalFunctionSourceDlg>) (() => dlg), (Action<DialogResult, ConditionalFunctionSourceDlg>) ((_1, _2) =>{}), TaskDialog.TopmostFormHandle) != DialogResult.OK)
          return (ConditionalSourceFunction) null;
        ConditionalSourceFunction conditionalSourceFunction;
        // A new function is returned unattached, and the caller adds it. An existing function is
        // returned as the same instance, and its edits exist only as commands in commandList, not
        // yet applied.
        if (source == null)
        {
          conditionalSourceFunction = dlg.SourceModel.ConvertToNewConditionalSourceFunction(mathSrcContainer);
        }
        else
        {
          ConditionalSourceFunctionConverter.GetConditionSourceChanges(commandList, dlg.SourceModel, source, device.MathConstants);
          conditionalSourceFunction = source;
        }
        return conditionalSourceFunction;
      }
    }
  }
}
