/*
 * Models a display device whose project data is a toolbox XML file plus a Gapp display folder and
 * a plugins folder, all kept in the project's expanded files under DLP. Create extracts the
 * program archive, and the constructor moves the extracted toolbox to DLP\<A2L name>.TOOLBOX. It
 * then moves the display and plugins folders found beside that file into per-device folders named
 * by the DevicePath guid, and Create adds the installed plugin files afterwards.
 * ResynchronizeToolbox repeats these moves for a new toolbox while keeping style image folders
 * through a temporary copy, then reloads the toolbox and syncs every display element against it.
 * GetToolbox loads the parsed toolbox on demand and caches it; setting ToolBoxDefinitionFile
 * clears that cache. Archive validation, the referenced-file list and the project-load step all
 * rely on this folder layout.
 */
using App.Properties;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile;
using RaceCon.Core.CharacteristicConfigurationService;
using static RaceCon.Core.ProgramArchive.Validation;
using RaceCon.Common;
using RaceCon.Common.Licensing;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using DraroTorRaceCon.DDUXEditor;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag;
using RaceCon.Model.Devices;
using Encoding = System.Text.Encoding;

namespace RaceCon.Model.Devices
{
    public class DDU10 : PlatformLoggerPPM2Discover, IDeviceGappSource, IDeviceDynConfig, IDevice
    {
        //Use constant representing the Gapp's display base directory.
        private protected const string strDDU10Path = "";

        /// <summary>
        /// Path relative to the expanded files folder, normally "DLP\&lt;name&gt;.TOOLBOX" once set
        /// through the property outside deserialization.
        /// </summary>
        private string mToolBoxDefinitionFile;

        /// <summary>
        /// Cache for GetToolbox; null means either not loaded yet or cleared by a new definition
        /// file.
        /// </summary>
        private XmlDomToolBox mXmlDomToolBoxInstance;

        /// <summary>
        /// The order matters: Extract fills ex.ToolboxXml, which the constructor reads, and the
        /// plugin copy comes last because it writes into the per-device plugins folder that the
        /// constructor may have just filled.
        /// </summary>
        public static PlatformLoggerPPM2 Create(MS6DeviceDescription devDesc, DevicePids pid, string srcPath, string targetPath, OutingCounterModes outingCtr)
        {
            MS6DeviceDescription.DLP ecu = devDesc.getLogger();
            var ip = ecu.Discover?.GetIP((byte)pid) ?? devDesc.HostIP;
            var ex = new PaExtractor();
            ex.Extract(srcPath, ecu.DataPath, targetPath, strDDU10Path, FileTypeCategory.Shared);
            var ddu10 = new DDU10(pid, ip, ex, ecu, outingCtr);
            ddu10.CopyInstalledStoryBoardEngineDlls(ddu10.InstalledPluginsPath, ddu10.PluginsDirectorySource);
            return ddu10;
        }

        public static string getDisplayTypeName()
        {
            return Resources.strDDU10Name;
        }

        /// <summary>
        /// Narrows the base options so only A2L files of ECU type "DSL" are accepted.
        /// </summary>
        private protected override Options MakeValidationOptions() => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string>(1) { "DSL" } };

        [Browsable(false)]
        public Size DeviceResolution { get; set; } = new Size(800, 480);

        public DDU10() { }

