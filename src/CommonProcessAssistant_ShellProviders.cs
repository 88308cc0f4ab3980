/*
 * Runs a shell script on Unix by writing its text to a uniquely named temporary .sh file,
 * converting its line endings with dos2unix, running it with /bin/bash and returning the captured
 * standard output. The file is deleted whether or not those steps succeed. The base class supplies
 * the temp-path and file-writing helpers that runners share.
 */
using System.IO;

using NORREFEN.Common.Assistant;
using NORREFEN.Common.Diagnostics;

abstract class ScriptRunnerBase
{
    internal abstract string RunShellScriptAndGetResult(string path, string scriptCode);

    protected void WriteScriptFile(string path, string scriptCode)
    {
        try
        {
            File.WriteAllText(path, scriptCode);
        }
        catch (System.Exception e)
        {
            // The failure is logged with the target path and then rethrown unchanged, so the
            // caller still sees the original exception.
            System.Diagnostics.Trace.TraceError(MessageAssistant.ToErrorMessage("Save Shell Script File '" + path + "' Operation Failed !", e));

            throw;
        }
    }

    protected string GetScriptPath(string scriptName, string extension)
    {
        var result = Path.Combine(Path.GetTempPath(), scriptName + extension);

        return result;
    }
}

sealed class UnixScriptRunner : ScriptRunnerBase
{
    internal override string RunShellScriptAndGetResult(string scriptName, string scriptCode)
    {
        var result = string.Empty;
        // The "N" format gives 32 hex digits with no hyphens, so two calls with the same name
        // never share a file. For example, "GetProcessorName" becomes "GetProcessorName_<32
        // hex>.sh" in the temp directory.
        var path = GetScriptPath(scriptName + "_" + System.Guid.NewGuid().ToString("N"), @".sh");

        try
        {
            /* Create file.
             */
            WriteScriptFile(path, scriptCode);

            /* Convert line endings.
             */
            CommonProcessAssistant.RunProcess(@"dos2unix", "\"" + path + "\" -q");

            /* Run shell script.
             */
            result = CommonProcessAssistant.RunProcessAndGetResult(@"/bin/bash", "\"" + path + "\"");
        }
        finally
        {
            // This runs even if the write, dos2unix or bash throws. File.Delete does not throw
            // when the file is missing.
            File.Delete(path);
        }

        return result;
    }
}
