using System;
using System.Collections.Generic;
using System.Linq;

namespace NORREFEN.Data.VCCCommunication.FileManagement
{
    /// <summary>
    /// Names a numbered file set such as "FBCFG001" with its ".CFG", ".AFC" and ".VCM" files.
    /// </summary>
    public class ConfigTriple
    {
        // static constant parameters used to name new triple folders
        const string tripleName = "FBCFG";
        const string seperator = ".";
        const string cfgName = "CFG";
        const string containerName = "AFC";
        const string metaName = "VCM";
        /// <summary>
        /// Names are capped at 999 entries because the number is formatted with three digits.
        /// </summary>
        const int maxTripleCount = 999;
        const string tripleFolderNameFormatString = "000";

        // static pre-calculated utility fields
        static readonly int tripleNameLength;
        static readonly int tripleNumberLength;
        static readonly int tripleBaseNameLength;
        static readonly int tripleNameFullLength;

        // properties of ConfigTriple object
        public string TripleName { get; set; }
        public string ConfigFile { get; set; }
        public string ContainerFile { get; set; }
        public string MetaFile { get; set; }
        public string RealConfigFileName { get; set; }
        public ushort ClusterNodeId { get; set; }

        #region CONSTRUCTORS
        /// <summary>
        /// Constructor used when a new triple is to be created
        /// </summary>
        public ConfigTriple(string tripleName)
        {
            InitializeFields(tripleName);
            TripleName = tripleName;
        }

        /// <summary>
        /// Constructor used when a new triple is to be created and CheckTriple and MetaEntry are both available
        /// </summary>
        public ConfigTriple(string tripleName, string realConfigFileName, ushort clusterNodeId)
            : this(tripleName)
        {
            RealConfigFileName = realConfigFileName;
            this.ClusterNodeId = clusterNodeId;
        }

        /// <summary>
        /// Full constructor used during scanning existing config folders and files
        /// </summary>
        public ConfigTriple(ConfigEntry configEntry)
        {

            // Scanned entries must carry a container name of the full form, e.g. "FBCFG001.CFG"
            // (12 characters).
            if (configEntry == null || (configEntry.ContainerName == null))
            {
                throw new ArgumentNullException("ConfigEntry and/or its ContainerName cannot be null");
            }

            if (configEntry.ContainerName.Length != tripleNameFullLength)
            {
                throw new ArgumentOutOfRangeException("configEntry");
            }

            // Keeps only the base name, e.g. "FBCFG001" from "FBCFG001.CFG", and drops the
            // extension.
            TripleName = configEntry.ContainerName.Substring(0, tripleBaseNameLength);

            InitializeFields(TripleName);

            RealConfigFileName = configEntry.ConfigName;
            this.ClusterNodeId = configEntry.ClusterNodeId;
        }

        #endregion

        /// <summary>
        /// Save backed up metadata for later retrieval of RealConfigFileName through CheckTriple and MetaEntry
        /// </summary>
        public void SaveMetaData(string outputFileName)
        {
            SaveMetaData(new ConfigEntry(ClusterNodeId, ContainerFile, RealConfigFileName), outputFileName);
        }

        /// <summary>
        /// Save backed up metadata for later retrieval of RealConfigFileName through CheckTriple and MetaEntry
        /// </summary>
        public static void SaveMetaData(ushort clusterNodeId, string configName, string containerName, string outputFileName)
        {
            SaveMetaData(new ConfigEntry(clusterNodeId, containerName, configName), outputFileName);
        }

        /// <summary>
        /// Save backed up metadata for later retrieval of RealConfigFileName through CheckTriple and MetaEntry
        /// </summary>
        public static void SaveMetaData(ConfigEntry metaEntry, string outputFileName)
        {
            if (metaEntry == null)
            {
                throw new ArgumentNullException("metaEntry");
            }

            metaEntry.Save(outputFileName);
        }

        

