/*
 * Builds a readable diagnostic text for an exception by picking a formatter from its runtime type
 * and putting type-specific properties in front of a generic dump. GetExceptionInformation is the
 * public entry point. It tests the exception against a fixed, ordered chain of types and hands it
 * to one private Analyze method. Each Analyze method writes its own "Label: value" lines and then
 * appends the output of AnalyzeException. That output is the exception's ToString text followed by
 * either its Data entries or, through a recursive call back into GetExceptionInformation, the
 * analysis of its inner exception.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Collections;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Text;
using System.Threading;

namespace Common.ExceptionAnalyzer
{
    /// <summary>
    /// Holds no fields: every result is computed only from the exception passed in and the objects
    /// it references.
    /// </summary>
    public static class ExceptionAnalyzer
    {
        #region static methods

        /// <summary>
        /// Analyzes the exception information for different exceptions.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <returns></returns>
        public static string GetExceptionInformation(Exception ex)
        {
            // The checks run top to bottom and the first match wins, so a derived type must be
            // tested before its base. DuplicateWaitObjectException, ArgumentOutOfRangeException
            // and ArgumentNullException come before ArgumentException, and SocketException and
            // NetworkInformationException come before Win32Exception.
            if (ex is DuplicateWaitObjectException)
            {
                return AnalyzeDuplicateWaitObjectException(ex);
            }
            else if (ex is ArgumentOutOfRangeException)
            {
                return AnalyzeArgumentOutOfRangeException(ex);
            }
            else if (ex is ArgumentNullException)
            {
                return AnalyzeArgumentNullException(ex);
            }
            else if (ex is NetworkInformationException)
            {
                // NetworkInformationException derives from Win32Exception; testing it here keeps
                // it from falling into the Win32Exception branch below.
                return AnalyzeNetworkInformationException(ex);
            }
            else if (ex is SocketException)
            {
                return AnalyzeSocketException(ex);
            }
            else if (ex is ArgumentException)
            {
                // Reached by ArgumentException itself and by any subclass not tested above, which
                // then gets only the Parameter Name header.
                return AnalyzeArgumentException(ex);
            }
            else if (ex is Win32Exception)
            {
                // Win32Exception derives from ExternalException, so this test has to stay above
                // the ExternalException test; otherwise the native error code would be replaced by
                // the HRESULT.
                return AnalyzeWin32Exception(ex);
            }
            else if (ex is System.Runtime.InteropServices.SEHException)
            {
                // SEHException also derives from ExternalException and is tested first so it goes
                // to its own method.
                return AnalyzeSEHException(ex);
            }
            else if (ex is System.Runtime.InteropServices.ExternalException)
            {
                return AnalyzeExternalException(ex);
            }
            else if (ex is BadImageFormatException)
            {
                return AnalyzeBadImageFormatException(ex);
            }
            else if (ex is DllNotFoundException)
            {
                // DllNotFoundException and EntryPointNotFoundException both derive from
                // TypeLoadException, which is why both are tested before it.
                return AnalyzeDllNotFoundException(ex);
            }
            else if (ex is EntryPointNotFoundException)
            {
                return AnalyzeEntryPointNotFoundException(ex);
            }
            else if (ex is NotFiniteNumberException)
            {
                return AnalyzeNotFiniteNumberException(ex);
            }
            else if (ex is ObjectDisposedException)
            {
                return AnalyzeObjectDisposedException(ex);
            }
            else if (ex is TypeInitializationException)
            {
                return AnalyzeTypeInitializationException(ex);
            }
            else if (ex is TypeLoadException)
            {
                return AnalyzeTypeLoadException(ex);
            }
            else if (ex is FileLoadException)
            {
                return AnalyzeFileLoadException(ex);
            }
            else if (ex is FileNotFoundException)
            {
                // FileLoadException and FileNotFoundException are siblings under IOException, so
                // their relative order does not change the result.
                return AnalyzeFileNotFoundException(ex);
            }
            else if (ex is MissingSatelliteAssemblyException)
            {
                return AnalyzeMissingSatelliteAssemblyException(ex);
            }
            else if (ex is HostProtectionException)
            {
                // HostProtectionException is tested before SecurityException, so it keeps its own
                // one-line header.
                return AnalyzeHostProtectionException(ex);
            }
            else if (ex is SecurityException)
            {
                return AnalyzeSecurityException(ex);
            }
            else if (ex is PrivilegeNotHeldException)
            {
                return AnalyzePrivilegeNotHeldException(ex);
            }
            else if (ex is AbandonedMutexException)
            {
                return AnalyzeAbandonedMutexException(ex);
            }
            else if (ex is ThreadAbortException)
            {
                return AnalyzeThreadAbortException(ex);
            }
            else if (ex is ConfigurationException)
            {
                return AnalyzeConfigurationException(ex);
            }
            else
            {
                // Any other type ends here, and so does a null argument, because every "is" test
                // above is false for null.
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeException(Exception ex)
        {
            // A null exception yields string.Empty rather than throwing. This also ends the
            // inner-exception recursion below.
            if (ex != null)
            {
                // When Data has entries, this branch returns before the InnerException check. The
                // inner exception then appears only inside ex.ToString(), without a type-specific
                // header.
                if (ex.Data.Count > 0)
                {
                    StringBuilder additionalData = new StringBuilder("Additional Data:");
                    foreach (DictionaryEntry kvSet in ex.Data)
                    {
                        // The key is left-aligned and padded to 20 characters inside the quotes.
                        // For example, key "Port" with value 8080 gives a new line "  Key: 'Port
                        // '      Value: 8080".
                        additionalData.AppendFormat("{0}  Key: '{1,-20}'      Value: {2}", Environment.NewLine, kvSet.Key, kvSet.Value);
                    }
                    // Argument {1} is used twice, so one blank line separates the ToString text
                    // from the "Additional Data:" block.
                    return string.Format("{0}{1}{1}{2}", ex, Environment.NewLine, additionalData);
                }
                if (ex.InnerException != null)
                {
                    // Recursing through the dispatcher gives the inner exception its own
                    // type-specific header. The depth follows the InnerException chain, and each
                    // level's ToString text already repeats the text of the levels below it.
                    return string.Format("{0}{1}{1}{2}", ex, Environment.NewLine, GetExceptionInformation(ex.InnerException));
                }
                else
                {
                    return ex.ToString();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Analyzes the argument exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeArgumentException(Exception ex)
        {
            // Each Analyze method repeats this shape: it checks and casts to its own type, and
            // falls back to the generic text for any other type passed in.
            if (ex is ArgumentException)
            {
                ArgumentException exception = (ArgumentException)ex;
                // ParamName may be null, which string.Format renders as an empty value after the
                // label.
                return string.Format("Parameter Name: {0}{1}{2}", exception.ParamName, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                // The fallback gives the same generic text that GetExceptionInformation would give
                // for a type without its own branch.
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the argument null exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeArgumentNullException(Exception ex)
        {
            if (ex is ArgumentNullException)
            {
                ArgumentNullException exception = (ArgumentNullException)ex;
                // This delegates to AnalyzeArgumentException, which writes the same label again,
                // so the parameter name line appears twice. For ParamName "path" the result starts
                // "Parameter Name: path", a new line, "Parameter Name: path", a new line, then the
                // generic text.
                return string.Format("Parameter Name: {0}{1}{2}", exception.ParamName, Environment.NewLine, AnalyzeArgumentException(ex));
            }
            else
            {
                return AnalyzeArgumentException(ex);
            }
        }

        /// <summary>
        /// Analyzes the argument out of range exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeArgumentOutOfRangeException(Exception ex)
        {
            if (ex is ArgumentOutOfRangeException)
            {
                ArgumentOutOfRangeException exception = (ArgumentOutOfRangeException)ex;
                // The Actual Value line comes first, then the Parameter Name line added by
                // AnalyzeArgumentException, then the generic text. A null ActualValue prints as an
                // empty value.
                return string.Format("Actual Value: {0}{1}{2}", exception.ActualValue, Environment.NewLine, AnalyzeArgumentException(ex));
            }
            else
            {
                return AnalyzeArgumentException(ex);
            }
        }

        /// <summary>
        /// Analyzes the external exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeExternalException(Exception ex)
        {
            if (ex is ExternalException)
            {
                ExternalException exception = (ExternalException)ex;
                // ExternalException.ErrorCode is the HRESULT, printed as a signed decimal integer.
                return string.Format("Error Code: {0}{1}{2}", exception.ErrorCode, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the SEH exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeSEHException(Exception ex)
        {
            if (ex is System.Runtime.InteropServices.SEHException)
            {
                System.Runtime.InteropServices.SEHException exception = (System.Runtime.InteropServices.SEHException)ex;
                // SEHException reports its HRESULT through the same ErrorCode property as its base
                // ExternalException.
                return string.Format("Error Code: {0}{1}{2}", exception.ErrorCode, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the bad image format exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeBadImageFormatException(Exception ex)
        {
            if (ex is BadImageFormatException)
            {
                BadImageFormatException exception = (BadImageFormatException)ex;
                // Placeholder {2} is the new line and is reused after each label. For FileName
                // "a.dll" the result is "File Name: a.dll", a new line, " Fusion Log: " with the
                // log text (empty if none), a new line, then the generic text.
                return string.Format("File Name: {0}{2} Fusion Log: {1}{2}{3}", exception.FileName, exception.FusionLog, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the DLL not found exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeDllNotFoundException(Exception ex)
        {
            if (ex is DllNotFoundException)
            {
                DllNotFoundException exception = (DllNotFoundException)ex;
                // TypeName is a property of the TypeLoadException base class.
                return string.Format("Type Name: {0}{1}{2}", exception.TypeName, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the duplicate wait object exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeDuplicateWaitObjectException(Exception ex)
        {
            if (ex is DuplicateWaitObjectException)
            {
                DuplicateWaitObjectException exception = (DuplicateWaitObjectException)ex;
                // Although this is an ArgumentException, it is handled here and not through
                // AnalyzeArgumentException, so its parameter name is printed only once.
                return string.Format("Parameter Name: {0}{1}{2}", exception.ParamName, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the entry point not found exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeEntryPointNotFoundException(Exception ex)
        {
            if (ex is EntryPointNotFoundException)
            {
                EntryPointNotFoundException exception = (EntryPointNotFoundException)ex;
                return string.Format("Type Name: {0}{1}{2}", exception.TypeName, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the not finite number exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeNotFiniteNumberException(Exception ex)
        {
            if (ex is NotFiniteNumberException)
            {
                NotFiniteNumberException exception = (NotFiniteNumberException)ex;
                // OffendingNumber is a double formatted with the current culture, so NaN or
                // infinity print as that culture's symbols.
                return string.Format("Offending Number: {0}{1}{2}", exception.OffendingNumber, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the object disposed exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeObjectDisposedException(Exception ex)
        {
            if (ex is ObjectDisposedException)
            {
                ObjectDisposedException exception = (ObjectDisposedException)ex;
                // ObjectName may be empty or null, leaving the label without a value.
                return string.Format("Object Name: {0}{1}{2}", exception.ObjectName, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the type initialization exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeTypeInitializationException(Exception ex)
        {
            if (ex is TypeInitializationException)
            {
                TypeInitializationException exception = (TypeInitializationException)ex;
                // The exception raised by the type initializer is the InnerException, so its typed
                // analysis comes from the recursion in AnalyzeException, unless Data entries cut
                // that recursion short.
                return string.Format("Type Name: {0}{1}{2}", exception.TypeName, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the type load exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeTypeLoadException(Exception ex)
        {
            if (ex is TypeLoadException)
            {
                TypeLoadException exception = (TypeLoadException)ex;
                return string.Format("Type Name: {0}{1}{2}", exception.TypeName, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the file load exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeFileLoadException(Exception ex)
        {
            if (ex is FileLoadException)
            {
                FileLoadException exception = (FileLoadException)ex;
                // Same layout as the BadImageFormatException header: file name line, fusion log
                // line, then the generic text.
                return string.Format("File Name: {0}{2} Fusion Log: {1}{2}{3}", exception.FileName, exception.FusionLog, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the file not found exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeFileNotFoundException(Exception ex)
        {
            if (ex is FileNotFoundException)
            {
                FileNotFoundException exception = (FileNotFoundException)ex;
                // Same layout again. FileName may be null, which prints as an empty value.
                return string.Format("File Name: {0}{2} Fusion Log: {1}{2}{3}", exception.FileName, exception.FusionLog, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the missing satellite assembly exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeMissingSatelliteAssemblyException(Exception ex)
        {
            if (ex is MissingSatelliteAssemblyException)
            {
                MissingSatelliteAssemblyException exception = (MissingSatelliteAssemblyException)ex;
                // CultureName names the culture whose satellite assembly was expected.
                return string.Format("Culture Name: {0}{1}{2}", exception.CultureName, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the host protection exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeHostProtectionException(Exception ex)
        {
            if (ex is HostProtectionException)
            {
                HostProtectionException exception = (HostProtectionException)ex;
                // DemandedResources is a flags enum, so several resources print as a
                // comma-separated list of names.
                return string.Format("Demanded Resources: {0}{1}{2}", exception.DemandedResources, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the security exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeSecurityException(Exception ex)
        {
            if (ex is SecurityException)
            {
                SecurityException exception = (SecurityException)ex;
                // Placeholders 0 to 11 are the properties, {12} is the new line that ends each of
                // them, and {13} is the generic text. Reference-typed properties are replaced by
                // "[NULL]" when null. Action and Zone are enums and always print a name or number.
                return string.Format("Action: {0}{12} Demanded: {1}{12} Deny Set Instance: {2}{12} Failed Assembly Info: {3}{12} First Permission That Failed: {4}{12} Method: {5}{12} Permission State: {6}{12} Permission Type: {7}{12} Permission Only Set Instance: {8}{12} Refused Set: {9}{12} URL: {10}{12} Zone: {11}{12}{13}",
                    exception.Action,
                    (exception.Demanded == null) ? "[NULL]" : exception.Demanded,
                    (exception.DenySetInstance == null) ? "[NULL]" : exception.DenySetInstance,
                    (exception.FailedAssemblyInfo == null) ? "[NULL]" : exception.FailedAssemblyInfo.ToString(),
                    (exception.FirstPermissionThatFailed == null) ? "[NULL]" : exception.FirstPermissionThatFailed.ToString(),
                    (exception.Method == null) ? "[NULL]" : exception.Method.ToString(),
                    (exception.PermissionState == null) ? "[NULL]" : exception.PermissionState,
                    (exception.PermissionType == null) ? "[NULL]" : exception.PermissionType.ToString(),
                    (exception.PermitOnlySetInstance == null) ? "[NULL]" : exception.PermitOnlySetInstance,
                    (exception.RefusedSet == null) ? "[NULL]" : exception.RefusedSet,
                    (exception.Url == null) ? "[NULL]" : exception.Url,
                    exception.Zone,
                    Environment.NewLine,
                    AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the privilege not held exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzePrivilegeNotHeldException(Exception ex)
        {
            if (ex is PrivilegeNotHeldException)
            {
                PrivilegeNotHeldException exception = (PrivilegeNotHeldException)ex;
                // PrivilegeName is the name of the privilege that the thread did not hold.
                return string.Format("Privilege Name: {0}{1}{2}", exception.PrivilegeName, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the abandoned mutex exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeAbandonedMutexException(Exception ex)
        {
            if (ex is AbandonedMutexException)
            {
                AbandonedMutexException exception = (AbandonedMutexException)ex;
                // A null Mutex prints as an empty value after the label; MutexIndex is printed as
                // a plain integer.
                return string.Format("Mutex : {0}{2} Mutex Index: {1}{2}{3}", exception.Mutex, exception.MutexIndex, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the thread abort exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        [CoverageExclude]
        private static string AnalyzeThreadAbortException(Exception ex)
        {
            if (ex is ThreadAbortException)
            {
                ThreadAbortException exception = (ThreadAbortException)ex;
                // ExceptionState is the object passed to Thread.Abort, shown as "[NULL]" when none
                // was given.
                return string.Format("Exception State: {0}{1}{2}", (exception.ExceptionState == null) ? "[NULL]" : exception.ExceptionState, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the win32 exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeWin32Exception(Exception ex)
        {
            if (ex is Win32Exception)
            {
                Win32Exception exception = (Win32Exception)ex;
                // Uses NativeErrorCode, the Win32 error number, rather than the HRESULT held in
                // the inherited ErrorCode.
                return string.Format("Error Code: {0}{1}{2}", exception.NativeErrorCode, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the configuration exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeConfigurationException(Exception ex)
        {
            if (ex is ConfigurationException)
            {
                ConfigurationException exception = (ConfigurationException)ex;
                // BareMessage is the message without the file and line suffix, so the file name is
                // written on its own line. A null Filename prints as an empty value.
                return string.Format("Bare Message: {0}{2} File Name: {1}{2}{3}", exception.BareMessage, exception.Filename, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the network information exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeNetworkInformationException(Exception ex)
        {
            if (ex is NetworkInformationException)
            {
                NetworkInformationException exception = (NetworkInformationException)ex;
                // Prints the ErrorCode property as the only type-specific header line.
                return string.Format("Error Code: {0}{1}{2}", exception.ErrorCode, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        /// <summary>
        /// Analyzes the socket exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static string AnalyzeSocketException(Exception ex)
        {
            if (ex is SocketException)
            {
                SocketException exception = (SocketException)ex;
                // SocketErrorCode is an enum and prints by name next to the numeric native code,
                // for example "Socket Error Code: ConnectionRefused".
                return string.Format("Native Error Code: {0}{2} Socket Error Code: {1}{2}{3}", exception.NativeErrorCode, exception.SocketErrorCode, Environment.NewLine, AnalyzeException(ex));
            }
            else
            {
                return AnalyzeException(ex);
            }
        }

        #endregion
    }
}
