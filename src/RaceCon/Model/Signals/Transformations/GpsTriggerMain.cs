/*
 * Holds the GPS trigger setup: a fudge factor, ten macro detection ranges and fifty GPS points,
 * each point with its own detection range. The wizard constructor fills these from
 * GPSTriggerSourceWizardData. After that, each property setter sends replacements through
 * SetValue.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Common;
using RaceCon.Licensing;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class GpsTriggerMain : TransformationItem
    {
        public GpsTriggerMain()
        {
        }

        internal GpsTriggerMain(GPSTriggerSourceWizardData wizardData, Rectangle bounds)
            : base(bounds)
        {
            // The arrays are assigned, not copied, so this element and the wizard data share the
            // same MacroDetectionRange and Parameters arrays.
            fudgeFactor = wizardData.FudgeFactor;
            macroDetRanges = wizardData.MacroDetectionRange;
            parameters = wizardData.Parameters;
        }

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "GPS Trigger";
            }
        }

        /// <summary>
        /// With DefaultValue 1.0f, XmlSerializer leaves the attribute out when the factor is
        /// exactly 1.
        /// </summary>
        [XmlAttribute, Browsable(false), DefaultValue(1.0f)]
        public float FudgeFactor
        {
            get { return fudgeFactor; }
            set { SetValue(ref fudgeFactor, value, DeviceConfigPart.SensorConfig); }
        }

        private float fudgeFactor = 1.0f;

        [Browsable(false)]
        public float[] MacroDetRange
        {
            get { return macroDetRanges; }
            set { SetValue(ref macroDetRanges, value, DeviceConfigPart.SensorConfig); }
        }

        private float[] macroDetRanges = new float[10];

        [Browsable(false)]
        public Parameter[] Parameters
        {
            get { return parameters; }
            // Only replacing the whole array reaches SetValue. Writing Parameters[i] fields in
            // place bypasses it.
            set { SetValue(ref parameters, value, DeviceConfigPart.SensorConfig); }
        }

        /// <summary>
        /// Starts as 50 zeroed points. Using the constant before its declaration works because
        /// constants are resolved at compile time.
        /// </summary>
        private Parameter[] parameters = new Parameter[ParameterArrayMaxSize];

        public const int ParameterArrayMaxSize = 50;

        public const int MacroSignalsCount = 10;

        private const int DetectionRangeMaxSize = 10;

        public struct Parameter
        {
            [XmlAttribute]
            public double Latitude;

            [XmlAttribute]
            public double Longitude;

            [XmlAttribute]
            public float DetRange;
        }
    }
}
