/*
 * Implementers expose a read-write unsigned PreTriggerRateSwitch value.
 */
namespace RaceCon.Model
{
public interface IPretriggerRateSwitchSupport
    {
        uint PreTriggerRateSwitch { get; set; }
    }
}
