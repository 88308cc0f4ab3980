/*
 * Wraps each macro action in an editable copy for the element browser's macro grid.
 * FromMacroAction picks a subclass by the action's runtime type, and that subclass's constructor
 * copies the action's values into public fields and the shared ActionCell/ValueCell slots. The UI
 * edits those copies, and ValueTypeStr and CellParameterStr turn the current copies into the text
 * shown in the grid. CollectChanges then compares each copy with the live action and appends one
 * CmdValueChanged, holding the old and new value, per differing property. It does not write to the
 * action itself; only the WaitUntil constructor touches the action.
 */
using App.Properties;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace RaceCon.GuiLayer {
  /// <summary>
  /// Base representation, also used as-is for action types without their own subclass: its strings
  /// are empty and it contributes no changes.
  /// </summary>
  internal class MacroActionRepresentation {
    /// <summary>
    /// The live action that the edited copies are compared against in CollectChanges; it is fixed
    /// for the object's lifetime.
    /// </summary>
    public readonly MacroAction OriginalMacroAction;
    /// <summary>
    /// Target element of the action; only the SetBit, WaitUntil and WriteCell constructors fill it,
    /// so for other types it stays null and ActionCellStr is empty.
    /// </summary>
    public BoxElement ActionCell;
    /// <summary>
    /// Second element reference, whose meaning depends on the subclass: the called macro, the wait
    /// channel or the operator variable.
    /// </summary>
    public BoxElement ValueCell;

    /// <summary>
    /// Factory method
    /// </summary>
    public static MacroActionRepresentation FromMacroAction(MacroAction macroAction) {
      // Cases are tested top to bottom and the first type match wins, so a subtype placed below
      // its base type would never be reached; any unlisted type falls through to the default.
      switch (macroAction) {
        case ActionCall a:                    return new MacroActionRepresentationCall(a);
        case ActionDelay a:                   return new MacroActionRepresentationDelay(a);
        case ActionExportParFile a:           return new MacroActionRepresentationExportParFile(a);
        case ActionImportParFile a:           return new MacroActionRepresentationImportParFile(a);
        case ActionMessage a:                 return new MacroActionRepresentationMessage(a);
        case ActionSaveWP a:                  return new MacroActionRepresentationSaveWP(a);
        case ActionSaveDataset a:             return new MacroActionRepresentationSaveDataSet(a);
        case ActionSetBit a:                  return new MacroActionRepresentationSetBit(a);
        case ActionWaitUntil a:               return new MacroActionRepresentationWaitUntil(a);
        case ActionWriteCell a:               return new MacroActionRepresentationWriteCell(a);
        case ActionSetDeviceTime a:           return new MacroActionRepresentationSetDeviceTime(a);
        default:                              return new MacroActionRepresentation(macroAction);
      }
    }

    /// <summary>
    /// Private protected, so only derived classes in this assembly can call it; other code creates
    /// instances through FromMacroAction.
    /// </summary>
    private protected MacroActionRepresentation(MacroAction originalMacroAction) {
      OriginalMacroAction = originalMacroAction;
    }

    public virtual string ValueTypeStr => string.Empty;
    public virtual string CellParameterStr => string.Empty;
    public string ActionCellStr => ActionCell?.Name ?? string.Empty;

    /// <summary>
    /// Overrides add one command per changed property, in a fixed order, and never clear or reorder
    /// the list they are given.
    /// </summary>
    public virtual void CollectChanges(List<ICmd> changeSet) { }
  }

  internal sealed class MacroActionRepresentationCall : MacroActionRepresentation {
    public MacroActionRepresentationCall(ActionCall action) : base(action) {
      // The called macro lives in ValueCell so the grid's shared value-cell editing applies to it.
      ValueCell = action.Macro;
    }
    /// <summary>
    /// Shows the not-linked text while no macro is assigned.
    /// </summary>
    public override string CellParameterStr => ValueCell?.Name ?? Resources.strNotLinked;

    public override void CollectChanges(List<ICmd> changeSet) {
      // Pattern guard: if the original is not an ActionCall, the method adds nothing instead of
      // throwing.
      if (!(OriginalMacroAction is ActionCall repOriginalMacroAction)) return;
      // Static object.Equals treats two nulls as equal and handles a null on either side, so
      // unlinking a macro is reported as a change to null.
      if (!Equals(ValueCell, repOriginalMacroAction.Macro)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionCall.Macro), repOriginalMacroAction.Macro, ValueCell));
      }
    }
  }
  internal sealed class MacroActionRepresentationDelay : MacroActionRepresentation {
    public int DelayTime;
    public MacroActionRepresentationDelay(ActionDelay action) : base(action) {
      DelayTime = action.DelayTime;
    }
    /// <summary>
    /// Plain integer milliseconds-style value with no format string, e.g. 1500 renders as "1500";
    /// only the sign symbol can vary with the culture.
    /// </summary>
    public override string CellParameterStr => DelayTime.ToString(CultureInfo.InstalledUICulture);

    public override void CollectChanges(List<ICmd> changeSet) {
      // Value changed
      if (!Equals(DelayTime, ((ActionDelay)OriginalMacroAction).DelayTime)) {
        changeSet.Add(new CmdValueChanged(OriginalMacroAction, nameof(ActionDelay.DelayTime), ((ActionDelay)OriginalMacroAction).DelayTime, DelayTime));
      }
    }
  }
  internal sealed class MacroActionRepresentationExportParFile : MacroActionRepresentation {
    public string PathName;
    public string FileNamePattern;
    public string FileExtension;
    public bool ForceToOverwriteFile;
    public string ParameterDefinition;
    public MacroActionRepresentationExportParFile(ActionExportParFile action) : base(action) {
      PathName = action.PathName;
      FileNamePattern = action.FileNamePattern;
      FileExtension = action.FileExtension;
      ForceToOverwriteFile = action.ForceToOverwriteFile;
      ParameterDefinition = action.ParameterDefinition;
    }

    /// <summary>
    /// The grid shows only the file name pattern; a null pattern shows as an empty cell.
    /// </summary>
    public override string CellParameterStr => FileNamePattern ?? string.Empty;

    public override void CollectChanges(List<ICmd> changeSet) {
      if (!(OriginalMacroAction is ActionExportParFile repOriginalMacroAction)) return;
      // The property names come from ActionSaveFileBase; nameof yields just the member name, e.g.
      // "PathName", which is the same string as on the derived action.
      if (!Equals(PathName, repOriginalMacroAction.PathName)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSaveFileBase.PathName), repOriginalMacroAction.PathName, PathName));
      }
      if (!Equals(FileNamePattern, repOriginalMacroAction.FileNamePattern)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSaveFileBase.FileNamePattern), repOriginalMacroAction.FileNamePattern, FileNamePattern));
      }
      if (!Equals(FileExtension, repOriginalMacroAction.FileExtension)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSaveFileBase.FileExtension), repOriginalMacroAction.FileExtension, FileExtension));
      }
      if (!Equals(ForceToOverwriteFile, repOriginalMacroAction.ForceToOverwriteFile)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSaveFileBase.ForceToOverwriteFile), repOriginalMacroAction.ForceToOverwriteFile, ForceToOverwriteFile));
      }
      if (!Equals(ParameterDefinition, repOriginalMacroAction.ParameterDefinition)) {
        // ParameterDefinition is the one field checked here that SaveWP does not have.
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionExportParFile.ParameterDefinition), repOriginalMacroAction.ParameterDefinition, ParameterDefinition));
      }
    }
  }
  internal sealed class MacroActionRepresentationImportParFile : MacroActionRepresentation {
    public string ImportFileName;
    public bool ContinueIfNotfound;
    public MacroActionRepresentationImportParFile(ActionImportParFile action) : base(action) {
      // The field keeps its own name but maps to the action's FileName property, which is also the
      // name used in the change command.
      ImportFileName = action.FileName;
      ContinueIfNotfound = action.ContinueIfNotfound;
    }

    public override string CellParameterStr => ImportFileName ?? string.Empty;

    public override void CollectChanges(List<ICmd> changeSet) {
      // Direct casts, so a mismatched action type throws here rather than being skipped.
      if (!Equals(ImportFileName, ((ActionImportParFile)OriginalMacroAction).FileName)) {
        changeSet.Add(new CmdValueChanged(OriginalMacroAction, nameof(ActionImportParFile.FileName), ((ActionImportParFile)OriginalMacroAction).FileName, ImportFileName));
      }
      if (!Equals(ContinueIfNotfound, ((ActionImportParFile)OriginalMacroAction).ContinueIfNotfound)) {
        changeSet.Add(new CmdValueChanged(OriginalMacroAction, nameof(ActionImportParFile.ContinueIfNotfound), ((ActionImportParFile)OriginalMacroAction).ContinueIfNotfound, ContinueIfNotfound));
      }
    }
  }
  internal sealed class MacroActionRepresentationMessage : MacroActionRepresentation {
    public string Message;
    public MacroActionRepresentationMessage(ActionMessage action) : base(action) {
      Message = action.Message;
    }

    public override string CellParameterStr => Message ?? string.Empty;

    public override void CollectChanges(List<ICmd> changeSet) {
      if (!Equals(Message, ((ActionMessage)OriginalMacroAction).Message)) {
        changeSet.Add(new CmdValueChanged(OriginalMacroAction, nameof(ActionMessage.Message), ((ActionMessage)OriginalMacroAction).Message, Message));
      }
    }
  }
  internal sealed class MacroActionRepresentationSaveDataSet : MacroActionRepresentation {
    public string DatasetName;
    public string DatasetCreator;
    public string DatasetDescription;
    public MacroActionRepresentationSaveDataSet(ActionSaveDataset action) : base(action) {
      DatasetName = action.DatasetName;
      DatasetCreator = action.DatasetCreator;
      DatasetDescription = action.DatasetDescription;
    }

    /// <summary>
    /// Only the dataset name is shown; creator and description are edited but not displayed.
    /// </summary>
    public override string CellParameterStr => DatasetName ?? string.Empty;

    /// <summary>
    /// The three fields are compared in declaration order, so the change set lists name, creator,
    /// description.
    /// </summary>
    public override void CollectChanges(List<ICmd> changeSet) {
      if (!(OriginalMacroAction is ActionSaveDataset repOriginalMacroAction)) return;
      if (!Equals(DatasetName, repOriginalMacroAction.DatasetName)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSaveDataset.DatasetName), repOriginalMacroAction.DatasetName, DatasetName));
      }
      if (!Equals(DatasetCreator, repOriginalMacroAction.DatasetCreator)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSaveDataset.DatasetCreator), repOriginalMacroAction.DatasetCreator, DatasetCreator));
      }
      if (!Equals(DatasetDescription, repOriginalMacroAction.DatasetDescription)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSaveDataset.DatasetDescription), repOriginalMacroAction.DatasetDescription, DatasetDescription));
      }
    }
  }
  internal sealed class MacroActionRepresentationSaveWP : MacroActionRepresentation {
    public string PathName;
    public string FileNamePattern;
    public string FileExtension;
    public bool ForceToOverwriteFile;
    public MacroActionRepresentationSaveWP(ActionSaveWP action) : base(action) {
      PathName = action.PathName;
      FileNamePattern = action.FileNamePattern;
      FileExtension = action.FileExtension;
      ForceToOverwriteFile = action.ForceToOverwriteFile;
    }

    public override string CellParameterStr => FileNamePattern ?? string.Empty;

    public override void CollectChanges(List<ICmd> changeSet) {
      // Same four comparisons as the export representation, minus ParameterDefinition.
      if (!(OriginalMacroAction is ActionSaveWP repOriginalMacroAction)) return;
      if (!Equals(PathName, repOriginalMacroAction.PathName)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSaveFileBase.PathName), repOriginalMacroAction.PathName, PathName));
      }
      if (!Equals(FileNamePattern, repOriginalMacroAction.FileNamePattern)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSaveFileBase.FileNamePattern), repOriginalMacroAction.FileNamePattern, FileNamePattern));
      }
      if (!Equals(FileExtension, repOriginalMacroAction.FileExtension)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSaveFileBase.FileExtension), repOriginalMacroAction.FileExtension, FileExtension));
      }
      if (!Equals(ForceToOverwriteFile, repOriginalMacroAction.ForceToOverwriteFile)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSaveFileBase.ForceToOverwriteFile), repOriginalMacroAction.ForceToOverwriteFile, ForceToOverwriteFile));
      }
    }
  }
  internal sealed class MacroActionRepresentationSetBit : MacroActionRepresentation {
    /// <summary>
    /// Bit patterns copied from the action; their on-screen form is produced by
    /// ActionSetBit.ToValueString below.
    /// </summary>
    public ulong Bitmask;
    public ulong ClearBitmask;
    public MacroActionRepresentationSetBit(ActionSetBit action) : base(action) {
      ActionCell = action.ActionCell;
      Bitmask = action.Bitmask;
      ClearBitmask = action.ClearBitmask;
    }

    /// <summary>
    /// The as-cast passes null when the target is not a Characteristic, leaving that case to
    /// ToValueString.
    /// </summary>
    public override string CellParameterStr => ActionSetBit.ToValueString(ActionCell as Characteristic, Bitmask, ClearBitmask);

    public override void CollectChanges(List<ICmd> changeSet) {
      // Direct cast: a non-ActionSetBit original throws InvalidCastException.
      var repOriginalMacroAction = (ActionSetBit)OriginalMacroAction;
      if(!Equals(ActionCell, repOriginalMacroAction.ActionCell)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSetBit.ActionCell), repOriginalMacroAction.ActionCell, ActionCell));
      }
      if (!Equals(Bitmask, repOriginalMacroAction.Bitmask)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSetBit.Bitmask), repOriginalMacroAction.Bitmask, Bitmask));
      }
      if (!Equals(ClearBitmask, repOriginalMacroAction.ClearBitmask)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionSetBit.ClearBitmask), repOriginalMacroAction.ClearBitmask, ClearBitmask));
      }
    }
  }
  internal sealed class MacroActionRepresentationWaitUntil : MacroActionRepresentation {
    public int Timeout;
    public string DesiredMeasRate;
    public double ConditionValue;
    public ActionWaitUntil.Condition.Operator ConditionOperator;
    public MacroActionRepresentationWaitUntil(ActionWaitUntil action) : base(action) {
      // Adds an empty condition to the live action itself when none exists, before any field is
      // read; without it the WaitCondition reads below and in CollectChanges would throw on null.
      // This edit happens directly, not through the change set.
      if(action.WaitCondition == null) {
        action.AddBoxElement(new ActionWaitUntil.Condition(), false, -1);
      }
      Timeout = action.Timeout;
      DesiredMeasRate = action.DesiredMeasRateStr;
      ConditionOperator = action.WaitCondition.ConditionOperator;
      ValueCell = action.WaitCondition.Channel;
      ConditionValue = action.WaitCondition.ConditionValue;
      // The waited-on element comes from the action's Element, while the compared channel sits in
      // ValueCell.
      ActionCell = action.Element;
    }
    public override string CellParameterStr {
      get {
        // Double.Equals treats NaN as equal to NaN, unlike ==, so a NaN value means no constant
        // and falls through to the channel text; e.g. value 5 shows as the operator description, a
        // space, then 5, formatted with the current culture.
        if (!Equals(ConditionValue, double.NaN)) {
          return $"{EnumDesc.GetDescription(ConditionOperator)} {ConditionValue}";
        }
        // With no constant, the condition compares against a channel, shown by name after the
        // operator.
        if (ValueCell != null) {
          return EnumDesc.GetDescription(ConditionOperator) + " " + ValueCell.Name;
        }
        return Resources.strNoLink;
      }
    }

    public override void CollectChanges(List<ICmd> changeSet) {
      // Guard returns without changes if the original is not an ActionWaitUntil.
      if (!(OriginalMacroAction is ActionWaitUntil repOriginalMacroAction)) return;
      if (!Equals(Timeout, repOriginalMacroAction.Timeout)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionWaitUntil.Timeout), repOriginalMacroAction.Timeout, Timeout));
      }
      // Element is read through BaseElementRef on both the comparison and the old-value side.
      if (!Equals(ActionCell, ((BaseElementRef)OriginalMacroAction).Element)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionWaitUntil.Element), ((BaseElementRef)repOriginalMacroAction).Element, ActionCell));
      }
      // The three condition commands target the WaitCondition object, not the action; nameof on a
      // nested member yields just its name, e.g. "ConditionOperator".
      if (!Equals(ConditionOperator, repOriginalMacroAction.WaitCondition.ConditionOperator)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction.WaitCondition, nameof(ActionWaitUntil.Condition.ConditionOperator), repOriginalMacroAction.WaitCondition.ConditionOperator, ConditionOperator));
      }
      if (!Equals(ValueCell, repOriginalMacroAction.WaitCondition.Channel)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction.WaitCondition, nameof(ActionWaitUntil.Condition.Channel), repOriginalMacroAction.WaitCondition.Channel, ValueCell));
      }
      // Double.Equals makes NaN against NaN count as unchanged, so an untouched NaN value produces
      // no command.
      if (!Equals(ConditionValue, repOriginalMacroAction.WaitCondition.ConditionValue)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction.WaitCondition, nameof(ActionWaitUntil.Condition.ConditionValue), repOriginalMacroAction.WaitCondition.ConditionValue, ConditionValue));
      }
      if (!Equals(DesiredMeasRate, repOriginalMacroAction.DesiredMeasRateStr)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionWaitUntil.DesiredMeasRateStr), repOriginalMacroAction.DesiredMeasRateStr, DesiredMeasRate));
      }
    }
  }
  internal sealed class MacroActionRepresentationWriteCell : MacroActionRepresentation {
    /// <summary>
    /// Selects how OperatorValue is interpreted and displayed: percentage, physical, raw, hex or
    /// channel.
    /// </summary>
    public ActionWriteCell.VALUE_TYPE ValueType;
    public double OperatorValue;
    public ActionWriteCell.CellOperatorType Operator;
    /// <summary>
    /// SampleCount is copied and compared for changes but never shown in the cell text.
    /// </summary>
    public ushort SampleCount;
    public MacroActionRepresentationWriteCell(ActionWriteCell macroAction) : base(macroAction) {
      ValueType = macroAction.ValueType;
      ActionCell = macroAction.ActionCell;
      Operator = macroAction.Operator;
      ValueCell = macroAction.OperatorVariable;
      OperatorValue = macroAction.OperatorValue;
      SampleCount = macroAction.SampleCount;
    }

    /// <summary>
    /// Value type text is hidden until a target cell is set.
    /// </summary>
    public override string ValueTypeStr => ActionCell == null ? string.Empty : EnumDesc.GetDescription(ValueType);

    public override string CellParameterStr {
      get {
        StringBuilder sbCellParam = new StringBuilder();
        // Starts the text with the first character of the operator's description and a space; the
        // Channel branch may discard it later.
        sbCellParam.Append($"{EnumDesc.GetDescription(Operator)[0]} ");
        double cellOperatorValue = OperatorValue;
        // Convert.ToInt64 rounds to nearest with ties to even, so 2.5 becomes 2 and 3.5 becomes 4.
        // It throws OverflowException for NaN or for values outside the long range, so it runs
        // only where the verbal and Hex cases need it.
        long cellOperatorValueInt() => Convert.ToInt64(cellOperatorValue);
        A2LCompuMethod compuMethod = null;
        // In Channel mode no conversion is needed, so compuMethod stays null; it is used only by
        // the Physical case.
        if (ValueType != ActionWriteCell.VALUE_TYPE.Channel) {
          // Outside Channel mode a target that is not a Characteristic yields an empty cell,
          // operator prefix included.
          if (!(ActionCell is Characteristic ch)) return string.Empty;
          compuMethod = ch.getA2LCompuMethod();
          // A verbal conversion takes precedence over every non-channel value type: the value is
          // rounded (2.5 becomes 2) and its verbal text is shown instead of a number.
          if (compuMethod is A2LCompuMethodVerbal compuMethodv) {
            sbCellParam.Append(compuMethodv.ToPhysical(cellOperatorValueInt()));
            return sbCellParam.ToString();
          }
        }
        switch (ValueType) {
          case ActionWriteCell.VALUE_TYPE.Percentage:
            // Two decimals with invariant culture, e.g. 12.5 shows as "12.50 %".
            sbCellParam.Append(cellOperatorValue.ToString("f2", CultureInfo.InvariantCulture) + " %");
            break;
          case ActionWriteCell.VALUE_TYPE.Physical:
            // Converts the raw value to physical with the characteristic's conversion and formats
            // it with that conversion's format; the unit follows only if it is non-empty.
            sbCellParam.Append(Common.Conversion.toRoundedFormattedString(compuMethod.ToPhysical(cellOperatorValue), compuMethod.Format));
            if (!string.IsNullOrEmpty(compuMethod.Unit)) {
              sbCellParam.Append(" " + compuMethod.Unit);
            }
            break;
          case ActionWriteCell.VALUE_TYPE.Raw:
            // G0 is the general format with the current culture, e.g. 2.5 shows as "2.5".
            sbCellParam.Append(cellOperatorValue.ToString("G0"));
            break;
          case ActionWriteCell.VALUE_TYPE.Hex: {
            if (ActionCell is Characteristic ch) {
              // Minimum digit count follows the data type's enum order: up to int8 pads to 2
              // digits, up to int16 to 4, else 8, e.g. 4660 on an int16 shows "0x1234"; wider
              // values print more digits, and a negative long prints all 16 two's complement
              // digits.
              sbCellParam.Append("0x" + cellOperatorValueInt().ToString(ch.DataType <= ECCFile.ECCDef.VALUE_TYPE.int8 ? "X02" : ch.DataType <= ECCFile.ECCDef.VALUE_TYPE.int16 ? "X04" : "X08"));
            }
            break;
          }
          case ActionWriteCell.VALUE_TYPE.Channel:
            if (ValueCell == null) {
              // Clearing drops the operator prefix, so an unlinked channel shows only the
              // placeholder.
              sbCellParam.Clear();
              sbCellParam.Append(Resources.strNoLink);
            } else {
              sbCellParam.Append(ValueCell.Name);
            }
            break;
          // An enum value outside the listed ones throws NotSupportedException carrying its name.
          default: throw new NotSupportedException(ValueType.ToString());
        }
        return sbCellParam.ToString();
      }
    }

    public override void CollectChanges(List<ICmd> changeSet) {
      // Direct cast: a non-ActionWriteCell original throws InvalidCastException.
      var repOriginalMacroAction = (ActionWriteCell)OriginalMacroAction;
      if (!Equals(ActionCell, repOriginalMacroAction.ActionCell)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionWriteCell.ActionCell), repOriginalMacroAction.ActionCell, ActionCell));
      }
      if (!Equals(Operator, repOriginalMacroAction.Operator)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionWriteCell.Operator), repOriginalMacroAction.Operator, Operator));
      }
      if (!Equals(ValueType, repOriginalMacroAction.ValueType)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionWriteCell.ValueType), repOriginalMacroAction.ValueType, ValueType));
      }
      if (!Equals(OperatorValue, repOriginalMacroAction.OperatorValue)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionWriteCell.OperatorValue), repOriginalMacroAction.OperatorValue, OperatorValue));
      }
      // The operator variable is kept only in Channel mode; after switching to another value type,
      // a ValueCell still left from channel editing is reported as null, so the stored link gets
      // removed.
      var cellValueCell = ValueType == ActionWriteCell.VALUE_TYPE.Channel ? ValueCell : null;
      if (!Equals(cellValueCell, repOriginalMacroAction.OperatorVariable)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionWriteCell.OperatorVariable), repOriginalMacroAction.OperatorVariable, cellValueCell));
      }
      if (!Equals(SampleCount, repOriginalMacroAction.SampleCount)) {
        changeSet.Add(new CmdValueChanged(repOriginalMacroAction, nameof(ActionWriteCell.SampleCount), repOriginalMacroAction.SampleCount, SampleCount));
      }
    }
  }
}
