/*
 * Turns a list of internal input link entries into a binary table named IILTAB, with an optional
 * CSV debug copy. Entries collects the rows, and Save ties the steps together. First GetBytes
 * sorts the list with LinkTableInternalInputEntryComparer and lays the entries end to end. Next a
 * CRC32 of those bytes is taken. Finally the bytes are written, and GetCsv output goes to the
 * debug folder if one is named.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection.Emit;
using System.Security.Permissions;
using NORREFEN.Common.Runtime.InteropServices;
using NORREFEN.Common.Security.Cryptography;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Comparer;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Entries;

namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables
{
	public class LinkTableInternalInput
	{
		//File name
		private const string FileName = "IILTAB";
		//Entries
		private readonly List<LinkTableInternalInputEntry> _entries = new List<LinkTableInternalInputEntry>();

		/// <summary>
		/// Callers add to this same list, and GetBytes sorting changes its order for them too.
		/// </summary>
		public List<LinkTableInternalInputEntry> Entries
		{
			get { return _entries; }
		}

		/// <summary>
		/// The buffer holds Count * Size bytes, so 5 entries of 8 bytes give 40 bytes, filled at
		/// offsets 0, 8, 16, 24, 32; overflow in either product or offset throws OverflowException.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public byte[] GetBytes()
		{
			byte[] buffer;

			//Sort entries
			_entries.Sort(new LinkTableInternalInputEntryComparer());

			//Create the bytes
			buffer = new byte[checked(_entries.Count * LinkTableInternalInputEntry.Size)];

			//Write each entry
			int offset = 0;
			// Each entry is serialised with 4-byte packing and only its first Size bytes are
			// copied.
			foreach (LinkTableInternalInputEntry entry in _entries)
			{
				//Copy bytes to output buffer
				Buffer.BlockCopy(entry.ToBytes(false, PackingSize.Size4), 0, buffer, offset, LinkTableInternalInputEntry.Size);

				//Increment offset
				offset = checked(offset + LinkTableInternalInputEntry.Size);
			}

			//Return the bytes
			return buffer;
		}

		/// <summary>
		/// Writes only the binary table, because the debug folder is null.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public bool Save(string outputFolderName, out string errorMessage, out uint checksum)
		{
			return Save(outputFolderName, null, out errorMessage, out checksum);
		}

		/// <summary>
		/// The output folder itself is not created; a write failure yields false and the exception
		/// message.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public bool Save(string outputFolderName, string debugOutputFolderName, out string errorMessage, out uint checksum)
		{
			string fileName = Path.Combine(outputFolderName, FileName);
			string debugFileName;
			// An empty debug folder string is treated like null and turns debug output off.
			bool debug = !string.IsNullOrEmpty(debugOutputFolderName);
			byte[] buffer = GetBytes();
			// CRC32 covers exactly the bytes written to the table file.
			checksum = (uint)CRC32.Calculate(buffer, 0, buffer.Length);
			errorMessage = null;

			if (debug)
			{
				debugFileName = Path.Combine(debugOutputFolderName, FileName);
			}
			else
			{
				debugFileName = null;
			}


			//Save
			try
			{
				//Ensure output directory exists
				if (!string.IsNullOrEmpty(debugOutputFolderName) && !Directory.Exists(debugOutputFolderName)) Directory.CreateDirectory(debugOutputFolderName);

				//Generate embedded file
				File.WriteAllBytes(fileName, buffer);

				//Debug output enabled
				if (debug)
				{
					//Write it
					File.WriteAllText(debugFileName, GetCsv());
				}
			}
			catch (Exception ex)
			{
				//Log error
				errorMessage = ex.Message;

				//Failure
				return false;
			}

			//Success
			return true;
		}

		/// <summary>
		/// Builds one header line plus one line per entry, in list order.
		/// </summary>
		public string GetCsv()
		{
			string str;

			//Start with the header
			str = LinkTableInternalInputEntry.Header + Environment.NewLine;


			//Process all entries
			foreach (LinkTableInternalInputEntry entry in _entries)
			{
				//Append comment string
				str += entry.GetCsv() + Environment.NewLine;
			}


			return str;
		}
	}
}
