/*
 * Runs a named script as a batch file and returns the last non-empty line of its output.
 */
using System;
using System.Linq;
using NORREFEN.Common.Diagnostics;
using System.IO;

internal sealed class ScriptExecutor : ScriptRunnerBase
{
    static readonly char[] envNL = Environment.NewLine.ToCharArray();

    internal override string RunShellScriptAndGetResult(string scriptName, string scriptCode)
    {
        //locate its file name
        string tempFilePath = GetScriptPath(scriptName, ".bat");

        // An existing file is reused as it is, so new scriptCode is not written while that file
        // remains.
        if (!File.Exists(tempFilePath))
            WriteScriptFile(tempFilePath, scriptCode);

        string result = string.Empty;

        //fire this off!
        string output = CommonProcessAssistant.RunProcessAndGetResult(tempFilePath, String.Empty);

        // Splitting on CR and LF separately drops blank lines; output with no text leaves the
        // result empty.
        var arr = output.Split(envNL, StringSplitOptions.RemoveEmptyEntries);
        if (arr.Any())
            result = arr[arr.Length - 1];

        return result;
    }
}