        /// <summary>
        /// The file work runs only when extraction produced an existing toolbox file. Example: with
        /// mA2lFilename "car.a2l", the toolbox moves to "&lt;expanded&gt;\DLP\car.TOOLBOX" and
        /// ToolBoxDefinitionFile becomes "DLP\car.TOOLBOX".
        /// </summary>
        protected internal DDU10(DevicePids pid, string ipAddress, PaExtractor ex, MS6DeviceDescription.DLP ecuDef, OutingCounterModes outingCounterMode)
            : base(pid, ipAddress, ex, ecuDef, outingCounterMode, Guid.NewGuid())
        {
            if (!string.IsNullOrEmpty(ex.ToolboxXml) && File.Exists(ex.ToolboxXml))
            {
                var projectFilesPath = ((Box)mBox).ExpandedFilesPath;
                var destinationDirectoryDlp = Path.Combine(projectFilesPath, "DLP");
                var destinationPath = Path.Combine(destinationDirectoryDlp, Path.GetFileNameWithoutExtension(mA2lFilename) + ".TOOLBOX");
                IOOperationResult ioResult = IOOperation.SaveFileMove(ex.ToolboxXml, destinationPath);
                ToolBoxDefinitionFile = destinationPath;

                // Resolves to "<expanded>\DLP", so the display and plugins folders are looked for
                // right beside the moved toolbox file.
                var projectA2lwPath = Path.GetDirectoryName(Path.Combine(projectFilesPath, mToolBoxDefinitionFile));
                var displayDirToCopy = Path.Combine(projectA2lwPath, "display");
                if (Directory.Exists(displayDirToCopy))
                {
                    // Reading GappDirectorySource may assign DevicePath on first use; the folder
                    // is created before the move so the move has an existing target.
                    Directory.CreateDirectory(GappDirectorySource);
                    IOOperation.SaveDirectoryMove(displayDirToCopy, GappDirectorySource);
                }

                var pluginsDirToCopy = Path.Combine(projectA2lwPath, "plugins");
                if (Directory.Exists(pluginsDirToCopy))
                {
                    Directory.CreateDirectory(PluginsDirectorySource);
                    IOOperation.SaveDirectoryMove(pluginsDirToCopy, PluginsDirectorySource);
                }
            }
            // The group display is added whether or not a toolbox was found, always with the
            // channel switch.
            this.AddBoxElement(new[] { new GroupDisplayDDU10(this, DisplaySwitches.Channel) });
        }

        #region IDeviceGappSource members

        /// <summary>
        /// Explicit interface member, reachable only through an IDeviceGappSource reference.
        /// </summary>
        IRendererCommunication IDeviceGappSource.CommunicationRenderer { get; set; }
        [XmlIgnore]
        public string GappDirectorySource
        {
            // The first read assigns a new guid when DevicePath is empty, so that read fixes the
            // folder name. This property and PluginsDirectorySource share the guid, giving
            // "<expanded>\DLP\<guid>\display" beside "<expanded>\DLP\<guid>\plugins".
            get
            {
                if (DevicePath == Guid.Empty)
                {
                    DevicePath = Guid.NewGuid();
                }
                return Path.Combine(((Box)mBox).ExpandedFilesPath, "DLP", DevicePath.ToString(), "display");
            }
        }

        [XmlIgnore]
        public string PluginsDirectorySource
        {
            get
            {
                if (DevicePath == Guid.Empty)
                {
                    DevicePath = Guid.NewGuid();
                }
                return Path.Combine(((Box)mBox).ExpandedFilesPath, "DLP", DevicePath.ToString(), "plugins");
            }
        }

        [XmlIgnore]
        public Size MaximumAllowedResolution => DeviceResolution;
        #endregion

        /// <summary>
        /// Offers only the Channel switch description, and only while
        /// SupportsChannelBasedDisplaySwitch is true; otherwise the array is empty.
        /// </summary>
        public override sealed string[] SupportedDisplaySwitches =>
            SupportsChannelBasedDisplaySwitch ?
                new string[] { EnumDesc.GetDescription(DisplaySwitches.Channel) } :
                new string[0];

        private protected override string PstLockName => "DSL3";

        /// <summary>
        /// Null means licensed; otherwise the exception names this device type.
        /// </summary>
        protected internal override Exception LicenseIssueException
        {
            get
            {
                if (!LicenseProperties.LicenseDDU10)
                {
                    return new RcLicenseException(this, string.Format(Resources.strDeviceLicenseException, getTypeName()));
                }
                return null;
            }
        }

        public override bool IsUploadConfigurationAllowed()
        {
            return LicenseProperties.AllowUploadFromDisplayDevice;
        }

