using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RaceCon.Common.DLPToXML;
using static RaceCon.Common.DLPToXML.AWMConfig;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;
using RaceCon.GuiLayer;
using System.Xml.Serialization;
using RaceCon.Common;
using System.ComponentModel;
using RaceCon.Licensing;

namespace RaceCon.Model.Signals
{
  /// <summary>
  /// Combines up to MaxORs * MaxANDs (16) condition references as an OR of AND groups; a
  /// reference's ConditionIndex / MaxANDs selects its group and the remainder its position inside
  /// it.
  /// </summary>
  public sealed class ConditionSourceCombination : ConditionSourceBase
  {
    /// <summary>
    /// Changing either limit changes the valid index range used by getFormula, the load repair and
    /// the invert bit mask.
    /// </summary>
    internal const int MaxORs = 4;
    internal const int MaxANDs = 4;

    #region Parameter names

    //scalar parameters

    const string ParConditionInvert = "CONDITION_INVERT";

    #endregion


    public static string getDisplayTypeName()
    {
      return App.Properties.Resources.strDisplayTypeSensorConditionCombination;
    }

    /// <summary>
    /// This constructor is for loading of the box element from serialisation. It will create an pin and is the only constructor
    /// that creates already a full element by its own.
    /// </summary>
    public ConditionSourceCombination() : base()
    {
    }

    /// <summary>
    /// Initalize without creation of an Pin object inside of this constructor.
    /// </summary>
    /// <param name="doNotCreateId">Identifying dummy parameter</param>
    internal ConditionSourceCombination(bool doNotCreateId)
      : base(doNotCreateId)
    {
    }
    

    /// <summary>
    /// This constructor will be used for reconstructing the GUI element of this data type.
    /// </summary>
    /// <param name="name">name of the box object</param>
    /// <param name="description">full description of the obect</param>
    internal ConditionSourceCombination(Devices.Platform logger, string name, string description)
      : base(logger, name, description)
    {

    }

