/*
 * Turns a list of external output link entries into a sorted binary table file, with an optional
 * CSV copy for debugging. Callers fill Entries and then call Save. Save calls GetBytes, which
 * sorts the list in place and packs each entry into a fixed-size slot. It then takes a CRC32 of
 * that buffer and writes it as EXOLTAB in the output folder. When a debug folder is given, GetCsv
 * writes the same entries as text under the same file name there.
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
	public class LinkTableExternalOutput
	{
		//File name
		private const string FileName = "EXOLTAB";
		//Entries
		private readonly List<LinkTableExternalOutputEntry> _entries = new List<LinkTableExternalOutputEntry>();

		/// <summary>
		/// Returns the live list rather than a copy, so GetBytes reorders the caller's entries in
		/// place.
		/// </summary>
		public List<LinkTableExternalOutputEntry> Entries
		{
			get { return _entries; }
		}

		/// <summary>
		/// Entry i lands at offset i * Size, e.g. with 3 entries and a Size of 12 the buffer is 36
		/// bytes with entries at 0, 12 and 24; no entries gives an empty array, and checked makes
		/// an oversized product throw instead of wrapping.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public byte[] GetBytes()
		{
			byte[] buffer;

			//Sort entries
			_entries.Sort(new LinkTableExternalOutputEntryComparer());

			//Create the bytes
			buffer = new byte[checked(_entries.Count * LinkTableExternalOutputEntry.Size)];

			//Write each entry
			int offset = 0;
			// BlockCopy takes exactly Size bytes from each serialised entry, so an entry array
			// shorter than Size throws.
			foreach (LinkTableExternalOutputEntry entry in _entries)
			{
				//Copy bytes to output buffer
				Buffer.BlockCopy(entry.ToBytes(false, PackingSize.Size4), 0, buffer, offset, LinkTableExternalOutputEntry.Size);

				//Increment offset
				offset = checked(offset + LinkTableExternalOutputEntry.Size);
			}

			//Return the bytes
			return buffer;
		}

		/// <summary>
		/// Passing null for the debug folder means no CSV is written.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public bool Save(string outputFolderName, out string errorMessage, out uint checksum)
		{
			return Save(outputFolderName, null, out errorMessage, out checksum);
		}

		/// <summary>
		/// Only the debug folder is created when missing; any exception from the writes is caught,
		/// returning false with its message in errorMessage.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public bool Save(string outputFolderName, string debugOutputFolderName, out string errorMessage, out uint checksum)
		{
			string fileName = Path.Combine(outputFolderName, FileName);
			string debugFileName;
			bool debug = !string.IsNullOrEmpty(debugOutputFolderName);
			byte[] buffer = GetBytes();
			// The checksum is computed before any file is touched, so it is set even when saving
			// fails.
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
		/// Rows follow the list's current order, which is sorted only after GetBytes has run, as it
		/// has when called from Save.
		/// </summary>
		public string GetCsv()
		{
			string str;

			//Start with the header
			str = LinkTableExternalOutputEntry.Header + Environment.NewLine;

			//Process all entries
			foreach (LinkTableExternalOutputEntry entry in _entries)
			{
				//Append comment string
				str += entry.GetCsv() + Environment.NewLine;
			}

			// With no entries the text is the header line alone; every line, the last included,
			// ends in a newline.
			return str;
		}
	}
}
