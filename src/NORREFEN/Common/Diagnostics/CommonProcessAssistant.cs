using System;
using System.Diagnostics;

using NORREFEN.Common.Assistant;

namespace NORREFEN.Common.Diagnostics
{
    public static class CommonProcessAssistant
    {
        /// <summary>
        /// This runs on first use of the class. On an unsupported platform every member then fails
        /// with TypeInitializationException.
        /// </summary>
        private static ScriptRunnerBase _shellProvider = GetShellProvider();

        public static int CurrentProcessId
        {
            get { return Process.GetCurrentProcess().Id; }
        }

        /// <summary>
        /// Starts a process resource by specifying the name of a document or application file and arguments and associates it with
        /// a new component of <see cref="Process"/>. After that waits for the associated process to exit.
        /// </summary>
        /// <param name="fileName">
        /// The name of a document or application file to run in the process.
        /// </param>
        /// <param name="arguments">
        /// Command-line arguments to pass when starting the process.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The argument may not be null.
        /// </exception>
        /// <see cref="CommonProcessAssistant"/>
        public static void RunProcess(string fileName, string arguments)
        {
            // Null and empty names are both rejected.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            var startInfo = GetProcessStartInfo(fileName, arguments);

            using (var process = Process.Start(startInfo))
            {
                // There is no timeout, so this waits as long as the process runs. Output is not
                // redirected, so it cannot fill a pipe and stall.
                process.WaitForExit();
            }
        }

        /// <summary>
        /// Starts a process resource by specifying the name of a document or application file and arguments and associates it with a new component of <see cref="Process"/>.
        /// After that waits for the associated process to exit, then returns the standard output of this process.
        /// </summary>
        /// <param name="fileName">The name of a document or application file to run in the process.</param>
        /// <param name="arguments">Command-line arguments to pass when starting the process.</param>
        /// <returns>A string that represents the standard output of the process.</returns>
        /// <exception cref="ArgumentNullException">The argument may not be null.</exception>
        /// <see cref="CommonProcessAssistant"/>
        public static string RunProcessAndGetResult(string fileName, string arguments)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("processStartInfo");
            }

            var startInfo = GetProcessStartInfo(fileName, arguments);
 
            // Redirecting standard output requires UseShellExecute to be false, and CreateNoWindow
            // only takes effect without the shell.
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.CreateNoWindow = true;

            return ExecuteCore(startInfo);
        }

        /// <summary>
        /// Starts a process resource by specifying a the name of a document or application file and start information and associates it with
        /// a new component of <see cref="Process"/>. After that waits for the associated process to exit, then returns the string value
        /// of the standard output.
        /// </summary>
        /// <param name="processStartInfo">
        /// A <see cref="ProcessStartInfo" /> that contains the information that is used to start the process,
        /// including the file name and any command-line arguments.
        /// </param>
        /// <returns>A string that represents the standard output of the process.</returns>
        /// <exception cref="ArgumentNullException">The argument may not be null.</exception>
        /// <see cref="CommonProcessAssistant"/>
        public static string RunProcessAndGetResult(ProcessStartInfo processStartInfo)
        {
            if (processStartInfo == null)
            {
                throw new ArgumentNullException("processStartInfo");
            }

            // The caller's start info must already redirect standard output and disable shell
            // execute, or reading StandardOutput throws InvalidOperationException.
            return ExecuteCore(processStartInfo);
        }

        /// <summary>
        /// Starts a process resource as a super user by specifying the name of a document or application file and arguments and
        /// associates it with a new component of <see cref="Process"/>. After that waits for the associated process to exit.
        /// </summary>
        /// <param name="fileName">
        /// The name of a document or application file to run in the process.
        /// </param>
        /// <param name="arguments">
        /// Command-line arguments to pass when starting the process.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The argument may not be null.
        /// </exception>
        /// <see cref="CommonProcessAssistant"/>
        public static void RunProcessWithSudo(string fileName, string arguments)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            // The command and its arguments become sudo's single argument string, so any quoting
            // is up to the caller.
            if (!string.IsNullOrEmpty(arguments))
            {
                fileName = string.Format(@"{0} {1}", fileName, arguments);
            }

            // This waits for sudo to exit with no timeout, including while it waits for a
            // password.
            using (var process = Process.Start(@"sudo", fileName))
            {
                process.WaitForExit();
            }
        }

        /// <summary>
        /// Runs a shell script by creating a temporary file in the appropriate file system path at runtime, then returns the trimmed output of it as a string.
        /// </summary>
        /// <param name="scriptName">The name of the script that need to be ran.</param>
        /// <param name="scriptCode">The codes of the script that need to be ran.</param>
        /// <returns>A string.</returns>
        /// <see cref="CommonProcessAssistant"/>
        public static string RunShellScriptAndGetResult(string scriptName, string scriptCode)
        {
            // The output is trimmed, so trailing newlines from the script never reach the caller.
            return _shellProvider.RunShellScriptAndGetResult(scriptName, scriptCode).Trim();
        }

        private static ProcessStartInfo GetProcessStartInfo(string fileName, string arguments)
        {
            ProcessStartInfo processStartInfo;

            // UseShellExecute keeps its default here. Callers that need output must switch it off
            // and redirect, as RunProcessAndGetResult does.
            processStartInfo = new ProcessStartInfo { FileName = fileName, Arguments = arguments, WindowStyle = ProcessWindowStyle.Hidden };

            return processStartInfo;
        }

        private static ScriptRunnerBase GetShellProvider()
        {
            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Win32NT:
                    return new ScriptExecutor();
                case PlatformID.Unix:
                    return new UnixScriptRunner();
                default:
                    throw new NotSupportedException(ResourceStrings.NotSupportedOperatingSystem);
            }
        }

        private static string ExecuteCore(ProcessStartInfo startInfo)
        {
            using (var process = Process.Start(startInfo))
            {
                // Reading must finish before waiting: a child that fills the output pipe would
                // block, and WaitForExit would never return.
                var result = process.StandardOutput.ReadToEnd();

                process.WaitForExit();

                return result.Trim();
            }
        }
    }
}
