/*
 * Reports facts about the host process. A static constructor sets two flags once: one for Mono and
 * one for Unix-like platforms. GetOperatingSystemDescription turns an OperatingSystem value into a
 * readable Windows name, or falls back to its VersionString, and the parameterless form passes it
 * the current Environment.OSVersion. CreateErrorReport reads a stack frame, the user, the machine
 * name and the OS description, and joins them with a message and an exception into a plain-text
 * report with headed sections.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace NORREFEN.Common.Runtime
{
    public static class RuntimeEnvironment
    {
        private const string UnknownText = @"Unknown";

        public static bool IsRunningOnMono { get; }
        public static bool IsRunningOnUnix { get; }

        static RuntimeEnvironment()
        {
            // Type.GetType returns null when the named type cannot be loaded, so the flag is true
            // only where a type called Mono.Runtime can be found by this lookup.
            IsRunningOnMono = Type.GetType("Mono.Runtime") != null;

            PlatformID platform = Environment.OSVersion.Platform;
            // Unix, MacOSX and the raw platform value 128 count as Unix; every other PlatformID,
            // including the Windows ones, leaves the flag false.
            IsRunningOnUnix = platform == PlatformID.Unix || platform == PlatformID.MacOSX || platform == (PlatformID)128;
        }

        /// <summary>
        /// Any exception thrown while reading Environment.OSVersion yields UnknownText instead of
        /// propagating; a successful read is passed to the overload below.
        /// </summary>
        public static string GetOperatingSystemDescription()
        {
            OperatingSystem systemInstance = null;
            try
            {
                systemInstance = Environment.OSVersion;
            }
            catch
            {
                return UnknownText;
            }

            return GetOperatingSystemDescription(systemInstance);
        }

        /// <summary>
        /// Builds the name by appending to the prefix Microsoft and then adds the service pack. A
        /// null argument returns the bare prefix. A Windows platform whose version matches no case
        /// also leaves the bare prefix, so Win32NT 6.3 gives just Microsoft. Platforms not listed
        /// reach the default case, which replaces the prefix with VersionString.
        /// </summary>
        public static string GetOperatingSystemDescription(OperatingSystem systemInstance)
        {
            string systemName = "Microsoft";

            if (systemInstance == null)
            {
                return systemName;
            }

            switch (systemInstance.Platform)
            {
                case PlatformID.Win32S:
                    systemName += " Windows 3.1";
                    break;

                case PlatformID.Win32Windows:
                    switch (systemInstance.Version.Minor)
                    {
                        case 0:
                            systemName += " Windows 95";
                            break;

                        case 10:
                            systemName += " Windows 98";
                            break;

                        case 90:
                            systemName += " Windows Me";
                            break;
                    }
                    break;

                case PlatformID.Win32NT:
                    switch (systemInstance.Version.Major)
                    {
                        case 3:
                            systemName += " Windows NT 3.51";
                            break;

                        case 4:
                            systemName += " Windows NT 4.0";
                            break;

                        case 5:
                            switch (systemInstance.Version.Minor)
                            {
                                case 0:
                                    systemName += " Windows 2000";
                                    break;

                                case 1:
                                    systemName += " Windows XP";
                                    break;

                                case 2:
                                    systemName += " Windows 2003";
                                    break;
                            }
                            break;

                        case 6:
                            switch (systemInstance.Version.Minor)
                            {
                                case 0:
                                    systemName += " Windows Vista / Windows Server 2008";
                                    break;

                                case 1:
                                    systemName += " Windows 7 / Windows Server 2008 R2";
                                    break;

                                case 2:
                                    systemName += " Windows 8 / Windows Server 2012";
                                    break;
                            }
                            break;

                        // Only the major number is checked here, so every Win32NT 10.x version
                        // maps to this one name.
                        case 10:
                            systemName += " Windows 10";
                            break;
                    }
                    break;

                case PlatformID.WinCE:
                    systemName += " Windows CE";
                    break;

                default:
                    systemName = systemInstance.VersionString;
                    break;
            }

            if (!string.IsNullOrEmpty(systemInstance.ServicePack))
            {
                // Example: Microsoft Windows XP with ServicePack "Service Pack 3" becomes
                // "Microsoft Windows XP Service Pack 3." with a closing period.
                systemName = systemName + " " + systemInstance.ServicePack + ".";
            }

            return systemName;
        }

        /// <summary>
        /// skipFrames counts frames from this method: 0 reports CreateErrorReport itself, 1 its
        /// direct caller, and so on. A null message is treated as empty. A null exception leaves
        /// the error section with only its heading. Each context field stays n/a when the frame has
        /// no method or declaring type.
        /// </summary>
        public static string CreateErrorReport(string message, Exception ex, int skipFrames)
        {
            if (message == null)
            {
                message = string.Empty;
            }

            StackFrame frame = new StackFrame(skipFrames);

            string currentMethodName = @"n/a";
            string currentClassName = @"n/a";
            string currentAssemblyName = @"n/a";

            if (frame != null)
            {
                MethodBase method = frame.GetMethod();
                if (method != null)
                {
                    currentMethodName = method.Name + @"()    [" + method.ToString() + @"]";

                    Type type = method.DeclaringType;
                    bool isTypeNotNull = type != null;

                    if (isTypeNotNull)
                    {
                        currentClassName = type.Name + @" [" + type.FullName + @"]";

                        Assembly assembly = type.Assembly;
                        if (assembly != null)
                        {
                            // This combined text survives only when GetName returns null;
                            // otherwise the assignment below replaces it.
                            currentAssemblyName = currentAssemblyName + @"    " + assembly.ManifestModule.ScopeName + @" ";

                            AssemblyName name = assembly.GetName();

                            bool isAssemblyNameNotNull = name != null;

                            if (isAssemblyNameNotNull)
                            {
                                // The trailing newline, together with the AppendLine that writes
                                // this value, leaves an extra blank line after the assembly
                                // section.
                                currentAssemblyName = name.Name + @" [" + name.FullName + @"]" + Environment.NewLine;
                            }
                        }
                    }
                }
            }

            string userName = Environment.UserName;
            if (!string.IsNullOrEmpty(Environment.UserDomainName))
            {
                userName = Environment.UserDomainName + @"\" + Environment.UserName;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"AC# ERROR REPORT");
            // DateTime.Now gives local time, and the raw Environment.OSVersion string follows the
            // readable description from GetOperatingSystemDescription.
            sb.AppendLine(string.Format(@"Error report created {0} by {1} on {2} running {3} {4}", DateTime.Now, userName, Environment.MachineName, GetOperatingSystemDescription(), Environment.OSVersion));
            sb.AppendLine();

            sb.AppendLine(@"AC# ERROR REPORT CONTEXT");
            sb.AppendLine(currentAssemblyName);
            sb.AppendLine();

            sb.AppendLine(@"AC# ERROR REPORT CONTEXT");
            sb.AppendLine(currentClassName);
            sb.AppendLine();

            sb.AppendLine(@"AC# ERROR REPORT CONTEXT");
            sb.AppendLine(currentMethodName);
            sb.AppendLine();

            sb.AppendLine(@"AC# ERROR REPORT MESSAGE");
            sb.AppendLine(message);
            sb.AppendLine();

            sb.AppendLine(@"AC# ERROR");
            if (ex != null)
            {
                sb.AppendLine(ex.Message);
                sb.AppendLine();

                sb.AppendLine(@"AC# ERROR STACK");
                // StackTrace is null for an exception that was never thrown, and AppendLine then
                // writes only a line break.
                sb.AppendLine(ex.StackTrace);
            }

            return sb.ToString();
        }
    }
}
