/*
 * Runs a device's post-processing plugin over its configuration files. BuildConfiguration locates
 * the plugin zip under BaseDirectory, detects changes by write time and CRC32, and records the
 * zip's checksum as a location that has no target name. In a full build it extracts a changed zip,
 * checks the plugin's required support version in a separate AppDomain, and runs the plugin there
 * on the collected files. DecryptPostProcessingPlugin produces such a zip from an encrypted file,
 * and the fields keep the write time, checksum and extraction flag between calls.
 */
using NORREFEN.A2L;

using Unity;

using RaceCon.Common;
using RaceCon.ConfigurationPostProcessing;
using RaceCon.DeviceLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;

using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using App.Properties;

namespace RaceCon.Core.RemoteFileConfiguration
{
    /// <summary>
    /// For devices with a post processing plugin: extracts the plugin
    /// and lets it process the configuration files.
    /// </summary>
    public class PostProcessingPluginFileBuilder : IConfigurationFileBuilder
    {
        /// <summary>
        /// ECU whose features name the plugin and against which every message from this builder is
        /// logged.
        /// </summary>
        private Ecu akm;
        /// <summary>
        /// Write time of the zip at the last check; it starts at MinValue, so a first call with an
        /// existing zip computes the checksum.
        /// </summary>
        private DateTime PluginLastWriteTime;
        private uint PluginChecksum;
        /// <summary>
        /// Set when the checksum changes and cleared only after a successful extraction, so an
        /// extraction that fails is retried on the next full build.
        /// </summary>
        private bool CallExtract;

        public string BaseDirectory
        {
            get
            {
                // Combines the box's ExpandedFilesPath with the relative path
                // DLP\<DevicePath>\PostProcessingPlugins from GetPluginsDirectoryForDevice.
                return Path.Combine(((Box)BoxElement.mBox).ExpandedFilesPath, GetPluginsDirectoryForDevice(this.akm));
            }
        }

        public PostProcessingPluginFileBuilder(Ecu Device)
        {
            akm = Device;
            PluginLastWriteTime = DateTime.MinValue;
        }

        public void BuildConfiguration(List<IConfigurationFileBuilder.LocationInfo> files, bool onlyForChecksums = true)
        {
            // A device without an ECU or without a plugin definition adds no location and runs
            // nothing.
            var pluginDefinition = this.akm.ECU?.Features.PostProcessingPlugin;

            if (pluginDefinition == null)
            {
                return;
            }

            var pluginFileName = pluginDefinition.PluginFile;
            var pluginName = Path.GetFileNameWithoutExtension(pluginFileName);
            var rcpFilename = pluginName + ".zip";
            var typeName = pluginDefinition.TypeName;
            var fullZipPath = Path.Combine(this.BaseDirectory, rcpFilename);
            var extractedPluginDirectory = Path.Combine(this.BaseDirectory, pluginName);
            var dllFullPath = Path.Combine(extractedPluginDirectory, pluginName + ".dll");

            // The CRC32 is recomputed only when the UTC write time differs from the cached one,
            // and extraction is scheduled only when the checksum differs too; a zip whose time
            // changed but whose content did not is not extracted again.
            DateTime currentWriteTime = File.GetLastWriteTimeUtc(fullZipPath);
            if (currentWriteTime != this.PluginLastWriteTime)
            {
                uint newChecksum = Crc32.getChecksumFromFile(fullZipPath);
                if (newChecksum != this.PluginChecksum)
                {
                    this.PluginChecksum = newChecksum;
                    this.CallExtract = true;
                }

                this.PluginLastWriteTime = currentWriteTime;
            }

            // TargetFile is null, so SendConfigurationFiles leaves this entry out of both the
            // upload and the manifest; it only contributes the checksum.
            files.Add(new IConfigurationFileBuilder.LocationInfo(IConfigurationFileBuilder.Checksum.POSTPROCESSINGPLUGIN, fullZipPath, null, this.PluginChecksum));

            // Checksum-only builds, which are the default, stop here before extraction and before
            // the plugin runs.
            if (onlyForChecksums)
            {
                return;
            }

            if (CallExtract)
            {
                bool extractSuccessful = ExtractPlugin(extractedPluginDirectory, fullZipPath);
                if (!extractSuccessful)
                {
                    return;
                }

                this.CallExtract = false;
            }

            void MessageHandler(object _, string message) => MessageModel.AddLogMessage(LogLevel.Warning, message, this.akm);
            void ErrorHandler(object _, string message) => MessageModel.AddLogMessage(LogLevel.Error, message, this.akm);

            // The plugin works on the same files list wrapped in PostProcessorOperations; its
            // warnings and errors are forwarded to the message log for this ECU.
            var postProcessorOperations = new PostProcessorOperations(files);
            postProcessorOperations.WarningReported += MessageHandler;
            postProcessorOperations.ErrorReported += ErrorHandler;

            AppDomain appDomain = null;
            var exceptionMessage = "";
            // exceptionMessage holds the message for the current step: the load error while
            // loading, a specific reason on an early return, and null on success. An exception
            // appends its text to whatever was set, and finally logs the result when it is not
            // blank.
            try
            {
                exceptionMessage = Resources.strPPPLoadErr;
                // The plugin is loaded into its own AppDomain, named after the plugin, which
                // finally unloads on every path, including the early returns.
                appDomain = AppDomain.CreateDomain(pluginName);

                var getSupport = (GetRequiredPluginSupportMetadataReader)appDomain.CreateInstanceAndUnwrap(typeof(GetRequiredPluginSupportMetadataReader).Assembly.FullName, typeof(GetRequiredPluginSupportMetadataReader).FullName);
                var pluginSupport = getSupport.GetRequiredPluginSupport(dllFullPath);
                if (pluginSupport == null)
                {
                    exceptionMessage = Resources.strPPPInvalid;
                    return;
                }

                var postProcessingPluginVersion = new Version("1.0.0.0");
                // The required support must have major version 1 and minor version at most 0: 1.0
                // passes, while 1.1 and 2.0 are rejected.
                if (pluginSupport.Major != postProcessingPluginVersion.Major || pluginSupport.Minor > postProcessingPluginVersion.Minor)
                {
                    exceptionMessage = Resources.strPPPErrSupport;
                    return;
                }

                var plugin = (PluginWrapper)appDomain.CreateInstanceAndUnwrap(typeof(PluginWrapper).Assembly.FullName, typeof(PluginWrapper).FullName);

                plugin.Activate(dllFullPath, typeName);
                plugin.Process(postProcessorOperations);

                exceptionMessage = null;
            }
            catch (Exception exc)
            {
                exceptionMessage += exc.Message;
            }
            finally
            {
                if (!string.IsNullOrWhiteSpace(exceptionMessage))
                {
                    MessageModel.AddLogMessage(LogLevel.Error, exceptionMessage, this.akm);
                }

                if (appDomain != null)
                {
                    AppDomain.Unload(appDomain);
                }

                // The handlers are detached so that the operations object does not keep forwarding
                // messages after this build.
                postProcessorOperations.WarningReported -= MessageHandler;
                postProcessorOperations.ErrorReported -= ErrorHandler;
            }
        }

