/*
 * Runs an FTP client session over a raw TCP control socket and speaks the protocol directly.
 * Connect logs in with USER and PASS, each operation sends one command with SendCmd and reads its
 * reply with ReadLineFromFtp, and ValidateFtpStatusCode decides whether the reply counts as
 * success. Transfers and listings first connect a second, passive-mode data socket through
 * CreatePassiveDataSocket, then send the transfer command, and read the closing reply once the
 * data socket is done. ChangeDirectory tracks the server's working directory through PWD and
 * reloads a cached listing, which GetFiles, GetDirectories, DeleteFile, RenameFile and the time
 * getters read instead of asking the server. Calls must run one at a time on a connected instance,
 * because every reply is read from the shared control socket in the order its command was sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

using App.Properties;

using Ionic.Zip;

using RaceCon.Common;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.GuiLayer;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// Implements the remote-file interfaces on top of one FTP control connection. The explicit
    /// interface members near the end map device operations, such as partition changes and the
    /// clone extract and apply steps, onto the generic FTP calls.
    /// </summary>
    internal sealed class FTPApiSocket : IRemoteFileService, IRemoteFileService.Connection, IFtpCommandProvider, IDisposable
    {
        /// <summary>
        /// One entry of the cached directory listing, filled by UpdateRemoteFiles from a parsed
        /// LIST line. Because it is a struct, a copy read from the dictionary must be stored back
        /// before a change takes effect, as RenameFile does.
        /// </summary>
        private struct FileData
        {
            public bool IsDirectory { get; set; }
            public DateTime CreateTime { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// A server reply line with its numeric status split off; it is only built through
        /// FromMessage.
        /// </summary>
        private struct FtpResponseData
        {
            public string Message { get; private set; }
            public int Code { get; private set; }

            private FtpResponseData(string message)
            {
                // Assigning default first sets both auto-properties, which a struct constructor
                // must do before it calls an instance method such as ParseMessageToCode.
                this = default(FtpResponseData);
                Message = ParseMessageToCode(message ?? String.Empty);
            }

            // Examples for RegEx matching:
            // 552 Requested file action aborted: /foldername/filename
            // 550 Delete command failed: /foldername/filename: File not found
            // 550 Remove directory failed: foldername: Directory not found
            private string ParseMessageToCode(string message)
            {
                int code;
                // The code is taken from the first three characters only when the text is longer
                // than three characters. For example, "550 Delete command failed: ..." gives Code
                // 550, while an empty, short or non-numeric reply gives Code 0. The message is
                // kept whole in both cases.
                if (!string.IsNullOrEmpty(message) && message.Length > 3 && int.TryParse(message.Substring(0, 3), out code))
                {
                    Code = code;
                    return message;
                }
                Code = 0;
                return message;
            }

            public static FtpResponseData FromMessage(string message)
            {
                return new FtpResponseData(message);
            }
        }

        /// <summary>
        /// Lets SendQuitCmd send QUIT either without reading the reply (SendCmd) or while waiting
        /// for it (SendCmdAndWait).
        /// </summary>
        private delegate bool SendCmdDelegate(string cmd);

        /// <summary>
        /// Matches a Unix-style LIST line. The fields are a type flag ('d' for a directory), nine
        /// permission characters, a one-digit link count, owner, group, size, a three-letter month,
        /// the day, either hh:mm or a four-character value, and the rest of the line as the file
        /// name.
        /// </summary>
        private const string FTP_DIR_REGEX =
                                             @"^(?<dir>[\-ld])(?<permission>[\-rwx]{9})\s+(?<filecode>[\d]{1})\s+(?<owner>\w+)\s+(?<group>\w+)\s+(?<size>\d+)\s+(?<month>\w{3})\s+(?<day>\d{1,2})\s+(?<time>[\d:]{4,5})\s+(?<filename>(.*))$";

        /// <summary>
        /// Fallback for DOS-style LIST lines. The fields are a numeric month-day-year, hour:minute,
        /// a &lt;DIR&gt; marker or a size, and then a name made of word characters, digits, dots
        /// and tildes.
        /// </summary>
        private const string FTP_DIR_AND_FILE_REGEX_SMPL =
                                                          @"^(?<month>[\d]+)\-(?<day>[\d]+)\-[\d]+\s+(?<hour>[\d]+):(?<minute>[\d]+)\s+(?<dir>[\<\>\w\d]+)\s+(?<filename>[\d\w~\.]+)";

        private const string FTP_PASV_REGEX =
                                              @"^(?<code>[\d]{3})\s(?<message>.*)\s\((?<ip1>[\d]+),(?<ip2>[\d]+),(?<ip3>[\d]+),(?<ip4>[\d]+),(?<port1>[\d]+),(?<port2>[\d]+)\).*$";

        /// <summary>
        /// Parses a PWD reply such as 257 "/cfg" is current directory and captures the quoted path,
        /// which may be empty. At least one whitespace character must follow the closing quote.
        /// </summary>
        private const string FTP_PWD_REGEX =
                                             @"^(?<code>[\d]{3})\s\""(?<directory>[\w\d\\\.\-_^\$~%&{}\(\)@'`:;/]{0,})\""\s+.*$";

        /// <summary>
        /// Buffer size for every receive and every file read. ReadLineFromFtp also treats a receive
        /// that returns fewer bytes than this as the end of the reply.
        /// </summary>
        private const int MAX_BYTES_TO_LOAD = 8191;
        /// <summary>
        /// In milliseconds. It is the control socket's send and receive timeout (a tenth of it for
        /// anonymous logins) and the amount each received chunk adds to the data-receive deadlines.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 10000;
        private const int DEFAULT_FTP_PORT = 21;

        /// <summary>
        /// Both separators are accepted when local or remote paths are split.
        /// </summary>
        private static readonly char[] mDirectoryDelimiter = { '/', '\\' };

        /// <summary>
        /// The two replies to USER that Connect accepts: already logged in, or a password is
        /// required next.
        /// </summary>
        private const int FTP_STATUS_CODE_USER_LOGGED_IN = 230;
        private const int FTP_STATUS_CODE_USERNAME_OK_NEEDS_PASSWORD = 331;

        /// <summary>
        /// The default user name; Connect also shortens the timeout when this name is used.
        /// </summary>
        internal const string AnonymousUser = "anonymous";

        /// <summary>
        /// The server working directory as last reported by PWD. It stays '.' until the first
        /// successful CWD and is kept across reconnects, so Connect returns to the same place.
        /// </summary>
        private string mWorkingDirectory = ".";
        private string mHost;
        /// <summary>
        /// The listing of the working directory, keyed by file name. It is replaced wholesale by
        /// each UpdateRemoteFiles call and is null before the first one.
        /// </summary>
        private Dictionary<string, FileData> mDirectoryContent;
        /// <summary>
        /// The control connection. It is null after Dispose, which makes IsConnected false.
        /// </summary>
        private Socket mSocket;
        /// <summary>
        /// Prevents QUIT from being sent twice; it is reset on every successful socket connect.
        /// </summary>
        private bool quitWasSend;

        /// <summary>
        /// Stores the host only; no connection is made until Connect is called.
        /// </summary>
        public FTPApiSocket(string host)
        {
            mHost = host;
        }

        /// <summary>For a session whose host is given to Connect.</summary>
        public FTPApiSocket() : this(null)
        {
        }

        /// <summary>
        /// Builds a timestamp from the month, day and time fields of a LIST line. If any field is
        /// empty, or the month text matches none of the cases below, the current time is returned
        /// instead.
        /// </summary>
        private static DateTime FromFtpDate(string strMonth, string strDay, string time)
        {
            if (!string.IsNullOrEmpty(strMonth) && !string.IsNullOrEmpty(strDay) && !string.IsNullOrEmpty(time))
            {
                int hour = 0;
                int minute = 0;
                int year = 2016;
                // A five-character hh:mm value supplies the hour and minute and keeps the default
                // year; a four-character value replaces the year and leaves the time at midnight.
                // Example: "12:30" gives hour 12 and minute 30.
                switch (time.Length)
                {
                    case 4:
                        int.TryParse(time, out year);
                        break;
                    case 5:
                        int.TryParse(time.Substring(0, 2), out hour);
                        int.TryParse(time.Substring(3, 2), out minute);
                        break;
                }

                int day;
                int.TryParse(strDay, out day);

                // Month matching is exact and case-sensitive against the upper-case labels below.
                switch (strMonth)
                {
                    case "JAN":
                        return new DateTime(year, 1, day, hour, minute, 0);
                    case "FEB":
                        return new DateTime(year, 2, day, hour, minute, 0);
                    case "MAR":
                        return new DateTime(year, 3, day, hour, minute, 0);
                    case "APR":
                        return new DateTime(year, 4, day, hour, minute, 0);
                    case "MAY":
                        return new DateTime(year, 5, day, hour, minute, 0);
                    case "JUN":
                        return new DateTime(year, 6, day, hour, minute, 0);
                    case "JUL":
                        return new DateTime(year, 7, day, hour, minute, 0);
                    case "AUG":
                        return new DateTime(year, 8, day, hour, minute, 0);
                    case "SEP":
                        return new DateTime(year, 9, day, hour, minute, 0);
                    case "OKT":
                        return new DateTime(year, 10, day, hour, minute, 0);
                    case "NOV":
                        return new DateTime(year, 11, day, hour, minute, 0);
                    case "DEC":
                        return new DateTime(year, 12, day, hour, minute, 0);
                }
            }

            return DateTime.Now;
        }

        /// <summary>
        /// Sends QUIT without reading the reply, then releases the control socket. Once mSocket is
        /// null, calling this again does nothing.
        /// </summary>
        public void Dispose()
        {
            if (mSocket == null)
            {
                return;
            }

            SendQuitCmd();
            mSocket.Dispose();
            mSocket = null;
        }

        /// <summary>
        /// False when no socket exists or the socket reports that it is disconnected.
        /// </summary>
        public bool IsConnected => mSocket?.Connected ?? false;

        /// <summary>
        /// Throws when not connected instead of returning the last known path.
        /// </summary>
        public string CurrentDirectory
        {
            get
            {
                if (!IsConnected)
                {
                    throw new ApplicationException(Resources.strConnect2FTPHostMsg);
                }

                return mWorkingDirectory;
            }
        }

        public string Host => mHost;

        /// <summary>
        /// Logs in over a fresh control connection and then lists the working directory. On any
        /// failed step or exception it closes the socket, logs the error and returns false.
        /// </summary>
        public bool Connect(string strHostUrl, string strUser = AnonymousUser, string strPw = "")
        {
            // The host is stored before Close so that the parameterless Connect overloads reuse
            // it. Close ends any earlier session first.
            mHost = strHostUrl;
            Close();

            var timeout = DEFAULT_TIMEOUT;
            // Example: an anonymous login uses 10000 / 10 = 1000 ms for both send and receive.
            if (strUser == AnonymousUser)
            {
                timeout /= 10; // reduce timeout for not password protected FTP servers
            }

            try
            {
                mSocket = new SocketWithTimeout(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
                              {
                                ReceiveTimeout = timeout,
                                SendTimeout = timeout,
                                SendBufferSize = 0
                              };
                // The host must parse as an IP address rather than a name, because no DNS lookup
                // is made, and the port is always 21.
                mSocket.Connect(new IPEndPoint(IPAddress.Parse(mHost), DEFAULT_FTP_PORT));

                quitWasSend = false;

                // The server sends a greeting first. It must be read before USER is sent, so that
                // each later reply lines up with its own command.
                FtpResponseData response = FtpResponseData.FromMessage(ReadLineFromFtp());
                if (!ValidateFtpStatusCode(response.Code))
                {
                    Close();
                    RcLogger.Error(this, string.Format("Unable to connect to {0}: {1} ({2})", strHostUrl, response.Message, response.Code));
                    return false;
                }

                var userCmd = "USER " + strUser;
                if (!SendCmd(userCmd))
                {
                    Close();
                    RcLogger.Error(this, "Error while sending the USER command to the FTP server " + strHostUrl);
                    return false;
                }

                response = FtpResponseData.FromMessage(ReadLineFromFtp());
                if ((response.Code != FTP_STATUS_CODE_USER_LOGGED_IN) &&
                    (response.Code != FTP_STATUS_CODE_USERNAME_OK_NEEDS_PASSWORD))
                {
                    Close();
                    RcLogger.Error(this, "Unexpected FTP response code after USER command: " + response.Message);
                    return false;
                }

                // A 230 reply to USER means no password is needed, so PASS is skipped.
                if (response.Code != FTP_STATUS_CODE_USER_LOGGED_IN)
                {
                    var passwordCmd = "PASS " + strPw;
                    if (!SendCmd(passwordCmd))
                    {
                        Close();
                        RcLogger.Error(this, "Error while sending the PASS command to the FTP server " + strHostUrl);
                        return false;
                    }

                    response = FtpResponseData.FromMessage(ReadLineFromFtp());
                    if (!ValidateFtpStatusCode(response.Code))
                    {
                        Close();
                        RcLogger.Error(this, string.Format("Unexpected FTP response code after PASS command: {0} ({1})", response.Message, response.Code));
                        return false;
                    }
                }

                RcLogger.Info(this, string.Format("Successfully connected to {0}:{1}", strHostUrl, DEFAULT_FTP_PORT));
                // While mWorkingDirectory is still '.', this only loads the listing. After a
                // reconnect it moves back to the last known directory with CWD.
                return ChangeDirectory(mWorkingDirectory);
            }
            catch (Exception exc)
            {
                Close();
                RcLogger.Error(this, string.Format("Unable to connect to {0}:{1}", strHostUrl, DEFAULT_FTP_PORT), exc);
                return false;
            }
        }

        /// <summary>
        /// The public overload always reloads the cached listing after the move.
        /// </summary>
        public bool ChangeDirectory(string dir)
        {
            return ChangeDirectory(dir, true);
        }

        /// <summary>
        /// Creates dir below the working directory and then enters it, so repeated calls build a
        /// nested path, which CreatePath relies on. An empty name succeeds without contacting the
        /// server.
        /// </summary>
        public bool CreateDirectory(string dir)
        {
            if (!IsConnected)
            {
                throw new ApplicationException(Resources.strConnect2FTPHostMsg);
            }

            if (string.IsNullOrEmpty(dir))
            {
                return true;
            }

            var cmd = "MKD " + dir;
            if (!SendCmd(cmd))
            {
                LogError(cmd);
                return false;
            }

            FtpResponseData response = FtpResponseData.FromMessage(ReadLineFromFtp());
            // Replies 500 and 550 count as success, alongside every code below 400, so an existing
            // directory is entered instead of being treated as an error.
            if (!ValidateFtpStatusCode(response.Code, new List<int>() { 500, 550 })) // allow "Directory already exists" error
            {
                LogState(cmd, response);
                return false;
            }

            RcLogger.Info(this, "Directory " + dir + " created successfully on " + mHost + ".");
            return ChangeDirectory(dir);
        }

        /// <summary>
        /// Removes a directory with RMD and leaves the cached listing as it is. An empty name
        /// succeeds without contacting the server.
        /// </summary>
        public bool DeleteDirectory(string dir)
        {
            if (!IsConnected)
            {
                throw new ApplicationException(Resources.strConnect2FTPHostMsg);
            }

            if (string.IsNullOrEmpty(dir))
            {
                return true;
            }

            var cmd = "RMD " + dir;
            if (!SendCmd(cmd))
            {
                LogError(cmd);
                return false;
            }

            FtpResponseData response = FtpResponseData.FromMessage(ReadLineFromFtp());
            if (!ValidateFtpStatusCode(response.Code))
            {
                LogState(cmd, response);
                return false;
            }

            RcLogger.Info(this, "Directory " + dir + " deleted successfully on " + mHost + ".");
            return true;
        }

        /// <summary>
        /// Makes sure every directory in path exists on the server and ends inside the deepest one.
        /// Example: with the working directory /psts, "c:/psts/download/" splits into [c:, psts,
        /// download]. The c: entry is dropped, psts matches the current directory, so only download
        /// is created and entered.
        /// </summary>
        public bool CreatePath(string path)
        {
            var splittedPath = new List<string>(path.Split(mDirectoryDelimiter, StringSplitOptions.RemoveEmptyEntries));

            // remove drive letter (aka first path entry) if we are already on the correct drive
            if (splittedPath.Count > 0 && splittedPath[0].IndexOf(':') >= 0)
            {
                splittedPath.RemoveAt(0);
            }

            if (splittedPath.Count > 0)
            {
                // Walks the current directory's components, skipping any that contain a colon,
                // while they match the front of the path; those levels are already entered and are
                // removed from the path. At the first mismatch it returns to the root and builds
                // the whole remainder from there.
                var currDir = CurrentDirectory.Split(mDirectoryDelimiter, StringSplitOptions.RemoveEmptyEntries);
                foreach (var dir in currDir)
                {
                    if (dir.IndexOf(':') < 0)
                    {
                        if (splittedPath.Count > 0 &&
                            splittedPath[0].Equals(dir, StringComparison.OrdinalIgnoreCase))
                        {
                            splittedPath.RemoveAt(0);
                        }
                        else
                        {
                            ChangeDirectory("\\");
                            break;
                        }
                    }
                }
            }

            // Each CreateDirectory call also enters the new directory, so the next name is created
            // inside it. The first failure stops the walk.
            foreach (var p in splittedPath)
            {
                if (!CreateDirectory(p))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes a directory tree below the working directory, using only the last component of
        /// dir as the name. Files go first, then subdirectories depth-first, and finally the
        /// directory itself from its parent.
        /// </summary>
        private bool DeletePath(string dir)
        {
            var dirs = dir.Split(mDirectoryDelimiter, StringSplitOptions.RemoveEmptyEntries);
            // A single name is rewritten to './name' so that the split yields two parts and the
            // normal path runs.
            if (dirs.Length == 1)
            {
                return DeletePath("./" + dirs[0]); // root directory
            }

            var dirName = dirs[dirs.Length - 1];
            // Entering the directory reloads the cached listing. The two lists below are copied
            // from it before any recursion replaces the cache.
            if (!ChangeDirectory(dirName))
            {
                return false;
            }

            var success = true;
            var dirList = GetDirectories();
            var fileList = GetFiles();

            for (int i = fileList.Count - 1; i >= 0; i--)
            {
                success = DeleteFile(fileList[i]);
                if (!success)
                {
                    return false;
                }
            }

            for (int i = dirList.Count - 1; i >= 0; i--)
            {
                success = DeletePath("./" + dirList[i]);
                if (!success)
                {
                    return false;
                }
            }

            // Going back up without reloading avoids a LIST of the parent. The parent's remaining
            // steps use their own copied lists.
            if (ChangeDirectory("..", false))
            {
                success = DeleteDirectory(dirName);
            }

            return success;
        }

        /// <summary>
        /// Setting this property calls ChangeDirectory, which moves with CWD and reloads the
        /// listing.
        /// </summary>
        string IFtpCommandProvider.CurrentDirectory
        {
            get => CurrentDirectory;
            set => ChangeDirectory(value);
        }

        bool IFtpCommandProvider.PutFile(string strLocalFile, string strRemoteFile) => PutFile(strLocalFile, strRemoteFile);

        bool IFtpCommandProvider.DeletePath(string dir) => DeletePath(dir);

        List<string> IFtpCommandProvider.GetDirectories() => GetDirectories();

        /// <summary>Empties the current directory; true when nothing is left in it.</summary>
        bool IFtpCommandProvider.ClearDirectory()
        {
            ClearCurrentDirectory();
            return GetDirectories().Count == 0 && GetFiles().Count == 0;
        }

        /// <summary>
        /// Reloads the working directory's listing, then deletes everything in it. Subdirectory
        /// trees go first and stop at the first failure; files are deleted only if every directory
        /// was removed.
        /// </summary>
        public void ClearCurrentDirectory()
        {
            var success = true;
            UpdateRemoteFiles();
            var dirList = GetDirectories();
            var fileList = GetFiles();

            // Both operands of the non-short-circuit & are plain bools, so the loop simply ends
            // once success turns false.
            for (int i = dirList.Count - 1; i >= 0 & success; i--)
            {
                success = DeletePath(dirList[i]);
            }

            if (success)
            {
                for (int i = fileList.Count - 1; i >= 0; i--)
                {
                    success = DeleteFile(fileList[i]);
                    if (!success)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Downloads strRemoteFile from the working directory into strLocalFile in binary mode over
        /// a passive data socket. It returns true only if both the transfer and the server's
        /// closing reply succeed.
        /// </summary>
        public bool GetFile(string strRemoteFile, string strLocalFile)
        {
            if (!IsConnected)
            {
                throw new ApplicationException(Resources.strConnect2FTPHostMsg);
            }

            // force not existing file to prevent error
            // "550 : Could not create file: Access is denied"
            try
            {
                // An existing local file is deleted first. Failures here are only logged and the
                // download still goes ahead, and FileMode.Create below overwrites the file anyway.
                if (File.Exists(strLocalFile))
                {
                    RcLogger.Info(this, "Deleting local file " + strLocalFile + " before upload");
                    var result = IOOperation.SaveFileDelete(strLocalFile);
                    if (!result.IsSuccess)
                    {
                        RcLogger.Error(this, "Deleting local file " + strLocalFile + " before upload failed: " + result.Message);
                    }
                }
            }
            catch (Exception e)
            {
                RcLogger.Error(this, "Error while removing local file \"" + (strLocalFile ?? "[EMPTY]") + "\": " + e.Message);
            }

            var cmd = "TYPE I";
            if (!SendCmd(cmd))
            {
                LogError(cmd);
                return false;
            }

            var response = FtpResponseData.FromMessage(ReadLineFromFtp());
            if (!ValidateFtpStatusCode(response.Code))
            {
                LogState(cmd, response);
                return false;
            }

            // The passive data connection must exist before RETR is sent, because RETR is what
            // starts the transfer on it.
            using (var socket = CreatePassiveDataSocket())
            {
                if (socket == null)
                {
                    return false;
                }

                cmd = "RETR " + strRemoteFile;
                if (!SendCmd(cmd))
                {
                    LogError(cmd);
                    return false;
                }

                // This is the preliminary reply announcing the transfer; the final reply is read
                // after the data has been received.
                response = FtpResponseData.FromMessage(ReadLineFromFtp());
                if (!ValidateFtpStatusCode(response.Code))
                {
                    LogState(cmd, response);
                    return false;
                }

                var receiveFailed = false;
                try
                {
                    using (var writeStream = new FileStream(strLocalFile, FileMode.Create))
                    {
                        // Each received chunk pushes the deadline out by another 10000 ms.
                        var timeout = Kernel32Imports.GetTickCount64() + DEFAULT_TIMEOUT;
                        var bytes = new byte[MAX_BYTES_TO_LOAD];
                        while (Kernel32Imports.GetTickCount64() < timeout)
                        {
                            int bytesCount = socket.Receive(bytes, bytes.Length, SocketFlags.None);
                            writeStream.Write(bytes, 0, bytesCount);
                            timeout += DEFAULT_TIMEOUT;

                            // A zero-byte receive means the server has closed its side after the
                            // last byte; the Write of zero bytes just before this point adds
                            // nothing to the file.
                            if (bytesCount <= 0)
                            {
                                // go out and close data connection at remote host
                                socket.Shutdown(SocketShutdown.Both);
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    RcLogger.Error(this, "An error occurred while receiving data from passive receive socket to the connected FTP server \"" + mHost + "\"", e);
                    receiveFailed = true;
                }

                if (socket.Connected)
                {
                    socket.Close();
                }

                // The closing transfer reply is read even after a receive error, so the control
                // channel stays in step for the next command.
                response = FtpResponseData.FromMessage(ReadLineFromFtp());
                if (!ValidateFtpStatusCode(response.Code))
                {
                    LogState(cmd, response);
                    return false;
                }

                if (receiveFailed)
                {
                    return false;
                }

                RcLogger.Info(this,
                              "File " + strRemoteFile +
                              " downloaded successfully from " + mHost + " (" + mWorkingDirectory + ").");
                return true;
            }
        }

        /// <summary>
        /// Uploads strLocalFile into the working directory as strRemoteFile in binary mode. If the
        /// local file is missing, it returns false before any command is sent.
        /// </summary>
        public bool PutFile(string strLocalFile, string strRemoteFile, short permissions = 0)
        {
            if (!IsConnected)
            {
                throw new ApplicationException(Resources.strConnect2FTPHostMsg);
            }

            if (!File.Exists(strLocalFile))
            {
                RcLogger.Warn(this, "Local file " + strLocalFile + " doesn't exist to put on FTP server " + mHost);
                return false;
            }

            var cmd = "TYPE I";
            if (!SendCmd(cmd))
            {
                LogError(cmd);
                return false;
            }

            var response = FtpResponseData.FromMessage(ReadLineFromFtp());
            if (!ValidateFtpStatusCode(response.Code))
            {
                LogState(cmd, response);
                return false;
            }

            using (var socket = CreatePassiveDataSocket())
            {
                if (socket == null)
                {
                    return false;
                }

                // STOR is sent only after the passive socket has connected, and its preliminary
                // reply must be positive before any data is written.
                cmd = "STOR " + strRemoteFile;
                if (!SendCmd(cmd))
                {
                    LogError(cmd);
                    return false;
                }

                response = FtpResponseData.FromMessage(ReadLineFromFtp());
                if (!ValidateFtpStatusCode(response.Code))
                {
                    LogState(cmd, response);
                    return false;
                }

                try
                {
                    var bytes = new byte[MAX_BYTES_TO_LOAD];

                    int bytesRead;
                    using (var readStream = new FileStream(strLocalFile, FileMode.Open))
                    {
                        // Sends the file in chunks of up to 8191 bytes. The Shutdown afterwards is
                        // what tells the server that the file is complete.
                        while ((bytesRead = readStream.Read(bytes, 0, bytes.Length)) > 0)
                        {
                            socket.Send(bytes, bytesRead, SocketFlags.None);
                        }

                        // go out and close data connection at remote host
                        socket.Shutdown(SocketShutdown.Both);
                    }
                }
                catch (Exception e)
                {
                    RcLogger.Error(this,
                                   "Error while uploading the file \"" + strLocalFile + "\" to \"" +
                                   mWorkingDirectory + "/" + strRemoteFile + "\"", e);
                    return false;
                }
                finally
                {
                    if (socket.Connected)
                    {
                        socket.Close();
                    }
                }

                // The final reply confirms that the server stored the whole file.
                response = FtpResponseData.FromMessage(ReadLineFromFtp());
                if (!ValidateFtpStatusCode(response.Code))
                {
                    LogState(cmd, response);
                    return false;
                }

                RcLogger.Info(this,
                              "File " + strRemoteFile +
                              " uploaded successfully to " + mHost +
                              " into directory " + mWorkingDirectory + ".");
                return true;
            }
        }

        /// <summary>
        /// Deletes a file in the working directory and removes it from the cached listing. An empty
        /// name succeeds without contacting the server.
        /// </summary>
        public bool DeleteFile(string file)
        {
            if (!IsConnected)
            {
                throw new ApplicationException(Resources.strConnect2FTPHostMsg);
            }

            if (string.IsNullOrEmpty(file))
            {
                return true;
            }

            var cmd = "DELE " + file;
            if (!SendCmd(cmd))
            {
                LogError(cmd);
                return false;
            }

            var response = FtpResponseData.FromMessage(ReadLineFromFtp());
            if (!ValidateFtpStatusCode(response.Code))
            {
                LogState(cmd, response);
                return false;
            }

            // Only a non-directory entry is removed, so a directory name passed here stays in the
            // listing.
            if (mDirectoryContent.ContainsKey(file))
            {
                if (!mDirectoryContent[file].IsDirectory)
                {
                    mDirectoryContent.Remove(file); // delete only a file
                }
            }

            RcLogger.Info(this, "File " + file + " deleted successfully on " + mHost + ".");
            return true;
        }

        /// <summary>
        /// Renames through the RNFR/RNTO pair, which must be sent back to back. An empty new name,
        /// or a new name equal to the old one, succeeds without contacting the server.
        /// </summary>
        public bool RenameFile(string existingFile, string newFile)
        {
            if (!IsConnected)
            {
                throw new ApplicationException(Resources.strConnect2FTPHostMsg);
            }

            if (string.IsNullOrEmpty(newFile) || Equals(existingFile, newFile))
            {
                return true;
            }

            var cmd = "RNFR " + existingFile;
            if (!SendCmd(cmd))
            {
                LogError(cmd);
                return false;
            }

            var response = FtpResponseData.FromMessage(ReadLineFromFtp());
            if (!ValidateFtpStatusCode(response.Code))
            {
                LogState(cmd, response);
                return false;
            }

            cmd = "RNTO " + newFile;
            if (!SendCmd(cmd))
            {
                LogError(cmd);
                return false;
            }

            response = FtpResponseData.FromMessage(ReadLineFromFtp());
            if (!ValidateFtpStatusCode(response.Code))
            {
                LogState(cmd, response);
                return false;
            }

            RcLogger.Info(this, "File " + existingFile + " renamed to " + newFile + " successfully on " + mHost + ".");

            // FileData is a struct, so the indexer returns a copy. The renamed copy is added back
            // under the new key so that the key and Name stay in agreement.
            if (mDirectoryContent.ContainsKey(existingFile))
            {
                var data = mDirectoryContent[existingFile];
                data.Name = newFile;
                mDirectoryContent.Remove(existingFile);
                mDirectoryContent.Add(newFile, data);
            }

            return true;
        }

        /// <summary>
        /// Reads the timestamp from the cached listing as a Windows file time; a name that is not
        /// in the listing returns 0.
        /// </summary>
        public long GetCreationTime(string fileName)
        {
            if (!mDirectoryContent.ContainsKey(fileName))
            {
                return 0;
            }
            return mDirectoryContent[fileName].CreateTime.ToFileTime();
        }

        /// <summary>
        /// The listing carries only one timestamp, so this returns the same value as
        /// GetCreationTime.
        /// </summary>
        public long GetLastWriteTime(string fileName)
        {
            return GetCreationTime(fileName);
        }

        /// <summary>
        /// Writes cmd plus CR LF as ASCII on the control socket and reports whether every byte was
        /// accepted. It does not read the reply, so the caller must. An empty cmd counts as success
        /// and nothing is sent.
        /// </summary>
        public bool SendCmd(string cmd)
        {
            if (!IsConnected)
            {
                throw new ApplicationException(Resources.strConnect2FTPHostMsg);
            }

            if (string.IsNullOrEmpty(cmd))
            {
                return true;
            }

            try
            {
                var cmdBytes = Encoding.ASCII.GetBytes(cmd + "\r\n");

                return mSocket.Send(cmdBytes) == cmdBytes.Length;
            }
            catch (Exception e)
            {
                RcLogger.Error(this, "Error while sending the command " + cmd + " to the FTP server: " + mHost, e);
                return false;
            }
        }

        /// <summary>
        /// Sends cmd and reads exactly one reply, succeeding on a code below 400.
        /// </summary>
        public bool SendCmdAndWait(string cmd)
        {
            if (SendCmd(cmd))
            {
                FtpResponseData response = FtpResponseData.FromMessage(ReadLineFromFtp());
                if (!ValidateFtpStatusCode(response.Code))
                {
                    RcLogger.Error(this, string.Format("Unexpected status code while waiting for a positive response from the FTP server {0}: {1} ({2})", mHost, response.Message, response.Code));
                    return false;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends QUIT and reads its reply; it is skipped if QUIT has already been sent in this
        /// session.
        /// </summary>
        public bool SendQuitCmdAndWait()
        {
            return SendQuitCmd(SendCmdAndWait);
        }

        /// <summary>
        /// Returns the names of plain files from the cached listing, leaving out '.' and '..'. It
        /// does not contact the server, so the result is only as fresh as the last
        /// UpdateRemoteFiles call.
        /// </summary>
        public List<string> GetFiles()
        {
            var files = new List<string>();

            foreach (KeyValuePair<string, FileData> kv in mDirectoryContent)
            {
                FileData data = kv.Value;
                if (!data.IsDirectory && data.Name != "." && data.Name != "..")
                {
                    files.Add(kv.Key);
                }
            }

            return files;
        }

        /// <summary>
        /// Works like GetFiles, but returns the directory entries.
        /// </summary>
        private List<string> GetDirectories()
        {
            var dirs = new List<string>();

            foreach (KeyValuePair<string, FileData> kv in mDirectoryContent)
            {
                FileData data = kv.Value;
                if (data.IsDirectory && data.Name != "." && data.Name != "..")
                {
                    dirs.Add(kv.Key);
                }
            }

            return dirs;
        }

        /// <summary>
        /// Ends the session through Dispose, which sends QUIT first if the socket is still
        /// connected.
        /// </summary>
        private void Close()
        {
            Dispose();
        }

        private bool SendQuitCmd()
        {
            return SendQuitCmd(SendCmd);
        }

        /// <summary>
        /// The flag is set only when the send, or the send together with its reply, succeeded, so a
        /// failed attempt can be made again.
        /// </summary>
        private bool SendQuitCmd(SendCmdDelegate sendCmd)
        {
            if (!quitWasSend && IsConnected)
            {
                quitWasSend = sendCmd.Invoke("QUIT");
            }

            return quitWasSend;
        }

        /// <summary>
        /// Codes below 400 (the 1xx, 2xx and 3xx groups) count as success, and allowedCodes adds
        /// specific failure codes to accept. Example: 550 fails by default but passes with { 500,
        /// 550 }.
        /// </summary>
        private static bool ValidateFtpStatusCode(int statusCode, List<int> allowedCodes = null)
        {
            if (allowedCodes == null)
            {
                return statusCode < 400;
            }

            return statusCode < 400 || allowedCodes.Contains(statusCode);
        }

        /// <summary>
        /// Reloads mDirectoryContent from a LIST of the working directory. The cache is cleared
        /// first, so any failure below leaves an empty listing instead of the old one.
        /// </summary>
        private void UpdateRemoteFiles()
        {
            mDirectoryContent = new Dictionary<string, FileData>();

            if (!IsConnected)
            {
                throw new ApplicationException(Resources.strConnect2FTPHostMsg);
            }

            // As with transfers, the passive socket is connected before LIST is sent.
            using (var socket = CreatePassiveDataSocket())
            {
                if (socket == null)
                {
                    return;
                }

                var listCmd = "LIST";
                if (!SendCmd(listCmd))
                {
                    LogError(listCmd);
                    return;
                }

                var listCmdResp = FtpResponseData.FromMessage(ReadLineFromFtp());
                if (!ValidateFtpStatusCode(listCmdResp.Code))
                {
                    LogState(listCmd, listCmdResp);
                    return;
                }

                // Every received chunk extends this deadline by another 10000 ms.
                ulong timeout = Kernel32Imports.GetTickCount64() + DEFAULT_TIMEOUT;

                var bytes = new byte[MAX_BYTES_TO_LOAD];
                var result = string.Empty;
                while (Kernel32Imports.GetTickCount64() < timeout)
                {
                    try
                    {
                        int bytesCount = socket.Receive(bytes, bytes.Length, SocketFlags.None);
                        result += Encoding.ASCII.GetString(bytes, 0, bytesCount);
                        timeout += DEFAULT_TIMEOUT;

                        // A short chunk may only be a pause in the data, so one more receive
                        // decides. More bytes keep the loop going, and zero bytes mean the server
                        // has closed the data connection.
                        if (bytesCount < bytes.Length)
                        {
                            // check whether data is really ended (FTP server all so sends data).
                            // wait some time to give the remote host more time to respond
                            bytesCount = socket.Receive(bytes, bytes.Length, SocketFlags.None);
                            if (bytesCount > 0)
                            {
                                result += Encoding.ASCII.GetString(bytes, 0, bytesCount);
                                timeout += DEFAULT_TIMEOUT;
                            }
                            else
                            {
                                // go out and close data connection at remote host
                                socket.Shutdown(SocketShutdown.Both);
                                break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        RcLogger.Error(this, "An error occurred while receiving data from passive receive socket to the connected FTP server \"" + mHost + "\"", e);
                        break; // don't get in an endless loop
                    }
                }

                if (socket.Connected)
                {
                    socket.Close();
                }

                // Reads the closing reply to LIST, so the control channel is ready for the next
                // command.
                listCmdResp = FtpResponseData.FromMessage(ReadLineFromFtp());
                if (!ValidateFtpStatusCode(listCmdResp.Code))
                {
                    RcLogger.Error(this, string.Format("Unexpected status code while receiving the file list from the FTP server {0}: {1} ({2})", mHost, listCmdResp.Message, listCmdResp.Code));
                    return;
                }

                // Each line is tried against the Unix-style pattern first and then the DOS-style
                // one; lines that match neither are skipped. Dictionary.Add throws if the same
                // name appears twice in the listing.
                foreach (string strline in result.Replace("\r", "").Split('\n'))
                {
                    Match m = Regex.Match(strline.TrimEnd(), FTP_DIR_REGEX);
                    if (m.Success)
                    {
                        mDirectoryContent.Add(m.Groups["filename"].Value,
                                              new FileData
                                              {
                                                  IsDirectory = m.Groups["dir"].Value == "d",
                                                  Name = m.Groups["filename"].Value,
                                                  CreateTime = FromFtpDate(m.Groups["month"].Value, m.Groups["day"].Value, m.Groups["time"].Value)
                                              });
                    }
                    else
                    {
                        m = Regex.Match(strline.TrimEnd(), FTP_DIR_AND_FILE_REGEX_SMPL);
                        if (m.Success)
                        {
                            // In the DOS-style form, directories are marked with <DIR> instead of
                            // a 'd' flag.
                            mDirectoryContent.Add(m.Groups["filename"].Value,
                                                  new FileData
                                                  {
                                                      IsDirectory = m.Groups["dir"].Value == "<DIR>",
                                                      Name = m.Groups["filename"].Value,
                                                      CreateTime = FromFtpDate(m.Groups["month"].Value, m.Groups["day"].Value, m.Groups["time"].Value)
                                                  });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends PASV and connects a new data socket to the address and port the server announces.
        /// It logs and returns null if the send fails, the reply is rejected or cannot be parsed,
        /// or the connect fails. The caller owns and disposes the returned socket.
        /// </summary>
        private Socket CreatePassiveDataSocket()
        {
            if (!IsConnected)
            {
                throw new ApplicationException(Resources.strConnect2FTPHostMsg);
            }

            var pasvCmd = "PASV";
            if (!SendCmd(pasvCmd))
            {
                LogError(pasvCmd);
                return null;
            }

            FtpResponseData response = FtpResponseData.FromMessage(ReadLineFromFtp());
            if (!ValidateFtpStatusCode(response.Code))
            {
                LogState(pasvCmd, response);
                return null;
            }

            Match m = Regex.Match(response.Message, FTP_PASV_REGEX);
            if (m.Success)
            {
                // The four address numbers from the reply are joined with dots to form the address
                // of the server's data port.
                var ipAddress = IPAddress.Parse(m.Groups["ip1"].Value + "." + m.Groups["ip2"].Value + "." +
                                                m.Groups["ip3"].Value + "." + m.Groups["ip4"].Value);
                // The last two numbers are the port's high and low bytes. Example: (…,19,137)
                // gives 19 << 8 + 137 = 4864 + 137 = 5001.
                int port = (int.Parse(m.Groups["port1"].Value) << 8) + int.Parse(m.Groups["port2"].Value);
                try
                {
                    // Data sockets use send and receive timeouts of 1000, shorter than the control
                    // socket's.
                    var socket = new SocketWithTimeout(AddressFamily.InterNetwork, SocketType.Stream,
                                                       ProtocolType.Tcp)
                                     {
                                       ReceiveTimeout = 1000,
                                       SendTimeout = 1000
                                     };
                    socket.Connect(new IPEndPoint(ipAddress, port), 200);
                    return socket;
                }
                catch (Exception e)
                {
                    RcLogger.Error(this, string.Format("An error occurred while creating a passive FTP socket stream to \"{0}:{1}\"", ipAddress, port), e);
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the next complete reply from the control socket and returns its final line.
        /// Receives repeat until one returns fewer bytes than the buffer holds; an exception is
        /// logged and gives an empty string.
        /// </summary>
        private string ReadLineFromFtp()
        {
            var result = string.Empty;
            var bytes = new byte[MAX_BYTES_TO_LOAD];

            while (true)
            {
                try
                {
                    int bytesCount = mSocket.Receive(bytes, bytes.Length, SocketFlags.None);
                    result += Encoding.ASCII.GetString(bytes, 0, bytesCount);

                    if (bytesCount < bytes.Length)
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    RcLogger.Error(this, "An error occurred while receiving data from the connected FTP server \"" + mHost + "\"", e);
                    return string.Empty;
                }
            }

            // A reply ends in \n, so the split leaves an empty last element and the second-to-last
            // element is the last complete line. With a single line there are only two elements,
            // so the first is taken. Example: "220-Welcome\r\n220 Ready\r\n" splits into three
            // parts and yields "220 Ready".
            var strs = result.Split('\n');
            result = strs.Length > 2 ? strs[strs.Length - 2] : strs[0];
            // A line whose fourth character is not a space, such as "220-Welcome", belongs to a
            // multi-line reply. Another read is appended until a line with a space after the code
            // arrives.
            if ((result.Length > 4) && !result.Substring(3, 1).Equals(" "))
            {
                return result + ReadLineFromFtp();
            }

            // TrimEnd removes the CR that the split leaves behind.
            return result.TrimEnd();
        }

        /// <summary>
        /// Moves with CWD, then asks PWD for the resulting path and stores it; the listing is
        /// reloaded only when updateDirectory is set. An empty dir or '.' skips both commands.
        /// </summary>
        private bool ChangeDirectory(string dir, bool updateDirectory)
        {
            if (!IsConnected)
            {
                throw new ApplicationException(Resources.strConnect2FTPHostMsg);
            }

            if (string.IsNullOrEmpty(dir) || Equals(dir, "."))
            {
                if (updateDirectory)
                {
                    UpdateRemoteFiles();
                }
                return true;
            }

            try
            {
                string cmd = "CWD " + dir;
                if (!SendCmd(cmd))
                {
                    LogError(cmd);
                    return false;
                }

                FtpResponseData response = FtpResponseData.FromMessage(ReadLineFromFtp());
                if (!ValidateFtpStatusCode(response.Code))
                {
                    LogState(cmd, response);
                    return false;
                }

                // update property 'mWorkingDirectory' with current working directory
                cmd = "PWD";
                if (!SendCmd(cmd))
                {
                    LogError(cmd);
                    return false;
                }

                response = FtpResponseData.FromMessage(ReadLineFromFtp());
                if (!ValidateFtpStatusCode(response.Code))
                {
                    LogState(cmd, response);
                    return false;
                }

                // Example: the reply 257 "/cfg" is current directory sets mWorkingDirectory to
                // /cfg.
                Match m = Regex.Match(response.Message, FTP_PWD_REGEX);
                if (!m.Success)
                {
                    RcLogger.Error(this, "Unable to parse the current working directory from FTP response: " + response.Message);
                    return false;
                }

                mWorkingDirectory = m.Groups["directory"].Value;
                if (updateDirectory)
                {
                    UpdateRemoteFiles();
                }
                return true;
            }
            catch (Exception e)
            {
                RcLogger.Error(this, "Command \"ChangeDirectory\" to \"" + dir + "\" failed: " + e.Message);
                return false;
            }
        }

        private void LogError(string cmd)
        {
            RcLogger.Error(this, "Error while sending the '" + cmd + "' command to " + mHost);
        }

        private void LogState(string cmd, FtpResponseData response)
        {
            RcLogger.Error(this, string.Format("Unexpected status code after sending '{0}' to {1}: {2} ({3})", cmd, mHost, response.Message, response.Code));
        }

        /// <summary>
        /// Connects as the anonymous user to the host given at construction or in the last Connect
        /// call.
        /// </summary>
        public Result<IRemoteFileService.Connection, string> Connect()
        {
            // set username to anonymous by default
            return Connect(AnonymousUser);
        }

        /// <summary>
        /// An existing connection is reused whatever username is passed. Otherwise it logs in with
        /// an empty password. Both success paths return this instance as the connection.
        /// </summary>
        public Result<IRemoteFileService.Connection, string> Connect(string username)
        {
            if (IsConnected)
                return this;
            if (Connect(mHost, username))
                return this;
            string msg = "Failed to connect to " + mHost;
            RcLogger.Error(this, msg);
            return Result<IRemoteFileService.Connection, string>.Error(msg);
        }

        void IRemoteFileService.Connection.SendCustomCommandsAfterConfigurationUpload()
        {
            // The flush pair below is sent only when this first SITE command was accepted.
            var task = SendCmdAndWait("site bfsdirattrib meas: +D");
            if (task == true) // in case of a old bootloader the last command will fail.
            {
                //  make sure the change set before is flushed out. Just double the flush ;-)
                var flush = "site bfsflush meas:";
                SendCmdAndWait(flush);
                SendCmdAndWait(flush);
            }
        }

        /// <summary>
        /// Partition names such as meas: are passed to CWD as given, and the move reloads the
        /// listing.
        /// </summary>
        bool IRemoteFileService.Connection.ChangeToRecordingDirectory()
        {
            return ChangeDirectory("meas:");
        }

        bool IRemoteFileService.Connection.ChangeToConfigurationDirectory()
        {
            var changedToDirectory = ChangeDirectory("cfg:");
            if (!changedToDirectory)
            {
                RcLogger.Error(this, "Failed to change to configuration directory");
            }

            return changedToDirectory;
        }

        bool IRemoteFileService.Connection.ChangeToSyslogDirectory()
        {
            return ChangeDirectory("syslog:");
        }

        /// <summary>
        /// Copies the cfg: and apps: trees and the c:/psts/upload tree into archive. A counting
        /// pass over all three runs first, so that progress can be reported as a percentage during
        /// the download pass. Files taken from the upload folder are deleted from the device once
        /// they are archived.
        /// </summary>
        void IRemoteFileService.Connection.CloneExtract(SafeZipFile archive, Action<int, CloneStatus> progressReportCallback)
        {
            var cfgFileCount = GetFileCountRecursive("cfg:/");
            var uploadFileCount = GetFileCountRecursive("c:/psts/upload");
            var appsFileCount = GetFileCountRecursive("apps:/");
            var filesToDownload = cfgFileCount + uploadFileCount + appsFileCount;
            var filesCountAlreadyDownloaded = 0;
            DownloadRecursive("cfg:/", "", archive, filesToDownload, ref filesCountAlreadyDownloaded);
            DownloadRecursive("c:/", "psts/upload", archive, filesToDownload, ref filesCountAlreadyDownloaded, true);
            DownloadRecursive("apps:/", "", archive, filesToDownload, ref filesCountAlreadyDownloaded);

            // Counts files by entering each directory, which lists it, and recursing into every
            // subdirectory. A directory it cannot enter counts as 0.
            int GetFileCountRecursive(string devDirectory)
            {
                if (!ChangeDirectory(devDirectory))
                {
                    RcLogger.Error(this, $"Unable to change into the directory \"{devDirectory}\" via FTP on the device.");
                    return 0;
                }

                // First we count all files in this directory
                var filecount = GetFiles().Count;

                // after that we recall this function with all sub-folder
                // this way we count ALL files even if have several directories with the samename
                foreach (var dir in GetDirectories())
                {
                    filecount += GetFileCountRecursive(Path.Combine(devDirectory, dir));
                }

                return filecount;
            }

            // Downloads every file of one directory to a temporary file, adds it to the archive
            // and then recurses into subdirectories. It returns false at the first move, download
            // or subdirectory that fails.
            bool DownloadRecursive(string devPartition, string devDirectory, SafeZipFile zipArchive, int fileCountToDownload, ref int fileCountAlreadyDownloaded, bool deleteFilesFromServer = false)
            {
                if (!ChangeDirectory(Path.Combine(devPartition, devDirectory)))
                {
                    RcLogger.Error(this, $"Unable to change into the directory \"{Path.Combine(devPartition, devDirectory)}\" via FTP on the device.");
                    return false;
                }

                // GetFiles returns a new list, so when DeleteFile removes entries from the cache
                // inside this loop, the loop is not disturbed.
                foreach (var file in GetFiles())
                {
                    var tempFile = Path.GetTempFileName();
                    try
                    {
                        if (!GetFile(file, tempFile))
                        {
                            return false;
                        }

                        if (deleteFilesFromServer)
                        {
                            DeleteFile(file);
                        }

                        RcLogger.Info(this, $"Adding the downloaded file \"{tempFile}\" as \"{file}\" to the clone archive.");
                        // Archive entry names carry the partition as a folder: cfg: files go under
                        // cfg plus the directory, apps: files under apps plus the directory, and
                        // c: files sit at the archive root with only their own name. CloneApply
                        // maps this layout back to partitions.
                        var prefix = Path.Combine("cfg", devDirectory);
                        switch (devPartition.TrimEnd('/', ':')) // filenam with full path for archive
                        {
                            case "c":
                                prefix = string.Empty;
                                break;
                            case "apps":
                                prefix = Path.Combine("apps", devDirectory);
                                break;
                        }
                        var entryName = Path.Combine(prefix, file);
                        // A name already in the archive is skipped with a warning and does not
                        // advance the progress count; the finally block still deletes the
                        // temporary file.
                        if (zipArchive.ContainsEntry(entryName))
                        {
                            RcLogger.WarnFormat(this, "The file {0} was downloaded twice", prefix);
                            continue;
                        }
                        zipArchive.AddEntry(entryName, File.ReadAllBytes(tempFile));
                        if (fileCountToDownload > 0)
                        {
                            // Example: the 3rd of 8 files reports 3 * 100 / 8 = 37 percent, using
                            // integer division.
                            progressReportCallback(++fileCountAlreadyDownloaded * 100 / fileCountToDownload, CloneStatus.GetFiles);
                        }
                    }
                    finally
                    {
                        var result = IOOperation.SaveFileDelete(tempFile);
                        if (!result.IsSuccess)
                        {
                            RcLogger.Warn(this, result.Message);
                        }
                    }
                }

                // The recursive call leaves deleteFilesFromServer at false, so only files directly
                // in the starting directory are deleted from the device.
                foreach (var dir in GetDirectories())
                {
                    if (!DownloadRecursive(devPartition, Path.Combine(devDirectory, dir), zipArchive, fileCountToDownload, ref fileCountAlreadyDownloaded))
                    {
                        RcLogger.Error(this, $"Unable to download files from the diretory \"{Path.Combine(devDirectory, dir)}\" via FTP on the device.");
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Writes every archive entry back to the device, mapping the first folder of its name to a
        /// partition, and reports progress after each entry. The first entry that fails to extract
        /// or upload ends the loop with an error that holds a title and a message.
        /// </summary>
        Result<Unit, (string remoteFileName, string message)> IRemoteFileService.Connection.CloneApply(SafeZipFile zipFile, CloneData data, Action<int, CloneStatus> progressReportCallback)
        {
            // upload files to ECU
            for (int i = 0; i < zipFile.Entries.Count; ++i)
            {
                var zipedFile = zipFile[i];
                string partition;
                // The text before the first '/' picks the partition. Example: "cfg/sub/a.txt" goes
                // to cfg: as "sub/a.txt", while a root entry "b.bin" goes to c: as
                // "psts/download/b.bin".
                var devFilePath = zipedFile.FileName.Substring(0, zipedFile.FileName.Contains("/") ? zipedFile.FileName.IndexOf('/') : zipedFile.FileName.Length);
                switch(devFilePath)
                {
                    case "cfg":
                        partition = "cfg:";
                        devFilePath = zipedFile.FileName.Substring(devFilePath.Length + 1);
                        break;
                    case "apps":
                        partition = "apps:";
                        devFilePath = zipedFile.FileName.Substring(devFilePath.Length + 1);
                        break;
                    default: // C partition
                        partition = "c:";
                        devFilePath = "psts/download/" + zipedFile.FileName;
                        break;
                }
                try
                {
                    using (var memoryStream = new MemoryStream())
                    {
                        zipedFile.Extract(memoryStream);

                        var fileData = memoryStream.ToArray();
                        if (!UploadFileToEcu(partition, devFilePath, fileData))
                        {
                            return Result<Unit, (string remoteFileName, string message)>.Error((App.Properties.Resources.strErrorUploadTitle, string.Format(App.Properties.Resources.strErrorUpload, Path.GetFileName(zipedFile.FileName), data.Ecu.Name)));
                        }
                    }
                }
                catch (Exception e)
                {
                    RcLogger.Error(this, "Error extracting clone file", e);
                    return Result<Unit, (string remoteFileName, string message)>.Error((App.Properties.Resources.strErrorExtractTitle, string.Format(App.Properties.Resources.strErrorExtract, Path.GetFileName(zipedFile.FileName), data.FileName)));
                }
                // Example: after entry index 1 of 4, (1 + 1) * 100 / 4 = 50 percent.
                progressReportCallback((i + 1) * 100 / zipFile.Entries.Count, CloneStatus.SendFiles);
            }

            return Unit.Value;

            // Enters the partition, creates and enters the file's directory path, and then uploads
            // the content under its bare name from a temporary file that is always deleted
            // afterwards.
            bool UploadFileToEcu(string devPartition, string devFile, byte[] content)
            {
                if (!string.IsNullOrEmpty(devPartition) && !ChangeDirectory(devPartition))
                {
                    RcLogger.Error(this, $"Unable to change into the partition \"{devPartition}\" via FTP on the device.");
                    return false;
                }

                var fileName = Path.GetFileName(devFile);
                // TrimEnd strips trailing characters that occur in the file name and stops at the
                // '/' before it. For example, "psts/download/b.bin" leaves "psts/download/".
                var directory = devFile.TrimEnd((fileName ?? string.Empty).ToCharArray());
                if (string.IsNullOrEmpty(fileName))
                {
                    return false;
                }

                // CreatePath leaves the working directory inside the last folder, which is why
                // PutFile below is given only the file name.
                if (!string.IsNullOrEmpty(directory) && !CreatePath(directory))
                {
                    RcLogger.Error(this, $"Unable to create the directory \"{directory}\" via FTP on the device.");
                    return false;
                }

                var tempFile = Path.GetTempFileName();
                try
                {
                    try
                    {
                        File.WriteAllBytes(tempFile, content);
                    }
                    catch (Exception e)
                    {
                        RcLogger.Error(this, $"Unable to save the file \"{fileName}\" into the temporary directory.", e);
                        return false;
                    }

                    if (!PutFile(tempFile, fileName))
                    {
                        RcLogger.Error(this, $"Unable to download the file \"{fileName}\" via FTP to the device.");
                        return false;
                    }
                }
                finally
                {
                    var result = IOOperation.SaveFileDelete(tempFile);
                    if (!result.IsSuccess)
                    {
                        RcLogger.Warn(this, result.Message);
                    }
                }

                return true;
            }
        }
    }
}
