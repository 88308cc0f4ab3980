/*
 * Holds an editable copy of an ActionWaitUntil's timeout, rate, input channel and wait condition,
 * and turns edits back into commands. The constructor reads the action once; later edits touch
 * only this copy. CollectChanges emits one CmdValueChanged per property that differs, targeting
 * the action or its WaitCondition by property name, while PreservePossibleLinks re-emits both
 * channel links unconditionally.
 */
using System;
using System.Collections.Generic;
using TorleTo;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.GuiLayer;

namespace RaceCon.Model.Devices
{

  public class MacroActionRepresentationWaitUntil : MacroActionRepresentation
  {
    public int Timeout { get; set; }
    public string DesiredMeasRate { get; set; }
    public Channel InputChannel { get; set; }
    public Channel ConditionChannel { get; set; }
    public double ConditionValue { get; set; }
    public ActionWaitUntil.Condition.Operator ConditionOperator { get; set; }

    /// <summary>
    /// Expects an ActionWaitUntil; the reads below dereference WaitCondition, so a missing
    /// condition is first added as a child Condition element.
    /// </summary>
    public MacroActionRepresentationWaitUntil(MacroAction macroAction) : base(macroAction)
    {
      ActionWaitUntil action = macroAction as ActionWaitUntil;
      if (action.WaitCondition == null)
        macroAction.AddBoxElement(new ActionWaitUntil.Condition());
      this.Timeout = action.Timeout;
      this.DesiredMeasRate = action.DesiredMeasRateStr;
      this.ConditionOperator = action.WaitCondition.ConditionOperator;
      this.ConditionChannel = action.WaitCondition.Channel;
      this.ConditionValue = action.WaitCondition.ConditionValue;
      // The input channel is the action's Element, and stays null when Element is not a Channel.
      this.InputChannel = macroAction.Element as Channel;
    }

    public override string CellAction
    {
      get
      {
        if (InputChannel == null)
          return string.Empty;
        return InputChannel.Name;
      }
    }

    public override string CellParameter
    {
      get
      {
        // object.Equals on boxed doubles treats NaN as equal to NaN, so NaN means no constant
        // value and the text falls back to the condition channel, then to the no-link text; a
        // value of 5 shows as the operator description followed by 5.
        if (!object.Equals(ConditionValue, double.NaN))
          return string.Format("{0} {1}", EnumDesc.GetDescription(ConditionOperator), ConditionValue);
        if (ConditionChannel != null)
          return string.Format("{0} {1}", EnumDesc.GetDescription(ConditionOperator), ConditionChannel.Name);

        return App.Properties.Resources.strNoLink;
      }
    }

    public override void PreservePossibleLinks(List<ICmd> changeSet)
    {
      ActionWaitUntil waitUntil = OriginalMacroAction as ActionWaitUntil;
      if (waitUntil != null)
      {
        changeSet.Add(new CmdValueChanged(waitUntil, "Element", waitUntil.Element, InputChannel));
        changeSet.Add(new CmdValueChanged(waitUntil.WaitCondition, "Channel", waitUntil.WaitCondition.Channel, ConditionChannel));
      }
    }

    public override void CollectChanges(List<ICmd> changeSet)
    {
      ActionWaitUntil action = OriginalMacroAction as ActionWaitUntil;
      if (action != null)
      {
        if (!object.Equals(this.Timeout, action.Timeout))
          changeSet.Add(new CmdValueChanged(action, "Timeout", action.Timeout, Timeout));
        if (!object.Equals(this.InputChannel, OriginalMacroAction.Element))
          changeSet.Add(new CmdValueChanged(action, "Element", action.Element, InputChannel));
        if (!object.Equals(this.ConditionOperator, action.WaitCondition.ConditionOperator))
          changeSet.Add(new CmdValueChanged(action.WaitCondition, "ConditionOperator", action.WaitCondition.ConditionOperator, ConditionOperator));
        if (!object.Equals(this.ConditionChannel, action.WaitCondition.Channel))
          changeSet.Add(new CmdValueChanged(action.WaitCondition, "Channel", action.WaitCondition.Channel, ConditionChannel));
        // NaN also compares equal to NaN here, so a value left at NaN on both sides produces no
        // command.
        if (!object.Equals(this.ConditionValue, action.WaitCondition.ConditionValue))
          changeSet.Add(new CmdValueChanged(action.WaitCondition, "ConditionValue", action.WaitCondition.ConditionValue, ConditionValue));
        if (!object.Equals(this.DesiredMeasRate, action.DesiredMeasRateStr))
          changeSet.Add(new CmdValueChanged(action, "DesiredMeasRateStr", action.DesiredMeasRateStr, DesiredMeasRate));
      }
    }

  }

}
