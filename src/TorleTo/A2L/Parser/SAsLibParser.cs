/*
 * Reads an ASAP2 (A2L) description through the SAsLib library, fills the dictionaries of the
 * A2LParser base class, and builds CCP, KWP or XCP device configurations from the module's
 * interface data. Instances load their file through ReadAsapFile, which decrypts an encrypted file
 * into a temporary plaintext copy and deletes that copy afterwards. InitializeParserInstance must
 * run first and keeps one SAsLib instance in mSAsLibInstance. Parse then runs a fixed sequence of
 * steps, each enumerating one kind of object by name. ValidateA2LFile and GetSystemConstants use
 * short-lived instances of their own, while the Create methods and GetSingleCharacteristic reuse
 * the stored one, which Dispose releases.
 */
using Common.Logging;
using Crypt;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.SasLibWrapper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using static RaceCon.Model.CCPConfiguration;

namespace TorleTo.A2L.Parser
{
    /// <summary>
    /// Owns a single SAsLib instance and fills the dictionaries and fields it inherits, such as
    /// mA2LFileName, mA2LConstantsDict and mMaxAnnotationTextSize. Dispose is implemented
    /// explicitly, so it is reached only through an IDisposable reference or a using statement.
    /// </summary>
    public sealed class SAsLibParser : A2LParser, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Fills the annotation text buffers before each annotation enumeration, giving the library
        /// a string of mMaxAnnotationTextSize characters to write into.
        /// </summary>
        const char CharNullTerminator = '\0';
        /// <summary>
        /// Null until InitializeParserInstance reads a file successfully, and null again after a
        /// failed read or after Dispose. Parse, GetSingleCharacteristic and GetSystemConstants test
        /// for null, while the Create methods rely on their exception handlers instead.
        /// </summary>
        private SAsLib mSAsLibInstance;

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Returns -1 for a null instance and -221 when decryption fails. Otherwise it returns
        /// SAsLib's own code.
        /// </summary>
        public static TSAsLibReturnCode ReadAsapFile(string filename, SAsLib instance)
        {
            // Checked before the file is looked at, so a null instance never leads to decryption
            // or to a temporary file.
            if (null == instance)
                return (TSAsLibReturnCode)(-1);

            // A file that is not encrypted goes straight to the library under its own name, and no
            // temporary file is made.
            if (Cryptographer.IsEncrypted(filename))
            {
                // The decrypted copy is written next to the source file with an .a2l extension. If
                // the encrypted file already has that extension, a unique name is used instead.
                var tempFileName = Path.ChangeExtension(filename, ".a2l");
                // Path.ChangeExtension returns the same path when the file already ends in .a2l,
                // and the comparison ignores case, so DATA.A2L also matches. The replacement puts
                // 32 hex digits before the extension, turning data.a2l into data.<32 hex
                // digits>.a2l, so the decrypted copy cannot overwrite its source.
                if (string.Equals(tempFileName, filename, StringComparison.OrdinalIgnoreCase))
                {
                    tempFileName = Path.ChangeExtension(filename, Guid.NewGuid().ToString("N") + ".a2l");
                }

                // Only decryption and reading are guarded. The finally block below runs after a
                // successful read, after a false decryption result and after an exception.
                try
                {
                    // When DecryptFile returns false, control leaves the try block. The finally
                    // block still removes any partly written copy, and the method ends with -221.
                    if (Cryptographer.DecryptFile(filename, tempFileName))
                    {
                        // The library call returns before the finally block runs, so the copy is
                        // deleted only after readAsapFile has finished with it.
                        return instance.readAsapFile(tempFileName);
                    }
                }
                finally
                {
                    // The plaintext copy is removed whether parsing succeeded or threw. Deleting
                    // is tried 3 times, and a failure is only logged.
                    if (File.Exists(tempFileName))
                    {
                        // The read result returned to the caller does not change when deletion
                        // fails. Only the log entry, which carries the result's Message, records
                        // the failure.
                        var result = IOOperation.SaveFileDelete(tempFileName, 3);

                        if (!result.IsSuccess)
                        {
                            RcLogger.Error(typeof(SAsLibParser), "Error while deleting temporary unencrypted A2L file: " + result.Message);
                        }
                    }
                }
            }
            else
            {
                return instance.readAsapFile(filename);
            }

            // Reached only from the encrypted branch, and only when decryption returned false.
            return (TSAsLibReturnCode)(-221);
        }

        /// <summary>
        /// The name may be null. InitializeParserInstance then hands null to ReadAsapFile, and
        /// ValidateA2LFile reports the name as [NULL].
        /// </summary>
        public SAsLibParser(string a2LFileName = null) : base(a2LFileName)
        {
        }

        /// <summary>
        /// Must run before Parse. It creates a fresh SAsLib on each call and records the platform
        /// sensor flag that ParseCharacteristics later passes to each conversion. It also stores
        /// the given constants, or an empty case-insensitive dictionary, as the base that
        /// ParseConstants extends. The constants are set even when reading fails, so later calls
        /// find a dictionary.
        /// </summary>
        public override A2LParserRetVal InitializeParserInstance(A2LConstantsDict defaultSystemConstants, bool handleAsPlatformSensorBox)
        {
            mSAsLibInstance = new SAsLib();
            mHandleAsPlatformSensorBox = handleAsPlatformSensorBox;

            // Encrypted files are decrypted and their plaintext copy removed inside this call. On
            // OK the instance holds the parsed content.
            var retval = ReadAsapFile(mA2LFileName, mSAsLibInstance);

            // something bad happened, cleanup
            if (retval != TSAsLibReturnCode.OK)
            {
                // The instance is released on any read failure, so Parse and the other calls see
                // null instead of a half-loaded file.
                mSAsLibInstance.Dispose();
                mSAsLibInstance = null;
            }

            //set up constants
            mA2LConstantsDict = defaultSystemConstants ?? new A2LConstantsDict(StringComparer.OrdinalIgnoreCase);

            // exit gracefully
            if (retval == TSAsLibReturnCode.INFILE_ACCESS_ERROR)
            {
                // Only a failed file access gets a readable message that names the file. Every
                // other failure code is reported below by its enum name.
                return A2LParserRetVal.Error(string.Format("The A2L file \"{0}\" could not be opened for parsing.", mA2LFileName));
            }
            else if (retval != TSAsLibReturnCode.OK)
            {
                // Enum.ToString gives the member name. For a code that has no member, such as a
                // cast value outside the enum, it gives the number as text.
                return A2LParserRetVal.Error(retval.ToString());
            }

            return A2LParserRetVal.Success;
        }

        /// <summary>
        /// The steps run in a fixed order and stop at the first error. Compu methods and record
        /// layouts are loaded before the items that refer to them by name.
        /// </summary>
        public override A2LParserRetVal Parse()
        {
            // The instance is null when InitializeParserInstance was not called, when its read
            // failed, or after Dispose.
            if (null == mSAsLibInstance)
            {
                RcLogger.Error(this, "No A2L parser instance available.");
                return A2LParserRetVal.Error("No A2L parser instance available.");
            }

            // The size is reset and fetched first, because the annotation buffers in the
            // measurement and characteristic loops are allocated with this length.
            mMaxAnnotationTextSize = 0;

            // A non-OK code stops Parse here, before any dictionary is touched.
            if (mSAsLibInstance.getMaxAnnotationTextSize(null, ref mMaxAnnotationTextSize) != TSAsLibReturnCode.OK)
            {
                RcLogger.Error(this, "Unable to get maximum annotation text size.");
                return A2LParserRetVal.Error("Unable to get maximum annotation text size.");
            }

            #region Parse

            // Each step returns an error from its exception handler, and ParseModule and
            // ParseMaxAnnotationTextSize also return one on a failed library call. Objects that
            // cannot be read are skipped within a step and do not end Parse.
            A2LParserRetVal retVal;

            // Fills mA2LModule from the file's module entry. A failure here stops Parse before any
            // object dictionary is filled.
            retVal = ParseModule();
            if (retVal.IsError) return retVal;

            // Reads the annotation size into mMaxAnnotationTextSize once more, this time with its
            // own handler that also catches exceptions from the library.
            retVal = ParseMaxAnnotationTextSize();
            if (retVal.IsError) return retVal;

            // Adds the file's constants on top of the defaults given to InitializeParserInstance.
            // A file constant with the same name replaces the default.
            retVal = ParseConstants();
            if (retVal.IsError) return retVal;

            retVal = ParseCompuMethods();
            if (retVal.IsError) return retVal;

            // Besides mA2LMeasurementDict, this step fills mA2LName2AnnotationCache, which
            // ParseCharacteristics writes to again later.
            retVal = ParseMeasurements();
            if (retVal.IsError) return retVal;

            retVal = ParseRecordLayout();
            if (retVal.IsError) return retVal;

            retVal = ParseAxisPoints();
            if (retVal.IsError) return retVal;

            // Memory segments are stored by address in mA2LMemorySegmentDict.
            retVal = ParseMemorySegments();
            if (retVal.IsError) return retVal;

            // Uses the platform sensor flag recorded by InitializeParserInstance for every
            // conversion.
            retVal = ParseCharacteristics();
            if (retVal.IsError) return retVal;

            // Functions list their objects only by name, and those names are stored without being
            // checked against the dictionaries filled by the earlier steps.
            retVal = ParseFunctions();
            if (retVal.IsError) return retVal;

            #endregion

            // Success does not mean every object was converted, because the steps skip objects
            // they cannot fetch.
            return A2LParserRetVal.Success;
        }

        /// <summary>
        /// Checks that the file exists, reads it and fetches its module, and returns the module
        /// data. mSAsLibInstance and the dictionaries are not touched.
        /// </summary>
        public override A2LParserRetVal ValidateA2LFile(out A2LModule moduleInfo)
        {
            // moduleInfo stays Empty on every error path.
            moduleInfo = A2LModule.Empty;

            // File.Exists returns false for a null or empty name, so those names end in the error
            // branch below.
            if (File.Exists(mA2LFileName))
            {
                // A separate instance is used, so validating never disturbs the loaded parser
                // state.
                using (SAsLib myAsap = new SAsLib())
                {
                    // Encrypted files are handled here too, through the same temporary decrypted
                    // copy.
                    var retVal = ReadAsapFile(mA2LFileName, myAsap);

                    if (retVal != TSAsLibReturnCode.OK)
                    {
                        return A2LParserRetVal.Error(string.Format("An error occuered while reading the A2L file {0}: {1}", mA2LFileName ?? "[NULL]", retVal));
                    }

                    tModule aModile = new tModule();

                    // Uses the same module request as ParseModule. A file that reads but yields no
                    // module fails validation.
                    retVal = myAsap.getModule(null, ref aModile, 0);

                    if (retVal != TSAsLibReturnCode.OK)
                    {
                        return A2LParserRetVal.Error(string.Format("The file {0} is not a valid A2L file: {1}", mA2LFileName ?? "[NULL]", retVal));
                    }

                    // Reached only when both library calls returned OK.
                    moduleInfo = aModile.ToA2LModule();

                    return A2LParserRetVal.Success;
                }
            }
            else
            {
                return A2LParserRetVal.Error(string.Format("The file {0} could not be verified, because it does not exist.", mA2LFileName ?? "[NULL]"));
            }

        }