        internal static void DecryptPostProcessingPlugin(BoxElement logSender, string rcpPath, String baseDirectory)
        {
            // The decrypted file gets the rcp file's name with .zip, the name BuildConfiguration
            // looks for when baseDirectory is its BaseDirectory; a decryption that fails is only
            // logged as a warning.
            var zipPath = Path.Combine(baseDirectory, Path.GetFileNameWithoutExtension(rcpPath) + ".zip");
            Directory.CreateDirectory(baseDirectory);
            if (!EncryptDecryptFile.DecryptFile(rcpPath, zipPath))
            {
                MessageModel.AddLogMessage(LogLevel.Warning, Resources.strPPPErrDecrypt, logSender);
            }
        }

        private bool ExtractPlugin(string extractedPluginDirectory, string fullZipPath)
        {
            try
            {
                // The old extracted directory is removed first so that no file from a previous
                // plugin version remains; if it cannot be deleted, extraction stops with an error.
                if (Directory.Exists(extractedPluginDirectory))
                {
                    if (!IOOperation.SaveDirectoryDelete(extractedPluginDirectory).IsSuccess)
                    {
                        MessageModel.AddLogMessage(LogLevel.Error, Resources.strPPPLoadErr + " The plugin could not be properly extracted because the destination directory could not be cleared (probably due to a file lock).", this.akm);
                        return false;
                    }
                }

                Directory.CreateDirectory(extractedPluginDirectory);

                using (Ionic.Zip.ZipFile zip = new SafeZipFile(fullZipPath))
                {
                    // The zip is extracted into a directory that was just recreated empty.
                    zip.ExtractAll(extractedPluginDirectory, Ionic.Zip.ExtractExistingFileAction.DoNotOverwrite);
                }
            }
            catch (Exception exc)
            {
                MessageModel.AddLogMessage(LogLevel.Error, Resources.strPPPLoadErr + " " + exc.Message, this.akm);
                return false;
            }

            return true;
        }

        public static String GetPluginsDirectoryForDevice(Ecu device)
        {
            // Returns a relative path; BaseDirectory roots it at the box's expanded files path.
            return Path.Combine("DLP", device.DevicePath.ToString(), "PostProcessingPlugins");
        }
    }
}
