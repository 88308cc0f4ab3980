/*
 * Holds an editable copy of an ActionWriteCell's target cell, value type, operator, constant value
 * and operator variable, shows them as row text, and turns edits back into commands. CellParameter
 * formats the operand by value type, except that a cell with a verbal compu method always shows
 * the verbal text. CollectChanges emits a CmdValueChanged for each property that differs from the
 * action, and PreservePossibleLinks adds the operator-variable link after the base class's links.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using TorleTo;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.GuiLayer;
using A2LCompuMethod = RaceCon.A2L.A2LCompuMethod;

namespace RaceCon.Model.Devices
{
  public class MacroActionRepresentationWriteCell : MacroActionRepresentation
  {
    public ActionWriteCell.VALUE_TYPE ValueType { get; set; }
    public IDragDropCharacteristicType ValueCell { get; set; }
    public double OperatorValue { get; set; }
    public ActionWriteCell.CellOperatorType Operator { get; set; }
    public IDragDropType OperatorVariable { get; set; }

    public MacroActionRepresentationWriteCell(ActionWriteCell macroAction)
      : base(macroAction)
    {
      this.ValueType = macroAction.ValueType;
      this.ValueCell = macroAction.ActionCell;
      this.Operator = macroAction.Operator;
      this.OperatorVariable = macroAction.OperatorVariable as IDragDropType;
      this.OperatorValue = macroAction.OperatorValue;
    }
    public override string CellAction
    {
      get
      {
        if (ValueCell == null)
          return string.Empty;
        return ValueCell.Name;
      }
    }

    public override string CellValue
    {
      get
      {
        if (ValueCell == null)
          return string.Empty;
        return EnumDesc.GetDescription(ValueType);
      }
    }

    public override string CellParameter
    {
      get
      {
        StringBuilder cellValue = new StringBuilder();
        // Only the first character of the operator's description is shown, followed by a space,
        // ahead of the operand.
        cellValue.Append(string.Format("{0} ", EnumDesc.GetDescription(Operator)[0]));

        double opVal = OperatorValue;
        // Convert.ToInt64 rounds to the nearest value, with halves going to even (2.5 becomes 2).
        // It throws OverflowException outside the Int64 range, so it runs only where the verbal
        // and HEX cases need it.
        Int64 opLong() => Convert.ToInt64(opVal);

        // is there a link between the value to be written and a compu method?
        A2LCompuMethod cm = null;
        // Every type but VARIABLE needs the cell, so the early return below makes ValueCell
        // non-null in the PHYSICAL and HEX cases.
        if (ValueType != ActionWriteCell.VALUE_TYPE.VARIABLE)
        {
          if (ValueCell == null)
            return string.Empty;
          cm = ValueCell?.getA2LCompuMethod();
          // A verbal compu method overrides the value type: the rounded value is looked up as
          // verbal text and returned at once.
          if (cm is A2LCompuMethodVerbal)
          {
            A2LCompuMethodVerbal verbal = (A2LCompuMethodVerbal)cm;
            cellValue.Append(verbal.ToPhysical(opLong())); // major assumption here ...
            return cellValue.ToString();
          }
        }

        switch (ValueType)
        {
          case ActionWriteCell.VALUE_TYPE.PERCENT:
            cellValue.Append(opVal.ToString("f2", CultureInfo.InvariantCulture) + " %");
            break;

          case ActionWriteCell.VALUE_TYPE.PHYSICAL:
            cellValue.Append(RaceCon.Common.Conversion.toRoundedFormattedString(cm.ToPhysical(opVal), cm.Format));
            if (!string.IsNullOrEmpty(cm.Unit))
              cellValue.Append(" " + cm.Unit);
            break;

          case ActionWriteCell.VALUE_TYPE.INTEGER:
            // G0 is general formatting in the current culture, not rounding, so 2.5 shows as 2.5.
            cellValue.Append(opVal.ToString("G0"));
            break;

          case ActionWriteCell.VALUE_TYPE.HEX:
            // Hex width follows the data type order: byte types give 2 digits, word types 4, and
            // everything else 8. For example, 255 on WORD shows as 0x00FF.
            cellValue.Append("0x" + opLong().ToString(ValueCell.DataType <= RaceCon.A2L.DataTypes.SBYTE ? "X02" : ValueCell.DataType <= RaceCon.A2L.DataTypes.SWORD ? "X04" : "X08"));
            break;

          case ActionWriteCell.VALUE_TYPE.VARIABLE:
            if (OperatorVariable == null)
            {
              // Clearing drops the operator prefix, so an unlinked variable shows only the no-link
              // text.
              cellValue.Clear();
              cellValue.Append(App.Properties.Resources.strNoLink);
            }
            else
              cellValue.Append(OperatorVariable.Name);
            break;

          default:
            throw new NotSupportedException(this.ValueType.ToString());
        }

        return cellValue.ToString();
      }
    }

  public override void CollectChanges(List<ICmd> changeSet)
  {
    ActionWriteCell action = (ActionWriteCell)OriginalMacroAction;

    // A changed cell also updates the stored cell name, which is written as empty when the cell is
    // cleared.
    if (!object.Equals(ValueCell, action.ActionCell))
    {
        changeSet.Add(new CmdValueChanged(action, "ActionCell", action.ActionCell, ValueCell));
        changeSet.Add(new CmdValueChanged(action, "ActionCellName", action.ActionCellName, ValueCell!=null? ValueCell.Name: string.Empty));
    }
    if (!object.Equals(Operator, action.Operator))
      changeSet.Add(new CmdValueChanged(action, "Operator", action.Operator, Operator));
    if (!object.Equals(ValueType, action.ValueType))
      changeSet.Add(new CmdValueChanged(action, "ValueType", action.ValueType, ValueType));
    if (!object.Equals(OperatorValue, action.OperatorValue))
      changeSet.Add(new CmdValueChanged(action, "OperatorValue", action.OperatorValue, OperatorValue));

    // The variable link is kept only while ValueType is VARIABLE; for any other type the action's
    // link is compared with null, so switching from VARIABLE to PERCENT with a linked variable
    // yields a change to null.
    IDragDropType value = ValueType == ActionWriteCell.VALUE_TYPE.VARIABLE ? OperatorVariable : null;
    if (!object.Equals(value, action.OperatorVariable))
      changeSet.Add(new CmdValueChanged(action, "OperatorVariable", action.OperatorVariable, value));
    }

    public override void PreservePossibleLinks(List<ICmd> changeSet)
    {
      base.PreservePossibleLinks(changeSet);

      ActionWriteCell action = (ActionWriteCell)OriginalMacroAction;
      // Added whether or not the variable changed and whatever the value type.
      changeSet.Add(new CmdValueChanged(action, "OperatorVariable", action.OperatorVariable, OperatorVariable));
    }
  }

}
