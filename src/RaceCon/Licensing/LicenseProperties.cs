using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace RaceCon.Licensing
{
    /// <summary>
    /// The content of a licence file (*.lic): who it belongs to, what it grants, and the signature
    /// over all of it. It is also the content of a licence request, which carries no rights and no
    /// signature. RaceCon.Common.Licensing.LicenseVerifier decides whether a file's content counts.
    /// </summary>
    [Serializable]
    public class LicenseProperties
    {
        /// <summary>
        /// Separates the names in AllowedLicenseNames and in the role lists.
        /// </summary>
        public static readonly char[] LicenceNamesDelimiter = { ';' };

        #region Owner and origin

        /// <summary>
        /// XmlSerializer needs the public parameterless constructor and writes only properties with
        /// a public get and set; a get-only property would not reach the file.
        /// </summary>
        public string LicenseName { get; set; }
        public string LicenseOwner { get; set; }
        public string LicenseCreator { get; set; }
        public DateTime CreationTime { get; set; }
        public string CustomerMailAddress { get; set; }

        /// <summary>
        /// The machine the licence is bound to (LicenseVerifier.GenerateFingerprint); empty binds
        /// it to none.
        /// </summary>
        public string Fingerprint { get; set; }

        public string RequestProduct { get; set; }
        public string RequestProductVersion { get; set; }
        public DateTime RequestTime { get; set; }

        /// <summary>
        /// The project licence names this licence may open, separated by LicenceNamesDelimiter.
        /// </summary>
        public string AllowedLicenseNames { get; set; }

        /// <summary>
        /// Base64 signature of the licence maker over the file's content without this element.
        /// </summary>
        public string Signature { get; set; }

        #endregion

        #region Rights

        /// <summary>
        /// Every right is a bool that defaults to false, so an element missing from the file grants
        /// nothing.
        /// </summary>
        [DisplayInWelcomePage]
        public bool IsMasterLicense { get; set; }

        [DisplayInWelcomePage]
        public bool IsOEMLicense { get; set; }

        [DisplayInWelcomePage]
        public bool BypassProtection { get; set; }

        [DisplayInWelcomePage]
        public bool ChangeProtection { get; set; }

        [DisplayInWelcomePage]
        public bool ChangeDataVisibility { get; set; }

        [DisplayInWelcomePage]
        public bool AddMeasurementFolders { get; set; }

        [DisplayInWelcomePage]
        public bool UseDatasetComparer { get; set; }

        [DisplayInWelcomePage]
        public bool AutoUploadFromECU { get; set; }

        [DisplayInWelcomePage]
        public bool AllowUploadFromDisplayDevice { get; set; }

        [DisplayInWelcomePage]
        public bool RaceModeOnly { get; set; }

        [DisplayInWelcomePage]
        public bool FlashDevice { get; set; }

        [DisplayInWelcomePage]
        public bool ShowPSTVOverrideButton { get; set; }

        [DisplayInWelcomePage]
        public bool EnablePSTVOverrideButton { get; set; }

        [DisplayInWelcomePage]
        public bool ShouldStoreInitialA2LVisibilityInProject { get; set; }

        [DisplayInWelcomePage]
        public bool UseInitialA2LVisibilityState { get; set; }

        /// <summary>
        /// Kept out of the XML here; AllowedFileExtensionsValue writes it under the same element
        /// name.
        /// </summary>
        [DisplayInWelcomePage, XmlIgnore]
        public FileExtensions AllowedFileExtensions { get; set; }

        /// <summary>
        /// AllowedFileExtensions as its number in the file (FileExtensions.All exceeds what an
        /// enum may hold in XML).
        /// </summary>
        [XmlElement(nameof(AllowedFileExtensions))]
        public ulong AllowedFileExtensionsValue
        {
            // A plain cast both ways, so set bits round-trip as they are, including bits that no
            // named value covers.
            get { return (ulong)AllowedFileExtensions; }
            set { AllowedFileExtensions = (FileExtensions)value; }
        }

        [DisplayInWelcomePage]
        public ParFileUsageType ParFileUsage { get; set; }

        [DisplayInWelcomePage]
        public RecordingFormats ForceRecordingFormat { get; set; }

        public VisibilityState InitialA2LVisibilityState { get; set; }

        #endregion

        #region Roles

        public string LicenseRoles { get; set; }
        public string ChangeLicenseRoles { get; set; }
        public string LicenseMigrationRoles { get; set; }
        public string LicenseVisibilityRolesA2L { get; set; }
        public string LicenseDataVisibilityRolesA2L { get; set; }

        #endregion

        #region Devices

        /// <summary>
        /// Device rights default to false like the others, so a device missing from the file is not
        /// licensed.
        /// </summary>
        [DisplayInWelcomePage]
        public bool LicenseVCU { get; set; }

        [DisplayInWelcomePage]
        public bool LicensePBX90OEM { get; set; }

        [DisplayInWelcomePage]
        public bool LicensePBX190 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS7 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS6 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS56 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS55 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseSimDevice { get; set; }

        [DisplayInWelcomePage]
        public bool LicensePSU_F1 { get; set; }

        [DisplayInWelcomePage]
        public bool LicensePSU { get; set; }

        [DisplayInWelcomePage]
        public bool LicensePDB { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS58 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS52 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS51 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS50 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS4Sport { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS46 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS3Sport { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS25Sport { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMCU4 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseLT4 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseFM40 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseED350 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseDLP { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseDDUS2Plus { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseDDU9 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseDDU8 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseDDU7 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseDDU11 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseDDU10 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseCG65 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseCG3 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseCASM3 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseC80 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseC70 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseC65 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseC50 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseBypassECU { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseBT60 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMSI60 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS24IP { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS24 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS15_2 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS15Sport { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseMS15 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseM60 { get; set; }

        [DisplayInWelcomePage]
        public bool LicenseCustomECU { get; set; }

        #endregion

        /// <summary>
        /// The licence in use when no licence file is valid: it names no owner and grants nothing.
        /// </summary>
        public static LicenseProperties MakeStandardLicense()
        {
            // Both enums are set explicitly rather than left at their zero values.
            return new LicenseProperties { AllowedFileExtensions = FileExtensions.NULL, ParFileUsage = ParFileUsageType.DO_NOT_USE };
        }

        public IList<string> GetAllowedLicenseNames()
        {
            // Null gives an empty list. Entries are trimmed, and blank ones are dropped, so " A;
            // ;b;" gives "A" and "b".
            return (AllowedLicenseNames ?? string.Empty)
                .Split(LicenceNamesDelimiter, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim())
                .Where(x => x.Length > 0)
                .ToList();
        }

        public bool containedInAllowedLicenses(string licenseName)
        {
            // The comparison is ordinal and ignores case. Null is compared as "", which never
            // matches because blank entries are dropped, so null gives false.
            return GetAllowedLicenseNames().Contains(licenseName ?? string.Empty, StringComparer.OrdinalIgnoreCase);
        }

        public void serialize(string fileName)
        {
            // An existing file is overwritten. StreamWriter writes UTF-8 here.
            using (var writer = new StreamWriter(fileName))
            {
                new XmlSerializer(typeof(LicenseProperties)).Serialize(writer, this);
            }
        }

        public string serialize()
        {
            // The XML declaration names utf-16, StringWriter's encoding, whatever the text is
            // later saved as.
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(LicenseProperties)).Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads a licence's content; it checks nothing. Throws on text that is no licence.
        /// </summary>
        public static LicenseProperties deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                // Elements missing from the text keep their defaults: false, null strings, and
                // zero for enums.
                return (LicenseProperties)new XmlSerializer(typeof(LicenseProperties)).Deserialize(reader);
            }
        }
    }
}
