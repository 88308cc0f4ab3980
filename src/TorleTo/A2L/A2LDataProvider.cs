/*
 * Wraps an optional A2L parser and exposes its parsed data through properties that return an empty
 * value or null when no parser was supplied. RunWithFilter drives the main sequence: it
 * initializes the parser with the system constants, parses, then hands the same parser to each
 * filter in array order and gathers their messages. The first error at any stage ends the run and
 * is returned as the result. The static ValidateA2LFile overloads work without an instance and use
 * a separate SAsLibParser that is disposed after use. CreateDeviceConfiguration appends
 * parser-built configurations to the list that DeviceConfigurations exposes.
 */
using System;
using System.Collections.Generic;

using RaceCon.Common;
using RaceCon.Model;

using TorleTo.A2L.Filter;
using TorleTo.A2L.Parser;

namespace TorleTo.A2L
{
    public sealed class A2LDataProvider : IDisposable
    {
        #region Fields

        /// <summary>
        /// The only source of A2L data. It may be null, and every member checks for that and
        /// returns a fallback instead of throwing.
        /// </summary>
        private readonly A2LParser mA2LParser;

        #endregion
        #region Construction
        /// <summary>
        /// Null is accepted here and not checked, so the provider can exist without a parser.
        /// </summary>
        public A2LDataProvider(A2LParser a2LParser)
        {
            mA2LParser = a2LParser;
        }
        #endregion Construction
        #region Methods
        /// <summary>
        /// Disposes the parser only if it implements IDisposable; the parser is the provider's only
        /// field, so there is nothing else to release.
        /// </summary>
        public void Dispose()
        {
            var disposable = mA2LParser as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }
        #endregion Methods
        #region Properties

        public string A2LFileName
        {
            get
            {
                if (mA2LParser == null) return string.Empty;

                return mA2LParser.A2LFileName;
            }
        }

        public int MaxAnnotaionTextSize
        {
            get
            {
                if (mA2LParser == null) return 0;

                return mA2LParser.MaxAnnotaionTextSize;
            }
        }

        public A2LModule Module
        {
            get
            {
                // Unlike the dictionary properties below, this returns a new empty module rather
                // than null when there is no parser, so each such call yields a fresh instance.
                if (mA2LParser == null) return new A2LModule();

                return mA2LParser.Module;
            }
        }

        public A2LMeasurementDict Measurements
        {
            get
            {
                // This and the other collection properties return null without a parser, so
                // callers must check before enumerating.
                if (mA2LParser == null) return null;

                return mA2LParser.Measurements;
            }
        }

        public A2LCharacteristicDict Characteristics
        {
            get
            {
                if (mA2LParser == null) return null;

                return mA2LParser.Characteristics;
            }
        }

        public A2LCompuMethodDict ComputMethods
        {
            get
            {
                if (mA2LParser == null) return null;

                return mA2LParser.ComputMethods;
            }
        }

        public A2LAxisPtsDict A2LAxisPts
        {
            get
            {
                if (mA2LParser == null) return null;

                return mA2LParser.A2LAxisPts;
            }
        }

        public A2LRecordLayoutDict RecordLayouts
        {
            get
            {
                if (mA2LParser == null) return null;

                return mA2LParser.RecordLayouts;
            }
        }

        public A2LMemorySegmentDict MemorySegments
        {
            get
            {
                if (mA2LParser == null) return null;

                return mA2LParser.MemorySegments;
            }
        }

        public A2LfgDict A2LFunctionGroups
        {
            get
            {
                if(this.mA2LParser == null) return null;

                return this.mA2LParser.A2LFunctionGroups;
            }
        }

        public SortedDictionary<string, string> A2LNameToFgCache
        {
            get
            {
                if (this.mA2LParser == null) return null;

                return this.mA2LParser.A2LNameToFgCache;
            }
        }

        public A2LDeviceConfigurationList DeviceConfigurations
        {
            get
            {
                if (this.mA2LParser == null) return null;

                return mA2LParser.DeviceConfigurations;
            }
        }
        public A2LAnnotationDict A2LAnnotations
        {
            get
            {
                if(this.mA2LParser == null) return null;

                return this.mA2LParser.A2LAnnotations;
            }
        }

        public A2LConstantsDict A2lConstants
        {
            get
            {
                if (this.mA2LParser == null) return null;

                return this.mA2LParser.A2lConstants;
            }
        }

        #endregion

        #region Class methods

        public static bool ValidateA2LFile(string fileName)
        {
            A2LModule dummy;
            return ValidateA2LFile(fileName, out dummy);
        }

