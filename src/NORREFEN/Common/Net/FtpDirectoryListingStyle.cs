/*
 * Enumerates the two FTP directory-listing formats with fixed integer values.
 */
namespace NORREFEN.Common.Net
{
    public enum FtpDirectoryListingStyle : int
    { Unix = 0, Windows = 1 }
}
