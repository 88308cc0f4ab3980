using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model.Signals
{
    public sealed class LEDSource : BoxElement
    {
    }
}