        /// <summary>
        /// Starts from the base list, or a new one when the base returns null. It then adds the
        /// toolbox file rooted with "\" (for example "\DLP\car.TOOLBOX") and the files of the
        /// display and plugins folders, as filtered by AddReferencedFiles.
        /// </summary>
        public sealed override List<string> getReferencedFiles(string expandedFilesPath)
        {
            var fileList = base.getReferencedFiles(expandedFilesPath) ??
                new List<string>();
            fileList.Add(Path.Combine("\\", mToolBoxDefinitionFile));
            
            AddReferencedFiles(this.GappDirectorySource, expandedFilesPath, fileList);
            AddReferencedFiles(this.PluginsDirectorySource, expandedFilesPath, fileList);

            return fileList;
        }

        protected internal sealed override string getDeviceDescriptionPath()
        {
            // Unlike CASM3, no device-specific subfolder is inserted below DeviceDescriptions.
            return System.IO.Path.Combine("\\DeviceDescriptions", DLP.DataPath);
        }

        public Image GetDisplayBackground()
        {
            // Resource names are built from ResourceBase plus a suffix; a name with no resource
            // gives null through the cast.
            return (Image)Resources.ResourceManager.GetObject(ResourceBase + "_back");
        }

        public virtual Point GetDisplayBackgroundOffset()
        {
            return new Point(110, 136);
        }

        public Image GetMenuIcon()
        {
            return (Image)Resources.ResourceManager.GetObject(ResourceBase + "_32x32");
        }

        public sealed override Image getImageDevice2D()
        {
            return (Image)Resources.ResourceManager.GetObject(ResourceBase + "_48x48");
        }

        public sealed override Image getImageSmall2D()
        {
            return GetDiscoverImage(ResourceBase, "_16x16");
        }

        public sealed override Image getImageSmall3D()
        {
            return this.getImageDevice2D();
        }

        internal sealed override bool supportsPinFreqHardwareSelection()
        {
            return true;
        }

        /// <summary>
        /// Steps in order: move the new toolbox into DLP, move style image folders to a temp
        /// folder, point ToolBoxDefinitionFile at the new file, move in the new display folder, put
        /// the style images back, and replace or clear the plugins folder. After that it adds the
        /// installed plugins, reloads the toolbox, and syncs every display element. A null or
        /// missing path skips the file steps but still reloads and resyncs from the current
        /// definition file.
        /// </summary>
        private protected sealed override void ResynchronizeToolbox(string toolboxXmlPath)
        {
            // Stays empty until the style images are moved out, which tells the finally block
            // whether there is a temp folder to delete.
            var tempImagesForTextImageFilter = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(toolboxXmlPath) && File.Exists(toolboxXmlPath))
                {
                    var projectFilesPath = ((Box)mBox).ExpandedFilesPath;
                    var destinationDirectoryDlp = Path.Combine(projectFilesPath, "DLP");
                    var destinationPath = Path.Combine(destinationDirectoryDlp, Path.GetFileNameWithoutExtension(mA2lFilename) + ".TOOLBOX");
                    IOOperationResult ioResult = IOOperation.SaveFileMove(toolboxXmlPath, destinationPath);
                    if (!ioResult.IsSuccess)
                    {
                        RcLogger.Error(this, string.Format("An error occurred while trying to move directoy \"{0}\" to \"{1}\": {2}", toolboxXmlPath, destinationPath, ioResult.Message));
                        // Leaves before anything in the project changed; the finally block still
                        // runs.
                        return;
                    }
                    //The preserved images have to be copied as Toolbox.xml sync is the last step
                    //in which image setting values could ber resetted
                    tempImagesForTextImageFilter = Path.Combine(ApplicationPaths.GetTemporaryDirectory(), Guid.NewGuid().ToString(), "Images");
                    // CopyStyleRelatedFiles moves the files rather than copying them, so Images
                    // keeps no style folders until they are moved back.
                    CopyStyleRelatedFiles(Path.Combine(GappDirectorySource, "Images"), tempImagesForTextImageFilter);

                    ToolBoxDefinitionFile = destinationPath;

                    var displayDirToCopy = Path.Combine(Path.GetDirectoryName(toolboxXmlPath), "display");
                    if (Directory.Exists(displayDirToCopy))
                    {
                        ioResult = IOOperation.SaveDirectoryMove(displayDirToCopy, GappDirectorySource);
                        if (!ioResult.IsSuccess)
                        {
                            RcLogger.Error(this, string.Format("An error occurred while trying to move directoy \"{0}\" to \"{1}\": {2}", displayDirToCopy, GappDirectorySource, ioResult.Message));
                            // The style images are moved back before returning so a failed display
                            // move does not lose them.
                            CopyStyleRelatedFiles(tempImagesForTextImageFilter, Path.Combine(GappDirectorySource, "Images"));
                            return;
                        }
                    }
                    // Puts the preserved style folders into the Images folder of the newly moved
                    // display content.
                    CopyStyleRelatedFiles(tempImagesForTextImageFilter, Path.Combine(GappDirectorySource, "Images"));

                    var pluginsDirToCopy = Path.Combine(Path.GetDirectoryName(toolboxXmlPath), "plugins");
                    if (Directory.Exists(pluginsDirToCopy))
                    {
                        ioResult = IOOperation.SaveDirectoryMove(pluginsDirToCopy, PluginsDirectorySource);
                        if (!ioResult.IsSuccess)
                        {
                            RcLogger.Error(this, string.Format("An error occurred while trying to move directoy \"{0}\" to \"{1}\": {2}", pluginsDirToCopy, PluginsDirectorySource, ioResult.Message));
                            return;
                        }
                    }
                    else
                    {
                        // When the new toolbox has no plugins folder beside it, the device plugins
                        // folder is removed before the installed plugins are copied in below.
                        IOOperation.SaveDirectoryDelete(PluginsDirectorySource);
                    }

                    CopyInstalledStoryBoardEngineDlls(this.InstalledPluginsPath, this.PluginsDirectorySource);
                }