        /// <summary>
        /// Returns the characteristic with the given name, or null when the file cannot be loaded
        /// or the library has no such characteristic.
        /// </summary>
        public override A2LCharacteristic GetSingleCharacteristic(string name)
        {
            if (null == mSAsLibInstance)
            {
                // Loads the file on demand, without system constants. If loading fails, the method
                // returns null.
                InitializeParserInstance(null, false);
            }

            // Checked again because the load attempt above may leave the field null. A name not
            // yet in mA2LCharacteristicDict, for example before Parse has run, goes to the
            // library.
            if (null != mSAsLibInstance)
            {
                // Returns the cached entry first. Otherwise it reads the single characteristic
                // from the library without adding it to the cache.
                if (mA2LCharacteristicDict.ContainsKey(name))
                {
                    return mA2LCharacteristicDict[name];
                }

                // Only Name is set before the call. The library finds the entry by that name and
                // fills the rest through the ref argument.
                tCharacteristic toParse = new tCharacteristic() { Name = new tAsapString(name) };

                if (mSAsLibInstance.getCharacteristic(null, ref toParse) == TSAsLibReturnCode.OK)
                {
                    // Passes false for the platform sensor flag, whereas ParseCharacteristics
                    // passes mHandleAsPlatformSensorBox. A result read here can therefore differ
                    // from the same entry after Parse.
                    return toParse.ToA2LCharacteristic(mSAsLibInstance, false);
                }
            }

            return null;
        }

        /// <summary>
        /// All three Create methods return null when the instance is missing, because the resulting
        /// NullReferenceException is caught and logged.
        /// </summary>
        public override DeviceConfiguration CreateCCPDeviceConfiguration()
        {
            try
            {
                // If getModuleIfDataCCP returns null, CreateNewCCPConfiguration returns null as
                // well, and nothing is logged.
                return CreateNewCCPConfiguration(mSAsLibInstance.getModuleIfDataCCP());
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "An error occurred while creating a new CCP device configuration.", ex);
            }