    /// <summary>
    /// Effectively creates a condition combination object from two conditions
    /// given by IDs.
    /// </summary>
    /// <param name="cond1">ID of first condition source</param>
    /// <param name="cond2">ID of second condition source</param>
    /// <param name="condOperator">Operator between them (0 - or, 1 - and, 2 - orn't, 3 - andn't)</param>
    internal ConditionSourceCombination(string name, ConditionSourceBase cond1, ConditionSourceBase cond2, int condOperator)
    {
      // Operator 0 matches no case below, so that combination is created with an output pin but no
      // condition references.
      this.Id = BoxElement.getNewId();

      List<ConditionChannelRef> conditionRefs = new List<ConditionChannelRef>();
      PinChannelMsi firstCondition = cond1.getDirectBoxElement<PinChannelMsi>();
      PinChannelMsi secondCondition = cond2.getDirectBoxElement<PinChannelMsi>();

      mName = name;

      // Index 0 and 1 share AND group 0, index 4 and 5 form AND group 1; e.g. operator 3 yields (a
      // and !b) or (!a and b).
      switch (condOperator)
      {
        case 1: //and
          ConditionChannelRef ref1 = new ConditionChannelRef(0, false);
          ref1.Id = BoxElement.getNewId();
          mBox.LinkList.addLink(ref1.Id, firstCondition.Id);
          conditionRefs.Add(ref1);
          ConditionChannelRef ref2 = new ConditionChannelRef(1, false);
          ref2.Id = BoxElement.getNewId();
          mBox.LinkList.addLink(ref2.Id, secondCondition.Id);
          conditionRefs.Add(ref2);
          break;
        case 2: //orn't 
          ConditionChannelRef refA = new ConditionChannelRef(0, false);
          refA.Id = BoxElement.getNewId();
          mBox.LinkList.addLink(refA.Id, firstCondition.Id);
          conditionRefs.Add(refA);
          // Index 4 starts the second AND group, so this reference is ORed with the first one
          // instead of ANDed.
          ConditionChannelRef refB = new ConditionChannelRef(4, false);
          refB.Id = BoxElement.getNewId();
          mBox.LinkList.addLink(refB.Id, secondCondition.Id);
          conditionRefs.Add(refB);
          break;
        case 3: //andn't
          ConditionChannelRef ref30 = new ConditionChannelRef(0, false);
          ref30.Id = BoxElement.getNewId();
          mBox.LinkList.addLink(ref30.Id, firstCondition.Id);
          conditionRefs.Add(ref30);
          ConditionChannelRef ref31 = new ConditionChannelRef(1, true);
          ref31.Id = BoxElement.getNewId();
          mBox.LinkList.addLink(ref31.Id, secondCondition.Id);
          conditionRefs.Add(ref31);
          ConditionChannelRef ref40 = new ConditionChannelRef(4, true);
          ref40.Id = BoxElement.getNewId();
          mBox.LinkList.addLink(ref40.Id, firstCondition.Id);
          conditionRefs.Add(ref40);
          ConditionChannelRef ref41 = new ConditionChannelRef(5, false);
          ref41.Id = BoxElement.getNewId();
          mBox.LinkList.addLink(ref41.Id, secondCondition.Id);
          conditionRefs.Add(ref41);
          break;
      }

      // set parent
      for (int i = conditionRefs.Count - 1; i >= 0; i--)
      {
        // Parents are set before the references are added to mChildElements, so each child already
        // points to this combination when it joins the list.
        conditionRefs[i].Parent = this;
      }

      // store it to model list, no events need to be fired here as the model object is not assigned to the GUI already
      mChildElements.AddRange(conditionRefs.ToArray());

      // The output pin is added after the references, so it follows them in mChildElements.
      PinChannelMsi condOutput = new PinChannelMsi(ChannelType.Other);
      condOutput.Id = BoxElement.getNewId();

      condOutput.Parent = this;

      mChildElements.Add(condOutput);
    }

    /// <summary>
    /// The description is always derived from the formula and output type, so the setter drops any
    /// assigned value.
    /// </summary>
    [XmlIgnore]
    [ReadOnly(true)]
    public override string Description
    {
      get
      {
        string formula = getFormula();

        switch (this.OutputType)
        {
          case OutputTypes.Constant:
            return string.Format(App.Properties.Resources.strConditionSourceDesc, formula);
          case OutputTypes.Blink:
            return string.Format(App.Properties.Resources.strConditionSourceBlinkDesc, OnTime, OffTime, formula);
          case OutputTypes.Puls:
            return string.Format(App.Properties.Resources.strConditionSourcePulseDesc, OnTime, formula);
          case OutputTypes.Toogle:
            return string.Format(App.Properties.Resources.strConditionSourceToggleDesc, formula);
          default:
            // Any output type outside the four handled ones makes reading the description throw.
            throw new NotSupportedException(this.OutputType.ToString());
        }
      }
      set { }
    }

    /// <summary>
    /// Checks the input and output relations.
    /// </summary>
    /// <returns>Device module ID</returns>
    public override int getEvaluationModule(Platform logger, Pin pin)
    {
      // Combinations always report module 13 regardless of logger or pin; CreateCharacteristics
      // derives its parameter prefix from this value.
      return 13;
    }

