using RaceCon.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Represents the state of a quarter car (F/R L/R) susension 
    /// </summary>
    public sealed class QuarterSuspension : InputChannelsContainer
    {
        /// <summary>
        /// Name if box element (e.g. "Damper FL", "Damper RR"...)
        /// </summary>
        [ReadOnly(false)]
        public override string Name { get { return mName; }  set { mName = value; } }
        string mName;

        /// <summary>
        /// Constructor. Is used in order to simplify deserialization.
        /// </summary>
        public QuarterSuspension() :
            base()
        {
        }

        /// <summary>
        /// Normal constructor. Adds a new PIN to internal list.
        /// </summary>
        public QuarterSuspension(string name,
                                            Dictionary<int, ECC.IOPin> pins) :
            base()
        {
            mName = name;

            // Every pin in the map is visited, and the dictionary keys are ignored; the pin ID
            // comes from each IOPin value itself.
            foreach(ECC.IOPin p in pins.Values)
            {
                Signals.Pin pin = null;
                switch (p.PType)
                {
                    case ECC.PinTypes.AnalogQS:
                        pin = new Signals.PinAnalog(p.ID);
                        break;
                    case ECC.PinTypes.FrequencyQS:
                        pin = new Signals.PinFrequency(p.ID);
                        break;
                    default:
                        // An unsupported pin type is only logged, so the quarter is still built
                        // with whatever pins the other entries produce.
                        MessageModel.AddLogMessage(LogLevel.Error, String.Format("Unsupported PIN type in quarter suspension \"{0}\". Only analog and frequenzy are supported.", name)); 
                        break;
                }

                if (pin != null)
                {
                    // Transformations are created before the pin is added, so it enters the
                    // container already set up for this device.
                    pin.createTransformations(getDevice());
                    AddBoxElement(pin, false, -1);
                }
            }
        }
    }
}
