/*
 * Converts a conditional math source between its box element form (ConditionalSourceFunction) and
 * the model edited in ConditionalFunctionSourceDlg, in both directions. Going out to the model,
 * each IF/THEN/OTHER formula has its channel refs rewritten into the hashtag pattern. Coming back,
 * each formula is parsed for referenced channels, four ref slots per branch are filled from the
 * platform's available input channels, and then the formulas are rewritten back into refs.
 * showConditionalSourceFunctionDialog ties the two directions together. For a new element it
 * builds a fresh object; for an existing one it only appends CmdValueChanged entries to the
 * caller's command list.
 */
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
  public static class ConditionalSourceFunctionConverter
  {
    /// <summary>
    /// Returns null for a null element, which is how the dialog is opened empty for a new source.
    /// Each formula is rewritten with all four ref types, so a formula holding refs of another
    /// branch's type is still converted to the hashtag form.
    /// </summary>
    public static ConditionalSourceFunctionModel ConvertToConditionalSourceFunctionModel(this ConditionalSourceFunction boxElement)
    {
      return boxElement == null ? null : new ConditionalSourceFunctionModel
      {
        Name = boxElement.DisplayName,
        Description = boxElement.Description,
        FormulaIf = MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(boxElement, boxElement.FormulaIF, new List<Type>
        {
          typeof (MathChannelRef),
          typeof (ConditionSourceFunctionIFChannelRef),
          typeof (ConditionSourceFunctionTHENChannelRef),
          typeof (ConditionSourceFunctionOTHERChannelRef)
        }),
        FormulaThen = MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(boxElement, boxElement.FormulaTHEN, new List<Type>
        {
          typeof (MathChannelRef),
          typeof (ConditionSourceFunctionIFChannelRef),
          typeof (ConditionSourceFunctionTHENChannelRef),
          typeof (ConditionSourceFunctionOTHERChannelRef)
        }),
        FormulaOther = MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(boxElement, boxElement.FormulaOTHER, new List<Type>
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
    /// Needs a non-null model and a container whose parent chain contains a Platform, since both
    /// are dereferenced without checks. Ref slots are created before the formulas are rewritten,
    /// and each rewrite receives the element together with its branch's ref type.
    /// </summary>
    public static ConditionalSourceFunction ConvertToNewConditionalSourceFunction(
      this ConditionalSourceFunctionModel conditionalSourceFunctionModel,
      MathSourceContainer mathSourceContainer)
    {
      ConditionalSourceFunction sourceFunction = new ConditionalSourceFunction();
      sourceFunction.Name = conditionalSourceFunctionModel.Name;
      sourceFunction.Description = conditionalSourceFunctionModel.Description;
      Platform parent = mathSourceContainer.getParent<Platform>();
      // The module id selects which output channels the platform hands out for the physical and
      // boolean pins below.
      int moduleId = sourceFunction.getEvaluationModule(parent, null);
      RaceCon.Common.ECC.BCOutput physicalOutput = parent.getOutputChannel(moduleId, ChannelType.Physical, string.Empty, string.Empty);
      PinChannelMsi physicalPin = new PinChannelMsi(ChannelType.Physical, physicalOutput);
      // The physical pin is added first and the boolean pin second, each as a single-element array
      // at index -1.
      sourceFunction.AddBoxElement(new BoxElement[1] { physicalPin }, false, -1);
      RaceCon.Common.ECC.BCOutput booleanOutput = parent.getOutputChannel(moduleId, ChannelType.Other, "_boolean", string.Empty);
      if (booleanOutput == null)
        return null;
      PinChannelMsi booleanPin = new PinChannelMsi(ChannelType.Other, booleanOutput);
      sourceFunction.AddBoxElement(new BoxElement[1] { booleanPin }, false, -1);
      // Candidate channels exclude master device channels. InitializeChannelReferences matches
      // their Id.Id against each parsed BoxModelId.
      List<BoxElement> availableInputChannels = parent.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, true, true, null);
      List<string> vehicleSourceChannelNames = MathSourceModelConverter.getVehicleSourceChannelNames(mathSourceContainer);
      Box box = (Box) parent.getBox();
      List<MathSourceChannelModel> ifChannelRefs;
      List<MathSourceChannelModel> thenChannelRefs;
      List<MathSourceChannelModel> otherChannelRefs;
      string errorMessage;
      // The boolean result and errorMessage are ignored here, and each later call overwrites
      // errorMessage. GetConditionSourceChanges, by contrast, skips a branch when this call
      // returns false.
      MathSourceModule.getFormulaReferencedChannels(new string[1]
      {
        conditionalSourceFunctionModel.FormulaIf
      }, out ifChannelRefs, vehicleSourceChannelNames, out errorMessage, availableInputChannels, box.MathConstants, true);
      // Always adds exactly four IF ref slots, whatever the formula references; the THEN and OTHER
      // calls below do the same for their branches.
      ConditionalSourceFunctionConverter.InitializeChannelReferences(typeof (ConditionSourceFunctionIFChannelRef), sourceFunction, availableInputChannels, ifChannelRefs);
      MathSourceModule.getFormulaReferencedChannels(new string[1]
      {
        conditionalSourceFunctionModel.FormulaThen
      }, out thenChannelRefs, vehicleSourceChannelNames, out errorMessage, availableInputChannels, box.MathConstants, true);
      ConditionalSourceFunctionConverter.InitializeChannelReferences(typeof (ConditionSourceFunctionTHENChannelRef), sourceFunction, availableInputChannels, thenChannelRefs);
      MathSourceModule.getFormulaReferencedChannels(new string[1]
      {
        conditionalSourceFunctionModel.FormulaOther
      }, out otherChannelRefs, vehicleSourceChannelNames, out errorMessage, availableInputChannels, box.MathConstants, true);
      ConditionalSourceFunctionConverter.InitializeChannelReferences(typeof (ConditionSourceFunctionOTHERChannelRef), sourceFunction, availableInputChannels, otherChannelRefs);
      sourceFunction.FormulaIF = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs(sourceFunction, conditionalSourceFunctionModel.FormulaIf, typeof (ConditionSourceFunctionIFChannelRef));
      sourceFunction.FormulaOTHER = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs(sourceFunction, conditionalSourceFunctionModel.FormulaOther, typeof (ConditionSourceFunctionOTHERChannelRef));
      sourceFunction.FormulaTHEN = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs(sourceFunction, conditionalSourceFunctionModel.FormulaThen, typeof (ConditionSourceFunctionTHENChannelRef));
      // The scalar settings are copied one to one after the formulas.
      sourceFunction.DefaultValue = conditionalSourceFunctionModel.DefaultValue;
      sourceFunction.Factor = conditionalSourceFunctionModel.Factor;
      sourceFunction.ForceQuantization = conditionalSourceFunctionModel.ForceQuantization;
      sourceFunction.MathOutputType = conditionalSourceFunctionModel.MathOutputType;
      sourceFunction.MathRaster = conditionalSourceFunctionModel.MathRaster;
      sourceFunction.Min = conditionalSourceFunctionModel.Min;
      sourceFunction.Max = conditionalSourceFunctionModel.Max;
      sourceFunction.Offset = conditionalSourceFunctionModel.Offset;
      sourceFunction.Unit = conditionalSourceFunctionModel.Unit;
      sourceFunction.UnitGroup = conditionalSourceFunctionModel.UnitGroup;
      return sourceFunction;
    }

    /// <summary>
    /// Creates four refs of channelRefType through Activator with the single argument -1, so the
    /// type needs a constructor accepting that int. Slot i is bound to the channel whose Id.Id
    /// equals channelRefs[i].BoxModelId. For example, with two parsed refs, slots 0 and 1 are
    /// bound, slots 2 and 3 stay unbound, and any fifth parsed ref is ignored. A missing match or a
    /// non-Channel element leaves the slot's Channel null.
    /// </summary>
    public static void InitializeChannelReferences(
      Type channelRefType,
      ConditionalSourceFunction src,
      List<BoxElement> boxModelChannels,
      List<MathSourceChannelModel> channelRefs)
    {
      for (int index = 0; index < 4; ++index)
      {
        BaseChannelRef boxElement = Activator.CreateInstance(channelRefType, new object[1]
        {
          -1
        }) as BaseChannelRef;
        // Each slot gets its own new id and is parented to the source function before it is added.
        boxElement.Id = BoxElement.getNewId();
        boxElement.Parent = src;
        if (channelRefs.Count > index)
          boxElement.Channel = boxModelChannels.Find(x => x.Id.Id == channelRefs[index].BoxModelId) as Channel;
        src.AddBoxElement(new BoxElement[1] { boxElement }, false, -1);
      }
    }

    /// <summary>
    /// Compares the edited model with the existing element and records each difference as a
    /// CmdValueChanged holding the old and new value. Unit changes are delegated to
    /// HandleUnitChanged, which writes into the same list. The three formula branches follow one
    /// identical pattern: parse, compare the formula, then compare the four ref slots.
    /// </summary>
    public static void GetConditionSourceChanges(
      List<ICmd> commandList,
      ConditionalSourceFunctionModel sourceModel,
      ConditionalSourceFunction conditionalSourceFunctionOld,
      IReadOnlyConstantItemCollection constants)
    {
      List<MathSourceChannelModel> channelRefs;
      string errorMessage;
      if (sourceModel.Name != conditionalSourceFunctionOld.Name)
        commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "Name", conditionalSourceFunctionOld.Name, sourceModel.Name));
      // The device is cast with as and used right away, so the element must belong to a Platform.
      Platform platform = conditionalSourceFunctionOld.getDevice() as Platform;
      List<BoxElement> availableInputChannels = platform.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, true, true, null);
      List<string> vehicleSourceChannelNames = MathSourceModelConverter.getVehicleSourceChannelNames(conditionalSourceFunctionOld.getParent<MathSourceContainer>());
      // The loop below indexes ifRefs 0 to 3, so the element must hold at least four IF refs, as
      // ConvertToNewConditionalSourceFunction creates. FixRefIndexes runs on them before that
      // indexing.
      List<ConditionSourceFunctionIFChannelRef> ifRefs = conditionalSourceFunctionOld.getDirectBoxElementList<ConditionSourceFunctionIFChannelRef>();
      MathSourceModelConverter.FixRefIndexes(ifRefs);
      // When parsing fails, the whole IF branch is skipped, so neither the formula nor its
      // channels produce commands.
      if (MathSourceModule.getFormulaReferencedChannels(new string[1]
      {
        sourceModel.FormulaIf
      }, out channelRefs, vehicleSourceChannelNames, out errorMessage, availableInputChannels, constants, true))
      {
        // The stored formula is brought into hashtag form using only the IF ref type before it is
        // compared. The command records the raw stored formula as the old value and the model's
        // hashtag formula as the new value.
        if (sourceModel.FormulaIf != MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(conditionalSourceFunctionOld, conditionalSourceFunctionOld.FormulaIF, typeof (ConditionSourceFunctionIFChannelRef)))
          commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "FormulaIF", conditionalSourceFunctionOld.FormulaIF, sourceModel.FormulaIf));
        for (int i = 0; i < 4; ++i)
        {
          ConditionSourceFunctionIFChannelRef refObj = ifRefs[i];
          // Slots past the parsed count are cleared. For example, going from three referenced
          // channels to one compares slot 0, nulls slots 1 and 2 if they are bound, and leaves
          // slot 3 alone if it is already null.
          if (i >= channelRefs.Count)
          {
            if (refObj.Channel != null)
              commandList.Add(new CmdValueChanged(refObj, "Channel", refObj.Channel, null));
          }
          else
          {
            MathSourceChannelModel item = channelRefs[i];
            // Find returns null when the BoxModelId is not among the available channels. A bound
            // slot is then reset to null through the command below, because the comparison is by
            // reference.
            BoxElement boxElement = availableInputChannels.Find(x => x.Id.Id == item.BoxModelId);
            if (refObj.Channel != boxElement)
              commandList.Add(new CmdValueChanged(refObj, "Channel", refObj.Channel, boxElement as Channel));
          }
        }
      }
      // The THEN branch repeats the IF logic with its own ref type and property name.
      List<ConditionSourceFunctionTHENChannelRef> thenRefs = conditionalSourceFunctionOld.getDirectBoxElementList<ConditionSourceFunctionTHENChannelRef>();
      MathSourceModelConverter.FixRefIndexes(thenRefs);
      if (MathSourceModule.getFormulaReferencedChannels(new string[1]
      {
        sourceModel.FormulaThen
      }, out channelRefs, vehicleSourceChannelNames, out errorMessage, availableInputChannels, constants, true))
      {
        if (sourceModel.FormulaThen != MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(conditionalSourceFunctionOld, conditionalSourceFunctionOld.FormulaTHEN, typeof (ConditionSourceFunctionTHENChannelRef)))
          commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "FormulaTHEN", conditionalSourceFunctionOld.FormulaTHEN, sourceModel.FormulaThen));
        for (int i = 0; i < 4; ++i)
        {
          ConditionSourceFunctionTHENChannelRef refObj = thenRefs[i];
          if (i >= channelRefs.Count)
          {
            if (refObj.Channel != null)
              commandList.Add(new CmdValueChanged(refObj, "Channel", refObj.Channel, null));
          }
          else
          {
            MathSourceChannelModel item = channelRefs[i];
            BoxElement boxElement = availableInputChannels.Find(x => x.Id.Id == item.BoxModelId);
            if (refObj.Channel != boxElement)
              commandList.Add(new CmdValueChanged(refObj, "Channel", refObj.Channel, boxElement as Channel));
          }
        }
      }
      // The OTHER branch repeats the same logic as IF and THEN.
      List<ConditionSourceFunctionOTHERChannelRef> otherRefs = conditionalSourceFunctionOld.getDirectBoxElementList<ConditionSourceFunctionOTHERChannelRef>();
      MathSourceModelConverter.FixRefIndexes(otherRefs);
      if (MathSourceModule.getFormulaReferencedChannels(new string[1]
      {
        sourceModel.FormulaOther
      }, out channelRefs, vehicleSourceChannelNames, out errorMessage, availableInputChannels, constants, true))
      {
        if (sourceModel.FormulaOther != MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(conditionalSourceFunctionOld, conditionalSourceFunctionOld.FormulaOTHER, typeof (ConditionSourceFunctionOTHERChannelRef)))
          commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "FormulaOTHER", conditionalSourceFunctionOld.FormulaOTHER, sourceModel.FormulaOther));
        for (int i = 0; i < 4; ++i)
        {
          ConditionSourceFunctionOTHERChannelRef refObj = otherRefs[i];
          if (i >= channelRefs.Count)
          {
            if (refObj.Channel != null)
              commandList.Add(new CmdValueChanged(refObj, "Channel", refObj.Channel, null));
          }
          else
          {
            MathSourceChannelModel item = channelRefs[i];
            BoxElement boxElement = availableInputChannels.Find(x => x.Id.Id == item.BoxModelId);
            if (refObj.Channel != boxElement)
              commandList.Add(new CmdValueChanged(refObj, "Channel", refObj.Channel, boxElement as Channel));
          }
        }
      }
      // The tolerance is double.Epsilon, the smallest positive double, so only values that are
      // practically equal count as unchanged. For example, 1.0 against 1.0000001 still produces a
      // command.
      if (Math.Abs(sourceModel.DefaultValue - conditionalSourceFunctionOld.DefaultValue) > double.Epsilon)
        commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "DefaultValue", conditionalSourceFunctionOld.DefaultValue, sourceModel.DefaultValue));
      if (Math.Abs(sourceModel.Min - conditionalSourceFunctionOld.Min) > double.Epsilon)
        commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "Min", conditionalSourceFunctionOld.Min, sourceModel.Min));
      if (Math.Abs(sourceModel.Max - conditionalSourceFunctionOld.Max) > double.Epsilon)
        commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "Max", conditionalSourceFunctionOld.Max, sourceModel.Max));
      // The flag, output type and raster are compared with plain !=.
      if (sourceModel.ForceQuantization != conditionalSourceFunctionOld.ForceQuantization)
        commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "ForceQuantization", conditionalSourceFunctionOld.ForceQuantization, sourceModel.ForceQuantization));
      if (Math.Abs(sourceModel.Factor - conditionalSourceFunctionOld.Factor) > double.Epsilon)
        commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "Factor", conditionalSourceFunctionOld.Factor, sourceModel.Factor));
      if (Math.Abs(sourceModel.Offset - conditionalSourceFunctionOld.Offset) > double.Epsilon)
        commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "Offset", conditionalSourceFunctionOld.Offset, sourceModel.Offset));
      if (sourceModel.MathOutputType != conditionalSourceFunctionOld.MathOutputType)
        commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "MathOutputType", conditionalSourceFunctionOld.MathOutputType, sourceModel.MathOutputType));
      if (sourceModel.MathRaster != conditionalSourceFunctionOld.MathRaster)
        commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "MathRaster", conditionalSourceFunctionOld.MathRaster, sourceModel.MathRaster));
      // object.Equals tolerates null on either side, so clearing or setting a unit group is also
      // detected.
      if (!object.Equals(conditionalSourceFunctionOld.UnitGroup, sourceModel.UnitGroup))
        commandList.Add(new CmdValueChanged(conditionalSourceFunctionOld, "UnitGroup", conditionalSourceFunctionOld.UnitGroup, sourceModel.UnitGroup));
      // Unit is handled last; an equal unit ends the method without a command.
      if (object.Equals(conditionalSourceFunctionOld.Unit, sourceModel.Unit))
        return;
      MathSourceModelConverter.HandleUnitChanged(conditionalSourceFunctionOld, sourceModel.Unit, commandList);
    }

    /// <summary>
    /// Returns null when the dialog is not confirmed with OK. For a null source it returns the
    /// newly built element, which may itself be null. For an existing source it returns that same
    /// object, with the edits present only as entries appended to commandList.
    /// </summary>
    public static ConditionalSourceFunction showConditionalSourceFunctionDialog(
      List<ICmd> commandList,
      ConditionalSourceFunction source,
      MathSourceContainer mathSrcContainer)
    {
      // The box supplies the constants for the dialog and the MathConstants passed on to
      // GetConditionSourceChanges.
      Box device = (Box) mathSrcContainer.getBox();
      // The dialog's channel list uses false as the second argument, whereas the conversions use
      // true. The using block disposes the dialog once the result has been read.
      using (ConditionalFunctionSourceDlg dlg = new ConditionalFunctionSourceDlg(source.ConvertToConditionalSourceFunctionModel(), new Box.ConstantsStorage(device), mathSrcContainer.getParent<Platform>().getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true, null), MathSourceModelConverter.getVehicleSourceChannelNames(mathSrcContainer), mathSrcContainer))
      {
        // The header image comes from a throwaway new instance, so it is available even when
        // source is null.
        dlg.HeaderImage = new ConditionalSourceFunction().getImageSmall3D();
        // The dialog is run through a factory lambda with a no-op callback, anchored to the
        // topmost form handle.
        if (DialogUtils.RunDialog<ConditionalFunctionSourceDlg>(() => dlg, (_1, _2) =>{}, TaskDialog.TopmostFormHandle) != DialogResult.OK)
          return null;
        ConditionalSourceFunction conditionalSourceFunction;
        if (source == null)
        {
          // The new element is built from the dialog's edited model and not attached anywhere
          // here.
          conditionalSourceFunction = dlg.SourceModel.ConvertToNewConditionalSourceFunction(mathSrcContainer);
        }
        else
        {
          // The box's MathConstants serve as the constant set when the changed formulas are
          // parsed.
          ConditionalSourceFunctionConverter.GetConditionSourceChanges(commandList, dlg.SourceModel, source, device.MathConstants);
          conditionalSourceFunction = source;
        }
        return conditionalSourceFunction;
      }
    }
  }
}
