namespace NORREFEN.Data.Embedded.FileContainer.Entries
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Orders entries by name and always places the terminator after every other entry, even when
  /// both sides are terminators.
  /// </summary>
  public class FileEntryComparer : IComparer<FileEntry>
  {
    public int Compare(FileEntry x, FileEntry y)
    {
      int returnValue;

      if (x.IsTerminator)
        returnValue = 1;
      else if (y.IsTerminator)
        returnValue = -1;
      else
        returnValue = x.IndexEntry.Name.CompareTo(y.IndexEntry.Name);

      return returnValue;
    }
  }
}
