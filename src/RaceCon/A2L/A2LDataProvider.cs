using System.Collections.Generic;
using RaceCon.Model;

namespace RaceCon.A2L {
    /// <summary>
    /// Concrete implementation of A2L data provider
    /// 
    /// ASAM MCD-2 MC ASAM Model: 
    /// IF_DATA: http://www.asam.net/standards/detail/mcd-2-mc/#1 p.66 + p.180
    /// 
    /// </summary>
    public sealed class A2LDataProvider {
        /// <summary>
        /// A2L Module
        /// </summary>
        public A2LModule Module { get; internal set; }

        /// <summary>
        /// Measurements
        /// </summary>
        public A2LMeasurementDict Measurements { get; internal set; }

        /// <summary>
        /// Computation methods
        /// </summary>
        public IDictionary<string, A2LCompuMethod> ComputMethods { get; internal set; }

        /// <summary>
        /// Record layouts
        /// </summary>
        public IDictionary<string, A2LRecordLayout> RecordLayouts { get; internal set; }

        /// <summary>
        /// Characteristics
        /// </summary>
        public IDictionary<string, A2LCharacteristic> Characteristics { get; internal set; }

        /// <summary>
        /// Axis points
        /// </summary>
        public IDictionary<string, A2LAxisPts> A2LAxisPts { get; internal set; }

        /// <summary>
        /// Memory segments
        /// </summary>
        public IDictionary<uint, A2LMemorySegment> MemorySegments { get; internal set; }

        /// <summary>
        /// Annotations
        /// </summary>
        public IDictionary<string, A2LAnnotation[]> A2LAnnotations { get; internal set; }

        /// <summary>
        /// Local, persistent constants
        /// </summary>
        public IDictionary<string, double> A2lConstants { get; internal set; }

        /// <summary>
        /// Function groups
        /// </summary>
        public A2LfgDict A2LFunctionGroups { get; internal set; }

        /// <summary>
        /// Created here and never null. The other dictionaries are only set by the parser and stay
        /// null until assigned.
        /// </summary>
        public A2LNameToFgCacheDict A2LNameToFgCache { get; internal set; } = new A2LNameToFgCacheDict();

        /// <summary>
        /// Dedicated collection to cache messages generated while parsing the ASAP2 file
        /// </summary>
        public readonly IList<string> ParserMessages = new List<string>();

        /// <summary>
        /// Each instance describes a device
        /// </summary>
        public readonly List<DeviceConfiguration> DeviceConfigurations = new List<DeviceConfiguration>();
    }
}
