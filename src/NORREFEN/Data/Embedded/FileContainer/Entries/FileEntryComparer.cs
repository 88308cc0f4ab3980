namespace NORREFEN.Data.Embedded.FileContainer.Entries
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Orders entries by name and always places the terminator after every other entry; two
  /// terminators compare as equal.
  /// </summary>
  public class FileEntryComparer : IComparer<FileEntry>
  {
    public int Compare(FileEntry x, FileEntry y)
    {
      int returnValue;

      if (x.IsTerminator)
        returnValue = y.IsTerminator ? 0 : 1;
      else if (y.IsTerminator)
        returnValue = -1;
      else
        returnValue = x.IndexEntry.Name.CompareTo(y.IndexEntry.Name);

      return returnValue;
    }
  }
}
