/*
 * Defines the base for A2L file parsers together with the success-or-error result that their
 * operations return. The base owns one empty collection per kind of A2L content, and derived
 * parsers fill these through the abstract parse and initialise operations. Read-only virtual
 * properties expose the collections. A2LParserRetVal carries an error flag and a message.
 */
namespace TorleTo.A2L.Parser
{
    using RaceCon.Model;
    using System.Collections.Generic;

    public abstract class A2LParser
    {
        /// <summary>
        /// Set once by the constructor and returned unchanged by A2LFileName.
        /// </summary>
        protected readonly string mA2LFileName;

        protected int mMaxAnnotationTextSize;
        protected A2LModule mA2LModule;
        protected A2LMeasurementDict mA2LMeasurementDict;
        protected A2LCharacteristicDict mA2LCharacteristicDict;
        protected A2LCompuMethodDict mA2LCompuMethodDict;
        protected A2LAxisPtsDict mA2LAxisPtsDict;
        protected A2LRecordLayoutDict mA2LRecordLayoutDict;
        protected A2LMemorySegmentDict mA2LMemorySegmentDict;
        protected A2LfgDict mA2LfgDict;
        protected SortedDictionary<string, string> mA2LName2FgCache;
        protected A2LDeviceConfigurationList mA2LDeviceConfigurationList;
        protected A2LAnnotationDict mA2LName2AnnotationCache;
        protected A2LConstantsDict mA2LConstantsDict;
        /// <summary>
        /// Stays false unless a derived parser sets it, and it is not changed by the constructor.
        /// </summary>
        protected bool mHandleAsPlatformSensorBox = false;

        /// <summary>
        /// Creates every collection up front, so the properties return empty collections rather
        /// than null before parsing. Module is the exception and stays null until a derived parser
        /// assigns it.
        /// </summary>
        protected A2LParser(string a2LFileName)
        {
            mA2LFileName = a2LFileName;
            mA2LMeasurementDict = new A2LMeasurementDict();
            mA2LCharacteristicDict = new A2LCharacteristicDict();
            mA2LCompuMethodDict = new A2LCompuMethodDict();
            mA2LAxisPtsDict = new A2LAxisPtsDict();
            mA2LRecordLayoutDict = new A2LRecordLayoutDict();
            mA2LMemorySegmentDict = new A2LMemorySegmentDict();
            mA2LfgDict = new A2LfgDict();
            mA2LName2FgCache = new SortedDictionary<string, string>();
            mA2LDeviceConfigurationList = new A2LDeviceConfigurationList();
            mA2LName2AnnotationCache = new A2LAnnotationDict();
            // Constant names are matched case-insensitively, so "Speed" and "SPEED" are the same
            // key.
            mA2LConstantsDict = new A2LConstantsDict(System.StringComparer.OrdinalIgnoreCase);
        }

        public abstract A2LParserRetVal InitializeParserInstance(A2LConstantsDict defaultSystemConstants, bool handleAsPlatformSensorBox);

        public abstract A2LParserRetVal Parse();

        public abstract A2LParserRetVal ValidateA2LFile(out A2LModule moduleInfo);

        public abstract A2LCharacteristic GetSingleCharacteristic(string name);

        public abstract DeviceConfiguration CreateCCPDeviceConfiguration();

        public abstract DeviceConfiguration CreateKWPDeviceConfiguration();

        public abstract DeviceConfiguration CreateXCPDeviceConfiguration();

        public abstract A2LConstantsDict GetSystemConstants(string a2LFile);

        public abstract void RefreshSystemConstantsFromA2L(string a2LFile);

        public abstract string GetEPKAsFilename(string a2LFile);

        public string A2LFileName => mA2LFileName;

        public virtual int MaxAnnotaionTextSize => mMaxAnnotationTextSize;

        public virtual A2LModule Module => mA2LModule;

        public virtual A2LMeasurementDict Measurements => mA2LMeasurementDict;

        public virtual A2LCharacteristicDict Characteristics => mA2LCharacteristicDict;

        public virtual A2LCompuMethodDict ComputMethods => mA2LCompuMethodDict;

        public virtual A2LAxisPtsDict A2LAxisPts => mA2LAxisPtsDict;

        public virtual A2LRecordLayoutDict RecordLayouts => mA2LRecordLayoutDict;

        public virtual A2LMemorySegmentDict MemorySegments => mA2LMemorySegmentDict;

        public virtual A2LfgDict A2LFunctionGroups => mA2LfgDict;

        /// <summary>
        /// Keys are kept sorted by the default string comparer.
        /// </summary>
        public virtual SortedDictionary<string, string> A2LNameToFgCache => mA2LName2FgCache;

        public virtual A2LDeviceConfigurationList DeviceConfigurations => mA2LDeviceConfigurationList;

        public virtual A2LAnnotationDict A2LAnnotations => mA2LName2AnnotationCache;

        public virtual A2LConstantsDict A2lConstants => mA2LConstantsDict;
    }

    public struct A2LParserRetVal
    {
        /// <summary>
        /// Returns a new value each time, with IsError false and an empty message.
        /// </summary>
        public static A2LParserRetVal Success => new A2LParserRetVal(false, string.Empty);

        /// <summary>
        /// A null message is replaced by an empty string, so error results built here always carry
        /// a non-null Message.
        /// </summary>
        public static A2LParserRetVal Error(string message) => new A2LParserRetVal(true, message ?? string.Empty);

        /// <summary>
        /// Chaining to this() is what lets the auto-properties be assigned in a struct constructor.
        /// A default instance made without this constructor has IsError false and a null Message.
        /// </summary>
        public A2LParserRetVal(bool isError, string message) : this()
        {
            IsError = isError;
            Message = message;
        }

        public bool IsError { get; private set; }

        public string Message { get; private set; }
    }
}
