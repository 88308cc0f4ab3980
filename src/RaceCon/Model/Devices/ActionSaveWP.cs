/*
 * Saves an ECU's data to a newly named file in a configured folder as a macro step. Run creates
 * the folder if needed and builds the file name from the pattern, a counter kept in the
 * application settings, the active sheet name and an EPK value. It then checks the license for
 * that file type and asks the device, which must be an Ecu, to read its data into the file. Each
 * failure is reported through the parent macro and ends the step as failed.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using RaceCon.Common;
using App.Properties;

namespace RaceCon.Model.Devices
{
    public sealed class ActionSaveWP : ActionSaveFileBase
    {
        [XmlIgnore]
        public override string Name { get { return Resources.strMASaveWP; } }

        [CoverageExcludeAttribute]
        internal override MacroExecState Run(ManualResetEvent cancelEvent)
        {
            var parentMacro = Parent as Macro;

            try
            {
                // A failure to create the folder, such as an invalid path or missing rights, is
                // caught below and reported instead of being thrown.
                if (!Directory.Exists(mPathName))
                {
                    Directory.CreateDirectory(mPathName);
                }
            }
            catch (Exception ex)
            {
                parentMacro.showMessage(LogLevel.Error, ex.Message, this);
                return MacroExecState.Fail(string.Empty);
            }

            // The counter is passed by reference to the name builder, and an empty name from it is
            // treated as a bad pattern.
            UInt32 counter = RcSettings.Default.ActionSaveWpFileCount;
            string fileName = ActionSaveFileBase.createNewFileName(
                mFileNamePattern, ref counter, mFileExtension, ActiveSheetName, ActionSaveFileBase.GetEPK(this));
            if (string.IsNullOrEmpty(fileName))
            {
                parentMacro.showMessage(LogLevel.Error, Resources.strActionErrorPattern, this);
                return MacroExecState.Fail(string.Empty);
            }
            string fullFileName = Path.Combine(mPathName, fileName);

            if (!LicenseVerifier.isAllowedDataFile(fullFileName, false))
            {
                parentMacro.showMessage(LogLevel.Error,
                    string.Format(Resources.strLicenseNotSupportsFileType, Path.GetExtension(fullFileName), "data file", fullFileName),
                    this);
                return MacroExecState.Fail(string.Empty);
            }

            // A changed counter is stored only after the name and license checks pass. This
            // happens before the existence check, so a refused overwrite still keeps the new
            // counter.
            RcSettings.Default.ActionSaveWpFileCount = counter;

            // Writing goes ahead when overwriting is forced or the file is absent. Otherwise the
            // step fails with a file-exists message.
            if (mForceToOverwriteFile || !File.Exists(fullFileName))
            {
                Ecu ecu = getDevice() as Ecu;
                if (ecu == null)
                {
                    return MacroExecState.Fail("Unable to get the parent device.");
                }

                string additionalInfo;
                if (!ecu.onReadDataFromECU(fullFileName, out additionalInfo))
                {
                    string logMessage = string.Format(Resources.strActionErrorSaving, fullFileName);
                    if (!string.IsNullOrEmpty(additionalInfo))
                    {
                        parentMacro.showMessage(LogLevel.Error, logMessage + System.Environment.NewLine + additionalInfo, this);
                    }
                    else
                    {
                        parentMacro.showMessage(LogLevel.Error, logMessage, this);
                    }
                    return MacroExecState.Fail(string.Empty);
                }
            }
            else
            {
                parentMacro.showMessage(LogLevel.Error,
                    string.Format(Resources.strActionErrorFileExists, fullFileName, Resources.strWorkPage), this);
                return MacroExecState.Fail(string.Empty);
            }

            return MacroExecState.Success();
        }
    }
}
