/*
 * Holds one parsed listing line as read-only values set once by the constructor; Windows directory
 * entries carry size 0.
 */
using System;


namespace NORREFEN.Common.Net
{
	public sealed class FtpDirectoryListingEntry
	{
		public DateTime Modified
		{
			get;
		}

		public bool IsDirectory
		{
			get;
		}

		public long Size
		{
			get;
		}

		public string Name
		{
			get;
		}

		public FtpDirectoryListingEntry(DateTime modified, bool isDirectory, long size, string name)
		{
			Modified = modified;
			IsDirectory = isDirectory;
			Size = size;
			Name = name;
		}
	}
}