            return null;
        }

        public override DeviceConfiguration CreateKWPDeviceConfiguration()
        {
            try
            {
                // As for CCP, a null KWP block gives a null result without a log entry, while an
                // exception during the build is logged.
                return CreateNewKWPConfiguration(mSAsLibInstance.getModuleIfDataKWP());
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "An error occurred while creating a new KWP device configuration.", ex);
            }

            return null;
        }

        public override DeviceConfiguration CreateXCPDeviceConfiguration()
        {
            try
            {
                // Building the XCP configuration can show warning dialogs before it returns.
                return CreateNewXCPConfiguration(mSAsLibInstance.getModuleIfDataXCP());
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "An error occurred while creating a new XCP device configuration.", ex);
            }

            return null;
        }

        /// <summary>
        /// Returns the file's numeric system constants in a case-insensitive dictionary, or an
        /// empty dictionary when the file cannot be read.
        /// </summary>
        public override A2LConstantsDict GetSystemConstants(string a2LFile)
        {
            // When the file is already loaded, the cached dictionary is returned. Otherwise the
            // file is read again with a temporary instance.
            if (mSAsLibInstance != null && Equals(a2LFile, mA2LFileName))
            {
                // The static Equals compares the two paths as strings, ordinal and case-sensitive,
                // so the same file given with different case or as a relative path is read again.
                // The returned object is the live dictionary, not a copy.
                return mA2LConstantsDict;
            }

            // The temporary instance is disposed when the block ends, including on the early
            // return of the result.
            using (SAsLib myAsap = new SAsLib())
            {
                var retVal = ReadAsapFile(a2LFile, myAsap);

                if (retVal == TSAsLibReturnCode.OK)
                {
                    // A fresh dictionary holds only the constants from the file, without the
                    // defaults given to InitializeParserInstance.
                    A2LConstantsDict constants = new A2LConstantsDict(StringComparer.OrdinalIgnoreCase);

                    tAsapListElement systemConstant = new tAsapListElement();

                    // The loop stops on an error code or on an empty name, which marks the end of
                    // the list. Values that are not numbers are skipped.
                    while (TSAsLibReturnCode.OK == myAsap.getNextSystemConstant(null, ref systemConstant)
                        && !string.IsNullOrEmpty(systemConstant.Name.Str))
                    {
                        double conValue;

                        // NumberStyles.Float with the invariant culture accepts values such as
                        // -1.5 or 2e3 but no comma as decimal separator, so "1,5" is skipped.
                        if (double.TryParse(systemConstant.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out conValue))
                        {
                            // Names are compared case-insensitively, so a later duplicate
                            // overwrites an earlier one.
                            constants[systemConstant.Name.Str] = conValue;
                        }
                    }

                    // Returned even when the file has no constants, in which case it is empty.
                    return constants;
                }
            }

            // Reached only when the file could not be read. An empty dictionary is returned rather
            // than null.
            RcLogger.Error(this, string.Format("Unable to parse the system constants from the A2L file {0}", a2LFile));
            return new A2LConstantsDict(StringComparer.OrdinalIgnoreCase);

        }

        public override void RefreshSystemConstantsFromA2L(string a2LFile)
        {
            // When a2LFile is the loaded file, this assigns the dictionary to itself. Otherwise it
            // replaces the dictionary with one holding only the file's constants, dropping the
            // defaults passed to InitializeParserInstance.
            mA2LConstantsDict = GetSystemConstants(a2LFile);
        }

        public override string GetEPKAsFilename(string a2LFile)
        {
            // A static library call that needs no instance, so it works before
            // InitializeParserInstance and after Dispose.
            return SAsLib.getEPKasFilename(a2LFile);
        }

        /// <summary>
        /// May be called more than once, because the field is cleared afterwards.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (mSAsLibInstance != null)
            {
                mSAsLibInstance.Dispose();
            }

            mSAsLibInstance = null;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Fetches the module entry and stores its converted form in mA2LModule. A failed request
        /// or an exception becomes an error result that ends Parse.
        /// </summary>
        private A2LParserRetVal ParseModule()
        {
            try
            {
                //store module info
                tModule aModile = new tModule();

                if (mSAsLibInstance.getModule(null, ref aModile, 0) == TSAsLibReturnCode.OK)
                {
                    mA2LModule = aModile.ToA2LModule();
                }
                else
                {
                    // Logged at fatal level, and the error result returned next ends Parse.
                    RcLogger.FatalFormat(this, "Failed to get default module from {0}", mA2LFileName);
                    return A2LParserRetVal.Error(string.Format("Failed to get default module from {0}", mA2LFileName));
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(this, string.Format("An exception occurred while parsing the module from the A2L file {0}.", mA2LFileName), e);
                return A2LParserRetVal.Error(string.Format("An error occurred while parsing the module from the A2L {0}", mA2LFileName));
            }

            return A2LParserRetVal.Success;
        }

        /// <summary>
        /// Reads the maximum annotation text size used to size the annotation buffers. A failure or
        /// an exception ends Parse with an error.
        /// </summary>
        private A2LParserRetVal ParseMaxAnnotationTextSize()
        {
            try
            {
                if (mSAsLibInstance.getMaxAnnotationTextSize(null, ref mMaxAnnotationTextSize) != TSAsLibReturnCode.OK)
                {
                    RcLogger.FatalFormat(this, "Failed to get maximum annotation text size from {0}", mA2LFileName);
                    return A2LParserRetVal.Error(string.Format("Failed to get maximum annotation text size from {0}", mA2LFileName));
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(this, string.Format("An exception occurred while parsing the maximum annotation text size from the A2L file {0}.", mA2LFileName), e);
                return A2LParserRetVal.Error(string.Format("An error occurred while parsing the maximum annotation text size from the A2L {0}", mA2LFileName));
            }

            return A2LParserRetVal.Success;
        }

        /// <summary>
        /// Reads every system constant into mA2LConstantsDict. The loop passes the same element
        /// back on each call and relies on getNextSystemConstant returning the next entry each
        /// time.
        /// </summary>
        private A2LParserRetVal ParseConstants()
        {
            try
            {
                tAsapListElement systemConstant = new tAsapListElement();

                while (TSAsLibReturnCode.OK == mSAsLibInstance.getNextSystemConstant(null, ref systemConstant)
                    && !string.IsNullOrEmpty(systemConstant.Name.Str))
                {
                    double conValue;

                    // A value that is not a number is logged and skipped, and parsing continues.
                    if (!double.TryParse(systemConstant.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out conValue))
                    {
                        // The warning shows the value that could not be parsed, not the constant's
                        // name.
                        RcLogger.Warn(this, string.Format("Unable to parse the A2L constant \"{0}\" from the A2L file {1}.", systemConstant.Value ?? "NULL", mA2LFileName));
                    }
                    else
                    {
                        // Overwrites a default or an earlier constant of the same name. The
                        // fallback dictionary created in InitializeParserInstance ignores case,
                        // while a dictionary passed in keeps its own comparer.
                        mA2LConstantsDict[systemConstant.Name.Str] = conValue;
                    }

                }
            }
            catch (Exception e)
            {
                RcLogger.Error(this, string.Format("An exception occurred while parsing the constants from the A2L file {0}.", mA2LFileName), e);
                return A2LParserRetVal.Error(string.Format("An error occurred while parsing the constants from the A2L {0}", mA2LFileName));
            }

            return A2LParserRetVal.Success;
        }

        /// <summary>
        /// Converts each rational or verbal compu method into mA2LCompuMethodDict. A method that
        /// cannot be fetched, whose verbal table is missing, or whose type is unsupported is logged
        /// and skipped. An exception ends the whole step with an error.
        /// </summary>
        private A2LParserRetVal ParseCompuMethods()
        {
            try
            {
                // One builder is reused for every name, and the library writes each enumerated
                // name into it.
                StringBuilder sb = new StringBuilder(256);

                // Each name-enumeration loop ends on a non-OK code or on an empty name written
                // into the builder.
                while (TSAsLibReturnCode.OK == mSAsLibInstance.getNextCompuMethodName(null, sb, null)
                    && sb.Length > 0)
                {
                    tCompuMethod compuMethod = new tCompuMethod();
                    // The name is the lookup key for getCompuMethod, which fills the rest of the
                    // structure.
                    compuMethod.Name.Str = sb.ToString();

                    if (mSAsLibInstance.getCompuMethod(null, ref compuMethod) != TSAsLibReturnCode.OK)
                    {
                        RcLogger.Warn(this, string.Format("Unable to get the compu method \"{0}\" from the A2L file {1}.", compuMethod.Name.Str ?? "[NULL]", mA2LFileName));
                        continue;
                    }

                    A2LCompuMethod myCompuMethod;

                    switch (compuMethod.CompuMethodType)
                    {
                        case tCompuMethod.tCompuMethodType.RATIONAL:

                            // A rational conversion uses exactly 6 coefficients. Coeffs must hold
                            // at least 6 entries.
                            double[] coefficients = new double[6];

                            // Filled from the last index down, so Coeffs[5] is read first. A
                            // shorter array throws on the first pass, and the outer handler turns
                            // that into an error for the whole step.
                            for (int i = coefficients.Length - 1; 0 <= i; --i)
                            {
                                coefficients[i] = compuMethod.Coeffs[i].Dbl;
                            }

                            myCompuMethod = new A2LCompuMethodRational(
                                coefficients,
                                compuMethod.Unit.Str,
                                compuMethod.Format.Str
                            );

                            break;

                        case tCompuMethod.tCompuMethodType.VERBAL:

                            tCompuVTab verbalTable = new tCompuVTab();

                            // Looks up the table named by the compu method's CompuTab reference.
                            verbalTable.Name.Str = compuMethod.CompuTab.Str;

                            if (mSAsLibInstance.getCompuVTab(null, ref verbalTable) != TSAsLibReturnCode.OK)
                            {
                                RcLogger.Warn(this, string.Format("Unable to get the verbal compu method \"{0}\" from the A2L file {1}.", compuMethod.Name.Str ?? "[NULL]", mA2LFileName));
                                // A missing verbal table skips only this compu method.
                                continue;
                            }

                            string unit = compuMethod.Unit.Str;
                            string compuTab = compuMethod.CompuTab.ToString();
                            // Only the format loses its surrounding quotes. Unit and default value
                            // are passed as the library returns them.
                            string format = compuMethod.Format.Str.Trim('"');
                            string defaultValue = verbalTable.DefaultValue.Str;
                            // Maps each raw integer value to its display text. A value that
                            // appears twice keeps its first text: the pairs (1, "On") then (1,
                            // "An") leave 1 mapped to "On".
                            var conversations = new Dictionary<long, string>();

                            // Tables with more than 20 pairs are read entry by entry through the
                            // library, because VTab holds only a fixed number of pairs. Smaller
                            // tables are read from VTab, capped at whichever of its length and
                            // NumValuePairs is smaller.
                            if (verbalTable.NumValuePairs > 20)
                            {
                                // The index runs from 0 to NumValuePairs - 1. Each entry is
                                // fetched by the table name with its quotes removed.
                                for (uint i = 0; i < verbalTable.NumValuePairs; i++)
                                {
                                    tVTabValue value = new tVTabValue();
                                    value.Index = (uint)i;

                                    // Entries the library cannot return are skipped silently, so
                                    // the map can hold fewer than NumValuePairs values.
                                    if (mSAsLibInstance.getACompuVTabValueByIndex(null, verbalTable.Name.Str.Trim('"'), ref value) == TSAsLibReturnCode.OK
                                        && !conversations.ContainsKey(value.IntVal))
                                    {
                                        conversations[value.IntVal] = value.Str.Str.Trim('"');
                                    }
                                }
                            }
                            else
                            {
                                // With NumValuePairs 5 and a VTab of 20 slots, 5 entries are read.
                                // With NumValuePairs 20 and a 10-slot VTab, 10 are read.
                                for (int i = 0; i < (verbalTable.VTab.Length > verbalTable.NumValuePairs ? verbalTable.NumValuePairs : verbalTable.VTab.Length); i++)
                                {
                                    if (!conversations.ContainsKey(verbalTable.VTab[i].IntVal))
                                    {
                                        conversations[verbalTable.VTab[i].IntVal] = verbalTable.VTab[i].Str.Str.Trim('"');
                                    }
                                }
                            }

                            // The verbal method receives the value map together with the table
                            // reference, the unquoted format and the table's default text.
                            myCompuMethod = new A2LCompuMethodVerbal(conversations, unit, compuTab, format, defaultValue);

                            break;

                        // Any type other than rational or verbal is left out of
                        // mA2LCompuMethodDict.
                        default:
                            RcLogger.Warn(this, string.Format("Got unsupported compu method type \"{0}\" from the A2L file {1}.", compuMethod.CompuMethodType, mA2LFileName));
                            continue;
                    }

                    // Keyed by the name as enumerated, not the quoted Name.Str.
                    mA2LCompuMethodDict[sb.ToString()] = myCompuMethod;
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(this, string.Format("An exception occurred while parsing the compu methods from the A2L file {0}.", mA2LFileName), e);
                return A2LParserRetVal.Error(string.Format("An error occurred while parsing the compu methods from the A2L {0}", mA2LFileName));
            }

            return A2LParserRetVal.Success;
        }

        /// <summary>
        /// Converts each measurement into mA2LMeasurementDict and stores its annotations in
        /// mA2LName2AnnotationCache. A measurement that cannot be fetched is logged and skipped. An
        /// exception outside the annotation block ends the step with an error.
        /// </summary>
        private A2LParserRetVal ParseMeasurements()
        {
            try
            {
                StringBuilder sb = new StringBuilder(256);

                while (TSAsLibReturnCode.OK == mSAsLibInstance.getNextMeasurementName(null, sb, null)
                    && sb.Length > 0)
                {
                    tMeasurement measurement = new tMeasurement();
                    measurement.Name.Str = sb.ToString();

                    if (mSAsLibInstance.getMeasurement(null, ref measurement) != TSAsLibReturnCode.OK)
                    {
                        RcLogger.WarnFormat(this, "Fail to get A2L measurement for \"{0}\"", measurement.Name);
                        continue;
                    }

                    // Types not listed keep UNKNOWN. The unsigned library types map to the
                    // ChannelDataType members BYTE, WORD and LONG.
                    ChannelDataType dt = ChannelDataType.UNKNOWN;
                    switch (measurement.DataType)
                    {
                        case TDataType.SBYTE:
                            dt = ChannelDataType.SBYTE;
                            break;
                        case TDataType.UBYTE:
                            dt = ChannelDataType.BYTE;
                            break;
                        case TDataType.SWORD:
                            dt = ChannelDataType.SWORD;
                            break;
                        case TDataType.UWORD:
                            dt = ChannelDataType.WORD;
                            break;
                        case TDataType.SLONG:
                            dt = ChannelDataType.SLONG;
                            break;
                        case TDataType.ULONG:
                            dt = ChannelDataType.LONG;
                            break;
                        case TDataType.FLOAT32_IEEE:
                            dt = ChannelDataType.FLOAT32;
                            break;
                        case TDataType.FLOAT64_IEEE:
                            dt = ChannelDataType.FLOAT64;
                            break;

                    }

                    // MSB_FIRST is the ASAP2 spelling of big endian and MSB_LAST of little endian.
                    // Any other value keeps big endian.
                    ByteOrders bo = ByteOrders.BigEndian;
                    switch (measurement.ByteOrder)
                    {
                        case TByteOrder.BIG_ENDIAN:
                            bo = ByteOrders.BigEndian;
                            break;
                        case TByteOrder.LITTLE_ENDIAN:
                            bo = ByteOrders.LittleEndian;
                            break;
                        case TByteOrder.MSB_FIRST:
                            bo = ByteOrders.BigEndian;
                            break;
                        case TByteOrder.MSB_LAST:
                            bo = ByteOrders.LittleEndian;
                            break;
                    }

                    uint address = measurement.EcuAddress;

                    // uint.MaxValue marks a measurement without an address. The address is then
                    // looked up in the interface data, and may remain uint.MaxValue.
                    if (uint.MaxValue == address)
                    {
                        address = GetMeasurementAddress(mSAsLibInstance, measurement.Name.Str);
                    }

                    // These defaults remain when the library has no visualisation data for the
                    // measurement.
                    uint eventChannelPersist = 0;
                    int candTimeChannel = -1, candMappingAddress = -1, arrayDimY = -1;

                    tExtVisualisation extendImpl = new tExtVisualisation();

                    // The lookup takes the raw measurement name and no module argument.
                    if (TSAsLibReturnCode.OK == mSAsLibInstance.getMeasurementVisualisationData(measurement.Name.Str, ref extendImpl))
                    {
                        // A negative fixed RAM address is clamped to 0 before the cast to uint.
                        eventChannelPersist = (uint)(extendImpl.ramFixAddress >= 0 ? extendImpl.ramFixAddress : 0);
                        candTimeChannel = extendImpl.eventChannelPreset;
                        candMappingAddress = extendImpl.arrDim_X;
                        arrayDimY = extendImpl.arrDim_Y;
                    }

                    // Keyed by the name as the library returns it, while the text fields lose
                    // their surrounding quotes. The limits are put in order with Min and Max, so a
                    // lower limit of 100 and an upper limit of -50 are stored as -50 and 100.
                    mA2LMeasurementDict[measurement.Name.Str] = new A2LMeasurement(
                        measurement.Description.Str.Trim('"'),
                        measurement.Format.Str.Trim('"'),
                        measurement.MaxRefresh.Rate,
                        measurement.Precision.Dbl,
                        measurement.Resolution,
                        measurement.BitMask,
                        Math.Min(measurement.LowerLimit.Dbl, measurement.UpperLimit.Dbl),
                        Math.Max(measurement.LowerLimit.Dbl, measurement.UpperLimit.Dbl),
                        measurement.CompuMethod.Str.Trim('"'),
                        measurement.ArraySize,
                        dt, bo, address, eventChannelPersist, candTimeChannel, candMappingAddress, arrayDimY);

                    // An empty list is stored when the measurement has no annotations.
                    List<A2LAnnotation> annotations = new List<A2LAnnotation>();

                    // One annotation structure is reused across the loop, so the same buffer goes
                    // back to the library on every call.
                    tAnnotation2 annot = new tAnnotation2();
                    // The text buffer is filled with null characters to the maximum annotation
                    // size, so the library can write into it.
                    annot.AnnotationText = new string(CharNullTerminator, mMaxAnnotationTextSize);

                    try
                    {
                        // Ends on a non-OK code or on an empty label.
                        while (TSAsLibReturnCode.OK == mSAsLibInstance.getAMeasNextAnnotation2(null, measurement.Name.Str, ref annot)
                         && annot.Label.Str.Length > 0)
                        {
                            annotations.Add(new A2LAnnotation(annot.Label.Str, annot.Origin.Str, annot.AnnotationText));
                        }
                    }
                    catch (Exception e)
                    {
                        RcLogger.Warn(this, string.Format("An exception occurred while parsing annotations for measurement {0}.", measurement.Name.Str), e);
                        // A failure while reading annotations keeps the item and records a
                        // placeholder annotation instead.
                        annotations.Add(new A2LAnnotation(App.Properties.Resources.strLoadAnnotationFailed, string.Empty, App.Properties.Resources.strLoadAnnotationFailed));
                    }

                    // Written even when the list is empty. ParseCharacteristics writes the same
                    // cache later, so a characteristic with the same name as a measurement
                    // replaces that measurement's annotations.
                    mA2LName2AnnotationCache[measurement.Name.Str] = annotations.ToArray();
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(this, string.Format("An exception occurred while parsing the measurements from the A2L file {0}.", mA2LFileName), e);
                return A2LParserRetVal.Error(string.Format("An error occurred while parsing the measurements from the A2L {0}", mA2LFileName));
            }

            return A2LParserRetVal.Success;
        }

        /// <summary>
        /// Converts each record layout into mA2LRecordLayoutDict. Layouts the library cannot return
        /// are skipped without a log entry, and an exception ends the step with an error.
        /// </summary>
        private A2LParserRetVal ParseRecordLayout()
        {
            try
            {
                StringBuilder sb = new StringBuilder(256);

                // go through all record layouts
                while (TSAsLibReturnCode.OK == mSAsLibInstance.getNextRecordLayoutName(null, sb, null)
                    && sb.Length > 0)
                {
                    string layoutName = sb.ToString();

                    tRecordLayout2 layout = new tRecordLayout2();
                    layout.Name.Str = layoutName;

                    if (mSAsLibInstance.getRecordLayout2(null, ref layout) == TSAsLibReturnCode.OK)
                    {
                        // The position and data type of the function values are taken over
                        // unchanged, as is the address type below.
                        short fncValuesPosition = layout.FncValues.Position;
                        TDataType fncValuesDataType = layout.FncValues.DataType;
                        // Column direction maps to index mode 1 and everything else to 2. The cast
                        // relies on A2LIndexMode using these values.
                        int fncValuesIndexMode = (layout.FncValues.Mode == TA2LRecordLayoutMode.MODE_COLUMN_DIR) ? 1 : 2;

                        A2LFunctionValue myFncValue = new A2LFunctionValue(
                            fncValuesPosition,
                            fncValuesDataType,
                            (A2LIndexMode)fncValuesIndexMode,
                            layout.FncValues.AddrType);

                        // Both axis layouts start as default objects and are filled only when the
                        // layout places that axis.
                        A2LAxisPtsRecordLayout axisPtsX = new A2LAxisPtsRecordLayout();
                        A2LAxisPtsRecordLayout axisPtsY = new A2LAxisPtsRecordLayout();

                        // A position of 0 means the axis is absent, and the default layout object
                        // is kept.
                        if (layout.AxisPtsX.Position > 0)
                        {
                            axisPtsX.Position = layout.AxisPtsX.Position;
                            axisPtsX.DataType = layout.AxisPtsX.DataType;
                            axisPtsX.AddrType = layout.AxisPtsX.AddrType;

                            // Column direction maps to increasing index, row direction to
                            // decreasing index, and any other mode to Unknwn.
                            switch (layout.AxisPtsX.Mode)
                            {
                                case TA2LRecordLayoutMode.MODE_COLUMN_DIR:
                                    axisPtsX.IndexIncrOrDecr = A2LIndexOrder.IndexIncr;
                                    break;
                                case TA2LRecordLayoutMode.MODE_ROW_DIR:
                                    axisPtsX.IndexIncrOrDecr = A2LIndexOrder.IndexDecr;
                                    break;
                                default:
                                    axisPtsX.IndexIncrOrDecr = A2LIndexOrder.Unknwn;
                                    break;
                            }
                        }

                        if (layout.AxisPtsY.Position > 0)
                        {
                            axisPtsY.Position = layout.AxisPtsY.Position;
                            axisPtsY.DataType = layout.AxisPtsY.DataType;
                            axisPtsY.AddrType = layout.AxisPtsY.AddrType;

                            switch (layout.AxisPtsY.Mode)
                            {
                                case TA2LRecordLayoutMode.MODE_COLUMN_DIR:
                                    axisPtsY.IndexIncrOrDecr = A2LIndexOrder.IndexIncr;
                                    break;
                                case TA2LRecordLayoutMode.MODE_ROW_DIR:
                                    axisPtsY.IndexIncrOrDecr = A2LIndexOrder.IndexDecr;
                                    break;
                                default:
                                    axisPtsY.IndexIncrOrDecr = A2LIndexOrder.Unknwn;
                                    break;
                            }
                        }

                        // Default objects for the counts of axis points, filled below only when
                        // the layout places them.
                        A2LAblDataType abl1 = new A2LAblDataType();
                        A2LAblDataType abl2 = new A2LAblDataType();

                        if (layout.NoAxisPtsX.Position > 0)
                        {
                            // The position of the point count is stored in Number.
                            abl1.Number = layout.NoAxisPtsX.Position;
                            abl1.DataType = layout.NoAxisPtsX.DataType;
                        }

                        if (layout.NoAxisPtsY.Position > 0)
                        {
                            abl2.Number = layout.NoAxisPtsY.Position;
                            abl2.DataType = layout.NoAxisPtsY.DataType;
                        }

                        // Keyed by the enumerated name, so a later duplicate replaces an earlier
                        // one.
                        mA2LRecordLayoutDict[layoutName] = new A2LRecordLayout(myFncValue, axisPtsX, axisPtsY, abl1, abl2);
                    }
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(this, string.Format("An exception occurred while parsing the record layouts from the A2L file {0}.", mA2LFileName), e);
                return A2LParserRetVal.Error(string.Format("An error occurred while parsing the record layouts from the A2L {0}", mA2LFileName));
            }
            return A2LParserRetVal.Success;
        }

        /// <summary>
        /// Converts each AXIS_PTS entry into mA2LAxisPtsDict. Entries the library cannot return are
        /// skipped without a log entry, and an exception ends the step with an error.
        /// </summary>
        private A2LParserRetVal ParseAxisPoints()
        {
            try
            {
                StringBuilder sb = new StringBuilder(256);

                // go through all axis_pts
                while (TSAsLibReturnCode.OK == mSAsLibInstance.getNextAxisPtsName(null, sb, null)
                    && sb.Length > 0)
                {
                    tAxisPts axis = new tAxisPts();
                    axis.Name.Str = sb.ToString();

                    if (mSAsLibInstance.getAxisPts(null, ref axis) == TSAsLibReturnCode.OK)
                    {
                        // The dictionary key is the enumerated name, while the stored object gets
                        // the name with quotes removed.
                        string axisptsname = sb.ToString();

                        ByteOrders bo = ByteOrders.BigEndian;
                        switch (axis.ByteOrder)
                        {
                            case TByteOrder.BIG_ENDIAN:
                                bo = ByteOrders.BigEndian;
                                break;
                            case TByteOrder.LITTLE_ENDIAN:
                                bo = ByteOrders.LittleEndian;
                                break;
                            case TByteOrder.MSB_FIRST:
                                bo = ByteOrders.BigEndian;
                                break;
                            case TByteOrder.MSB_LAST:
                                bo = ByteOrders.LittleEndian;
                                break;
                        }

                        // ReadOnly counts as set for any value above 0. The format string keeps
                        // its quotes, unlike the other text fields, and the limits are put in
                        // order as for measurements.
                        mA2LAxisPtsDict[axisptsname] = new A2LAxisPts(
                            axis.Name.Str.Trim('"'),
                            axis.Description.Str.Trim('"'),
                            axis.Address,
                            axis.CompuMethod.Str.Trim('"'),
                            axis.RecordLayout.Str.Trim('"'),
                            axis.Measurement.Str.Trim('"'),
                            axis.MaxAxisPoints,
                            axis.Format.Str,
                            Math.Min(axis.LowerLimit.Dbl, axis.UpperLimit.Dbl),
                            Math.Max(axis.LowerLimit.Dbl, axis.UpperLimit.Dbl),
                            axis.ReadOnly > 0,
                            axis.MaxDiff.Dbl,
                            bo);
                    }
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(this, string.Format("An exception occurred while parsing the axis points from the A2L file {0}.", mA2LFileName), e);
                return A2LParserRetVal.Error(string.Format("An error occurred while parsing the axis points from the A2L {0}", mA2LFileName));
            }

            return A2LParserRetVal.Success;
        }

        /// <summary>
        /// Copies each memory segment into mA2LMemorySegmentDict, keeping name and description as
        /// the library returns them. Segments the library cannot return are skipped.
        /// </summary>
        private A2LParserRetVal ParseMemorySegments()
        {
            try
            {
                StringBuilder sb = new StringBuilder(256);

                while (TSAsLibReturnCode.OK == mSAsLibInstance.getNextMemorySegmentName(null, sb, null)
                    && sb.Length > 0)
                {
                    tMemorySegment memSegment = new tMemorySegment();
                    memSegment.Name.Str = sb.ToString();

                    if (TSAsLibReturnCode.OK == mSAsLibInstance.getMemorySegment(null, ref memSegment))
                    {
                        // Keyed by address, so two segments at the same address keep only the last
                        // one.
                        mA2LMemorySegmentDict[memSegment.Address] = new A2LMemorySegment(
                            memSegment.Name.Str,
                            memSegment.Description.Str,
                            memSegment.PrgType,
                            memSegment.MemoryType,
                            memSegment.Attribute,
                            memSegment.Address,
                            memSegment.Size,
                            memSegment.Offset,
                            memSegment.UserData);
                    }
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(this, string.Format("An exception occurred while parsing the memory segments from the A2L file {0}.", mA2LFileName), e);
                return A2LParserRetVal.Error(string.Format("An error occurred while parsing the memory segments from the A2L {0}", mA2LFileName));
            }

            return A2LParserRetVal.Success;
        }

        /// <summary>
        /// Converts each characteristic into mA2LCharacteristicDict and stores its annotations as
        /// ParseMeasurements does. The conversion receives the library instance and the platform
        /// sensor flag from InitializeParserInstance.
        /// </summary>
        private A2LParserRetVal ParseCharacteristics()
        {
            try
            {
                StringBuilder sb = new StringBuilder(256);

                // storing all the characteristic initially
                while (TSAsLibReturnCode.OK == mSAsLibInstance.getNextCharacteristicName(null, sb, null)
                    && sb.Length > 0)
                {
                    string characteristicName = sb.ToString();

                    tCharacteristic characteristic = new tCharacteristic();
                    characteristic.Name.Str = characteristicName;

                    // A characteristic that cannot be fetched is logged and skipped, and no
                    // annotations are stored for it.
                    if (mSAsLibInstance.getCharacteristic(null, ref characteristic) != TSAsLibReturnCode.OK)
                    {
                        RcLogger.Warn(this, string.Format("Unable to get the characteristic \"{0}\" from the A2L file {1}.", characteristic.Name.Str ?? "[NULL]", mA2LFileName));
                        continue;
                    }

                    // The characteristic is stored before its annotations are read, so an
                    // annotation failure never loses it.
                    mA2LCharacteristicDict[characteristic.Name.Str] = characteristic.ToA2LCharacteristic(mSAsLibInstance, mHandleAsPlatformSensorBox);

                    List<A2LAnnotation> annotations = new List<A2LAnnotation>();

                    tAnnotation2 annot = new tAnnotation2();
                    // Same buffer setup as for measurements, sized by mMaxAnnotationTextSize.
                    annot.AnnotationText = new string(CharNullTerminator, mMaxAnnotationTextSize);
                    try
                    {
                        // Ends on a non-OK code or on an empty label. Exceptions are caught below,
                        // so the outer loop goes on with the next characteristic.
                        while (TSAsLibReturnCode.OK == mSAsLibInstance.getAChasNextAnnotation2(null, characteristic.Name.Str, ref annot)
                            && annot.Label.Str.Length > 0)
                        {
                            annotations.Add(new A2LAnnotation(annot.Label.Str, annot.Origin.Str, annot.AnnotationText));
                        }
                    }
                    catch (Exception e)
                    {
                        RcLogger.Warn(this, string.Format("An exception occurred while parsing annotations for characteristic {0}.", characteristic.Name.Str), e);
                        annotations.Add(new A2LAnnotation(App.Properties.Resources.strLoadAnnotationFailed, string.Empty, App.Properties.Resources.strLoadAnnotationFailed));
                    }

                    // Written even when the list is empty, and it replaces any annotations a
                    // measurement of the same name left in the cache.
                    mA2LName2AnnotationCache[characteristic.Name.Str] = annotations.ToArray();
                }

            }
            catch (Exception e)
            {
                RcLogger.Error(this, string.Format("An exception occurred while parsing the characteristics from the A2L file {0}.", mA2LFileName), e);
                return A2LParserRetVal.Error(string.Format("An error occurred while parsing the characteristics from the A2L {0}", mA2LFileName));
            }

            return A2LParserRetVal.Success;
        }

        /// <summary>
        /// Collects, for each function, the names of the objects it defines, references, reads,
        /// writes and keeps locally, and stores the list in mA2LfgDict. A function that cannot be
        /// fetched is logged and skipped.
        /// </summary>
        private A2LParserRetVal ParseFunctions()
        {
            try
            {
                StringBuilder sb = new StringBuilder(256);

                while (TSAsLibReturnCode.OK == mSAsLibInstance.getNextFunctionName(null, sb, null)
                    && sb.Length > 0)
                {
                    string functionName = sb.ToString();

                    tFunction fc = new tFunction();
                    // The name is the lookup key, and the description comes back through the ref
                    // argument.
                    fc.Name = new tAsapString(functionName);

                    if (mSAsLibInstance.getFunction(null, ref fc) != TSAsLibReturnCode.OK)
                    {
                        RcLogger.Warn(this, string.Format("Unable to get the function \"{0}\" from the A2L file {1}.", fc.Name.Str ?? "[NULL]", mA2LFileName));
                        continue;
                    }

                    // A single builder is reused across all five lists. Each loop ends on an empty
                    // name.
                    StringBuilder chaname = new StringBuilder(256);

                    // The five loops below rely on the library writing the next name into the
                    // builder and leaving it empty at the end of each list.
                    List<string> theObjs = new List<string>();

                    //get all defined_CHARACTERISTIC
                    while (TSAsLibReturnCode.OK == mSAsLibInstance.getAFuncsNextDefChaName(null, functionName, chaname)
                        && 0 < chaname.Length)
                    {
                        // Names are appended in the order: defined characteristics, referenced
                        // characteristics, then input, output and local measurements. A name in
                        // two lists appears twice.
                        theObjs.Add(chaname.ToString());
                    }

                    //get all ref_characteristic
                    while (TSAsLibReturnCode.OK == mSAsLibInstance.getAFuncsNextRefChaName(null, functionName, chaname)
                        && 0 < chaname.Length)
                    {
                        theObjs.Add(chaname.ToString());
                    }

                    //get all in_measurement
                    while (TSAsLibReturnCode.OK == mSAsLibInstance.getAFuncsNextInMeaName(null, functionName, chaname)
                        && 0 < chaname.Length)
                    {
                        theObjs.Add(chaname.ToString());
                    }

                    //get all out_measurement
                    while (TSAsLibReturnCode.OK == mSAsLibInstance.getAFuncsNextOutMeaName(null, functionName, chaname)
                        && 0 < chaname.Length)
                    {
                        theObjs.Add(chaname.ToString());
                    }

                    //get all loc_measurement
                    while (TSAsLibReturnCode.OK == mSAsLibInstance.getAFuncsNextLocMeaName(null, functionName, chaname)
                        && 0 < chaname.Length)
                    {
                        theObjs.Add(chaname.ToString());
                    }

                    //store function
                    if (theObjs.Count > 0)
                    {
                        // Keyed by an A2LFG built from the function name and its description
                        // without quotes. Functions with no listed objects never reach this point.
                        A2LFG myFuncName = new A2LFG(functionName, fc.Description.Str.Trim('"'));
                        mA2LfgDict[myFuncName] = theObjs;
                    }
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(this, string.Format("An exception occurred while parsing the functions from the A2L file {0}.", mA2LFileName), e);
                return A2LParserRetVal.Error(string.Format("An error occurred while parsing the functions from the A2L {0}", mA2LFileName));
            }

            return A2LParserRetVal.Success;
        }

        /// <summary>
        /// Builds a KWPConfiguration from the module's KWP interface data, or returns null when
        /// there is none. Arrays are filled from the last index down, which gives the same order as
        /// a forward loop.
        /// </summary>
        private KWPConfiguration CreateNewKWPConfiguration(ModuleIfDataKWP ifDataKWP)
        {
            if (ifDataKWP == null)
            {
                return null;
            }

            // BaudDef and TimeDef are read without a null check. If either is null, this throws
            // and CreateKWPDeviceConfiguration returns null.
            KWPConfiguration.BaudRateType[] baudRateTypes = new KWPConfiguration.BaudRateType[ifDataKWP.pBlob.BaudDef.Length];

            for (int i = baudRateTypes.Length - 1; i >= 0; i--)
            {
                // Diagnostic mode and baud rate index are narrowed to byte, so values above 255
                // keep only their low byte.
                baudRateTypes[i] = new KWPConfiguration.BaudRateType(
                    (byte)ifDataKWP.pBlob.BaudDef[i].diagMode,
                    (byte)ifDataKWP.pBlob.BaudDef[i].ikBaudRate,
                    ifDataKWP.pBlob.BaudDef[i].baudeRate);
            }

            // Stays null when the file has no security access entries. The same holds for
            // kwpSources below.
            KWPConfiguration.SecurityAccessType[] securityAccessTypes = null;

            if (ifDataKWP.pBlob.SecurityAccess != null)
            {
                securityAccessTypes = new KWPConfiguration.SecurityAccessType[ifDataKWP.pBlob.SecurityAccess.Length];

                for (int i = ifDataKWP.pBlob.SecurityAccess.Length - 1; i >= 0; i--)
                {
                    securityAccessTypes[i] = new KWPConfiguration.SecurityAccessType(
                        ifDataKWP.pBlob.SecurityAccess[i].accessMode,
                        ifDataKWP.pBlob.SecurityAccess[i].seedAndKeyMethod,
                        ifDataKWP.pBlob.SecurityAccess[i].delayTime);
                }
            }

            // One timing entry per TimeDef element, copied field by field.
            KWPConfiguration.TimeDefType[] timeDefTypes = new KWPConfiguration.TimeDefType[ifDataKWP.pBlob.TimeDef.Length];

            for (int i = ifDataKWP.pBlob.TimeDef.Length - 1; i >= 0; i--)
            {
                timeDefTypes[i] = new KWPConfiguration.TimeDefType(
                    ifDataKWP.pBlob.TimeDef[i].p1Max,
                    ifDataKWP.pBlob.TimeDef[i].p2Min,
                    ifDataKWP.pBlob.TimeDef[i].p2Max,
                    ifDataKWP.pBlob.TimeDef[i].p3Min,
                    ifDataKWP.pBlob.TimeDef[i].p3Max,
                    ifDataKWP.pBlob.TimeDef[i].p4Min);
            }

            // Source names lose their surrounding quotes.
            KWPConfiguration.KWPSource[] kwpSources = null;

            if (ifDataKWP.SourceKWP != null)
            {
                kwpSources = new KWPConfiguration.KWPSource[ifDataKWP.SourceKWP.Length];

                for (int i = ifDataKWP.SourceKWP.Length - 1; i >= 0; i--)
                {
                    kwpSources[i] = new KWPConfiguration.KWPSource(
                        ifDataKWP.SourceKWP[i].sourceName.Str.Trim('"'),
                        ifDataKWP.SourceKWP[i].QPBlob.maxNoOfSignals,
                        ifDataKWP.SourceKWP[i].QPBlob.blockModeIdentifier);
                }
            }

            DevicePage iRamFlashDirectionCopyingMode;

            // The 16 variant maps to the reference page, the 32 variant to the working page, and
            // anything else to Unkw.
            switch (ifDataKWP.pBlob.FlashCopy.modeCopyFlashIntoRam)
            {
                case TCopyFlashIntoRam.COPY_FLASH_INTO_RAM_16:
                    iRamFlashDirectionCopyingMode = DevicePage.RefPage;
                    break;
                case TCopyFlashIntoRam.COPY_FLASH_INTO_RAM_32:
                    iRamFlashDirectionCopyingMode = DevicePage.WorkPage;
                    break;
                default:
                    iRamFlashDirectionCopyingMode = DevicePage.Unkw;
                    break;
            }

            DevicePage iFlashRamDirectionCopyingMode;

            // The 64 variant maps to the reference page, the 128 variant to the working page, and
            // anything else to Unkw.
            switch (ifDataKWP.pBlob.FlashCopy.modeCopyRamIntoFlash)
            {
                case TCopyRamIntoFlash.COPY_RAM_INTO_FLASH_64:
                    iFlashRamDirectionCopyingMode = DevicePage.RefPage;
                    break;
                case TCopyRamIntoFlash.COPY_RAM_INTO_FLASH_128:
                    iFlashRamDirectionCopyingMode = DevicePage.WorkPage;
                    break;
                default:
                    iFlashRamDirectionCopyingMode = DevicePage.Unkw;
                    break;
            }

            sPage sPageRAM;
            // The SERAM array needs more than 3 entries. Element 0 is the start address and
            // element 2 the end address, so the size is end - start + 1. Example: start 0x1000 and
            // end 0x1FFF give 0x1000 bytes.
            if ((ifDataKWP.pBlob.Seram.seram != null) && (ifDataKWP.pBlob.Seram.seram.Length > 3))
            {
                // The RAM page is the reference page. Its init type is the RAM-to-flash mode cast
                // to sPage.InitByType, so the cast relies on the two enums sharing numeric values.
                sPageRAM = new sPage(
                DevicePage.RefPage,
                (sPage.InitByType)iFlashRamDirectionCopyingMode,
                0x00,
                (uint)ifDataKWP.pBlob.Seram.seram[0],
                (uint)(ifDataKWP.pBlob.Seram.seram[2] - ifDataKWP.pBlob.Seram.seram[0] + 1)
                );
            }
            else
            {
                sPageRAM = new sPage();
            }

            sPage sPageFLASH;
            // The flash page covers the same address range as the RAM page. It differs only in
            // page kind and in taking the flash-to-RAM mode.
            if ((ifDataKWP.pBlob.Seram.seram != null) && (ifDataKWP.pBlob.Seram.seram.Length > 3))
                sPageFLASH = new sPage(
                    DevicePage.WorkPage,
                (sPage.InitByType)iRamFlashDirectionCopyingMode,
                    0x00,
                    (uint)ifDataKWP.pBlob.Seram.seram[0],
                    (uint)(ifDataKWP.pBlob.Seram.seram[2] - ifDataKWP.pBlob.Seram.seram[0] + 1));
            else
                sPageFLASH = new sPage();

            // The EPK is passed with any quotes intact, unlike in XCP. MSB_LAST means little
            // endian and every other value big endian. The routine number, ECU address, tester
            // address and diagnostic mode are narrowed to byte.
            return new KWPConfiguration(
                Module.ModPar.Epk,
                ifDataKWP.pBlob.Checksum.resultChecksumRoutine,
                (byte)ifDataKWP.pBlob.Checksum.numberLocalRoutine,
                ifDataKWP.pBlob.Checksum.rncResult,
                ifDataKWP.pBlob.byteOrder == TIFDByteOrder.MSB_LAST ? ByteOrderType.LittleEndian : ByteOrderType.BigEndian,
                (byte)ifDataKWP.pBlob.ecuAddress,
                (byte)ifDataKWP.pBlob.testerAddress,
                (byte)ifDataKWP.pBlob.FlashCopy.diagnosticMode,
                baudRateTypes,
                securityAccessTypes,
                timeDefTypes,
                kwpSources,
                sPageRAM,
                sPageFLASH
                );
        }

        /// <summary>
        /// Builds a CCPConfiguration from the module's CCP interface data, or returns null when
        /// there is none. A null array or an index past an array's end throws, and
        /// CreateCCPDeviceConfiguration turns that into a logged null result.
        /// </summary>
        private CCPConfiguration CreateNewCCPConfiguration(ModuleIfDataCCP ifDataCCP)
        {
            if (ifDataCCP == null)
            {
                return null;
            }

            // Set by the loop below and passed on as supportSeedKey.
            bool simulator = false;

            // Any non-empty seed/key entry turns on seed and key support for CCP.
            for (int i = ifDataCCP.seedKey.Length - 1; i >= 0; i--)
            {
                if (ifDataCCP.seedKey[i].Str.Trim('"').Length > 0)
                {
                    simulator = true;
                    break;
                }
            }

            CalcChecksumType calcChecksumType = CalcChecksumType.ADD16;

            // The slave-engine flag is masked off before the comparison, so it cannot hide a CRC
            // selection. Any other procedure stays ADD16.
            long tempChecksum = ifDataCCP.pBlob.checksumParam.checksumCalcProc & ~(uint)ChecksumParam.ChecksumCalcProc.INT_IS_CCP_SLAVE_ENGINE;

            // A procedure value that combines ADDTO_WORD_UNSIGNED_CRC with INT_IS_CCP_SLAVE_ENGINE
            // still selects CRC16 after the mask.
            if (tempChecksum == (uint)ChecksumParam.ChecksumCalcProc.ADDTO_WORD_UNSIGNED_CRC)
            {
                calcChecksumType = CalcChecksumType.CRC16;
            }

            bool supportSeedKey = simulator;

            List<DAQSource> daqSources = new List<DAQSource>();

            // Raster[i] is indexed in parallel with SourceCCP[i]. A Raster array shorter than
            // SourceCCP throws and makes the whole CCP configuration return null.
            for (int i = ifDataCCP.SourceCCP.Length - 1; i >= 0; i--)
            {
                // get all source CCP from a2l
                tSource_CCP sourceCCP = ifDataCCP.SourceCCP[i];

                // The name comes from the source and the short display name from the raster at the
                // same index.
                daqSources.Add(new DAQSource(
                    sourceCCP.sourceName.Str.Trim('"'),
                    ifDataCCP.Raster[i].shortDisplayName.Str.Trim('"'),
                    sourceCCP.QP.canIdFixed,
                    sourceCCP.QP.numberDAQList,
                    sourceCCP.rate,
                    sourceCCP.scalingUnit,
                    sourceCCP.QP.lengthDAQList
                ));
            }

            // The byte order value 1 means little endian. Every other value is treated as big
            // endian.
            var byteOrderType = ifDataCCP.pBlob.byteOrder == 1 ? ByteOrderType.LittleEndian : ByteOrderType.BigEndian;
            var logAddress = ifDataCCP.pBlob.logicalCCPAddress;
            // The transmit ID goes first and the receive ID second.
            var canIdValue = new uint[]
            {
                ifDataCCP.pBlob.canMessageIdTx,
                ifDataCCP.pBlob.canMessageIdRx,
            };
            //sort by raster
            daqSources.Sort(RasterComparer);
            // The array keeps the order set by the CCP overload of RasterComparer, which the
            // compiler picks from the element type.
            var listDAQSource = daqSources.ToArray();

            // The CCP reference page always comes from DefinedPages[0]. An empty array throws
            // here.
            sPage sPage1 = new sPage(
                DevicePage.RefPage,
                sPage.InitByType.Tool,
                (byte)ifDataCCP.pBlob.DefinedPages[0].addressExtension,
                ifDataCCP.pBlob.DefinedPages[0].baseAddress,
                ifDataCCP.pBlob.DefinedPages[0].numberOfBytes
                );
            // With only one defined page, the working page reuses the reference page.
            sPage sPage2 = sPage1;
            if (ifDataCCP.pBlob.DefinedPages.Length > 1)
            {
                // A memoryPageRAM_INIT_BY_TOOL value of 1 selects InitByType.Device, and any other
                // value selects Tool.
                sPage2 = new sPage(
                    DevicePage.WorkPage,
                    ifDataCCP.pBlob.DefinedPages[1].memoryPageRAM_INIT_BY_TOOL == 1 ? sPage.InitByType.Device : sPage.InitByType.Tool,
                    (byte)ifDataCCP.pBlob.DefinedPages[1].addressExtension,
                    ifDataCCP.pBlob.DefinedPages[1].baseAddress,
                    ifDataCCP.pBlob.DefinedPages[1].numberOfBytes
                    );
            }
            // initial configuration
            var retVal = new CCPConfiguration(
                Module.ModPar.Epk,
                byteOrderType,
                logAddress,
                canIdValue,
                listDAQSource,
                sPage1,
                sPage2,
                supportSeedKey,
                calcChecksumType);

            // parse additional CMDs for configuration
            for (int i = ifDataCCP.pBlob.OptionalCmds.Length - 1; 0 <= i; i--)
            {
                // The raw code is cast first so that Enum.IsDefined can check it.
                CmdCodes cmd = (CmdCodes)ifDataCCP.pBlob.OptionalCmds[i];

                // Unknown command codes are logged and skipped, so the rest of the configuration
                // still builds.
                if (!Enum.IsDefined(typeof(CmdCodes), cmd))
                {
                    MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strUnknownCmdCode, DeviceConfiguration.DeviceConfigIDs.CCP, cmd), null);
                    continue;
                }

                // Recording a command adds its code as a key with a null value, and a repeated
                // code is stored once.
                retVal.OptionalCMDs[(uint)cmd] = null;
            }

            return retVal;
        }
        /// <summary>
        /// Orders CCP sources for the raster sort: any source with ScalingUnit above 100 sorts
        /// after the other one, and the remaining sources sort by descending ScalingUnit. Example:
        /// units 4, 1 and 120 come out as 4, 1, 120. When both are above 100 the first argument
        /// always wins "greater", so their relative order is not stable.
        /// </summary>
        private static int RasterComparer(DAQSource srcX, DAQSource srcY)
        {
            if (srcX.ScalingUnit > 100)
                return 1;
            if (srcY.ScalingUnit > 100)
                return -1;
            if (srcX.ScalingUnit < srcY.ScalingUnit)
                return 1;
            if (srcX.ScalingUnit > srcY.ScalingUnit)
                return -1;
            return 0;
        }

        /// <summary>
        /// Orders XCP sources by the product TimeCyle * TimeUnit, largest first. Example: cycle 10
        /// with unit 3 (product 30) sorts ahead of cycle 5 with unit 2 (product 10).
        /// </summary>
        private static int RasterComparer(XCPConfiguration.DAQSource srcX, XCPConfiguration.DAQSource srcY)
        {
            if ((srcX.TimeCyle * srcX.TimeUnit) < (srcY.TimeCyle * srcY.TimeUnit))
                return 1;
            if ((srcX.TimeCyle * srcX.TimeUnit) > (srcY.TimeCyle * srcY.TimeUnit))
                return -1;
            return 0;
        }

        /// <summary>
        /// Builds an XCPConfiguration from the module's XCP interface data, or returns null when
        /// there is none. It picks the transport and address, assigns DAQ lists to events, and
        /// reads memory segments for pages, address maps and the checksum type. It then derives the
        /// timestamp timer and registers optional commands. A missing transport or missing events
        /// only raise a warning dialog, and the build continues.
        /// </summary>
        private XCPConfiguration CreateNewXCPConfiguration(ModuleIfDataXCP ifDataXCP)
        {
            if (ifDataXCP == null)
            {
                return null;
            }

            // Defaults that remain when the file declares nothing: no address, port 0, UDP, big
            // endian, no seed and key, zero timings and no system timer.
            ushort port = 0;
            string addressAsString = String.Empty;
            XCPConfiguration.Protocol protocol = XCPConfiguration.Protocol.Udp;
            ByteOrderType byteOrderType = ByteOrderType.BigEndian;
            bool supportSeedKey = false;
            uint[] timings = new uint[7];
            UInt64 systemTimer = 0;

            // default (if nothing is declared in the a2l file) 1 byte variable = 1 byte memory size
            XCPConfiguration.AddressMapping addressMappings = new XCPConfiguration.AddressMapping();

            // default (if nothing is declared in the a2l file)
            CalcChecksumType calcChecksum = CalcChecksumType.ADD16;

            StringBuilder sb = new StringBuilder(256);
            List<tMemorySegment> memSegments = new List<tMemorySegment>();

            // init
            XcpPage workPage = new XcpPage();
            sPage sPage1 = new sPage();
            sPage sPage2 = new sPage();

            // Checked in the order UDP address, UDP host name, TCP address, TCP host name, and the
            // first flag that is set wins.
            if (ifDataXCP.xcpOnUdp.address == true)
            {
                addressAsString = ifDataXCP.xcpOnUdp.addressParam.Str.Trim('"');
                port = (ushort)ifDataXCP.xcpOnUdp.port;
                protocol = XCPConfiguration.Protocol.Udp;
            }
            else if (ifDataXCP.xcpOnUdp.hostName == true)
            {
                addressAsString = ifDataXCP.xcpOnUdp.hostNameParam.Str.Trim('"');
                port = (ushort)ifDataXCP.xcpOnUdp.port;
                protocol = XCPConfiguration.Protocol.Udp;
            }
            else if (ifDataXCP.xcpOnTcp.address == true)
            {
                addressAsString = ifDataXCP.xcpOnTcp.addressParam.Str.Trim('"');
                port = (ushort)ifDataXCP.xcpOnTcp.port;
                protocol = XCPConfiguration.Protocol.Tcp;
            }
            else if (ifDataXCP.xcpOnTcp.hostName == true)
            {
                addressAsString = ifDataXCP.xcpOnTcp.hostNameParam.Str.Trim('"');
                port = (ushort)ifDataXCP.xcpOnTcp.port;
                protocol = XCPConfiguration.Protocol.Tcp;
            }
            else
            {
                // With no transport declared, the dialog is shown and the build continues with the
                // defaults above.
                TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, App.Properties.Resources.strA2LConfMissingIPMsg, App.Properties.Resources.strA2LConfMissingIPDesc, TaskDialogButtons.OK, SysIcons.Warning);
            }

            // Only MSB_FIRST and MSB_LAST are mapped, and any other value keeps BigEndian.
            TByteOrder byteOrder = ifDataXCP.protocolLayer.byteOrder;

            switch (byteOrder)
            {
                case TByteOrder.MSB_FIRST:
                    byteOrderType = ByteOrderType.BigEndian;
                    break;
                case TByteOrder.MSB_LAST:
                    byteOrderType = ByteOrderType.LittleEndian;
                    break;
            }

            // Any non-empty name of an external seed and key function turns on seed and key
            // support.
            if (ifDataXCP.protocolLayer.optional.seedAndKeyExternalFunction.Str.Trim('"').Length > 0)
            {
                supportSeedKey = true;
            }

            int evtCnt = ifDataXCP.daq.optional.events.Length;

            if (evtCnt == 0)
            {
                // With no events, no DAQ source can be built.
                TaskDialog.MessageBox(TaskDialog.MainFormHandle, Application.ProductName, App.Properties.Resources.strA2LConfMissingEvtMsg, App.Properties.Resources.strA2LConfMissingEvtDesc, TaskDialogButtons.OK, SysIcons.Warning);
            }

            // Maps each event channel index to the DAQ list number that serves it, with -1 meaning
            // unassigned. Every later pass relies on -1 being the only "free" marker.
            int[] Evt2Daq = new int[evtCnt];

            for (int e = 0; e < evtCnt; e++)
            {
                Evt2Daq[e] = -1;
            }

            // The first pass binds the DAQ lists that name a fixed event, so those take priority
            // over the free lists assigned in the next pass. A fixed event index at or beyond
            // evtCnt throws IndexOutOfRangeException.
            foreach (tDaqList iDAQ in ifDataXCP.daq.optional.daqs)
            {
                tDaqList daq = iDAQ;

                // A fixed list overwrites the slot of its event, so when two lists fix the same
                // event the later one keeps it.
                if (daq.optional.eventFixed)
                {
                    Evt2Daq[daq.optional.eventFixedParam] = (int)daq.daqListNumber;
                }
            }

            // Each non-fixed DAQ list, in file order, claims the first event slot that is still
            // -1.
            foreach (tDaqList iDAQ in ifDataXCP.daq.optional.daqs)
            {
                tDaqList daq = iDAQ;

                if (daq.optional.eventFixed == false)
                {
                    // Example with 3 events and list numbers 0, 1 and 2, where list 0 is fixed to
                    // event 2: the first pass gives [-1, -1, 0] and this pass gives [1, 2, 0]. A
                    // free list that finds no -1 slot stays unassigned.
                    for (int i = 0; i < evtCnt; i++)
                    {
                        if (Evt2Daq[i] == -1)
                        {
                            Evt2Daq[i] = (int)daq.daqListNumber;
                            break;
                        }
                    }
                }
            }

            List<XCPConfiguration.DAQSource> myDAQSources = new List<XCPConfiguration.DAQSource>();

            // Sources are made only for events with an assigned list, in event order, before the
            // raster sort.
            for (int i = 0; i < evtCnt; i++)
            {
                if (Evt2Daq[i] != -1)
                {
                    tEvent evt = ifDataXCP.daq.optional.events[i];
                    // Evt2Daq holds daqListNumber, but here it is used as a position in the daqs
                    // array. The two must match, or this picks a different list or throws.
                    tDaqList daq = ifDataXCP.daq.optional.daqs[Evt2Daq[i]];

                    string name = evt.eventChannelName.Str.Trim('"');
                    string shortName = evt.eventChannelShortName.Str.Trim('"');
                    int daqNumber = Evt2Daq[i];
                    uint evtNumber = evt.eventChannelNumber;
                    // When the file does not declare MAX_ODT or MAX_ODT_ENTRIES, 252 is used for
                    // each.
                    uint maxOdt = daq.optional.maxOdt == false ? 252 : (uint)daq.optional.maxOdtParam;
                    uint maxOdtEntires = daq.optional.maxOdtEntries == false ? 252 : (uint)daq.optional.maxOdtEntriesParam;
                    // timeCycle and timeUnit drive the XCP overload of RasterComparer.
                    byte timeCycle = evt.timeCycle; //raster
                    byte timeUnit = evt.timeUnit;
                    byte priority = evt.priority;

                    var daqSource = new XCPConfiguration.DAQSource(
                        name,
                        shortName,
                        (uint)daqNumber,
                        evtNumber,
                        maxOdt,
                        maxOdtEntires,
                        timeCycle,
                        timeUnit,
                        priority);

                    myDAQSources.Add(daqSource);
                }
            }

            // Sorting must follow the loop that builds the list, so the configuration receives
            // sources ordered by raster from slowest to fastest.
            myDAQSources.Sort(RasterComparer);

            // This enumerator was already run to its end by ParseMemorySegments when Parse ran
            // first. Whether it restarts here depends on SAsLib, so memSegments may come back
            // empty.
            while (TSAsLibReturnCode.OK == mSAsLibInstance.getNextMemorySegmentName(null, sb, null)
                && sb.Length > 0)
            {
                tMemorySegment memSegment = new tMemorySegment();
                memSegment.Name.Str = sb.ToString();

                if (TSAsLibReturnCode.OK == mSAsLibInstance.getMemorySegment(null, ref memSegment))
                {
                    // Segments are kept in memSegments even without XCP data, for the working page
                    // search after the loop.
                    memSegments.Add(memSegment);

                    // Requests the interface data block named XCP for this segment.
                    tObjIfData tempData = new tObjIfData("XCP", string.Empty);

                    try
                    {
                        // A segment without XCP interface data is skipped. tempData is disposed
                        // here and again in the finally block, so the Dispose calls must tolerate
                        // a second call.
                        if (mSAsLibInstance.getMemSegIfData(memSegment.Name.Str, ref tempData) != TSAsLibReturnCode.OK)
                        {
                            tempData.Dispose();
                            continue;
                        }

                        XcpSegment segment = tempData.xcpSegment;

                        // Each address map becomes an AddressMap tagged with the segment number
                        // and is appended to addressMappings.
                        if (segment.optional.numberAddressMaps > 0)
                        {
                            foreach (XcpAddressMapping addrMap in segment.optional.xcpAddressMaps)
                            {
                                addressMappings.Add(new XCPConfiguration.AddressMap((uint)addrMap.sourceAddress, (uint)addrMap.destinationAddress, (uint)addrMap.length, segment.segmentNumber, -1));
                            }
                        }

                        // Within and across segments the last matching page wins. Each reference
                        // page replaces sPage1, and each other page replaces sPage2 and workPage.
                        if (segment.optional.numberPages > 0)
                        {
                            foreach (XcpPage tPage in segment.optional.xcpPages)
                            {
                                // verify for reference page
                                if (tPage.xcpWriteAccess == XcpAccessType.XCP_RAM_READ_ECU)
                                {
                                    if (segment.numberOfPages > 0) // set the checksum
                                    {
                                        // Checksum types not listed here keep the ADD16 default or
                                        // the value from an earlier segment.
                                        switch (segment.optional.checksumParam.checksumType)
                                        {
                                            case ChecksumType.CRC_16:
                                            case ChecksumType.CRC_16_CITT:
                                                calcChecksum = CalcChecksumType.CRC16;
                                                break;
                                            case ChecksumType.ADD_44:
                                                calcChecksum = CalcChecksumType.ADD16;
                                                break;
                                            case ChecksumType.CRC_32:
                                                calcChecksum = CalcChecksumType.CRC32;
                                                break;
                                        }
                                    }

                                    // Flags start empty, and memory types not listed here leave
                                    // them empty.
                                    sPage.Flags pageFlags = 0;

                                    switch (memSegment.MemoryType)
                                    {
                                        case tMemorySegment.tMemoryType.MS_MEMORY_TYPE_EEPROM:
                                        case tMemorySegment.tMemoryType.MS_MEMORY_TYPE_FLASH:
                                            pageFlags |= sPage.Flags.NVRAM;
                                            break;
                                        case tMemorySegment.tMemoryType.MS_MEMORY_TYPE_RAM:
                                        case tMemorySegment.tMemoryType.MS_MEMORY_TYPE_REGISTER:
                                            pageFlags |= sPage.Flags.RAM;
                                            break;
                                        case tMemorySegment.tMemoryType.MS_MEMORY_TYPE_ROM:
                                            pageFlags |= sPage.Flags.ROM;
                                            break;
                                    }

                                    // The reference page takes the segment's address and size and
                                    // the page number from the XCP data.
                                    sPage1 = new sPage(
                                        DevicePage.RefPage,
                                        sPage.InitByType.Ecu,
                                        0x00,
                                        memSegment.Address,
                                        memSegment.Size,
                                        0x00,
                                        tPage.pageNumber,
                                        pageFlags);
                                }
                                else
                                {
                                    // Remembered for the working page search after the loop.
                                    workPage = tPage;
                                    sPage2 = new sPage(
                                        DevicePage.WorkPage,
                                        sPage.InitByType.Ecu,
                                        0x00,
                                        memSegment.Address,
                                        memSegment.Size,
                                        0x00,
                                        workPage.pageNumber,
                                        sPage.Flags.RAM);
                                }
                            }
                        }
                    }
                    finally
                    {
                        tempData.Dispose();
                    }
                }
            }

            // Address mappings are sorted only after all segments have contributed, so the order
            // in which segments appear in the file does not matter.
            addressMappings.Sort();

            // work page
            if (workPage.ecuAccess != EcuAccessType.XCP_NO_ECU_ACCESS)
            {
                // Runs only when the remembered working page allows ECU access. The search goes
                // from the end, so the last program RAM segment wins and replaces the working page
                // built in the loop. Its init type follows initSegment.
                for (int i = memSegments.Count - 1; i >= 0; i--)
                {
                    tMemorySegment memSegment = memSegments[i];

                    if (memSegment.PrgType == tMemorySegment.tPrgType.MS_PRG_TYPE_PRG && memSegment.MemoryType == tMemorySegment.tMemoryType.MS_MEMORY_TYPE_RAM)
                    {
                        sPage2 = new sPage(
                            DevicePage.WorkPage,
                            workPage.initSegment ? sPage.InitByType.Device : sPage.InitByType.Tool,
                            0x00,
                            memSegment.Address,
                            memSegment.Size,
                            0x00,
                            workPage.pageNumber,
                            sPage.Flags.RAM);

                        break;
                    }
                }
            }

            // The seven protocol timings t1 to t7 go to indices 0 to 6.
            timings[0] = ifDataXCP.protocolLayer.t1;
            timings[1] = ifDataXCP.protocolLayer.t2;
            timings[2] = ifDataXCP.protocolLayer.t3;
            timings[3] = ifDataXCP.protocolLayer.t4;
            timings[4] = ifDataXCP.protocolLayer.t5;
            timings[5] = ifDataXCP.protocolLayer.t6;
            timings[6] = ifDataXCP.protocolLayer.t7;

            UInt64 timestampValue = 0;
            uint timestampTicks = 0;
            uint timestampByteSize = 0;
            uint timestampMultiplier = 0;

            if (ifDataXCP.daq.optional.timestampSupported == true)
            {
                // The raw timestamp parameters are passed on to the configuration as well as used
                // for the derived timer.
                timestampTicks = ifDataXCP.daq.optional.timestampSupportedParam.timestampTicks;
                timestampByteSize = (uint)ifDataXCP.daq.optional.timestampSupportedParam.timestampSize;
                // timestampMultiplier receives the resolution's enum value as a number.
                timestampMultiplier = (uint)ifDataXCP.daq.optional.timestampSupportedParam.timestampResolution;

                // systemTimer is the tick rate per second scaled by 10. Example: the 1US unit
                // gives 10,000,000, and with timestampTicks = 2 that becomes 20,000,000. Units not
                // listed leave 0, which makes the product 0.
                switch (ifDataXCP.daq.optional.timestampSupportedParam.timestampResolution)
                {
                    case TimestampResolution.TIMESTAMP_UNIT_10NS:
                        systemTimer = 1000000000;
                        break;
                    case TimestampResolution.TIMESTAMP_UNIT_100NS:
                        systemTimer = 100000000;
                        break;
                    case TimestampResolution.TIMESTAMP_UNIT_1US:
                        systemTimer = 10000000;
                        break;
                    case TimestampResolution.TIMESTAMP_UNIT_10US:
                        systemTimer = 1000000;
                        break;
                    case TimestampResolution.TIMESTAMP_UNIT_100US:
                        systemTimer = 100000;
                        break;
                    case TimestampResolution.TIMESTAMP_UNIT_1MS:
                        systemTimer = 10000;
                        break;
                    case TimestampResolution.TIMESTAMP_UNIT_10MS:
                        systemTimer = 1000;
                        break;
                    case TimestampResolution.TIMESTAMP_UNIT_100MS:
                        systemTimer = 100;
                        break;
                    case TimestampResolution.TIMESTAMP_UNIT_1S:
                        systemTimer = 10;
                        break;
                    case TimestampResolution.TIMESTAMP_UNIT_1PS:
                        systemTimer = 1;
                        break;
                }

                // The multiplication runs in UInt64, so large tick counts can wrap around without
                // raising an error.
                systemTimer = systemTimer * timestampTicks;

                // A 1-byte timestamp disables the system timer. The other sizes set timestampValue
                // to 2^(8 * size / 2), for example 0x10000 for 4 bytes.
                switch (ifDataXCP.daq.optional.timestampSupportedParam.timestampSize)
                {
                    case TimestampSize.XCP_TIMESTAMP_1_BYTE_SIZE:
                        // A 1-byte timestamp also leaves timestampValue at 0.
                        systemTimer = 0;
                        break;
                    case TimestampSize.XCP_TIMESTAMP_2_BYTE_SIZE:
                        timestampValue = 0x100;
                        break;
                    case TimestampSize.XCP_TIMESTAMP_4_BYTE_SIZE:
                        timestampValue = 0x10000;
                        break;
                    case TimestampSize.XCP_TIMESTAMP_8_BYTE_SIZE:
                        timestampValue = 0x100000000;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Without timestamp support, systemTimer and timestampValue both stay 0.
                systemTimer = 0;
            }

            // MAX_CTO is narrowed to a byte and MAX_DTO to a ushort. Larger values from the file
            // are truncated silently.
            byte _maxCto = (byte)ifDataXCP.protocolLayer.maxCto;
            ushort _maxDto = (ushort)ifDataXCP.protocolLayer.maxDto;
            bool _slaveBlockModeSup = ifDataXCP.protocolLayer.optional.communicationModeSupported.slave;
            bool _masterBlockModeSup = ifDataXCP.protocolLayer.optional.communicationModeSupported.master;
            // Stays 0 when the granularity is not one of the three listed.
            int _addrGran = 0;

            AddressGranularity addressGranularity = ifDataXCP.protocolLayer.addressGranularity;

            switch (addressGranularity)
            {
                case AddressGranularity.ADDRESS_GRANULARITY_BYTE:
                    _addrGran = 0x00000001;
                    break;
                case AddressGranularity.ADDRESS_GRANULARITY_WORD:
                    _addrGran = 0x00000002;
                    break;
                case AddressGranularity.ADDRESS_GRANULARITY_DWORD:
                    _addrGran = 0x00000004;
                    break;
            }

            // The EPK loses its quotes here, unlike in CCP and KWP.
            var _xcpConfiguration = new XCPConfiguration(
                Module.ModPar.Epk.Trim('"'),          // Epromkenner
                ifDataXCP.protocolLayer.version,
                addressAsString,          // IP-Adresse
                port,            // Port
                myDAQSources.ToArray(),      // Raster DAQ
                addressMappings,          // Address Mapping
                protocol,      // Kommunikationsprotokoll
                supportSeedKey,          // SEED & KEY
                timings,          // Timings
                systemTimer,         // System timer
                timestampValue,         // Timestamp Wert
                _maxCto,         // MAX_CTO (Byte)
                _maxDto,         // MAX_DTO (Byte)
                _slaveBlockModeSup,         // Block Type Transfer Slave
                _masterBlockModeSup,         // Block Type Transfer Master
                _addrGran, 				// Address Granularity (Byte, Word, Double Word)
                byteOrderType, // Byteorder
                calcChecksum, // Checksummenberechnungsprozedur
                sPage1,    // Reference Page
                sPage2,    // Working Page
                ifDataXCP.timeCorrelation, // Time_Correlation
                timestampTicks,
                timestampByteSize,
                timestampMultiplier
                );

            // get optional commands
            for (int i = ifDataXCP.protocolLayer.optional.optionalCmds.Length - 1; i >= 0; i--)
            {
                string cmdName = ifDataXCP.protocolLayer.optional.optionalCmds[i].functionName.Str;

                try
                {
                    // Enum.Parse matches the exact command name, case-sensitive. Names not in
                    // CmdCodes only log a warning and do not stop the build.
                    var cmdCode = (XCPConfiguration.CmdCodes)Enum.Parse(typeof(XCPConfiguration.CmdCodes), cmdName);
                    // As in CCP, the command code is added as a key with a null value.
                    _xcpConfiguration.OptionalCMDs[(uint)cmdCode] = null;
                }
                catch (ArgumentException)
                {
                    MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strUnknownCmdCode, DeviceConfiguration.DeviceConfigIDs.XCP, cmdName), null);
                    continue;
                }
            }

            //be sure at least following optional commands are setted
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_CONNECT] = null;
            // These entries are added after the file's list, so they exist whatever the file
            // declares. A command already present keeps its single entry.
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_DISCONNECT] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_GET_STATUS] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_SYNCH] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_DOWNLOAD] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_SET_CAL_PAGE] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_GET_CAL_PAGE] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_CLEAR_DAQ_LIST] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_SET_DAQ_PTR] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_WRITE_DAQ] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_SET_DAQ_LIST_MODE] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_GET_DAQ_LIST_MODE] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_START_STOP_DAQ_LIST] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_START_STOP_SYNCH] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_PROGRAM_START] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_PROGRAM_CLEAR] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_PROGRAM] = null;
            _xcpConfiguration.OptionalCMDs[(uint)XCPConfiguration.CmdCodes.CMD_PROGRAM_RESET] = null;

            return _xcpConfiguration;
        }

        /// <summary>
        /// Used when a measurement carries the address uint.MaxValue. It tries the CCP, then
        /// KWP2000, then DIM interface data, in that order, and returns the first address found. If
        /// none is found it returns uint.MaxValue, so the caller keeps the same sentinel.
        /// </summary>
        private static uint GetMeasurementAddress(SAsLib provider, string measurementName)
        {
            // Looks up the measurement through getCharaIfData under three interface data names in
            // turn.
            tObjIfData ifData = new tObjIfData("ASAP1B_CCP", string.Empty);

            try
            {
                if (provider.getCharaIfData(measurementName, ref ifData) == TSAsLibReturnCode.OK)
                {
                    return ifData.Address;
                }

                // Each ifData is disposed before it is replaced, and the last one in finally. A
                // successful early return is still disposed by finally after Address has been
                // read.
                ifData.Dispose();
                ifData = new tObjIfData("ASAP1B_KWP2000", string.Empty);

                if (provider.getCharaIfData(measurementName, ref ifData) == TSAsLibReturnCode.OK)
                {
                    return ifData.Address;
                }

                ifData.Dispose();
                ifData = new tObjIfData("DIM", string.Empty);

                if (provider.getCharaIfData(measurementName, ref ifData) == TSAsLibReturnCode.OK)
                {
                    return ifData.Address;
                }
            }
            finally
            {
                ifData.Dispose();
            }

            // Reached only when none of the three lookups returned OK.
            return uint.MaxValue;
        }
        #endregion Private Methods
    }
}
