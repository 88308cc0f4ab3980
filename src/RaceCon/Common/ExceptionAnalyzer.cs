using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Text;
using System.Threading;

namespace RaceCon.Common
{
    /// <summary>
    /// Builds diagnostic text for an exception by picking a type-specific analyzer that prefixes
    /// type-specific properties to the generic text.
    /// </summary>
    public static class ExceptionAnalyzer
    {
        /// <summary>
        /// Gets the exception information.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        public static string GetExceptionInformation(Exception ex)
        {
            // Derived types are tested before their base types, so each exception reaches its most
            // specific analyzer. Moving a base-type check above a derived one sends the derived
            // exception to the generic text and drops its extra fields.
            if(ex is DuplicateWaitObjectException)
            {
                return AnalyzeDuplicateWaitObjectException(ex);
            }
            // ArgumentOutOfRangeException and ArgumentNullException derive from ArgumentException,
            // so both must be checked before the ArgumentException branch.
            if( ex is ArgumentOutOfRangeException )
            {
                return AnalyzeArgumentOutOfRangeException(ex);
            }
            if( ex is ArgumentNullException )
            {
                return AnalyzeArgumentNullException(ex);
            }
            if( ex is NetworkInformationException )
            {
                return AnalyzeNetworkInformationException(ex);
            }
            // SocketException derives from Win32Exception, so it is checked first to keep its
            // socket error code.
            if( ex is SocketException )
            {
                return AnalyzeSocketException(ex);
            }
            if( ex is ArgumentException )
            {
                return AnalyzeArgumentException(ex);
            }
            // Win32Exception and SEHException derive from ExternalException, so both must come
            // before the ExternalException branch.
            if( ex is Win32Exception )
            {
                return AnalyzeWin32Exception(ex);
            }
            if( ex is SEHException )
            {
                return AnalyzeSEHException(ex);
            }
            if( ex is ExternalException )
            {
                return AnalyzeExternalException(ex);
            }
            if( ex is BadImageFormatException )
            {
                return AnalyzeBadImageFormatException(ex);
            }
            if( ex is DllNotFoundException )
            {
                return AnalyzeDllNotFoundException(ex);
            }
            if( ex is EntryPointNotFoundException )
            {
                return AnalyzeEntryPointNotFoundException(ex);
            }
            if( ex is NotFiniteNumberException )
            {
                return AnalyzeNotFiniteNumberException(ex);
            }
            if( ex is ObjectDisposedException )
            {
                return AnalyzeObjectDisposedException(ex);
            }
            if( ex is TypeInitializationException )
            {
                return AnalyzeTypeInitializationException(ex);
            }
            if( ex is TypeLoadException )
            {
                return AnalyzeTypeLoadException(ex);
            }
            // FileLoadException and FileNotFoundException are tested in this order; neither
            // derives from the other, so the order here only matters for readability.
            if( ex is FileLoadException )
            {
                return AnalyzeFileLoadException(ex);
            }
            if( ex is FileNotFoundException )
            {
                return AnalyzeFileNotFoundException(ex);
            }
            if( ex is MissingSatelliteAssemblyException )
            {
                return AnalyzeMissingSatelliteAssemblyException(ex);
            }
            // HostProtectionException derives from SecurityException and must stay ahead of it.
            if( ex is HostProtectionException )
            {
                return AnalyzeHostProtectionException(ex);
            }
            if( ex is SecurityException )
            {
                return AnalyzeSecurityException(ex);
            }
            if( ex is PrivilegeNotHeldException )
            {
                return AnalyzePrivilegeNotHeldException(ex);
            }
            if( ex is AbandonedMutexException )
            {
                return AnalyzeAbandonedMutexException(ex);
            }
            if( ex is ThreadAbortException )
            {
                return AnalyzeThreadAbortException(ex);
            }
            if( ex is ConfigurationException )
            {
                return AnalyzeConfigurationException(ex);
            }

            // Any type not listed falls through to the generic text with Data entries and the
            // inner exception chain.
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the exception.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeException(Exception ex)
        {
            // A null exception yields an empty string, which also ends the recursion over inner
            // exceptions.
            if( ex != null )
            {
                // When Data holds entries, the text stops after them and the inner exception chain
                // is not appended.
                if( ex.Data.Count > 0 )
                {
                    var builder = new StringBuilder("Additional Data:");
                    foreach(DictionaryEntry entry in ex.Data)
                    {
                        // The key is left-aligned and padded to 20 characters, so "Id" is printed
                        // as 'Id' followed by 18 spaces inside the quotes.
                        builder.AppendFormat("{0}  Key: '{1,-20}'      Value: {2}",Environment.NewLine,entry.Key,entry.Value);
                    }
                    return $"{ex}{Environment.NewLine}{Environment.NewLine}{builder}";
                }
                if( ex.InnerException == null )
                    return ex.ToString();
                // Recurses through GetExceptionInformation so the inner exception also gets its
                // type-specific header.
                return $"{ex}{Environment.NewLine}{Environment.NewLine}{GetExceptionInformation(ex.InnerException)}";
            }
            return string.Empty;
        }

        /// <summary>
        /// Analyzes the ArgumentException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeArgumentException(Exception ex)
        {
            if( ex is ArgumentException )
            {
                return $"Parameter Name: {(ex as ArgumentException).ParamName}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the ArgumentNullException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeArgumentNullException(Exception ex)
        {
            if( ex is ArgumentNullException )
            {
                // The parameter name is printed twice for this type, once here and once by the
                // ArgumentException analyzer it delegates to.
                return $"Parameter Name: {(ex as ArgumentNullException).ParamName}{Environment.NewLine}{AnalyzeArgumentException(ex)}";
            }
            return AnalyzeArgumentException(ex);
        }

        /// <summary>
        /// Analyzes the ArgumentOutOfRangeException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeArgumentOutOfRangeException(Exception ex)
        {
            if( ex is ArgumentOutOfRangeException)
            {
                // Delegates to the ArgumentException analyzer so the parameter name follows the
                // actual value.
                return $"Actual Value: {(ex as ArgumentOutOfRangeException).ActualValue}{Environment.NewLine}{AnalyzeArgumentException(ex)}";
            }
            return AnalyzeArgumentException(ex);
        }

        /// <summary>
        /// Analyzes the ExternalException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeExternalException(Exception ex)
        {
            if( ex is ExternalException )
            {
                return $"Error Code: {(ex as ExternalException).ErrorCode}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the AnalyzeSEHException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeSEHException(Exception ex)
        {
            if( ex is SEHException )
            {
                return $"Error Code: {(ex as SEHException).ErrorCode}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the BadImageFormatException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeBadImageFormatException(Exception ex)
        {
            if( ex is BadImageFormatException )
            {
                return $"File Name: {(ex as BadImageFormatException).FileName}{Environment.NewLine} Fusion Log: {(ex as BadImageFormatException).FusionLog}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the AnalyzeDLLNotFoundException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeDllNotFoundException(Exception ex)
        {
            if( ex is DllNotFoundException )
            {
                return $"Type Name: {(ex as DllNotFoundException).TypeName}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the DuplicateWaitObjectException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeDuplicateWaitObjectException(Exception ex)
        {
            if(ex is DuplicateWaitObjectException)
            {
                return $"Parameter Name: {(ex as DuplicateWaitObjectException).ParamName}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the EntryPointNotFoundException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeEntryPointNotFoundException(Exception ex)
        {
            if( ex is EntryPointNotFoundException )
            {
                return $"Type Name: {(ex as EntryPointNotFoundException).TypeName}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the NotFiniteNumberException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeNotFiniteNumberException(Exception ex)
        {
            if( ex is NotFiniteNumberException)
            {
                return $"Offending Number: {(ex as NotFiniteNumberException).OffendingNumber}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the ObjectDisposedException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeObjectDisposedException(Exception ex)
        {
            if( ex is ObjectDisposedException)
            {
                return $"Object Name: {(ex as ObjectDisposedException).ObjectName}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the TypeInitializationException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeTypeInitializationException(Exception ex)
        {
            if( ex is TypeInitializationException )
            {
                return $"Type Name: {(ex as TypeInitializationException).TypeName}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the TypeLoadException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeTypeLoadException(Exception ex)
        {
            if( ex is TypeLoadException )
            {
                return $"Type Name: {(ex as TypeLoadException).TypeName}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the FileLoadException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeFileLoadException(Exception ex)
        {
            if( ex is FileLoadException )
            {
                return $"File Name: {(ex as FileLoadException).FileName}{Environment.NewLine} Fusion Log: {(ex as FileLoadException).FusionLog}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the FileNotFoundException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeFileNotFoundException(Exception ex)
        {
            if( ex is FileNotFoundException )
            {
                return $"File Name: {(ex as FileNotFoundException).FileName}{Environment.NewLine} Fusion Log: {(ex as FileNotFoundException).FusionLog}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the MissingSatelliteAssemblyException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeMissingSatelliteAssemblyException(Exception ex)
        {
            if( ex is MissingSatelliteAssemblyException )
            {
                return $"Culture Name: {(ex as MissingSatelliteAssemblyException).CultureName}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the HostProtectionException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeHostProtectionException(Exception ex)
        {
            if( ex is HostProtectionException )
            {
                return $"Demanded Resources: {(ex as HostProtectionException).DemandedResources}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the SecurityException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeSecurityException(Exception ex)
        {
            if( ex is SecurityException )
            {
                SecurityException secEx = ex as SecurityException;
                // Each optional property is printed as [NULL] when missing so every field line is
                // always present in the output.
                string info = $"Action: {secEx.Action}{Environment.NewLine} Demanded: {secEx.Demanded ?? "[NULL]"}{Environment.NewLine} Deny Set Instance: {secEx.DenySetInstance ?? "[NULL]"}{Environment.NewLine} Failed Assembly Info: {(secEx.FailedAssemblyInfo != null ? secEx.FailedAssemblyInfo.ToString() : "[NULL]")}{Environment.NewLine} First Permission That Failed: {(secEx.FirstPermissionThatFailed != null ? secEx.FirstPermissionThatFailed.ToString() : "[NULL]")}{Environment.NewLine} Method: {(secEx.Method != null ? secEx.Method.ToString() : "[NULL]")}{Environment.NewLine} Permission State: {secEx.PermissionState ?? "[NULL]"}{Environment.NewLine} Permission Type: {(secEx.PermissionType != null ? secEx.PermissionType.ToString() : "[NULL]")}{Environment.NewLine} Permission Only Set Instance: {secEx.PermitOnlySetInstance ?? "[NULL]"}{Environment.NewLine} Refused Set: {secEx.RefusedSet ?? "[NULL]"}{Environment.NewLine} URL: {secEx.Url ?? "[NULL]"}{Environment.NewLine} Zone: {secEx.Zone}{Environment.NewLine}{AnalyzeException(ex)}";
                return info;
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the PrivilegeNotHeldException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzePrivilegeNotHeldException(Exception ex)
        {
            if( ex is PrivilegeNotHeldException )
            {
                return $"Privilege Name: {(ex as PrivilegeNotHeldException).PrivilegeName}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the AbandonedMutexException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeAbandonedMutexException(Exception ex)
        {
            if( ex is AbandonedMutexException )
            {
                return $"Mutex : {(ex as AbandonedMutexException).Mutex}{Environment.NewLine} Mutex Index: {(ex as AbandonedMutexException).MutexIndex}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the ThreadAbortException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        [CoverageExclude]
        private static string AnalyzeThreadAbortException(Exception ex)
        {
            if( ex is ThreadAbortException )
            {
                return $"Exception State: {(ex as ThreadAbortException).ExceptionState ?? "[NULL]"}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the Win32Exception exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeWin32Exception(Exception ex)
        {
            if( ex is Win32Exception )
            {
                // NativeErrorCode is the Win32 code; ErrorCode inherited from ExternalException
                // would be the HRESULT instead.
                return $"Error Code: {(ex as Win32Exception).NativeErrorCode}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the ConfigurationException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeConfigurationException(Exception ex)
        {
            if( ex is ConfigurationException )
            {
                return $"Bare Message: {(ex as ConfigurationException).BareMessage}{Environment.NewLine} File Name: {(ex as ConfigurationException).Filename}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the NetworkInformationException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeNetworkInformationException(Exception ex)
        {
            if ( ex is NetworkInformationException )
            {
                return $"Error Code: {(ex as NetworkInformationException).ErrorCode}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }

        /// <summary>
        /// Analyzes the SocketException exits.
        /// </summary>
        /// <param name="ex">The exception that caused this operation's exit.</param>
        /// <returns></returns>
        private static string AnalyzeSocketException(Exception ex)
        {
            if( ex is SocketException )
            {
                // Both the raw native code and its SocketError enum name are printed.
                return $"Native Error Code: {(ex as SocketException).NativeErrorCode}{Environment.NewLine} Socket Error Code: {(ex as SocketException).SocketErrorCode}{Environment.NewLine}{AnalyzeException(ex)}";
            }
            return AnalyzeException(ex);
        }
    }
}
