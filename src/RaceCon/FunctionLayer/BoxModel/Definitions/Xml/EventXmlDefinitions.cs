/*
 * Holds the file name, tag names and attribute names for the event configuration XML. The event
 * list contains event elements that carry trigger, severity, address, mask, quantization and index
 * attributes.
 */
namespace RaceCon.FunctionLayer.BoxModel.Definitions.Xml
{
    internal static class EventXmlDefinitions
    {
        /// <summary>
        /// Like display.xml, this file name carries no path.
        /// </summary>
        public const string EventXmlFileName = "eventcfg.xml";
        public const string EventListTag = "EventList";
        public const string EventTag = "Event";
        public const string TriggerInputTag = "triggerInput";
        public const string MeasChDelayTimeAtttribute = "evMeasChDelayTime";
        public const string NameAttribute = "name";
        public const string SeverityAttribute = "severity";
        public const string TextAttribute = "text";
        public const string TriggerEdgeAttribute = "triggerEdge";
        public const string EventIdAttribute = "eventId";
        public const string AddressAttribute = "adr";
        public const string TypeAttribute = "type";
        public const string MaskAttribute = "mask";
        /// <summary>
        /// These are the same a to f quantization attribute names used in the display definitions.
        /// </summary>
        public const string QuantizationAAttribute = "a";
        public const string QuantizationBAttribute = "b";
        public const string QuantizationCAttribute = "c";
        public const string QuantizationDAttribute = "d";
        public const string QuantizationEAttribute = "e";
        public const string QuantizationFAttribute = "f";
        public const string IdxAttribute = "idx";
    }
}
