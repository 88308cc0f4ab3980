/*
 * Sensor support reduced to exposing a read-only name.
 */
using RaceCon.FunctionLayer.BoxModel;
using System;
using System.Windows.Forms;

namespace RaceCon.Model.Devices
{
    public interface ISensorSupport
    {
        String Name { get; }
    }
}
