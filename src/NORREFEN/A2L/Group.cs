/*
 * Describes a group by a root flag, its annotations and name lists of characteristics,
 * measurements, functions and sub-groups. The lists hold names only. Each Get method resolves one
 * list against the owning Module at call time and returns a dictionary keyed by name, or null when
 * no Module is set.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

#endregion

namespace NORREFEN.A2L
{
  [Serializable]
  public class Group : UniqueA2LObject
  {
    #region Members

    private Collection<Annotation> mAnnotations = new Collection<Annotation>();
    /// <summary>
    /// Root starts false and is changed only through its property.
    /// </summary>
    private bool mRoot = false;
    private Collection<string> mCharacteristics = new Collection<string>();
    private Collection<string> mMeasurements = new Collection<string>();
    private Collection<string> mFunctions = new Collection<string>();
    private Collection<string> mSubGroups = new Collection<string>();

    #endregion
    #region Properties

    public Collection<Annotation> Annotations { get { return mAnnotations; } }
    public bool Root { get { return mRoot; } set { mRoot = value; } }
    public Collection<string> Characteristics { get { return mCharacteristics; } }
    public Collection<string> Measurements { get { return mMeasurements; } }
    public Collection<string> Functions { get { return mFunctions; } }
    public Collection<string> SubGroups { get { return mSubGroups; } }

    #endregion

    #region Constructors

    /// <summary>
    /// Only the parameterless constructor is public; the named ones are reachable from derived
    /// classes alone.
    /// </summary>
    public Group() : base()
    {
    }

    protected Group(string name)
      : base(name)
    {
    }

    protected Group(string name, string description)
      : base(name, description)
    {
    }

    #endregion

    /// <summary>
    /// Looks each name up as a Characteristic first and as AxisPoints second, so the Characteristic
    /// wins when both exist, and an unknown name maps to null. Each listed name becomes a
    /// dictionary key. Example: the list [K1, K1] throws ArgumentException on the second Add.
    /// </summary>
    public Dictionary<string, UniqueA2LObject> GetCharacteristics()
    {
      if ((Module == null) || (mCharacteristics == null)) return null;
      Dictionary<string, UniqueA2LObject> characteristics = new Dictionary<string, UniqueA2LObject>();
      foreach (string characteristicName in mCharacteristics)
      {
        Characteristic characteristic;
        Module.Characteristics.TryGetValue(characteristicName, out characteristic);
        if (characteristic != null) characteristics.Add(characteristicName, characteristic);
        else
        {
          AxisPoints axisPoints;
          Module.AxisPoints.TryGetValue(characteristicName, out axisPoints);
          if (axisPoints != null) characteristics.Add(characteristicName, axisPoints);
          else characteristics.Add(characteristicName, null);
        }
      }
      return characteristics;
    }

    /// <summary>
    /// Every listed name becomes a key holding whatever TryGetValue on Module.Measurements left in
    /// the out variable, so unresolved names stay visible in the result.
    /// </summary>
    public Dictionary<string, Measurement> GetMeasurements()
    {
      if ((Module == null) || (mMeasurements == null)) return null;
      Dictionary<string, Measurement> measurements = new Dictionary<string, Measurement>();
      foreach (string measurementName in mMeasurements)
      {
        Measurement measurement;
        Module.Measurements.TryGetValue(measurementName, out measurement);
        measurements.Add(measurementName, measurement);
      }
      return measurements;
    }

    public Dictionary<string, Function> GetFunctions()
    {
      if ((Module == null) || (mFunctions == null)) return null;
      Dictionary<string, Function> functions = new Dictionary<string, Function>();
      foreach (string functionName in mFunctions)
      {
        Function function;
        Module.Functions.TryGetValue(functionName, out function);
        functions.Add(functionName, function);
      }
      return functions;
    }

    /// <summary>
    /// Resolves only direct sub-groups. Walking deeper means calling this again on each returned
    /// group, and a group that lists itself comes back as its own sub-group.
    /// </summary>
    public Dictionary<string, Group> GetSubGroups()
    {
      if ((Module == null) || (mSubGroups == null)) return null;
      Dictionary<string, Group> subGroups = new Dictionary<string, Group>();
      foreach (string subGroup in mSubGroups)
      {
        Group group;
        Module.Groups.TryGetValue(subGroup, out group);
        subGroups.Add(subGroup, group);
      }
      return subGroups;
    }
  }
}
