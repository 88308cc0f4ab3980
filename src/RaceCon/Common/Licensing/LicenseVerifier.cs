using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using RaceCon.Licensing;

namespace RaceCon.Common.Licensing
{
    /// <summary>
    /// Holds the licence in use and checks licence files: a licence counts only when it is signed
    /// with the licence maker's key (the public half embedded as LicenseKeyResource) and, if bound
    /// to a machine, when that machine is this one. Without a valid licence the standard licence
    /// is in use, which grants nothing.
    /// </summary>
    public partial class LicenseVerifier
    {
        /// <summary>
        /// The embedded public key of the licence maker. These sources do not hold it, so no
        /// licence file verifies and the standard licence stays in use.
        /// </summary>
        private const string LicenseKeyResource = "RaceCon.Licensing.LicenseKey.xml";

        /// <summary>
        /// Extensions of data files that earlier versions wrote encrypted (see DataFileBase).
        /// </summary>
        private static readonly string[] OldFileExtensions = { ".vhx", ".vs19" };

        private static LicenseProperties mLicenseProperties = LicenseProperties.MakeStandardLicense();

        /// <summary>
        /// The licence in use; a patch import puts a copy of it in use for its own run (ImportManager).
        /// </summary>
        public static LicenseProperties LicenseProperties
        {
            get { return mLicenseProperties; }
            internal set { mLicenseProperties = value; }
        }

        /// <summary>
        /// The file name of the licence in use; null while the standard licence is in use.
        /// </summary>
        public static string ActiveLicenseFileName { get; private set; }

        public static event EventHandler LicenseChanged;

        /// <summary>
        /// Puts the standard licence in use.
        /// </summary>
        public static global::RaceCon.Licensing.LicensingState LoadStandardLicense()
        {
            SetLicense(LicenseProperties.MakeStandardLicense(), null);
            return global::RaceCon.Licensing.LicensingState.StandardLicenseInUse;
        }

        protected static void SetLicense(LicenseProperties license, string fileName)
        {
            mLicenseProperties = license;
            ActiveLicenseFileName = fileName;
            LicenseChanged?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Reads a licence file and checks it.
        /// </summary>
        /// <returns>The licence, or null when the file is missing, unreadable or not valid.</returns>
        public static LicenseProperties GetAndCheckLicense(string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                {
                    return null;
                }
                var license = LicenseProperties.deserialize(File.ReadAllText(fileName));
                if (!HasValidSignature(license))
                {
                    RcLogger.Warn(typeof(LicenseVerifier), "The licence file " + fileName + " is not signed by the licence maker.");
                    return null;
                }
                if (!string.IsNullOrEmpty(license.Fingerprint) && license.Fingerprint != GenerateFingerprint())
                {
                    RcLogger.Warn(typeof(LicenseVerifier), "The licence file " + fileName + " belongs to another machine.");
                    return null;
                }
                return license;
            }
            catch (Exception ex)
            {
                RcLogger.Warn(typeof(LicenseVerifier), "The licence file " + fileName + " could not be read.", ex);
                return null;
            }
        }

        private static bool HasValidSignature(LicenseProperties license)
        {
            if (string.IsNullOrEmpty(license.Signature))
            {
                return false;
            }
            string publicKey = ReadPublicKey();
            if (publicKey == null)
            {
                return false;
            }
            byte[] signature;
            try
            {
                signature = Convert.FromBase64String(license.Signature);
            }
            catch (FormatException)
            {
                return false;
            }
            string signatureText = license.Signature;
            license.Signature = null;
            byte[] content = Encoding.UTF8.GetBytes(license.serialize());
            license.Signature = signatureText;
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(publicKey);
                return rsa.VerifyData(content, CryptoConfig.MapNameToOID("SHA256"), signature);
            }
        }

