/*
 * Describes a function by its version, its annotations and lists of referenced names:
 * characteristics it defines or references, input, output and local measurements, and
 * sub-functions. The lists hold only names. Each Get method resolves one list against the owning
 * Module's lookup tables and returns a dictionary keyed by name, or null when no Module is set.
 * Because the lookups happen at call time, the results follow the Module's current contents.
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
  public class Function : UniqueA2LObject
  {
    #region Members

    private Collection<Annotation> mAnnotations = new Collection<Annotation>();
    private string mVersion;
    /// <summary>
    /// Each name list starts empty and has no setter, so callers fill it through its property.
    /// Order follows insertion, and nothing here stops a name from being added twice.
    /// </summary>
    private Collection<string> mDefineCharacteristics = new Collection<string>();
    private Collection<string> mReferenceCharacteristics = new Collection<string>();
    private Collection<string> mInMeasurements = new Collection<string>();
    private Collection<string> mOutMeasurements = new Collection<string>();
    private Collection<string> mLocalMeasurements = new Collection<string>();
    private Collection<string> mSubFunctions = new Collection<string>();

    #endregion
    #region Properties

    public Collection<Annotation> Annotations { get { return mAnnotations; } }
    public string Version { get { return mVersion; } set { mVersion = value; } }
    public Collection<string> DefineCharacteristics { get { return mDefineCharacteristics; } }
    public Collection<string> ReferenceCharacteristics { get { return mReferenceCharacteristics; } }
    public Collection<string> InMeasurements { get { return mInMeasurements; } }
    public Collection<string> OutMeasurements { get { return mOutMeasurements; } }
    public Collection<string> LocalMeasurements { get { return mLocalMeasurements; } }
    public Collection<string> SubFunctions { get { return mSubFunctions; } }

    #endregion

    #region Constructors

    public Function() : base()
    {
    }

    public Function(string name)
      : base(name)
    {
    }

    public Function(string name, string description)
      : base(name, description)
    {
    }

    #endregion

    /// <summary>
    /// Tries each name first as a Characteristic and then as AxisPoints, so a name present in both
    /// resolves to the Characteristic. A name found in neither still gets a key with a null value.
    /// A name listed twice makes Dictionary.Add throw ArgumentException. Example: names A (a
    /// characteristic) and B (unknown) give {A: characteristic, B: null}.
    /// </summary>
    public Dictionary<string, UniqueA2LObject> GetDefineCharacteristics()
    {
      if ((Module == null) || (mDefineCharacteristics == null)) return null;
      Dictionary<string, UniqueA2LObject> definedCharacteristics = new Dictionary<string, UniqueA2LObject>();
      foreach (string definedCharacteristic in mDefineCharacteristics)
      {
        Characteristic characteristic;
        Module.Characteristics.TryGetValue(definedCharacteristic, out characteristic);
        if (characteristic != null) definedCharacteristics.Add(definedCharacteristic, characteristic);
        else
        {
          AxisPoints axisPoints;
          Module.AxisPoints.TryGetValue(definedCharacteristic, out axisPoints);
          if (axisPoints != null) definedCharacteristics.Add(definedCharacteristic, axisPoints);
          else definedCharacteristics.Add(definedCharacteristic, null);
        }
      }
      return definedCharacteristics;
    }

    /// <summary>
    /// Uses the same two-step lookup as GetDefineCharacteristics, applied to the referenced names.
    /// Unknown names get the same null entries, and duplicates throw in the same way.
    /// </summary>
    public Dictionary<string, UniqueA2LObject> GetReferenceCharacteristics()
    {
      if ((Module == null) || (mReferenceCharacteristics == null)) return null;
      Dictionary<string, UniqueA2LObject> referenceCharacteristics = new Dictionary<string, UniqueA2LObject>();
      foreach (string referenceCharacteristic in mReferenceCharacteristics)
      {
        Characteristic characteristic;
        Module.Characteristics.TryGetValue(referenceCharacteristic, out characteristic);
        if (characteristic != null) referenceCharacteristics.Add(referenceCharacteristic, characteristic);
        else
        {
          AxisPoints axisPoints;
          Module.AxisPoints.TryGetValue(referenceCharacteristic, out axisPoints);
          if (axisPoints != null) referenceCharacteristics.Add(referenceCharacteristic, axisPoints);
          else referenceCharacteristics.Add(referenceCharacteristic, null);
        }
      }
      return referenceCharacteristics;
    }

    /// <summary>
    /// Looks each name up in Module.Measurements and adds whatever the lookup left in the out
    /// variable, so every listed name appears once as a key even when it is unresolved.
    /// </summary>
    public Dictionary<string, Measurement> GetOutMeasurements()
    {
      if ((Module == null) || (mOutMeasurements == null)) return null;
      Dictionary<string, Measurement> outMeasurements = new Dictionary<string, Measurement>();
      foreach (string outMeasurement in mOutMeasurements)
      {
        Measurement measurement;
        Module.Measurements.TryGetValue(outMeasurement, out measurement);
        outMeasurements.Add(outMeasurement, measurement);
      }
      return outMeasurements;
    }

    /// <summary>
    /// Same resolution as GetOutMeasurements, over the local measurement names.
    /// </summary>
    public Dictionary<string, Measurement> GetLocalMeasurements()
    {
      if ((Module == null) || (mLocalMeasurements == null)) return null;
      Dictionary<string, Measurement> localMeasurements = new Dictionary<string, Measurement>();
      foreach (string localMeasurement in mLocalMeasurements)
      {
        Measurement measurement;
        Module.Measurements.TryGetValue(localMeasurement, out measurement);
        localMeasurements.Add(localMeasurement, measurement);
      }
      return localMeasurements;
    }

    /// <summary>
    /// Same resolution as GetOutMeasurements, over the input measurement names.
    /// </summary>
    public Dictionary<string, Measurement> GetInMeasurements()
    {
      if ((Module == null) || (mInMeasurements == null)) return null;
      Dictionary<string, Measurement> inMeasurements = new Dictionary<string, Measurement>();
      foreach (string inMeasurement in mInMeasurements)
      {
        Measurement measurement;
        Module.Measurements.TryGetValue(inMeasurement, out measurement);
        inMeasurements.Add(inMeasurement, measurement);
      }
      return inMeasurements;
    }

    /// <summary>
    /// Resolves sub-function names against Module.Functions one level deep. The returned functions'
    /// own sub-functions are not followed, so walking a hierarchy needs repeated calls.
    /// </summary>
    public Dictionary<string, Function> GetSubFunctions()
    {
      if ((Module == null) || (mSubFunctions == null)) return null;
      Dictionary<string, Function> subFunctions = new Dictionary<string, Function>();
      foreach (string subFunction in mSubFunctions)
      {
        Function function;
        Module.Functions.TryGetValue(subFunction, out function);
        subFunctions.Add(subFunction, function);
      }
      return subFunctions;
    }
  }
}
