/*
 * A measurement source with its own 16 and 48 pixel icons and its own wizard. The
 * evaluation-module and measurement-page methods throw, so callers must not use them for this
 * type, and updateAfterSave does nothing.
 */
using System.Collections.Generic;
using System.Drawing;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Model.Devices;
using RaceCon.GuiLayer;
using App.Properties;

namespace RaceCon.Model.Signals
{
[CoverageExclude]
public sealed class IxdalinSensorSource : MeasurementSource
{
    public IxdalinSensorSource() { }
    /// <summary>
    /// Only this constructor sets mCategoryIndex to 1. The parameterless one leaves it at its
    /// default.
    /// </summary>
    public IxdalinSensorSource( PinType type, string name, string description ) : base( type, name, description ) { mCategoryIndex = 1; }

    public override Image getImageSmall2D()
    {
        return Resources.sensor_ixdalin_16;
    }
    public override Image getImageSmall3D()
    {
        return Resources.sensor_ixdalin_48;
    }

    /// <summary>
    /// This throws ApplicationException, while getItemsForMeasPage throws NotSupportedException.
    /// </summary>
    public override int getEvaluationModule( Platform logger, Pin pin )
    {
        throw new System.ApplicationException( "The method may not be called!" );
    }

    public override WizardMeasurementSourceBase getWizard( BoxElement be )
    {
        return new WizardIxdalinSensor( this, be );
    }

    public override void getItemsForMeasPage( out List<PinChannelMsi> channels, out List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray )
    {
        throw new System.NotSupportedException( "The method may not be called!" );
    }

    internal override void updateAfterSave() { }
}
}