        /// <summary>
        /// Uses its own SAsLibParser for the file, independent of the instance parser, and the
        /// using block disposes it even if validation throws. The method returns true only when the
        /// validation result is not an error. moduleInfo receives whatever the validation assigns.
        /// </summary>
        public static bool ValidateA2LFile(string fileName, out A2LModule moduleInfo)
        {
            using (var a2lParser = new SAsLibParser(fileName))
            {
                var ret = a2lParser.ValidateA2LFile(out moduleInfo);
                return !ret.IsError;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Passing a null filter array means the data is initialized and parsed, and the method
        /// reports success with an empty message array.
        /// </summary>
        public A2LFilterResult RunWithoutFilter(A2LConstantsDict systemConstants, bool handleAsPlatformSensorBox)
        {
            return this.RunWithFilter(null, systemConstants, handleAsPlatformSensorBox);
        }

        /// <summary>
        ///  Perform filtering on the A2L data 
        /// </summary>
        /// <param name="a2LFilter">Filter instances</param>
        /// <param name="systemConstants">A list of system constants</param>
        /// <param name="handleAsPlatformSensorBox">Neccessary to store the EPK in the object. Set to true if check method is called within a dialog with a sensor box (a2lfile) preselected, false otherwise or within a set.</param>
        /// <returns>Filter result</returns>
        public A2LFilterResult RunWithFilter(IA2LFilter[] a2LFilter, A2LConstantsDict systemConstants, bool handleAsPlatformSensorBox)
        {
            if (this.mA2LParser != null)
            {
                // Initialization must come before Parse. An initialization error returns at once,
                // so Parse never runs on a parser that failed to initialize.
                var ret = this.mA2LParser.InitializeParserInstance(systemConstants, handleAsPlatformSensorBox);
                if (ret.IsError)
                {
                    return A2LFilterResult.Error(ret.Message);
                }

                ret = this.mA2LParser.Parse();
                if (!ret.IsError)
                {
                    if (a2LFilter != null)
                    {
                        // Apply the filters and collect their messages.
                        List<string> filterMessages = new List<string>();
                        // Filters run in array order, and each receives the same parser instance.
                        // For example, if filter A succeeds with message "x" and filter B fails,
                        // B's result is returned unchanged and "x" is dropped. Any filters after B
                        // do not run.
                        for (int i = 0; i < a2LFilter.Length; i++)
                        {
                            var ret2 = a2LFilter[i].PerformFiltering(this.mA2LParser);
                            if (ret2.IsError)
                            {
                                return ret2;
                            }

                            filterMessages.AddRange(ret2.FilterMessages);
                        }

                        return A2LFilterResult.Success(filterMessages.ToArray());
                    }
                    else
                    {
                        // No filters still gives an empty array rather than null, so callers can
                        // enumerate the messages without a null check.
                        return A2LFilterResult.Success(new string[0]);
                    }
                }
                else
                {
                    return A2LFilterResult.Error(ret.Message);
                }
            }
            else
            {
                return A2LFilterResult.Error("No A2L parser instance available.");
            }
        }

        public A2LCharacteristic GetSingleCharacteristic(string name)
        {
            if (this.mA2LParser == null) return null;

            return mA2LParser.GetSingleCharacteristic(name);
        }

        /// <summary>
        /// Each flag is tested on its own, so a combined value such as XCP | KWP creates both
        /// configurations. They are appended in the order XCP, CCP, KWP, and a null from the parser
        /// is skipped. The method returns true whenever a parser exists, even if nothing was added,
        /// and false only without one.
        /// </summary>
        public bool CreateDeviceConfiguration(DeviceConfigurationType typesToCreate)
        {
            if (this.mA2LParser != null)
            {
                if ((typesToCreate & DeviceConfigurationType.XCP) == DeviceConfigurationType.XCP)
                {
                    var xcpDeviceConfiguration = this.mA2LParser.CreateXCPDeviceConfiguration();
                    if (xcpDeviceConfiguration != null)
                    {
                        // Adds through the DeviceConfigurations property, so the configuration
                        // goes into the list the parser exposes.
                        this.DeviceConfigurations.Add(xcpDeviceConfiguration);
                    }
                }

                if ((typesToCreate & DeviceConfigurationType.CCP) == DeviceConfigurationType.CCP)
                {
                    var ccpDeviceConfiguration = this.mA2LParser.CreateCCPDeviceConfiguration();
                    if (ccpDeviceConfiguration != null)
                    {
                        this.DeviceConfigurations.Add(ccpDeviceConfiguration);
                    }
                }

                if ((typesToCreate & DeviceConfigurationType.KWP) == DeviceConfigurationType.KWP)
                {
                    var kwpDeviceConfiguration = this.mA2LParser.CreateKWPDeviceConfiguration();
                    if (kwpDeviceConfiguration != null)
                    {
                        this.DeviceConfigurations.Add(kwpDeviceConfiguration);
                    }
                }

                return true;
            }

            return false;
        }

        public A2LConstantsDict GetSystemConstants(string a2LFile)
        {
            if (this.mA2LParser == null)
            {
                // Without a parser this returns an empty dictionary whose keys compare
                // case-insensitively, never null.
                return new A2LConstantsDict(StringComparer.OrdinalIgnoreCase);
            }

            return this.mA2LParser.GetSystemConstants(a2LFile);
        }

        public void RefreshSystemConstantsFromA2L(string a2LFile)
        {
            // Without a parser this does nothing and reports nothing.
            if (this.mA2LParser != null)
            {
                this.mA2LParser.RefreshSystemConstantsFromA2L(a2LFile);
            }
        }

        /// <summary>
        /// This function is used to retrive the EPK value from a given A2L file name.
        /// Without a parser instance the file name is returned as EPK value.
        /// </summary>
        /// <param name="a2LFile">A2L-File name with or without path.</param>
        /// <returns>The EPK value of the A2L file.</returns>
        public string GetEPKAsFilename(string a2LFile)
        {
            if (this.mA2LParser == null)
            {
                return a2LFile;
            }

            return this.mA2LParser.GetEPKAsFilename(a2LFile);
        }

        #endregion
    }
}