        /// <summary>
        /// Get next free triple name (folder name) from CheckTriple and MetaData scanned
        /// </summary>
        public static string GetNextFreeConfigTripleName(List<ConfigEntry> existingEntries, string realConfigName, ushort clusterNodeId)
        {
            int lowestFreeId = -1;
            //to return TripleNumber from first CONFIG folder
            bool returnfirstConfigTripleNumber = false;
            string configTripleName;

            // With 999 or more entries no name is returned; callers get null instead of an
            // exception.
            if (existingEntries.Count >= maxTripleCount)
            {
                configTripleName = null;
            }
            else
            {
                // An entry with the same config name (case-insensitive) on the same cluster node
                // reuses its number rather than taking a new one.
                foreach (ConfigEntry oConfigFolder in existingEntries)
                {
                    //if already reading this config name
                    if ((string.Compare(oConfigFolder.ConfigName, realConfigName, StringComparison.OrdinalIgnoreCase) == 0) && (oConfigFolder.ClusterNodeId == clusterNodeId))
                    {
                        returnfirstConfigTripleNumber = true;
                        //save the lowest one
                        lowestFreeId = GetConfigNumberFromConfigTripleName(oConfigFolder.ContainerName);
                        break;
                    }
                }

                if (!returnfirstConfigTripleNumber)
                {
                    // One pass over the entries sorted by number counts up from 1 and only advances
                    // when the current entry matches the candidate, so it finds the lowest gap;
                    // e.g. 1,2,4 gives 3, and 2,1 gives 3.
                    lowestFreeId = 1;
                    int currentID = lowestFreeId;
                    foreach (ConfigEntry oConfigFolder in existingEntries.OrderBy(e => GetConfigNumberFromConfigTripleName(e.ContainerName)))
                    {
                        currentID = GetConfigNumberFromConfigTripleName(oConfigFolder.ContainerName);
                        if (currentID == lowestFreeId)
                        {
                            lowestFreeId++;
                        }
                    }
                }

                // Pads to three digits, e.g. 7 becomes "FBCFG007".
                configTripleName = ConfigTriple.tripleName + lowestFreeId.ToString(tripleFolderNameFormatString);
            }

            return configTripleName;
        }

        

        /// <summary>
        /// Scans the triple name for triple number extraction or validation
        /// </summary>
        public static int GetConfigNumberFromConfigTripleName(string configName)
        {
            if (configName == null)
            {
                throw new ArgumentNullException("configName");
            }

            // Needs at least the prefix and three digits; the digits are read from index 5, e.g.
            // "FBCFG042.CFG" gives 42.
            if (configName.Length < tripleNameLength + tripleNumberLength)
            {
                throw new ArgumentOutOfRangeException("configName");
            }

            // Int32.Parse throws FormatException if those three characters are not digits.
            int tripleNumber = Int32.Parse(configName.Substring(tripleNameLength, tripleNumberLength));

            return tripleNumber;
        }

        /// <summary>
        /// Initializes properties on constructor calls
        /// </summary>
        void InitializeFields(string tripleName)
        {
            if (tripleName == null)
            {
                throw new ArgumentNullException("tripleName");
            }

            // check tripleName name for length in case of extraction
            if (tripleName.Length != tripleBaseNameLength)
            {
                throw new ArgumentOutOfRangeException("tripleName");
            }

            ContainerFile = tripleName + seperator + containerName;
            MetaFile = tripleName + seperator + metaName;
            ConfigFile = tripleName + seperator + cfgName;
        }

        /// <summary>
        /// Lengths derive from the constants: prefix 5, number 3, base 8, full name 12 with "." and
        /// "CFG".
        /// </summary>
        static ConfigTriple()
        {
            tripleNameLength = tripleName.Length;
            tripleNumberLength = tripleFolderNameFormatString.Length;
            tripleBaseNameLength = tripleNameLength + tripleNumberLength;
            tripleNameFullLength = tripleBaseNameLength + seperator.Length + cfgName.Length;
        }
    }
}