    /// <summary>
    /// Creates the AWM.
    /// </summary>
    /// <param name="pin">Pin.</param>
    /// <param name="idx">Index.</param>
    /// <param name="configDict">Dictionary containing the hardware configuration.</param>
    /// <param name="inputChannels">List of input channels.</param>
    /// <returns>The created AWM.</returns>
    protected internal override AWM CreateAWM(Devices.Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
    {
      AWM awm = base.CreateAWM(platform, pin, idx, configDict, inputChannels);

      awm.config.SetToDefault(this.Unit, ConfigBase.DataType.Coeffs);

      List<ConditionChannelRef> conditionChannelRefs = this.getDirectBoxElementList<ConditionChannelRef>();
      awm.inputList = new AWM.InputList();
      awm.orVecs = new AWM.ConditionOrVec();

      ushort inputIndex = 0;

      // iterate over all input channels
      foreach (ConditionChannelRef conditionRef in conditionChannelRefs)
      {
        // References with a negative index get no AND entry and no input, yet still use up an
        // input index below, so later inputs keep their positions.
        if (conditionRef.ConditionIndex >= 0)
        {
          // make sure that all required AND vectors exist
          int andVecIdx = conditionRef.ConditionIndex / MaxANDs;
          // AND groups are created on demand up to the highest group used, so a gap such as
          // indices 0 and 8 leaves an empty group 1 in between.
          while (andVecIdx >= awm.orVecs.andVec.Count)
          {
            awm.orVecs.andVec.Add (new AWM.ConditionOrVec.AndVec ());
          }
          
          // fill AND vectors
          AWM.ConditionOrVec.AndVec andVec = awm.orVecs.andVec [andVecIdx];
          AWM.ConditionOrVec.AndVec.CondIn condIn = new AWM.ConditionOrVec.AndVec.CondIn () {
            inputIdx = inputIndex, 
            neg = conditionRef.IsInvert
          };
          andVec.condIn.Add (condIn);
          
          // add input
          Channel refChannel = conditionRef.Channel;
          if (refChannel == null) 
          {
            // A missing link is only logged; the input is still created with a null channel so the
            // input numbering stays aligned with the references.
            MessageModel.AddLogMessage (LogLevel.Warning, App.Properties.Resources.strErrorMissingLink, this, false);
          }
          
          awm.inputList.input.Add (MeasurementSourceBase.CreateInput (refChannel, false, inputIndex, null));
        }
        
        inputIndex ++;
      }

      // Counts and positions inside each AND group are set only after all references are placed,
      // since groups fill in reference order.
      foreach (AWM.ConditionOrVec.AndVec and in awm.orVecs.andVec)
      {
        and.num = and.condIn.Count;

        for (int j = 0; j < and.condIn.Count; ++j)
        {
          and.condIn[j].idx = j;
        }
      }

      awm.orVecs.num = awm.orVecs.andVec.Count;
      // The input count includes skipped references, because inputIndex is advanced for every
      // reference.
      awm.inputList.num = inputIndex;
      
      addOutputMode(awm);

      return awm;
    }


    /// <summary>
    /// Creates the characteristics.
    /// </summary>
    /// <param name="logger">Platform.</param>
    /// <returns>The created characteristics of the pin.</returns>
    internal override CharacteristicDynamicList CreateCharacteristics(Platform logger, 
              out uint sensorSizeInBytes, List<BoxElement> channelCache = null)
    {
      CharacteristicDynamicList charList = base.CreateCharacteristics(logger, out sensorSizeInBytes, null);

      string prefix = MeasurementSourceBase.getPrefix(this.getEvaluationModule(logger, null));

      setChannelReferenceListCharacteristic(charList, prefix, "CONDITION");
        
      // output coefficients
      MeasurementSourceBase.SetOutputCoeffs(charList, prefix, 0, ECC.StandardCoeffs);

      // invert flag for the conditions
      CharacteristicDynamic tempCharDyn = charList.find(prefix + ParConditionInvert);
      // The inversion of all references is written as one bit mask, one bit per condition index.
      tempCharDyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)GetConditionInvertValue(), false);

      tempCharDyn = charList.find(prefix + ParOutputMode);
      tempCharDyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, (double)this.OutputType, false);

