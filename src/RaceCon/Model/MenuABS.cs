/*
 * Holds an ABS menu entry that stores a configuration file inside the project as a
 * Deflate-compressed, Base64-encoded string, together with a CAN interface index. SetCfgContent
 * reads and packs the file, either directly or through undoable commands on CmdStack, and
 * GetCfgContent unpacks it back into a MemoryStream. During export, SerializeTo writes idx,
 * can_idx and title as a MenuABS XML element. It also registers the unpacked content under the
 * name abs_err.xml with the ABS_MENU checksum. GetConfiguredCANBus looks up mCANIdx among the CAN
 * buses directly under the parent platform.
 */
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace RaceCon.Model
{
    /// <summary>
    ///     A menu element called "MenuABS" that stores information on ABS-Menu cfg file, either
    ///     directly or indirectly
    /// </summary>
    public sealed class MenuABS : MenuElement
    {
        // Internal members

        #region Local Constants

        // File Name definitions
        internal const string ABSErrFilename = "abs_err.xml";

        #endregion

        // Private members

        #region Private members

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(MenuABSXml));

        /// <summary>
        /// Matched against CanBus.InterfaceIndex in GetConfiguredCANBus.
        /// </summary>
        private int mCANIdx;
        private string mCfgFileName;
        /// <summary>
        /// Base64 text of the Deflate-compressed file bytes, not the file text itself. A null or
        /// empty value means there is no content.
        /// </summary>
        private string mCfgContent;

        #endregion

        // Data types

        #region Public Data types

        [XmlRoot("MenuABS")]
        public struct MenuABSXml
        {
            /// <summary>
            /// Used only as the shape XmlSerializer writes. idx is the export index, not a stored
            /// field.
            /// </summary>
            [XmlAttribute] public int idx;

            [XmlAttribute] public int can_idx;

            [XmlAttribute] public string title;
        }

        #endregion

        // Public API

        #region Public API

        public static string getDisplayTypeName()
        {
            return App.Properties.Resources.strMenuABSName;
        }

        #endregion

        #region Constructors

        public MenuABS() { }

        /// <summary>
        /// Reads the file right away, so a missing or unreadable file throws from this constructor.
        /// The content is set without going through CmdStack.
        /// </summary>
        public MenuABS(string name, string fileName, int canIdx) : base(name)
        {
            mCANIdx = canIdx;
            SetCfgContent(fileName, false);
        }
        #endregion

        #region Local Properties

        [XmlAttribute]
        [Browsable(false)]
        public int CANIdx
        {
            get => mCANIdx;
            set => SetValue(ref mCANIdx, value, DeviceConfigPart.RecordingOrDisplayConfig, true);
        }

        [XmlAttribute]
        public string CfgFileName
        {
            get => mCfgFileName;
            set => SetValue(ref mCfgFileName, value, false);
        }

        public string CfgContent
        {
            get => mCfgContent;
            set => SetValue(ref mCfgContent, value, DeviceConfigPart.RecordingOrDisplayConfig, true);
        }

        #endregion

        internal override void SerializeTo(IList<IConfigurationFileBuilder.LocationInfo> files, XmlWriter tw, int index,
            bool onlyForChecksum)
        {
            var ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from writing its
            // default xsi and xsd namespace declarations.
            ns.Add(string.Empty, string.Empty);

            serializer.Serialize(tw, new MenuABSXml
            {
                idx = index,
                can_idx = mCANIdx,
                title = Name
            }, ns);
            // The file is registered even when GetCfgContent returns null because the content is
            // empty or cannot be decoded.
            files.Add(new IConfigurationFileBuilder.LocationInfo(
                IConfigurationFileBuilder.Checksum.ABS_MENU,
                ABSErrFilename,
                onlyForChecksum,
                GetCfgContent(),
                0));
        }


        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.menuABS_16x;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.menuABS_32x;
        }


        private protected override BoxElement GetNewMenuElementParent()
        {
            return getParent<MenuPage>();
        }

        public CanBus GetConfiguredCANBus()
        {
            // Returns null when there is no Platform ancestor. It also returns null when no direct
            // CanBus has a matching InterfaceIndex.
            var mParentPlatform = getParent<Devices.Platform>();
            if (mParentPlatform == null)
                return null;

            return mParentPlatform.getDirectBoxElementList<CanBus>().FirstOrDefault(x => x.InterfaceIndex == mCANIdx);
        }


        public string GetFileName()
        {
            // Returns only the base name without its extension: "cfg\abs_map.xml" gives "abs_map".
            // Returns null when no file name is set.
            return !string.IsNullOrEmpty(mCfgFileName) ? Path.GetFileNameWithoutExtension(mCfgFileName) : null;
        }

        private static string BuildCfgContent(string filePath)
        {
            using (var rawContentStream = new MemoryStream())
            {
                // leaveOpen is true so rawContentStream stays usable after the DeflateStream is
                // disposed. Disposing it writes the final compressed block, which is why ToArray
                // has to come after this inner using block.
                using (var deflateStream = new DeflateStream(rawContentStream, CompressionMode.Compress, true))
                {
                    var rawContent = File.ReadAllBytes(filePath);
                    deflateStream.Write(rawContent, 0, rawContent.Length);
                }

                return Convert.ToBase64String(rawContentStream.ToArray());
            }
        }

        public void SetCfgContent(string fileName, bool useCmdStack = true)
        {
            // Reading and compressing happen before either branch, so a read failure throws before
            // any field or command changes.
            var newCfgContent = BuildCfgContent(fileName);
            if (!useCmdStack)
            {
                mCfgContent = newCfgContent;
                mCfgFileName = fileName;
                return;
            }

            // Both changes go into one CmdActionList, so a single undo restores the content and
            // the file name together. The list takes its description from the last command.
            var commandList = new List<ICmd>
            {
                new CmdValueChanged(this, nameof(CfgContent), CfgContent, newCfgContent),
                new CmdValueChanged(this, nameof(CfgFileName), CfgFileName, fileName)
            };
            CmdStack.add(new CmdActionList(commandList, commandList.Last().Description));
        }

        public MemoryStream GetCfgContent()
        {
            try
            {
                // Returns null for null or empty content without allocating any stream.
                if (string.IsNullOrEmpty(CfgContent)) return null;

                var rawStream = new MemoryStream();
                // Invalid Base64 throws here and corrupt Deflate data throws during CopyTo. The
                // catch below turns either case into a null result.
                var compressedStream = new MemoryStream(Convert.FromBase64String(CfgContent));
                using (var deflateStream = new DeflateStream(compressedStream, CompressionMode.Decompress))
                {
                    deflateStream.CopyTo(rawStream);
                }

                return rawStream;
            }
            catch
            {
                // ignored
            }
            return null;
        }

        public static bool IsAvailable(DLP dlp)
        {
            // Returns true only when the DLP provides Display, then UIM, then ABS. A null at any
            // step gives false.
            return dlp.Features.Display?.UIM?.ABS != null;
        }

        public static IEnumerable<uint> GetUsedCANIds(DLP dlp)
        {
            // Returns null, not an empty sequence, when any step of the chain is missing.
            return dlp.Features.Display?.UIM?.ABS?.GetUsedCANIds();
        }

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
