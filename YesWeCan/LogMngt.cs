/*
 * Buffers timestamped, semicolon-separated log lines in memory and writes them to a file in
 * batches. AddLog keeps a line only when logging is active and the given level is at or below
 * dbgmode. It appends under logMutex, the same lock LogWriteFile holds while draining the list.
 * LogBgnFile creates or truncates the file at logfullpath and writes a header, LogWriteFile
 * appends and clears the buffered lines, and LogEndFile appends a closing time. The paths must
 * therefore be set before LogBgnFile, which comes first.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

class LogMngt
{
    /// <summary>
    /// actvn switches all AddLog output on or off; dbgmode is the highest level AddLog keeps.
    /// </summary>
    private bool actvn;
    uint dbgmode;
    private string logfullpath;
    private string hexfullpath;
    private string cfgfullpath;
    /// <summary>
    /// Formatted lines, each ending in a newline, wait here until LogWriteFile writes them. The
    /// list is touched only while logMutex is held.
    /// </summary>
    ArrayList logs;
    unsafe void* logMutex;

    public unsafe void AddLog(string inLine, uint inDbgMode)
    {

        if (this.dbgmode >= inDbgMode && this.actvn == true)
        {
            String FullData;
            Int32 ms;
            DateTime Tmark;

            Tmark = DateTime.Now;
            ms = Tmark.Millisecond;
            // Each line is the time text, a colon, the millisecond count, then ';' and the
            // caller's text. For example, at 45 ms a line for "Start" ends in ":45;Start" and a
            // newline.
            FullData = String.Format("{0}:{1}", Tmark.ToString(), ms.ToString()) + ";" + inLine + "\n";
            Module1.WaitForSingleObject(logMutex, 0xFFFFFFFF);
            logs.Add(FullData);
            Module1.ReleaseMutex(logMutex);
        }
    }

    /// <summary>
    /// Fills the five columns of the header line that LogBgnFile writes: time, source, direction,
    /// frame and comment.
    /// </summary>
    public unsafe void AddLog(string inSrc, string inRxtx, string inFrm, string inComment, uint inDbgMode)
    {
        if (this.dbgmode >= inDbgMode && this.actvn == true)
        {
            String FullData, localChar;
            Int32 ms;
            DateTime Tmark;

            Tmark = DateTime.Now;
            ms = Tmark.Millisecond;
            localChar = ";";
            FullData = (String.Format("{0}:{1}", Tmark.ToString(), ms.ToString()) + localChar + inSrc + localChar + inRxtx + localChar + inFrm + localChar + inComment + "\n");
            Module1.WaitForSingleObject(logMutex, 0xFFFFFFFF);
            logs.Add(FullData);
            Module1.ReleaseMutex(logMutex);


        }
    }

    public bool GetLogActvn()
    {
        return actvn;
    }

    /// <summary>
    /// MarshalAs U1 makes the flag one byte wide when this is called through interop.
    /// </summary>
    public void SetLogActvn([MarshalAs(UnmanagedType.U1)]bool inActvn)
    {
        actvn = inActvn;
    }

    public string GetLogHexFullPath()
    {
        return this.hexfullpath;
    }

    public void SetLogHexFullPath(string inHexFilename)
    {
        this.hexfullpath = inHexFilename;
    }

    public string GetLogCfgFullPath()
    {
        return this.cfgfullpath;
    }

    public void SetLogCfgFullPath(string inCfgFilename)
    {
        this.cfgfullpath = inCfgFilename;
    }


    public string GetLogFullPath()
    {
        return this.logfullpath;
    }

    public void SetLogFullPath(string inFullpath)
    {
        this.logfullpath = inFullpath;
    }

    public unsafe void LogWriteFile()
    {
        int i;
        string writeString;
        writeString = string.Empty;
        // The file is opened for append before the lock is taken and written after it is released.
        // AddLog callers wait only while the lines are joined and cleared.
        StreamWriter logStream = new StreamWriter(logfullpath, true);
        Module1.WaitForSingleObject(logMutex, 0xFFFFFFFF);
        if (logs.Count > 0)
        {
            i = 0;
            if (i < logs.Count)
            {
                do
                {
                    writeString += (String)logs[i];
                    i += 1;
                } while (i < logs.Count);
            }
            // Clearing under the same lock means a line added during the file write lands in the
            // next batch, neither lost nor written twice.
            logs.Clear();
        }
        Module1.ReleaseMutex(logMutex);
        logStream.Write("{0}", writeString);
        logStream.Close();
    }

    public void LogBgnFile()
    {
        DateTime Tmark;
        // Opens with append false, so an earlier log at the same path is replaced. The header
        // records the hex and config paths, which must be set first.
        StreamWriter logStream = new StreamWriter(logfullpath, false);
        logStream.WriteLine("Log YesWeCan v1.8");
        Tmark = DateTime.Now;
        logStream.WriteLine("Creation date:\t\t{0}", Tmark.ToString());
        logStream.WriteLine("Hex path:\t\t\t{0}", hexfullpath);
        logStream.WriteLine("Config path:\t\t\t{0}", cfgfullpath);
        logStream.Write("\n\n");
        logStream.WriteLine("Date;Source;RxTx;Frame;Comment");
        logStream.Close();
    }

    public void LogEndFile()
    {
        DateTime Tmark;
        // Appends after any batches LogWriteFile has written; lines still buffered are not written
        // here.
        StreamWriter logStream = new StreamWriter(logfullpath, true);
        logStream.Write("\n\n");
        Tmark = DateTime.Now;
        logStream.WriteLine("Log End: {0}", Tmark.ToString());
        logStream.Close();
    }
}
