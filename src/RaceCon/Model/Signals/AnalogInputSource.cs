/*
 * Analog input measurement sources are built on this base class. It reads physical limits from a
 * Saturation child, and it extends the base AWM and characteristic output with adjustment-offset,
 * group-adjustment and output-coefficient values. It builds the physical, filtered and raw output
 * channels, with their filters and links, either laid out on the diagram or as plain template
 * children. It also turns analog wizard data into a list of CmdValueChanged commands that carry
 * old and new values. CreateAWM and CreateCharacteristics always call the base version first and
 * then add to or overwrite what it returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using RaceCon.Common;
using static RaceCon.Common.DLPToXML.AWMConfig;
using static RaceCon.Common.ECC;
using RaceCon.Core;
using RaceCon.Core.MathSourceModule;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{

public abstract class AnalogInputSource : MeasurementSource
{
    /// <summary>
    /// Until a sensor template fills them, both fields show "---", which matches the DefaultValue
    /// of the read-only sensor properties.
    /// </summary>
    protected string mSensorType = "---", mBNumber = "---";
    protected bool mForceQuantization;
    protected double mFactor = 1.0;
    protected double mOffset;
    /// <summary>
    /// Its value reaches the GRP_ADJ characteristic only when the logger also has a GroupAdjustment
    /// child.
    /// </summary>
    private bool mUseWithGroupAdjustment = false;

    protected AnalogInputSource() { }
    protected AnalogInputSource(PinType type, string name, string description) : base(type, name, description) { }


    /// <summary>
    /// The override only adds attributes: the coefficients are hidden from the property grid and
    /// printed under "Physical conversion".
    /// </summary>
    [Print("Physical conversion")]
    [Browsable(false)]
    public override double[] Coeffs
    {
        get { return base.Coeffs; }
        set { base.Coeffs = value; }
    }

    [DefaultValue(false)]
    public override bool UseWithGroupAdjustment
    {
        get { return mUseWithGroupAdjustment; }
        // This setter passes DeviceConfigPart.None, while Factor, Offset and ForceQuantization
        // pass DeviceConfigPart.SensorConfig.
        set { SetValue( ref mUseWithGroupAdjustment, value, DeviceConfigPart.None ); }
    }

    /// <summary>
    /// The physical minimum comes from the direct Saturation child, not from Min. With no
    /// Saturation child it throws NotSupportedException. The method is sealed, so subclasses share
    /// this rule.
    /// </summary>
    public override sealed double GetMinPhys()
    {
        Saturation saturation = getDirectBoxElement<Saturation>();

        if (saturation == null)
            throw new NotSupportedException();
        else
            return saturation.Min;
    }

    public override sealed double GetMaxPhys()
    {
        Saturation saturation = getDirectBoxElement<Saturation>();

        if (saturation == null)
            throw new NotSupportedException();
        else
            return saturation.Max;
    }

    /// <summary>
    /// The adjustment value is added only when all three hold: an AdjustmentOffsetSwitch exists,
    /// its AdjustmentOffset is on, and an AdjustmentOffset element exists. An OutputDataType child
    /// must exist, because its ExOutputType is read without a null check.
    /// </summary>
    protected internal override AWM CreateAWM(Platform platform, Pin pin, int idx, IDictionary<Pin, hwConfig> configDict, IList<BoxElement> inputChannels)
    {
        AWM ret = base.CreateAWM(platform, pin, idx, configDict, inputChannels);

        AdjustmentOffsetSwitch adSwitch = getDirectBoxElement<AdjustmentOffsetSwitch>();
        if (adSwitch != null && adSwitch.AdjustmentOffset)
        {
            AdjustmentOffset adValue = getDirectBoxElement<AdjustmentOffset>();
            if (adValue != null)
                AddVariableParameter(ret, ParAdjVal, adValue.OffsetValue);
        }

        InputDataTypes inType = getDirectBoxElement<OutputDataType>().ExOutputType;
        CalcAndSetOutputCoeffs(ret, inType, Min, Max, false);

        return ret;
    }

    /// <summary>
    /// The offset raw value defaults to 0 when there is no AdjustmentOffset child, and it is
    /// written whatever the switch state. Both find calls must succeed in the base list, because
    /// their results are used directly.
    /// </summary>
    internal override CharacteristicDynamicList CreateCharacteristics( Platform logger, out uint sensorSizeInBytes, List<BoxElement> channelCache = null )
    {
        CharacteristicDynamicList parameter = base.CreateCharacteristics(logger, out sensorSizeInBytes);

        AdjustmentOffset ovalue = getDirectBoxElement<AdjustmentOffset>();
        double raw_value = 0;
        if (ovalue != null)
            raw_value = ovalue.OffsetValue.GetExplicitValueOrVariableInitialValue();

        Pin pin = getParent<Pin>();
        string prefix = getPrefix(getEvaluationModule(logger, pin));

        CharacteristicDynamic param = parameter.find( prefix + "GRP_ADJ" );

        GroupAdjustment ga = logger.getDirectBoxElement<GroupAdjustment>();
        // GRP_ADJ is 1.0 only if the flag is set and the logger has a GroupAdjustment. A set flag
        // without one gives 0.0.
        param.ValueWP.setValues( ValueObjectFormat.Raw, ValueRequestType.FncValues, mUseWithGroupAdjustment && ga != null ? 1.0 : 0.0, false);

        param = parameter.find( prefix + ParAdjVal );
        param.ValueWP.setValues( ValueObjectFormat.Raw, ValueRequestType.FncValues, raw_value, false );

        // Unlike CreateAWM, this uses OutputType, passed as an int, rather than ExOutputType.
        OutputDataTypes outType = getDirectBoxElement<OutputDataType>().OutputType;               
        CalcAndSetOutputCoeffs(parameter, prefix, (int)outType, Min, Max, false);

        return parameter;
    }

    /// <summary>
    /// Beyond the base commands, extra work happens only for a single selected element. A single
    /// selection that is not an AnalogInputSource returns at once, and multiple selections get only
    /// the base commands.
    /// </summary>
    public override void addCommandsOnDelete(List<ICmd> commandList, BoxElementList selectedElements)
    {
        base.addCommandsOnDelete(commandList, selectedElements);

        AnalogInputSource single = null;
        if (selectedElements.Count == 1)
        {
            single = selectedElements[0] as AnalogInputSource;
            if (single == null)
                return;

            if (single.GANames != null)
                commandList.Add( new CmdValueChanged( single, "GANames", single.GANames, null ) );
        }

        Pin parentPin = Parent as Pin;
        if (parentPin == null || single == null)
            return;

        // The platform is taken from the selected source's device. Range monitoring is reset only
        // when the platform supports diagnostic range monitoring and the pin holds exactly one
        // AnalogInputSource.
        Platform logger = single.getDevice() as Platform;
        if (logger != null && logger.supportsDiagRangeMonitoring() &&
            parentPin.getDirectBoxElementList<AnalogInputSource>().Count == 1)
                parentPin.setRangeMonToDefault(commandList);
    }

    [Category("Connected sensor")]
    [DisplayName( "Category" )]
    [Description( "The category of the connected sensor." )]
    [ReadOnly( true )]
    [DefaultValue( "---" )]
    public virtual string SensorTemplateType
    {
        // The sensor template properties are assigned directly, not through SetValue as the other
        // settable properties are.
        get { return mSensorType; }
        set { mSensorType = value; }
    }

    [Category("Connected sensor")]
    [DisplayName( "B-Number" )]
    [Description( "The B-Number of the connected sensor." )]
    [ReadOnly( true )]
    [DefaultValue( "---" )]
    public virtual string SensorTemplateBNumber
    {
        get { return mBNumber; }
        set { mBNumber = value; }
    }


    [DefaultValue( false )]
    public virtual bool ForceQuantization
    {
        get { return mForceQuantization; }
        set { SetValue( ref mForceQuantization, value, DeviceConfigPart.SensorConfig ); }
    }

    [DefaultValue(1.0)]
    public virtual double Factor
    {
        get { return mFactor; }
        set { SetValue( ref mFactor, value, DeviceConfigPart.SensorConfig ); }
    }
    [DefaultValue(0.0)]
    public virtual double Offset
    {
        get { return mOffset; }
        set { SetValue( ref mOffset, value, DeviceConfigPart.SensorConfig ); }
    }

    /// <summary>
    /// A Pin parent gets four channels (physical, physical filtered, raw, raw filtered); any other
    /// parent gets only the physical one. The parent's device must be a Platform, because it is
    /// used without a null check. For a Pin, rawConnector must be supplied, because cases 2 and 3
    /// link from it.
    /// </summary>
    protected void CreateChannels(BoxElement parent, TransformationItem physConnector, TransformationItem rawConnector = null)
    {
        Platform logger = parent.getDevice() as Platform;
        int eva = getEvaluationModule(logger, parent as Pin);
        bool isPin = parent is Pin;
        
        // Pins start at x 399 and other parents at x 449. Both rect and location start at y 127.
        Rectangle rect = new Rectangle( isPin ? 399 : 449, 127, 150, 50 );
        Point location = new Point( isPin ? 399 : 449, 127 );
        Point pos       = new Point( 6, 27 );

        for (int i=0; i<(isPin ? 4 : 1); i++)
        {
            ChannelType type;
            BCOutput output;
            PinChannelMsi channel;
            switch (i)
            {
                case 0:
                  type = ChannelType.Physical;
                  output = logger.getOutputChannel(eva, type, string.Empty, string.Empty);
                  channel = new PinChannelMsi(type, output, location, pos, rect);
                  AddBoxElement( new BoxElement[] { channel }, false, -1 );
                  addLink( physConnector, channel );
                  break;
                case 1:
                  type = ChannelType.PhysicalFiltered;
                  output = logger.getOutputChannel(eva, type, "_fi", string.Empty);
                  channel = new PinChannelMsi(type, output, location, pos, rect);
                  AddBoxElement( new BoxElement[] { channel }, false, -1 );
                  // Each filtered channel is fed through its own Filter, linked between the
                  // connector and the channel. The raw filter is created with true and the
                  // physical one with false.
                  Filter filterP = new Filter(new Rectangle(323,183,50,50), false);
                  AddBoxElement( new BoxElement[] { filterP }, false, -1 );
                  addLink(physConnector, filterP);
                  addLink(filterP, channel);
                  break;
                case 2:                                
                  type = ChannelType.Raw;
                  output = logger.getOutputChannel(eva, type, string.Empty, "raw_");
                  channel = new PinChannelMsi(type, output, location, pos, rect);
                  AddBoxElement( new BoxElement[] { channel }, false, -1 );
                  addLink( rawConnector, channel );                    
                    break;
                case 3:                                  
                  type = ChannelType.RawFiltered;
                  output = logger.getOutputChannel(eva, type, "_fi", "raw_");
                  channel = new PinChannelMsi(type, output, location, pos, rect);
                  AddBoxElement( new BoxElement[] { channel }, false, -1 );
                  Filter filterR = new Filter(new Rectangle(323,306,50,50), true);
                  AddBoxElement( new BoxElement[] { filterR }, false, -1 );
                  addLink(rawConnector, filterR);
                  addLink(filterR, channel);
                  break;
            }
            // Each step moves down 56, but the step after the filtered physical channel moves 68.
            // This gives channel y values of 127, 183, 251 and 307, and pos.X values of 6, 137,
            // 268 and 399.
            rect.Y += i == 1 ? 68 : 56;
            location.Y += i == 1 ? 68 : 56;
            pos.X += 131;
        }
    }

    /// <summary>
    /// The same channel set is built without positions, filters or links, and added straight to
    /// mChildElements instead of through AddBoxElement.
    /// </summary>
    protected void CreateTemplateChannels( BoxElement parent )
    {
        Platform logger = parent.getDevice() as Platform;
        int eva = getEvaluationModule(logger, parent as Pin);

        ChannelType type = ChannelType.Physical;
        BCOutput output = logger.getOutputChannel(eva, type, string.Empty, string.Empty);
        mChildElements.Add( new PinChannelMsi( type, output ) );

        if (parent is Pin)
        {
            type = ChannelType.PhysicalFiltered;
            output = logger.getOutputChannel(eva, type, "_fi", string.Empty);
            mChildElements.Add( new PinChannelMsi( type, output ) );
            type = ChannelType.Raw;
            output = logger.getOutputChannel(eva, type, string.Empty, "raw_");
            mChildElements.Add( new PinChannelMsi( type, output ) );
            type = ChannelType.RawFiltered;
            output = logger.getOutputChannel(eva, type, "_fi", "raw_");
            mChildElements.Add( new PinChannelMsi( type, output ) );
        }
    }

    public virtual Channel GetPinChannel( ChannelType type )
    {
        // Returns the first PinChannelMsi child of the given type, or null if none matches.
        return getDirectBoxElementList<PinChannelMsi>().ToList().FirstOrDefault( x => x.Type == type );
    }

    /// <summary>
    /// Anything other than AnalogSourceWizardData gives an empty list. Pin commands come first,
    /// followed by one command for each value that differs from the current state.
    /// </summary>
    internal virtual List<RaceCon.Common.ICmd> GetCommands( WizardData wizardData )
    {
        AnalogSourceWizardData data = wizardData as AnalogSourceWizardData;
        var cmds = new List<ICmd>();

        if (data == null)
            return cmds;

        if (data.Pin != null)
            data.Pin.getCommands(data, cmds);

        // data.UnitGroup and data.Unit must not be null, since their Name is read directly.
        if (data.UnitGroup.Name != mUnitGroup)
            cmds.Add(new CmdValueChanged(this, "UnitGroup", UnitGroup, data.UnitGroup.Name));

        if (data.Unit.Name != mUnit)
            MathSourceModelConverter.HandleUnitChanged(this, data.Unit.Name, cmds);

        // Comparing against Double.Epsilon treats any nonzero difference as a change.
        if (Math.Abs(data.Min - mMin) > Double.Epsilon)
            cmds.Add(new CmdValueChanged(this, "Min", Min, data.Min));
        if (Math.Abs(data.Max - mMax) > Double.Epsilon)
            cmds.Add(new CmdValueChanged(this, "Max", Max, data.Max));
        if (data.MeasSheet != mMeasSheet)
            cmds.Add(new CmdValueChanged(this, "MeasSheet", MeasSheet, data.MeasSheet));

        foreach (TransformationItem ti in getDirectBoxElementList<TransformationItem>())
        {
            if (ti is Saturation)
            {
                Saturation sat = ti as Saturation;

                ICmd minCmd = null;
                ICmd maxCmd = null;

                if (Math.Abs(data.Min - sat.Min) > Double.Epsilon)
                    minCmd = new CmdValueChanged(sat, "Min", sat.Min, data.Min);
                if (Math.Abs(data.Max - sat.Max) > Double.Epsilon)
                    maxCmd = new CmdValueChanged(sat, "Max", sat.Max, data.Max);

                // When both limits change, the order is chosen from data.Min and this source's
                // mMax. Example: the current range is 0..10 and the new one is 20..30. Since 20 is
                // not below 10, max is set to 30 before min is set to 20, so min never goes above
                // max along the way.
                if (minCmd != null && maxCmd != null)
                {
                    if (data.Min < mMax)
                    {
                        cmds.Add(minCmd);
                        cmds.Add(maxCmd);
                    }
                    else
                    {
                        cmds.Add(maxCmd);
                        cmds.Add(minCmd);
                    }
                }
                else
                {
                    if (minCmd != null)
                        cmds.Add(minCmd);
                    if (maxCmd != null)
                        cmds.Add(maxCmd);
                }
            }
            else if (ti is OutputDataType)
            {
                OutputDataType dt = ti as OutputDataType;
                if (data.OutputType != dt.OutputType)
                    cmds.Add(new CmdValueChanged(dt, "OutputType", dt.OutputType, data.OutputType));
            }
            else if (ti is AdjustmentOffsetSwitch)
            {
                AdjustmentOffsetSwitch afs = ti as AdjustmentOffsetSwitch;
                if (data.UseAdjustmentOffset != afs.AdjustmentOffset)
                    cmds.Add(new CmdValueChanged(afs, "AdjustmentOffset", afs.AdjustmentOffset, data.UseAdjustmentOffset));
            }
            else if (ti is AdjustmentOffset)
            {
                AdjustmentOffset afs = ti as AdjustmentOffset;
                // The offset is compared with Equals on the value objects, not by reference.
                if (!data.AdjustmentOffsetValue.Equals(afs.OffsetValue))
                    cmds.Add(new CmdValueChanged(afs, "OffsetValue", afs.OffsetValue, data.AdjustmentOffsetValue));
            }
        }

        return cmds;
    }
}
}