                // Sets the cache directly and, as a side effect of loading, DeviceResolution; a
                // failed load leaves null.
                mXmlDomToolBoxInstance = LoadToolBoxFromFile(mToolBoxDefinitionFile);

                // One dictionary is shared by all elements' sync calls, so what one element
                // records is visible to the next.
                var charPropDict = new Dictionary<string, PropertyDictionary>();
                // Caches the toolbox control per element type so the toolbox search runs once per
                // known type.
                var xeControlTable = new Dictionary<string, MxeElement>();

                // Only styles directly under the device's GroupDisplay are walked, and inside each
                // style every DDUXElement at any depth.
                var singleLayout = this.getDirectBoxElement<GroupDisplay>();
                var displayStyleList = singleLayout?.getDirectBoxElementList<DisplayStyle>();
                foreach (var displayStyle in displayStyleList)
                {
                    foreach (var ddu10Element in displayStyle.getBoxElementList<DDUXElement>())
                    {
                        // The element type name is the key matched against the toolbox aliases.
                        var elementType = ddu10Element.Properties["TypeOfDisplayElement"].GetValue.ToString();
                        if (!xeControlTable.TryGetValue(elementType, out MxeElement xeControl))
                        {
                            // Control categories are searched first, then alarm templates.
                            // SingleOrDefault throws when an alias matches more than once, which
                            // the outer catch logs.
                            xeControl = mXmlDomToolBoxInstance.MxeCategories.Values.SelectMany(x => x.Where(y => y.MxaAlias.Equals(elementType))).SingleOrDefault() ??
                                mXmlDomToolBoxInstance.MxeAlarms.Templates.SingleOrDefault(y => y.MxaAlias.Equals(elementType));
                            if (xeControl != null)
                            {
                                xeControlTable[elementType] = xeControl;
                                ddu10Element.SynchronizeWithToolbox(this, elementType, xeControl, charPropDict);
                            }
                            else
                            {
                                // Unknown types are not cached, so the search and this log repeat
                                // for each further element of that type.
                                RcLogger.Info(this, "DDUXElement-Type: " + elementType + ", was not specified in the Toolbox.xml.");
                            }
                        }

                        ddu10Element.SynchronizeWithToolbox(this, elementType, xeControl, charPropDict);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure in the steps above is logged and not rethrown, so the caller does
                // not learn of it.
                RcLogger.Error(this, "Unable to resynchronize the new toolbox file.", ex);
            }
            finally
            {
                // Deletes the temp folder whether the method returned early, threw or completed.
                if (!string.IsNullOrEmpty(tempImagesForTextImageFilter))
                {
                    IOOperationResult iOResultTempFile = IOOperation.SaveDirectoryDelete(tempImagesForTextImageFilter);
                    if (!iOResultTempFile.IsSuccess)
                    {
                        RcLogger.Error(this, "An error occurred while deleting a temporary file: " + iOResultTempFile.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Empty when no toolbox is loaded or it has no version; ValidateProgramArchive then skips
        /// all toolbox checks.
        /// </summary>
        private string GetToolBoxXmlVersion()
        {
            var toolboxXml = GetToolbox();
            if (toolboxXml != null)
            {
                return toolboxXml.Meta?.MxaVersion ?? string.Empty;
            }
            RcLogger.Error(this, "XmlDomToolBox was not initialized.");
            return string.Empty;
        }

        /// <summary>
        /// Runs the base validation first, then copies the archive to a temp folder. If the current
        /// toolbox has a version, the archive must contain racecon/DLP/Toolbox.xml with a version
        /// no lower than it, plus racecon/DLP/display/display.gapp. The temp folder is handed to
        /// DeleteTempProgramArchive in every case.
        /// </summary>
        public override ValidationResult ValidateProgramArchive(IWin32Window wnd, string programArchive, bool checkForUniqueIps = true)
        {
            string folder = null;
            try
            {
                ValidationResult baseResult = base.ValidateProgramArchive(wnd, programArchive, checkForUniqueIps);
                if (!baseResult.IsValid || baseResult.DeviceDescription is null)
                {
                    return baseResult;
                }

                ValidationResult tempFolderResult = PaExtractor.CopyProgramArchiveToTempFolder(programArchive, out folder, FileUsage);
                if (!tempFolderResult.IsValid)
                {
                    return tempFolderResult;
                }

                // The reference version comes from the device's current toolbox, not from the
                // archive.
                string toolboxXmlVersion = GetToolBoxXmlVersion();
                if (!string.IsNullOrEmpty(toolboxXmlVersion))
                {
                    using var zip = new SafeZipFile(folder);

                    if (zip["racecon/DLP/Toolbox.xml"] is null)
                    {
                        return ValidationResult.Error(Resources.strPstValidationDisplayDefinitionMissing);
                    }

                    using var toolboxXmlStream = new MemoryStream();
                    zip["racecon/DLP/Toolbox.xml"].Extract(toolboxXmlStream);
                    // Extract leaves the stream at its end, so it is rewound before parsing.
                    toolboxXmlStream.Position = 0;

                    try
                    {
                        var toolboxXml = new XmlDomToolBox();
                        toolboxXml.Init(System.Xml.Linq.XElement.Load(toolboxXmlStream));
                        var toolboxXmlFileVersion = toolboxXml.Meta?.MxaVersion;
                        if (string.IsNullOrEmpty(toolboxXmlFileVersion))
                        {
                            return ValidationResult.Error(Resources.strToolboxXmlNoVersionNumber);
                        }

                        var toolboxXmlLmcVersion = new ApplicationVersion(toolboxXmlVersion);
                        var toolboxXmlFileApplicationVersion = new ApplicationVersion(toolboxXmlFileVersion);
                        // Only an older archive toolbox is rejected; an equal or newer version
                        // passes.
                        if (toolboxXmlFileApplicationVersion < toolboxXmlLmcVersion)
                        {
                            return ValidationResult.Error(Resources.strPstValidationToolboxXmlVersionWrong);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Parse errors give a specific toolbox load error instead of the outer
                        // unexpected-error result.
                        RcLogger.Error(this, "Unable to load the XML toolbox for the device " + this.mName + ".", ex);
                        return ValidationResult.Error(Resources.strPstValidationErrorLoadingToolboxXml);
                    }

                    if (zip["racecon/DLP/display/display.gapp"] is null)
                    {
                        return ValidationResult.Error(Resources.strPstValidationGappFileMissing);
                    }
                }
                // Success carries the temp-copy message together with the description found by the
                // base validation.
                return ValidationResult.Valid(tempFolderResult.Message, baseResult.DeviceDescription);
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, Resources.strInvalidPST, ex);
                return ValidationResult.Error(Resources.strValidationUnexpectedError);
            }
            finally
            {
                PaExtractor.DeleteTempProgramArchive(folder);
            }
        }

        public sealed override Image getImageRibbonLarge()
        {
            return (Image)Resources.ResourceManager.GetObject(ResourceBase + "_up_32");
        }

        [ReadOnly(true)]
        public string ToolBoxDefinitionFile
        {
            get { return mToolBoxDefinitionFile; }
            // Acts only on a change, and any change clears the cached toolbox so GetToolbox
            // reloads. During deserialization the value is stored as given; otherwise only the
            // file name is kept below DLP, so "C:\tmp\DLP\car.TOOLBOX" becomes "DLP\car.TOOLBOX".
            set
            {
                if (mToolBoxDefinitionFile != value)
                {
                    mXmlDomToolBoxInstance = null;
                    if (BoxElement.IsDeserializing)
                    {
                        mToolBoxDefinitionFile = value;
                    }
                    else
                    {
                        mToolBoxDefinitionFile = Path.Combine("DLP", Path.GetFileName(value));
                    }
                }
            }
        }

        /// <summary>
        /// Source folder for CopyInstalledStoryBoardEngineDlls, located beside the executing
        /// assembly.
        /// </summary>
        protected internal string InstalledPluginsPath =>
            Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"SBEngine\plugins");

        /// <summary>
        /// Adds nothing unless both the toolbox's folder (for example "&lt;expanded&gt;\DLP") and
        /// the given path exist. Example: with a2lwPath "P\DLP", the file "P\DLP\g\display\a.png"
        /// becomes "\DLP\g\display\a.png".
        /// </summary>
        private void AddReferencedFiles(string path, string expandedFilesPath, List<string> baseList)
        {
            var a2lwPath = Path.Combine(expandedFilesPath, Path.GetDirectoryName(mToolBoxDefinitionFile));
            if (Directory.Exists(a2lwPath) && Directory.Exists(path))
            {
                foreach (var file in Directory.EnumerateFiles(path, "*.*", System.IO.SearchOption.AllDirectories))
                {
                    // Don't export style directories that are named following the naming filter
                    // that mark style directories which are affected by text image filtering:
                    // (e.g. "styleFoo", "styleFoo_stateFoo", "style0_bar")
                    var currentFileDirectory = Path.GetDirectoryName(file);
                    if (!string.IsNullOrEmpty(currentFileDirectory))
                    {
                        // A file is skipped when any folder below the given path has a name
                        // starting with "style".
                        var styleDirIndexInString = currentFileDirectory.Substring(path.Length).LastIndexOf(Path.DirectorySeparatorChar + "style", System.StringComparison.Ordinal);
                        var hasAtLeastOnePrefix = styleDirIndexInString != -1;
                        if (hasAtLeastOnePrefix)
                        {
                            continue;
                        }
                    }

                    baseList.Add(Path.Combine("\\DLP", file.Replace(a2lwPath + "\\", string.Empty)));
                }
            }
        }

        /// <summary>
        /// The path is the expanded files folder plus fileName unless additionalPath is given. A
        /// missing file or a parse error is logged and gives null.
        /// </summary>
        private XmlDomToolBox LoadToolBoxFromFile(string fileName, string additionalPath = null)
        {
            string path;
            if (additionalPath == null)
            {
                var projectFilesPath = ((Box)mBox).ExpandedFilesPath;
                path = Path.Combine(projectFilesPath, fileName);
            }
            else
            {
                path = additionalPath;
            }
            if (File.Exists(path))
            {
                try
                {
                    var xmlDomToolBox = new XmlDomToolBox();
                    xmlDomToolBox.Init(System.Xml.Linq.XElement.Load(path));
                    if (xmlDomToolBox != null && xmlDomToolBox.MxeDisplay != null)
                    {
                        DeviceResolution = new Size(Convert.ToInt32(xmlDomToolBox.MxeDisplay.MxaWidth), Convert.ToInt32(xmlDomToolBox.MxeDisplay.MxaHeight));
                    }
                    return xmlDomToolBox;
                }
                catch (System.Exception ex)
                {
                    RcLogger.Error(this, "Unable to load the XML toolbox for the device " + this.mName + ".", ex);
                }
            }
            else
            {
                RcLogger.Error(this, "File couldn't be found:  " + path + ".");
            }
            return null;
        }

        /// <summary>
        /// Finds every folder at any depth below srcDir whose name starts with "style". It
        /// recreates each at the same relative place under dstDir and moves that folder's own files
        /// there. Nested style folders are covered because each one is enumerated on its own. A
        /// missing srcDir does nothing.
        /// </summary>
        private static void CopyStyleRelatedFiles(string srcDir, string dstDir)
        {
            if (!Directory.Exists(srcDir))
            {
                return;
            }
            var styleDirectories = from folder in Directory.GetDirectories(srcDir, "*", System.IO.SearchOption.AllDirectories)
                                   where Path.GetFileName(folder).StartsWith("style")
                                   select folder;

            foreach (var styleDir in styleDirectories)
            {
                var targetDir = styleDir.Replace(srcDir, dstDir);

                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }
                foreach (var file in Directory.GetFiles(styleDir))
                {
                    var targetFile = Path.Combine(targetDir, Path.GetFileName(file));

                    // Skips files whose source and target paths are the same.
                    if (!file.Equals(targetFile))
                    {
                        IOOperationResult iO = IOOperation.SaveFileMove(file, targetFile);

                        if (!iO.IsSuccess)
                        {
                            RcLogger.Error(typeof(DDU10), "Error while moving the file " + file
                                + " to the destination directroy " + targetFile + ": " + iO.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every file from all subfolders lands flat in the target folder under its file name,
        /// overwriting existing files. A failed copy is logged and the loop goes on.
        /// </summary>
        protected internal void CopyInstalledStoryBoardEngineDlls(string pluginSourcePath, string pluginTargetDirectory)
        {
            foreach (var plugin in Directory.GetFiles(pluginSourcePath, "*.*", System.IO.SearchOption.AllDirectories))
            {
                var pluginName = Path.GetFileName(plugin);
                IOOperationResult ioResult = IOOperation.SaveFileCopy(plugin, Path.Combine(pluginTargetDirectory, pluginName), true);
                if (!ioResult.IsSuccess)
                {
                    RcLogger.ErrorFormat(typeof(DDU10), "Error while copying the file {0} to the destination directory {1}: {2}", pluginName,
                        pluginTargetDirectory, ioResult.Message);
                }
            }
        }

        public XmlDomToolBox GetToolbox()
        {
            // A failed load leaves the cache null, so the next call tries again; with no
            // definition file the result stays null.
            if (mXmlDomToolBoxInstance == null && mToolBoxDefinitionFile != null)
            {
                mXmlDomToolBoxInstance = LoadToolBoxFromFile(mToolBoxDefinitionFile);
            }

            return mXmlDomToolBoxInstance;
        }

        /// <summary>
        /// Reads the currently configured page set name from the device configuration.
        /// </summary>
        /// <returns>
        /// The page set name if a page set variable is configured; null, if no such variable exists.
        /// </returns>
        public string GetActivePageSetName()
        {
            var pagesetChar = this.GetByName<Characteristic>("DISP_PAGESET");
            return pagesetChar?.ValueWP.ToString();
        }

        /// <inheritdoc />
        public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);

        /// <summary>
        /// For projects last written before rCVersion2_10_0_300, this moves the older "$"-suffixed
        /// display and plugins folders into the per-device folders. Example: mA2lFilename
        /// "dash$race.a2l" gives projectPart "race", and "DLP\plugins$race" moves to
        /// "DLP\&lt;guid&gt;\plugins". It returns true when the base check asks for it or either
        /// move succeeded.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var checkAndRepairNeeded = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Repair folders to have valid structure.
            if (versionLastWritten < rCVersion2_10_0_300)
            {
                // Only the part after the first "$" is used; any further parts are ignored.
                var splitParts = Path.GetFileNameWithoutExtension(mA2lFilename).Split('$');

                // split count = 1 means project name is not prepended to project file name.
                // In this case file sets up fine , no need to repair folders.
                if (splitParts.ElementAtOrDefault(1) is var projectPart && projectPart != null)
                {
                    string target = ((Box)mBox).ExpandedFilesPath;
                    string pluginsDirAlreadyFixed;
                    string displayDirAlreadyFixed;
                    string pluginsTargetDir;
                    string displayTargetDir;

                    // During import the project files sit below an "import" folder, so both the
                    // old and the new paths are built there.
                    if (calledFromImport)
                    {
                        pluginsDirAlreadyFixed = Path.Combine(target, "import", "DLP", "plugins$" + projectPart);
                        displayDirAlreadyFixed = Path.Combine(target, "import", "DLP", "display$" + projectPart);

                        pluginsTargetDir = Path.Combine(target, "import", "DLP", this.DevicePath.ToString(), "plugins");
                        displayTargetDir = Path.Combine(target, "import", "DLP", this.DevicePath.ToString(), "display");
                    }
                    else
                    {
                        pluginsDirAlreadyFixed = Path.Combine(target, "DLP", "plugins$" + projectPart);
                        displayDirAlreadyFixed = Path.Combine(target, "DLP", "display$" + projectPart);

                        pluginsTargetDir = this.PluginsDirectorySource;
                        displayTargetDir = this.GappDirectorySource;
                    }

                    // According to directory structure - directories must be always created.
                    Directory.CreateDirectory(pluginsTargetDir);
                    Directory.CreateDirectory(displayTargetDir);

                    var pluginsFixed =
                        Directory.Exists(pluginsDirAlreadyFixed) &&
                        IOOperation.SaveDirectoryMove(pluginsDirAlreadyFixed, pluginsTargetDir).IsSuccess;

                    var displayFixed =
                        Directory.Exists(displayDirAlreadyFixed) &&
                        IOOperation.SaveDirectoryMove(displayDirAlreadyFixed, displayTargetDir).IsSuccess;

                    return checkAndRepairNeeded || pluginsFixed || displayFixed;
                }
            }

            return checkAndRepairNeeded;
        }

        /// <summary>
        /// Each read creates a new service instance bound to this device.
        /// </summary>
        [Browsable(false)]
        public override ICharacteristicConfigurationService CharacteristicConfigurationService => new DDU10CharacteristicConfigurationService(this);

        private sealed class DDU10CharacteristicConfigurationService : PlatformCharacteristicConfigurationService
        {
            public DDU10CharacteristicConfigurationService(DDU10 device) : base(device)
            {
            }

            /// <summary>
            /// With no page set name the styles are left as they are. When no style is named after
            /// the page set, the first style is activated; First throws if the device has no
            /// styles.
            /// </summary>
            public override bool createConfiguration(out bool downloadWillFormatPartition, bool onlyForChecksums = true)
            {
                // We need to make sure that the StateVisibility of a style
                // with a matching name is activated, or otherwise the COM
                // variables won't show up below.
                string pageSetName = ((DDU10)this.Device).GetActivePageSetName();
                if (pageSetName is not null)
                {
                    var styles = this.Device.getBoxElementList<DisplayStyle>();
                    var styleNames = styles.Select(style => style.Name);

                    // No style with a matching name found.
                    if (!styleNames.Contains(pageSetName))
                    {
                        // Just pick the first style for the configuration
                        // that will be created in the code below.
                        var displayStyle = styles.First();
                        displayStyle.ActivateWithoutReset();
                    }
                }

                return base.createConfiguration(out downloadWillFormatPartition, onlyForChecksums);
            }
        }
    }
}
