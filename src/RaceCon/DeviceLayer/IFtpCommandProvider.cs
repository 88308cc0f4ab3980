using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace RaceCon.DeviceLayer
{
	/// <summary>
	/// FTP command provider interface
	/// 
	/// Exposes all available commands for FTP-connected devices.
	/// </summary>
	public interface IFtpCommandProvider : IDisposable
	{
		#region Exposed variables

		/// <summary>
		/// Gets whether the client is currently connected
		/// </summary>
		bool IsConnected { get; }

		/// <summary>
		/// Gets or sets the active directory. Change by setting it to the new destination directory
		/// </summary>
		string CurrentDirectory { get; set; }

		#endregion Exposed variables

		#region Exposed methods

		/// <summary>
		/// Connects to the FTP server
		/// </summary>
		/// <param name="strHostUrl">Host to connect to</param>
		/// <param name="strUser">User name</param>
		/// <param name="strPw">Password</param>
		/// <returns>True on success</returns>
		bool Connect ( string strHostUrl, string strUser = "anonymous", string strPw = "" );

		/// <summary>
		/// Changes the current working directory
		/// </summary>
		/// <param name="dir">Directory to change to</param>
		/// <returns>True on success</returns>
		bool ChangeDirectory ( string dir );

		/// <summary>
		/// Creates a new directory under the current working directory
		/// </summary>
		/// <param name="dir">Directory to create</param>
		/// <returns>True on success</returns>
		bool CreateDirectory ( string dir );

		/// <summary>
		/// Deletes a directory under the current working directory
		/// </summary>
		/// <param name="dir">Specified directory name</param>
		/// <returns>True on success</returns>
		bool DeleteDirectory ( string dir );

		/// <summary>
		/// Creates a new directory path under the current working directory
		/// </summary>
		/// <param name="path">Directory path to create</param>
		/// <returns>True on success</returns>
		bool CreatePath ( string path );

		/// <summary>
		/// Deletes a directory path under the current working directory
		/// </summary>
		/// <param name="dir">Specified directory path</param>
		/// <returns>True on success</returns>
		bool DeletePath ( string dir );

		/// <summary>
		/// Recursively clears all directories under the current working directory
		/// </summary>
		/// <returns>True on success</returns>
		bool ClearDirectory ( );

		/// <summary>
		/// Retrieves a file from the server and downloads it to the client 
		/// </summary>
		/// <param name="strRemoteFile">Name of remote file</param>
		/// <param name="strLocalFile">Name of local file</param>
		/// <returns>True on success</returns>
		bool GetFile ( string strRemoteFile, string strLocalFile );

		/// <summary>
		/// Stores a file on the server
		/// </summary>
		/// <param name="strLocalFile">Name of local file to upload</param>
		/// <param name="strRemoteFile">Name of remote file (destination)</param>
		/// <returns>True on success</returns>
		bool PutFile ( string strLocalFile, string strRemoteFile );

		/// <summary>
		/// Deletes a specified file from the remote server
		/// </summary>
		/// <param name="file">File to be deleted</param>
		/// <returns>True on success</returns>
		bool DeleteFile ( string file );

		/// <summary>
		/// Renames a specified file
		/// </summary>
		/// <param name="existingFile">Existing file name</param>
		/// <param name="newFile">New file name</param>
		/// <returns>True on success</returns>
		bool RenameFile ( string existingFile, string newFile );

		/// <summary>
		/// Retrieves the creation time of a specified file from the remote server
		/// </summary>
		/// <param name="fileName">File whose creation time should be retrieved</param>
		/// <returns>File timestamp</returns>
		long GetCreationTime ( string fileName );

		/// <summary>
		/// Retrieves the modified time of a specified file from the remote server
		/// </summary>
		/// <param name="fileName">File whose modified time should be retrieved</param>
		/// <returns>File timestamp</returns>
		long GetLastWriteTime ( string fileName );

		/// <summary>
		/// Sends a command to the remote server and does not wait for a response
		/// </summary>
		/// <param name="cmd">Command to be sent</param>
		/// <returns>True on success</returns>
		bool SendCmd ( string cmd );

		/// <summary>
		/// Sends a command to the remote server and waits for a response
		/// </summary>
		/// <param name="cmd">Command to be sent</param>
		/// <returns>True on success</returns>
		bool SendCmdAndWait ( string cmd );

		/// <summary>
		/// Exits the current FTP session
		/// </summary>
		/// <returns>True on success</returns>
		bool SendQuitCmdAndWait ( );

		/// <summary>
		/// Lists the file names in the current working directory.
		/// </summary>
		List<string> GetFiles ( );

		/// <summary>
		/// Lists the directory names in the current working directory.
		/// </summary>
		List<string> GetDirectories ( );

		#endregion Exposed methods
	}
}