        private static string ReadPublicKey()
        {
            using (Stream stream = typeof(LicenseVerifier).Assembly.GetManifestResourceStream(LicenseKeyResource))
            {
                if (stream == null)
                {
                    return null;
                }
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Identifies this machine for a licence request and for the licences bound to it.
        /// </summary>
        public static string GenerateFingerprint()
        {
            string machine = string.Join("|", Environment.MachineName.ToUpperInvariant(), Environment.UserDomainName.ToUpperInvariant(),
                Environment.ProcessorCount, Environment.Is64BitOperatingSystem);
            using (var sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(machine));
                return string.Join("-", Enumerable.Range(0, 5).Select(i => BitConverter.ToString(hash, i * 4, 4).Replace("-", string.Empty)));
            }
        }

        #region File types

        /// <summary>
        /// The file types of a category that the licence in use allows.
        /// </summary>
        public static FileExtensions computeAllowedDataFileTypes(FileTypeCategory category)
        {
            FileExtensions types = FileExtensions.NULL;
            if (category.HasFlag(FileTypeCategory.ParameterFiles_All)) types |= FileExtensions.ParameterFilesAll;
            if (category.HasFlag(FileTypeCategory.ParameterFiles_DCM_Only)) types |= FileExtensions.DCM | FileExtensions.DCV | FileExtensions.DCV2;
            if (category.HasFlag(FileTypeCategory.ParameterFiles_PAR_Only)) types |= FileExtensions.PAR | FileExtensions.PAV | FileExtensions.PAV2;
            if (category.HasFlag(FileTypeCategory.ProgramArchive_All)) types |= FileExtensions.ProgramArchiveAll;
            if (category.HasFlag(FileTypeCategory.ProgramArchive_PST_Only)) types |= FileExtensions.PST | FileExtensions.PSV;
            if (category.HasFlag(FileTypeCategory.ProgramArchive_A2L_Only)) types |= FileExtensions.A2L | FileExtensions.A2V;
            if (category.HasFlag(FileTypeCategory.ProgramArchive_PRG_Only)) types |= FileExtensions.PRG | FileExtensions.PRV;
            if (category.HasFlag(FileTypeCategory.DataFiles)) types |= FileExtensions.DataFilesAll;
            return types & LicenseProperties.AllowedFileExtensions;
        }

        /// <summary>
        /// The file dialog filter for the allowed file types of a category, one entry a type.
        /// </summary>
        /// <param name="filterCount">The number of entries.</param>
        public static string computeAllowedDataFileFilter(FileTypeCategory category, out int filterCount,
            FilterIncludes includes = FilterIncludes.DefaultFilters)
        {
            FileExtensions allowed = computeAllowedDataFileTypes(category);
            var entries = new List<string>();
            var patterns = new List<string>();
            foreach (var type in SingleFileTypes().Where(t => allowed.HasFlag(t.Key)))
            {
                entries.Add(EnumDescription(type.Key) + "|*" + type.Value);
                patterns.Add("*" + type.Value);
            }
            if (includes == FilterIncludes.AddAllSupportedFilesFilter && patterns.Count > 1)
            {
                string all = string.Join(";", patterns);
                entries.Insert(0, "All supported files (" + all + ")|" + all);
            }
            filterCount = entries.Count;
            return string.Join("|", entries);
        }

        /// <summary>
        /// The file dialog filter for the parameter files of the given usage that the licence in use
        /// allows, with the data set (HEX/S19) files too when includes asks for DataSets; a file
        /// usage that forces encryption, or its absence, keeps only those types.
        /// </summary>
        /// <param name="addAllFilesEntry">Whether an "All files (*.*)" entry ends the filter.</param>
        /// <param name="maxFilter">The number of entries.</param>
        public static string computeAllowedDataFileFilter(bool addAllFilesEntry, ParFileUsageType parFileUsage, out int maxFilter,
            FilterIncludes includes, FileUsageType usage)
        {
            FileTypeCategory category = 0;
            if (parFileUsage == ParFileUsageType.DCM_PAR)
            {
                category |= FileTypeCategory.ParameterFiles_All;
            }
            else if (parFileUsage == ParFileUsageType.DCM)
            {
                category |= FileTypeCategory.ParameterFiles_DCM_Only;
            }
            else if (parFileUsage == ParFileUsageType.PAR)
            {
                category |= FileTypeCategory.ParameterFiles_PAR_Only;
            }
            if (includes.HasFlag(FilterIncludes.DataSets))
            {
                category |= FileTypeCategory.DataFiles;
            }

            FileExtensions allowed = computeAllowedDataFileTypes(category);
            if (usage == FileUsageType.ForceEncrypted)
            {
                allowed &= FileExtensions.DataFilesEncrypted | FileExtensions.ParameterFilesEncrypted;
            }
            else if (usage == FileUsageType.ForceUnencrypted)
            {
                allowed &= FileExtensions.DataFilesUnencrypted | FileExtensions.ParameterFilesUnencrypted;
            }

            var entries = new List<string>();
            var patterns = new List<string>();
            foreach (var type in SingleFileTypes().Where(t => allowed.HasFlag(t.Key)))
            {
                entries.Add(EnumDescription(type.Key) + "|*" + type.Value);
                patterns.Add("*" + type.Value);
            }
            if (includes.HasFlag(FilterIncludes.AddAllSupportedFilesFilter) && patterns.Count > 1)
            {
                string all = string.Join(";", patterns);
                entries.Insert(0, "All supported files (" + all + ")|" + all);
            }
            if (addAllFilesEntry)
            {
                entries.Add("All files (*.*)|*.*");
            }
            maxFilter = entries.Count;
            return string.Join("|", entries);
        }

        /// <summary>
        /// Whether a file of this name is encrypted by its extension (".pav", ".dcv2", ...).
        /// </summary>
        public static bool isEncryptedFileName(string filename)
        {
            string extension = Path.GetExtension(filename).ToLower();
            return extension.EndsWith("v") || extension.EndsWith("v2");
        }

        /// <summary>
        /// Whether the licence in use allows the file's type, by its extension. Only a master
        /// licence reads the old extensions.
        /// </summary>
        public static bool isAllowedDataFile(string filename)
        {
            string extension = Path.GetExtension(filename).ToLower();
            var type = SingleFileTypes().FirstOrDefault(t => t.Value == extension);
            if (type.Key != FileExtensions.NULL)
            {
                return LicenseProperties.AllowedFileExtensions.HasFlag(type.Key);
            }
            return LicenseProperties.IsMasterLicense && isOldFileExtension(extension);
        }

        protected static bool isOldFileExtension(string extension)
        {
            return OldFileExtensions.Contains((extension ?? string.Empty).ToLower());
        }

        /// <summary>
        /// A file whose extension ends with "v" must be encrypted, any other must not; and the
        /// licence in use must allow its type.
        /// </summary>
        public static bool VerifyFileEncryptionState(string filename)
        {
            bool namedEncrypted = isEncryptedFileName(filename);
            return isAllowedDataFile(filename) && Crypt.Cryptographer.IsEncrypted(filename) == namedEncrypted;
        }

        /// <summary>
        /// The file types that stand for one extension, read from their descriptions ("(*.s19)").
        /// </summary>
        private static IEnumerable<KeyValuePair<FileExtensions, string>> SingleFileTypes()
        {
            foreach (FileExtensions type in Enum.GetValues(typeof(FileExtensions)))
            {
                ulong bits = (ulong)type;
                if (bits == 0 || (bits & (bits - 1)) != 0)
                {
                    continue;
                }
                var match = Regex.Match(EnumDescription(type), @"\(\*(\.\w+)\)");
                if (match.Success)
                {
                    yield return new KeyValuePair<FileExtensions, string>(type, match.Groups[1].Value.ToLower());
                }
            }
        }

        private static string EnumDescription(FileExtensions type)
        {
            var field = typeof(FileExtensions).GetField(type.ToString());
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute?.Description ?? type.ToString();
        }

        #endregion
    }
}
