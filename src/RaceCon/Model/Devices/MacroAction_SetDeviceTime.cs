/*
 * Holds an editable copy of an ActionSetDeviceTime's time strategy and specific time, and maps
 * between the two through a PropertyMapper built once for the type. The static constructor builds
 * getters that pack both properties into object arrays, the instance constructor seeds the copy
 * through the mapper, the Use methods change it, and CollectChanges turns each mapping the mapper
 * reports as changed into a CmdValueChanged. Also defines ValidationResultPstMs6, a validation
 * result that carries an MS6DeviceDescription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using RaceCon.Common;
using Common;

namespace RaceCon.Model.Devices
{
  public class MacroActionRepresentationSetDeviceTime : MacroActionRepresentation
  {
    public string TimeStrategy { get; private set; }
    public DateTime TimeForSpecificTime { get; private set; }

    private static readonly RaceCon.Common.PropertyMapper<ActionSetDeviceTime, MacroActionRepresentationSetDeviceTime> actionMapper;
    private readonly ActionSetDeviceTime action;

    static MacroActionRepresentationSetDeviceTime()
    {
      // Getters are found by method name, so renaming either property makes GetMethod return null
      // and type initialization fail.
      var parsAction = Expression.Parameter(typeof(ActionSetDeviceTime), "action");

      // Both getters list TimeStrategy, then TimeForSpecificTime, in the same order; the DateTime
      // needs Expression.Convert to be boxed into the object array, while the string needs none.
      Expression<Func<ActionSetDeviceTime, object[]>> actionValueGetter = Expression.Lambda<Func<ActionSetDeviceTime, object[]>>(
        Expression.NewArrayInit(typeof(object),
          Expression.Property(parsAction, typeof(ActionSetDeviceTime).GetMethod("get_TimeStrategy")),
          Expression.Convert(Expression.Property(parsAction, typeof(ActionSetDeviceTime).GetMethod("get_TimeForSpecificTime")), typeof(object))), parsAction);

      var parsRepresentation = Expression.Parameter(typeof(MacroActionRepresentationSetDeviceTime), "representation");

      Expression<Func<MacroActionRepresentationSetDeviceTime, object[]>> representationValueGetter = Expression.Lambda<Func<MacroActionRepresentationSetDeviceTime, object[]>>(
        Expression.NewArrayInit(typeof(object),
          Expression.Property(parsRepresentation, typeof(MacroActionRepresentationSetDeviceTime).GetMethod("get_TimeStrategy")),
          Expression.Convert(Expression.Property(parsRepresentation, typeof(MacroActionRepresentationSetDeviceTime).GetMethod("get_TimeForSpecificTime")), typeof(object))), parsRepresentation);

      actionMapper = new RaceCon.Common.PropertyMapper<ActionSetDeviceTime, MacroActionRepresentationSetDeviceTime>(
        actionValueGetter,
        representationValueGetter);
    }

    public MacroActionRepresentationSetDeviceTime(ActionSetDeviceTime action) : base(action)
    {
      this.action = action;

      actionMapper.Assign(this, action);
    }

    public override void CollectChanges(List<ICmd> changeSet)
    {
      var changes = actionMapper.GetChangedMappings(action, this).Select(m => new CmdValueChanged(m, action, this));
      changeSet.AddRange(changes);
    }


    public override string CellParameter
    {
      get
      {
        switch (TimeStrategy)
        {
          case "LocalTime":
            return "Local time";
          case "LocalTimeUTC":
            return "Local time UTC";
          case "Specific":
            // Day, month and four-digit year, then 24-hour time; ':' takes the current culture's
            // time separator. Any other strategy string is shown as stored.
            return TimeForSpecificTime.ToString("dd.MM.yyyy HH:mm:ss");
          default:
            return TimeStrategy;
        }
      }
    }

    public override void PreservePossibleLinks(List<ICmd> changeSet)
    {
    }

    public void UseLocalTime()
    {
      TimeStrategy = "LocalTime";
      // Only the Specific strategy keeps a time; the other strategies reset it to
      // DateTime.MinValue.
      TimeForSpecificTime = DateTime.MinValue;
    }

    public void UseLocalTimeUtc()
    {
      TimeStrategy = "LocalTimeUTC";
      TimeForSpecificTime = DateTime.MinValue;
    }

    public void UseSpecificTime(DateTime time)
    {
      TimeStrategy = "Specific";
      TimeForSpecificTime = time;
    }

  }

  public class ValidationResultPstMs6 : ValidationResult
  {
    public static ValidationResult Valid(RaceCon.Common.MS6DeviceDescription devDesc)
    {
      return new ValidationResultPstMs6(string.Empty, true, devDesc);
    }

    /// <summary>
    /// Takes the message first and validity second, but passes them to the base class as validity
    /// then message.
    /// </summary>
    public ValidationResultPstMs6(string message, bool isValid, RaceCon.Common.MS6DeviceDescription devDesc)
      : base(isValid, message)
    {
      this.DeviceDescription = devDesc;
    }

    public RaceCon.Common.MS6DeviceDescription DeviceDescription { get; private set; }
  }
}