      tempCharDyn = charList.find(prefix + ParOnTime);
      tempCharDyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, this.OnTime, false);

      tempCharDyn = charList.find(prefix + ParOffTime);
      tempCharDyn.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, this.OffTime, false);

      return charList;
    }

    protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
    {
      bool wasRepaired = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

      if (versionLastWritten <= mRCVersion2_5_2_400)
      {
        // With 4 groups of 4 conditions the highest valid index is 15.
        int maxValidRefIndex = MaxORs * MaxANDs - 1;

        // The keys are copied to a separate list so entries can be removed from the dictionary
        // while the keys are iterated.
        Dictionary<int, PinLessMeasurementSource.ConditionRef> refs = new Dictionary<int,PinLessMeasurementSource.ConditionRef>(this.ConditionReferenceList);
        List<int> refIndices = new List<int>(refs.Keys);

        // find invalid references
        foreach (int index in refIndices)
        {
          if (index > maxValidRefIndex)
          {
            refs.Remove(index);
            MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strInvalidConditonCombinationFoundRepaired, this.Name), this, false);
            wasRepaired = true;
          }
        }
          
        // rebuild reference list
        if (wasRepaired)
        {
          // All references are removed and recreated from the remaining entries, not only the
          // invalid ones.
          List<ConditionChannelRef> existingRefs = this.getDirectBoxElementList<ConditionChannelRef>();
          foreach (ConditionChannelRef currRef in existingRefs)
          {
            // Each removal and addition refreshes the sensor cache and flags a configuration
            // change through the container overrides.
            this.removeBoxElement(new BoxElement[] { currRef });
          }
          foreach (KeyValuePair<int, PinLessMeasurementSource.ConditionRef> cref in refs)
          {
            ConditionChannelRef proxyChannel = new ConditionChannelRef();
            proxyChannel.Id = BoxElement.getNewId();
            proxyChannel.Channel = cref.Value.RefChannel;
            proxyChannel.IsInvert = cref.Value.IsInvert;
            proxyChannel.ConditionIndex = cref.Value.ConditionIndex;
            this.AddBoxElement(new BoxElement[] { proxyChannel }, false);
          }
          
          // tell about project changes
          this.deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
        }
      }

      return wasRepaired;
    }

    /// <summary>
    /// Gets the textual representation of the formula.
    /// </summary>
    /// <returns>Textual representation of the formula.</returns>
    internal override string getFormula()
    {

      Dictionary<int, PinLessMeasurementSource.ConditionRef> condRefs = this.ConditionReferenceList;

      StringBuilder formula = new StringBuilder();

      // counter follows the slot position, not the number of references found, so it reaches 4 at
      // each group boundary even when slots are empty.
      int counter = 0; // conditions inside an or need to be group separated by "and"
      
      // start with 0 and check all possible 16 references
      for (int i = 0; i < 16; i++)
      {
        PinLessMeasurementSource.ConditionRef currRef;
        if (condRefs.TryGetValue(i, out currRef))
        {
          Channel currChannel = currRef.RefChannel;
          string chName = currChannel != null ? currChannel.Name : App.Properties.Resources.strNoLink;

          // Example: references at 0, 1 and 4 give "a and b or c". An empty slot 0 followed by
          // slot 1 still gives a leading " and ".
          if (counter >= 4)
          {
            counter = 0;
            formula.Append(" or ");
          }
          else if (counter > 0)
          {
            formula.Append(" and ");
          }

          formula.Append((currRef.IsInvert ? "!" : String.Empty) + chName);
        }

        ++ counter;
      }

      return formula.ToString();
    }

    public UInt16 GetConditionInvertValue()
    {
      UInt16 result = 0;
      List<ConditionChannelRef> refs = this.getDirectBoxElementList<ConditionChannelRef>();

      foreach (ConditionChannelRef r in refs)
      {
        // Example: inverted references at index 1 and 4 give 0b10010 = 18. Indices above 15 would
        // fall outside the UInt16 mask.
        result |= (UInt16)((r.IsInvert ? 1 : 0) << r.ConditionIndex);
      }

      return result;
    }

  }
}
