/*
 * Loads the desk base configuration from DLS.ecc in the application's base directory into one
 * lazily created ECC object, then answers unit, unit group, conversion-coefficient and
 * evaluation-module lookups against it. XmlSerializer fills each array property through its
 * setter, which rebuilds the matching dictionary keyed by ID or name, and the getters turn those
 * dictionaries back into arrays. After deserialization ECCFile.Load links each unit into its
 * group's UnitsDict, which the serializer does not fill. Per-channel lookups on any ECC instance
 * search that instance's conversion rules first and then fall back to the shared instance from
 * ECCFile.Instance, whose first use triggers the file read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;

namespace RaceCon.Common
{
    public static class ECCFile
    {
        /// <summary>
        /// Null until Load succeeds; once it holds a value nothing here replaces it, so later
        /// Instance calls return the same object.
        /// </summary>
        private static ECC mBaseConfig;

        public static ECC Instance
        {
            get
            {
                // Calling Load on every access costs little after the first time, because Load
                // does nothing when mBaseConfig is already set. The first access reads and parses
                // the file, so a missing or malformed file surfaces here as the stream or
                // serializer exception.
                Load();
                return mBaseConfig;
            }
        }

        public static void Load()
        {
            if (mBaseConfig == null)
            {
                // The path is built from the executable's base directory, not the current
                // directory, so changes to Environment.CurrentDirectory do not affect which file
                // is read.
                String currDir = AppDomain.CurrentDomain.BaseDirectory;
                String eccPath = Path.Combine(currDir,"DLSBaseConfiguration", "DLS.ecc");
                mBaseConfig = ECC.deserialize(eccPath);

                // UnitGroup.UnitsDict is XmlIgnore'd, so the links from groups to units exist only
                // after this pass. A unit whose UnitGroupID is not among the loaded groups makes
                // the indexer throw KeyNotFoundException. BaseCon is a struct, but its
                // dictionaries and UnitGroup objects are references, so these changes land in the
                // stored configuration.
                foreach (var unit in mBaseConfig.BaseCon.UnitsDict.Values) // fill UnitGroup.UnitsDict
                {
                    var group = mBaseConfig.BaseCon.UnitGroupsDict[unit.UnitGroupID];
                    if (group.UnitsDict == null)
                    {
                        group.UnitsDict = new Dictionary<int, ECC.Unit>();
                    }
                    // A default is set only while DefaultUnitID is -1 and nothing has been added
                    // yet, so the first unit the loop reaches for that group wins. For example,
                    // group 3 with DefaultUnit -1 that gets unit 7 and then unit 9 ends with
                    // DefaultUnitID 7. A group whose file entry names a default keeps it.
                    if (group.DefaultUnitID == -1 && group.UnitsDict.Count == 0) // only one, auto-default
                    {
                        group.DefaultUnitID = unit.ID;
                    }
                    group.UnitsDict[unit.ID] = unit;
                }
            }
        }
    }
    
    [XmlRoot("DLSDeskBaseConfig")]
    public sealed class ECC
    {
        /// <summary>
        /// The aliases share values with False and True, so a comparison such as DefaultGroup ==
        /// BoolType.True holds whichever name set the value.
        /// </summary>
        public enum BoolType
        {
            False,
            True,
            // the other names the callers use; the files keep False and True
            [XmlIgnore] FALSE = False, [XmlIgnore] TRUE = True, [XmlIgnore] Yes = True,
        }

        public enum ConfigParameterType
        {
            ConfigType,
            inputTypeAWM,
            inputListType,
            curveType,
            upnType
        }

        public enum ChannelOutputType
        {
            numeric,
            boolean,
            tracks
        }
        
        public enum PinTypes
        {
            Unknown,
            Analog,
            Frequency,
            Digital,
            PwmOut,
            AnalogDiff,
            Lvdt,
            FrequencyNonInductive,
            AnalogQS,
            FrequencyQS,
            AnalogVCU
        }

        /// <summary>
        /// Built once when the ECC type is initialised and reused by every deserialize(Stream)
        /// call. It is created through SafeXmlSerializerFactory, which briefly changes the process
        /// current directory.
        /// </summary>
        private static readonly XmlSerializer Serializer = SafeXmlSerializerFactory.create(typeof(ECC));

        public const string RawPrefix = "raw_";
        public const string FreqPrefix = "freq_";
        public const string FilteredSuffix = "_fi";
        /// <summary>
        /// GetCoeffs returns this set when a channel has neither a conversion factor nor a matching
        /// conversion rule. GetCoeffs clones it, so callers can edit their result without touching
        /// this shared array.
        /// </summary>
        public static readonly double[] StandardCoeffs = { 0, 1, 0, 0, 0, 1 };

        [XmlAttribute]
        public String Description;
        public VersionType Version;

        [XmlElement("BaseConfiguration")]
        public BaseConType BaseCon;

        public sealed class IOPin : ConnectorBase
        {
            [XmlAttribute]
            public String Name;
            [XmlAttribute]
            public Int32 ID;
            [XmlAttribute]
            public Int32 ChNum;
            [XmlAttribute]
            public Int32 Num;
            [XmlAttribute]
            public Int32 Type;

            /// <summary>
            /// Type is stored as a raw integer and the cast accepts any value, so numbers outside
            /// the PinTypes members come back as undefined enum values rather than failing. A value
            /// of 0 reads as Unknown.
            /// </summary>
            [XmlIgnore]
            public PinTypes PType
            {
                get { return (PinTypes)Type; }
            }

            public override string ConnectorId => Name;
        }

        public struct VersionType
        {
            [XmlAttribute]
            public Int32 Major;
            [XmlAttribute]
            public Int32 Minor;
        }

        /// <summary>
        /// A struct, so reading ECC.BaseCon into a local copies it. The copy still shares the same
        /// dictionaries, but assigning a new dictionary to a field of the copy does not reach the
        /// stored configuration.
        /// </summary>
        public struct BaseConType
        {
            [XmlAttribute]
            public UInt16 PCode;
            [XmlArray("EvaluationModules")]
            [XmlArrayItem("EvaluationModules")]
            [DefaultValue(null)]
            public EvaluationModulesType[] EvalModules
            {
                get
                {
                    // Each list getter in this struct returns a fresh array of the dictionary
                    // values. Entries lost to duplicate keys on load are therefore not written
                    // back, and editing the returned array changes nothing that is stored.
                    return EvalModulesDict == null ? null : EvalModulesDict.Values.ToArray();
                }
                set
                {
                    // Any assignment, including null, replaces the dictionary, so a null value
                    // leaves an empty dictionary. If the XML lacks the element, the setter never
                    // runs and the dictionary stays null.
                    EvalModulesDict = new Dictionary<int, EvaluationModulesType>();
                    if (value != null)
                    {
                        // Modules are keyed by AWM number: AwmType when it is positive, otherwise
                        // the two hex digits at offsets 4 and 5 of ASAPRawDataLabel. For example,
                        // characters "1A" there give key 26. A label shorter than six characters
                        // makes Substring throw, a non-hex pair makes Parse throw, and two modules
                        // with the same number leave only the later one.
                        foreach (var evalModule in value) // convert the list to a dictionary
                        {
                            var awmNumber = evalModule.AwmType > 0 ? evalModule.AwmType
                                : Int32.Parse(evalModule.ASAPRawDataLabel.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                            EvalModulesDict[awmNumber] = evalModule;
                        }
                    }
                }
            }

            [XmlIgnore]
            public Dictionary<int, EvaluationModulesType> EvalModulesDict;

            [DefaultValue(null)]
            public BCUmr[] ConversionRules
            {
                get
                {
                    return ConversionRulesDict == null ? null : ConversionRulesDict.Values.ToArray();
                }
                set
                {
                    ConversionRulesDict = new Dictionary<int, BCUmr>();
                    if (value != null)
                    {
                        for (int i = 0; i < value.Length; i++) // convert the list to a dictionary
                        {
                            var umr = value[i];
                            // Rules are keyed by ID, and a repeated ID keeps the last rule. GetUmr
                            // reads this dictionary.
                            ConversionRulesDict[umr.ID] = umr;
                        }
                    }
                }
            }

            [XmlIgnore]
            public Dictionary<Int32, BCUmr> ConversionRulesDict;

            [DefaultValue(null)]
            public Unit[] Units
            {
                get
                {
                    return UnitsDict == null ? null : UnitsDict.Values.ToArray();
                }
                set
                {
                    UnitsDict = new Dictionary<int, Unit>();
                    UnitNamesDict = new Dictionary<string, Unit>();
                    if (value != null)
                    {
                        foreach (var unit in value) // convert the list to a dictionary
                        {
                            if (unit.UnitGroupID != -1) // ignore wrong configuration file entries, i.e. choic_v
                            {
                                // Skipped units appear in neither dictionary. Names are keyed
                                // exactly as written, and a repeated name keeps the last unit;
                                // getNearestUnitGroupFromUnitName matches names loosely by
                                // scanning UnitsDict instead.
                                UnitsDict[unit.ID] = unit;
                                UnitNamesDict[unit.Name] = unit;
                            }
                        }
                    }
                }
            }

            [XmlIgnore]
            public Dictionary<int, Unit> UnitsDict;
            [XmlIgnore]
            public Dictionary<string, Unit> UnitNamesDict;

            [DefaultValue(null)]
            public UnitGroup[] UnitGroups
            {
                get
                {
                    return UnitGroupsDict == null ? null : UnitGroupsDict.Values.ToArray();
                }
                set
                {
                    UnitGroupsDict = new Dictionary<int, UnitGroup>();
                    UnitGroupNamesDict = new Dictionary<string, UnitGroup>();
                    if (value != null)
                    {
                        foreach (var unitGroup in value) // convert the list to a dictionary
                        {
                            UnitGroupsDict[unitGroup.ID] = unitGroup;
                            // Groups are keyed both by ID and by Name_ENG, and duplicates of
                            // either keep the last group. ECCFile.Load and GetUnitGroup look
                            // groups up by ID.
                            UnitGroupNamesDict[unitGroup.Name] = unitGroup;
                        }
                    }
                }
            }

            [XmlIgnore]
            public Dictionary<int, UnitGroup> UnitGroupsDict;
            [XmlIgnore]
            public Dictionary<string, UnitGroup> UnitGroupNamesDict;

            [XmlArrayItem("Pin")]
            [DefaultValue(null)]
            public IOPin[] Pins
            {
                get
                {
                    return PinDict == null ? null : PinDict.Values.ToArray();
                }
                set
                {
                    PinDict = new Dictionary<int, IOPin>();
                    if (value != null)
                    {
                        foreach (var pin in value) // convert the list to a dictionary
                        {
                            // Pins are keyed by pin ID. deserialize(Stream) creates an empty
                            // PinDict when the file has no Pins element.
                            PinDict[pin.ID] = pin;
                        }
                    }
                }
            }

            [XmlIgnore]
            public Dictionary<Int32, IOPin> PinDict;

            /// <summary>
            /// Returns the first group flagged DefaultGroup True in dictionary order. First throws
            /// InvalidOperationException when no group carries the flag.
            /// </summary>
            public UnitGroup getDefaultUnitGroup()
            {
                return UnitGroupsDict.Values.First(x => x.DefaultGroup == BoolType.True);
            }

            /// <summary>
            /// Normalises a free-form unit string and looks for a unit whose name matches once both
            /// sides are lower-cased and stripped of underscores and spaces. On a match it rewrites
            /// the ref argument to the stored unit name and returns that unit's group name.
            /// Otherwise it returns an empty string and leaves the argument unchanged.
            /// </summary>
            public string getNearestUnitGroupFromUnitName(ref string unitShortName)
            {
                // special handling for twice handwritten ISO mistypes
                StringBuilder sb = new StringBuilder(unitShortName.ToLower());

                // Both special cases test the original string. Each replaces the whole text with a
                // fixed spelling when a character above code 255 sits at the checked position. In
                // the second test EndsWith runs first, so an empty string is rejected before
                // unitShortName[0] is read.
                if (unitShortName.StartsWith("m/s") && unitShortName.Length > 3 && unitShortName[3] > 255)
                {
                    sb = new StringBuilder("m/s²");
                }

                if (unitShortName.EndsWith("/s") && unitShortName[0] > 255 && unitShortName.Length == 3)
                {
                    sb = new StringBuilder("°/s");
                }

                // The replacements run on the lower-cased text in this order, before spaces are
                // removed. So "Deg C" becomes "° c" through the deg rule and then "°c", "Litre"
                // becomes "l", and "Volt" becomes "v".
                sb.Replace("litre", "l");
                sb.Replace("volt", "v");
                sb.Replace("degf", "°f");
                sb.Replace("degc", "°c");
                sb.Replace("deg", "°");
                sb.Replace("_", String.Empty);
                sb.Replace(" ", String.Empty);
                String lower = sb.ToString();
       
                // The scan returns the first match in dictionary order, so if two unit names
                // normalise to the same text only one of them can be found. The group lookup by ID
                // throws if the unit's group is missing.
                foreach (var unit in UnitsDict.Values)
                {
                    StringBuilder unitNameSb = new StringBuilder(unit.Name.ToLower());
                    unitNameSb.Replace("_", String.Empty);
                    unitNameSb.Replace(" ", String.Empty);

                    if (unitNameSb.ToString() == lower)
                    {
                        unitShortName = unit.Name;
                        return UnitGroupsDict[unit.UnitGroupID].Name;
                    }
                }
                return String.Empty;
            }
        }

        public struct AwmConfig
        {
            [XmlAttribute]
            public String name;
            [XmlAttribute]
            [DefaultValue(false)]
            public bool optVariable;
            [XmlAttribute]
            public ConfigParameterType type;
            [XmlAttribute]
            [DefaultValue(false)]
            public bool optional;
            [XmlAttribute]
            [DefaultValue(0)]
            public int maxSize;
        }

        public sealed class EvaluationModulesType
        {
            [XmlIgnore]
            public readonly IDictionary<string, AwmConfig> AwmConfigsDict = new Dictionary<string, AwmConfig>();

            [XmlAttribute]
            public string ASAPRawDataLabel;
            [XmlAttribute]
            [DefaultValue(0)]
            public int AwmType;
            [XmlAttribute]
            public string Name_ENG;
            [XmlAttribute]
            public Int32 MaxInstances;

            public List<BCOutput> Outputs;
            [XmlIgnore]
            public List<AwmConfig> AwmConfigs
            {
                // AwmConfigs is XmlIgnore'd, and the XML is read through AwmConfigsArray. Both
                // getters return copies, so adding to the returned list does not add a config;
                // assign the property instead.
                get
                {
                    return AwmConfigsDict.Values.ToList();
                }
                set
                {
                    // Setting the property replaces the whole contents. Null just clears it, and a
                    // repeated name keeps the later entry.
                    AwmConfigsDict.Clear();
                    if (value != null)
                    {
                        foreach (var cfg in value)
                        {
                            AwmConfigsDict[cfg.name] = cfg;
                        }
                    }
                }
            }

            [XmlArray("AwmConfigs")]
            public AwmConfig[] AwmConfigsArray
            {
                get
                {
                    return AwmConfigsDict.Values.ToArray();
                }
                set
                {
                    // Delegates to the AwmConfigs setter, so both properties share one load path.
                    AwmConfigs = value == null ? null : new List<AwmConfig>(value);
                }
            }
        }

        public sealed class UnitGroup
        {
            [XmlIgnore]
            public Dictionary<Int32, Unit> UnitsDict;

            [XmlAttribute]
            public BoolType DefaultGroup;
            /// <summary>
            /// A value of -1 from the file means no default is named, and ECCFile.Load then picks
            /// one.
            /// </summary>
            [XmlAttribute("DefaultUnit")]
            public Int32 DefaultUnitID;
            [XmlAttribute]
            public Int32 ID;
            [XmlAttribute("Name_ENG")]
            public String Name;

            public override string ToString()
            {
                return Name;
            }

            public Unit getDefaultUnit()
            {
                // Throws when UnitsDict is null or when DefaultUnitID is not the ID of one of the
                // group's units.
                return UnitsDict[DefaultUnitID];
            }
        }

        public sealed class Unit
        {
            [XmlAttribute("BaseUnitGroupID")]
            public Int32 UnitGroupID;
            [XmlAttribute]
            public Int32 ID;
            [XmlAttribute("ShortName_ENG")]
            public String Name;

            public override string ToString()
            {
                return Name;
            }
        }

        public sealed class BCUmr
        {
            [XmlAttribute]
            public BoolType DefaultUnitUmr;
            [XmlAttribute]
            public Int32 ID;
            [XmlAttribute("Name_ENG")]
            public String Name;
            /// <summary>
            /// ParaA to ParaF become coefficients 0 to 5 in GetCoeffs when a channel has no
            /// conversion factor.
            /// </summary>
            [XmlAttribute]
            public Double ParaA;
            [XmlAttribute]
            public Double ParaB;
            [XmlAttribute]
            public Double ParaC;
            [XmlAttribute]
            public Double ParaD;
            [XmlAttribute]
            public Double ParaE;
            [XmlAttribute]
            public Double ParaF;
            /// <summary>
            /// GetBaseUnit looks this unit ID up in the shared instance's UnitsDict.
            /// </summary>
            [XmlAttribute("Unit")]
            public Int32 UnitID;
        }

        public sealed class BCOutput
        {
            /// <summary>
            /// Sentinel values of OutputSignalType checked by OutputType.
            /// </summary>
            private const Int32 boolType = unchecked((Int32)(-2030043122));
            private const Int32 trackType = 9999;

            [XmlAttribute("Name_ENG")]
            public String Name;
            [XmlAttribute]
            public String Prefix;
            [XmlAttribute]
            public String Suffix;
            [XmlAttribute]
            public Double PhysValueRangeFrom;
            [XmlAttribute]
            public Double PhysValueRangeTo;
            [XmlAttribute]
            public BoolType RawValue;
            [XmlAttribute]
            public Int32 IOSubChannelNum;
            /// <summary>
            /// A value of 0 means no conversion rule, and GetUnit and GetUnitGroup then return
            /// ConvUnit and ConvUnitGroup as read.
            /// </summary>
            [XmlAttribute("UmrObject")]
            [DefaultValue(0)]
            public Int32 UmrID;
            /// <summary>
            /// A non-zero ConvFact takes precedence over UmrID in GetCoeffs.
            /// </summary>
            [XmlAttribute]
            [DefaultValue(0f)]
            public Single ConvFact;
            [XmlAttribute]
            [DefaultValue(0f)]
            public Single ConvOffs;
            [XmlAttribute]
            public String ConvUnit;
            [XmlAttribute]
            public String ConvUnitGroup;
            [XmlAttribute]
            public Int32 MeasurementDefaultType;
            [XmlAttribute]
            [DefaultValue(0)]
            public Int32 OutputSignalType;
            [XmlAttribute]
            [DefaultValue(ChannelOutputType.numeric)]
            public ChannelOutputType OutputSignalTypeEnum;

            [XmlIgnore]
            public ChannelOutputType OutputType
            {
                get
                {
                    // The integer OutputSignalType wins when it equals one of the two sentinels.
                    // Any other value, including the default 0, defers to OutputSignalTypeEnum,
                    // which defaults to numeric when its attribute is absent.
                    switch (OutputSignalType)
                    {
                        case boolType:
                            return ChannelOutputType.boolean;
                        case trackType:
                            return ChannelOutputType.tracks;
                        default:
                            return OutputSignalTypeEnum;
                    }
                }
            }
        }

        public string GetUnit(BCOutput channel)
        {
            String res;

            // With a rule ID, the unit comes from the rule's UnitID in the shared unit table, and
            // an unknown rule or unit yields an empty string. Without a rule ID, ConvUnit is
            // returned as read, which is null if the attribute was absent.
            if (channel.UmrID != 0)
            {
                var unit = GetBaseUnit(channel);
                if (unit == null)
                {
                    res = String.Empty;
                } 
                else
                {
                    res = unit.Name;
                }
            }
            else
            {
                res = channel.ConvUnit;
            }

            return res;
        }

        public String GetUnitGroup(BCOutput channel)
        {
            String res;

            if (channel.UmrID != 0)
            {
                var unit = GetBaseUnit(channel);
                // Groups come from the shared instance even when this method is called on another
                // ECC, so a group defined only in a different file is not found and gives an empty
                // string.
                if (unit == null || !ECCFile.Instance.BaseCon.UnitGroupsDict.TryGetValue(unit.UnitGroupID, out UnitGroup unitGroup))
                {
                    res = String.Empty;
                }
                else
                {
                    res = unitGroup.Name;
                }
            }
            else
            {
                res = channel.ConvUnitGroup;
            }

            return res;
        }

        public double[] GetCoeffs(BCOutput channel)
        {
            // Clone gives each call its own array, so the writes below never alter StandardCoeffs.
            var coeffs = (double[])StandardCoeffs.Clone();

            // Coefficient 1 becomes the reciprocal of ConvFact, and coefficient 2 becomes minus
            // that times ConvOffs. For example, ConvFact 2 and ConvOffs 10 give {0, 0.5, -5, 0, 0,
            // 1}; the other four entries keep their standard values.
            if (channel.ConvFact != 0)
            {
                coeffs[1] = 1 / channel.ConvFact;
                coeffs[2] = -coeffs[1] * channel.ConvOffs;
            }
            else
            {
                // Without a factor, a rule that is found overwrites all six entries with ParaA to
                // ParaF in order. With UmrID 0 or an unknown ID, GetUmr returns null and the
                // standard set comes back unchanged.
                var umr = GetUmr(channel.UmrID);
                if (umr != null)
                {
                    var a = 0; // so many cases, how succinct
                    coeffs[a++] = umr.ParaA;
                    coeffs[a++] = umr.ParaB;
                    coeffs[a++] = umr.ParaC;
                    coeffs[a++] = umr.ParaD;
                    coeffs[a++] = umr.ParaE;
                    coeffs[a++] = umr.ParaF;
                }
            }

            return coeffs;
        }


        /// <summary>
        /// Searches this instance's rules first, then the rules of ECCFile.Instance. The reference
        /// comparison skips the second search when this object is the shared instance, and a null
        /// dictionary counts as not found through the ?. and ?? false pair. Touching
        /// ECCFile.Instance here triggers the file load if it has not yet happened.
        /// </summary>
        private BCUmr GetUmr(int id)
        {
            BCUmr result = null;

            if (BaseCon.ConversionRulesDict?.TryGetValue(id, out result) ?? false)
            {
                return result;
            }
            else
            {
                if (this != ECCFile.Instance && (ECCFile.Instance.BaseCon.ConversionRulesDict?.TryGetValue(id, out result) ?? false))
                {
                    return result;
                } 
                else
                {
                    return null;
                }
            }
        }

        private Unit GetBaseUnit(BCOutput channel)
        {
            var umr = GetUmr(channel.UmrID);

            // Units always come from the shared instance, even for rules found in this one. When
            // no rule exists the lookup uses unit ID 0, which yields null unless a unit with ID 0
            // was loaded.
            return ECCFile.Instance.BaseCon.UnitsDict.TryGetValue(umr?.UnitID ?? 0, out Unit result) ? result : null;
        }

        public EvaluationModulesType GetAWM(Int32 awmNo)
        {
            // The key is the AWM number computed by the EvalModules setter, not the list position,
            // and an unknown number returns null.
            return BaseCon.EvalModulesDict.TryGetValue(awmNo, out EvaluationModulesType result) ? result : null;
        }

        public static ECC deserialize(string fileName)
        {
            // The stream is disposed when the nested call returns or throws.
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
		    {
                return deserialize(fs);
            }
 	    }
        public static ECC deserialize(Stream stream)
        {
            // The file's array elements reach the BaseConType setters during this call, so the
            // dictionaries are built by the time it returns.
            ECC result = (ECC)Serializer.Deserialize(stream);
            if (result == null)
            {
                return null;
            }

            // If Pins is absent from the file, its setter never runs, and an empty dictionary
            // spares callers a null check. BaseCon is a field of the class, so this assignment
            // writes into the stored struct rather than a copy.
            if (result.BaseCon.PinDict == null)
            {
                result.BaseCon.PinDict = new Dictionary<Int32, IOPin>();
            }

            return result;
        }

        public bool hasPinIDsChanged(ECC newECC)
        {
            // Compares only the first pin of each configuration as returned by the Pins getter. It
            // reports a change when that pin's Type moves between zero and non-zero in either
            // direction: for example, Type 3 then 0 gives true, and 3 then 5 gives false. Missing
            // or empty pin lists give false.
            var oldPins = this.BaseCon.Pins;
            var newPins = newECC.BaseCon.Pins;

            if (oldPins == null || oldPins.Length == 0 ||
                newPins == null || newPins.Length == 0)
            {
                return false;
            }

            var oldPin = oldPins[0];
            var newPin = newPins[0];

            bool oldPIDChanged = oldPin.Type != 0 && newPin.Type == 0,
                 newPIDChanged = oldPin.Type == 0 && newPin.Type != 0;

            return oldPIDChanged || newPIDChanged;
        }
    }
}
