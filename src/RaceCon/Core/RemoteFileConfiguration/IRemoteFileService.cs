using RaceCon.Common;
using RaceCon.GuiLayer;
using System;
using System.Collections.Generic;

namespace RaceCon.Core.RemoteFileConfiguration
{
    public interface IRemoteFileService
    {
        /// <summary>
        /// A session that holds a working directory; dispose it to close the session.
        /// </summary>
        public interface Connection : IDisposable
        {
            string CurrentDirectory { get; }

            /// <summary>
            /// Änderung des aktuellen Verzeichnisses über ein entsprechenden Kommando im Application Layer.
            /// (oder lokal, falls ein vorhandenes Subdir betroffen ist)
            /// </summary>
            bool ChangeDirectory(string directory);


            /// <summary>
            /// Schaeme: [/]info/config/R100_001$16
            /// </summary>
            bool CreatePath( string path );

            /// <summary>
            /// Im Arbeitsverzeichnis des AL mittels FTP suchen.
            /// </summary>
            /// <returns>Entgegengenommene Dateinamen</returns>
            List<string> GetFiles();

            /// <summary>
            /// Erst im Arbeitsverzeichnis des AL suchen, dann mittels FTP auf Box holen.
            /// </summary>
            bool GetFile(string remoteFile, string localFile);

            /// <summary>
            /// Löschung einer File. Erst im AL, dann mittels FTP und letztlich via Dos-Kommando.
            /// </summary>
            bool DeleteFile(string fileName);

            /// <summary>
            /// Gegenstueck zu <see cref="GetFile"/>.
            /// </summary>
            bool PutFile(string localFile, string remoteFile, short permissions = 0);

            /// <summary>
            /// Belongs after a configuration upload, once the files are on the unit.
            /// </summary>
            void SendCustomCommandsAfterConfigurationUpload();
            bool SendQuitCmdAndWait();
            bool RenameFile(string oldName, string newName);

            /// <summary>
            /// Times are returned as raw long values; their unit and epoch are set by the
            /// implementation.
            /// </summary>
            long GetCreationTime(string remoteFileName);
            long GetLastWriteTime(string remoteFileName);

            /// <summary>
            /// These switch the current directory to fixed locations, so later relative file
            /// operations act there.
            /// </summary>
            bool ChangeToRecordingDirectory();
            void ClearCurrentDirectory();
            bool ChangeToConfigurationDirectory();
            bool ChangeToSyslogDirectory();

            /// <summary>
            /// Progress is reported as an int together with a status through the callback.
            /// </summary>
            void CloneExtract(SafeZipFile archive, Action<int, CloneStatus> progressReportCallback);

            /// <summary>
            /// On failure, the error names the remote file that failed along with a message.
            /// </summary>
            Result<Unit,(string remoteFileName, string message)> CloneApply(SafeZipFile archive, CloneData cloneData, Action<int, CloneStatus> progressReportCallback);
        }

        /// <summary>
        /// Aufbau eines QNX IP Connection und anschliessendem FTP Connecting.
        /// </summary>
        Result<Connection, string> Connect();

        /// <summary>
        /// Aufbau eines QNX IP Connection und anschliessendem FTP Connecting.
        /// </summary>
        /// <param name="username">Username of the user otherwise the root user is used.</param>
        Result<Connection, string> Connect(string username);
    }
}
