/*
 * A list of device configurations, with no members beyond those of List.
 */
using System.Collections.Generic;

using RaceCon.A2L;

namespace RaceCon.Model
{
    public sealed class A2LDeviceConfigurationList : List<DeviceConfiguration>
    {
    }
}
