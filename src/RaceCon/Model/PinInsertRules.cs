using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.Model
{
    /// <summary>
    /// What a pin takes, as on dropping onto it: sensors whose pin types share a type with the pin;
    /// no vehicle or computed sources, and a group adjustment source only while the device has no
    /// group adjustment yet.
    /// </summary>
    internal class PinInsertRules : TargetImportRules<Pin>
    {
        protected override ImportReturnType Delegate(IImportElement element)
        {
            if (!(element is MeasurementSourceBase source) || source is VehicleMeasurementSource || source.isComputedSource())
            {
                return ImportReturnType.Error();
            }
            if ((Target.Type & source.TypeSet) == 0)
            {
                return ImportReturnType.Error();
            }
            if (source is GroupAdjustmentSource)
            {
                // A device inside a platform keeps its group adjustment on the platform.
                Device device = Target.getDevice();
                BoxElement calibrationContainer = device?.Parent is Platform ? device.Parent : device;
                if (calibrationContainer?.getDirectBoxElement<GroupAdjustment>() != null)
                {
                    return ImportReturnType.Error();
                }
            }
            return ImportReturnType.Success();
        }
    }

    /// <summary>Frequency pins take characteristic curve sensors only where the platform supports them.</summary>
    internal sealed class PinFrequencyInsertRules : PinInsertRules
    {
        protected override ImportReturnType Delegate(IImportElement element)
        {
            if (element is CharCurveSource && (Target.getDevice() as Platform)?.supportsCurveOnFreqPin() != true)
            {
                return ImportReturnType.Error();
            }
            return base.Delegate(element);
        }
    }

    /// <summary>LVDT pins follow the rules of every pin; the pin type selects the LVDT sensors.</summary>
    internal sealed class PinLVDTInsertRules : PinInsertRules
    {
    }

    /// <summary>A PWM output pin holds one PWM output source.</summary>
    internal sealed class PinPWMOutRules : PinInsertRules
    {
        protected override ImportReturnType Delegate(IImportElement element)
        {
            if (Target.getDirectBoxElementList<PWMOutSource>().Count > 0)
            {
                return ImportReturnType.Error();
            }
            return base.Delegate(element);
        }
    }
}
