/*
 * Builds an A2L data provider from a file. Before that, the file is encrypted in place if it is
 * unencrypted and sits under the application's temporary directory.
 */
namespace RaceCon.Core
{
  using System.IO;
  using RaceCon.A2L;
  using Crypt;

  public static class ValreRexWrapper
  {
    public static A2LDataProvider Create(string fileName, DeviceConfigurationType requiredIfTypes = DeviceConfigurationType.NONE, A2LContent content = A2LContent.All, bool maskAddressMSB = false)
    {
      // This runs first, so the factory opens the file only after any encryption has been applied.
      EnsureTempA2LFileIsEncrypted(fileName);      
      return ValreRexFactory.Create(fileName, requiredIfTypes, content, maskAddressMSB);
    }

    /// <summary>
    /// Encrypt a2l in tempory path
    /// </summary>
    public static void EnsureTempA2LFileIsEncrypted(string pathToA2L)
    {
      // Both conditions must hold. Files that are already encrypted, or that lie outside the
      // temporary directory, are left untouched.
      if (!Cryptographer.IsEncrypted(pathToA2L) && pathToA2L.StartsWith(Common.ApplicationPaths.GetTemporaryDirectory()))
      {
        using (var fileStream = new FileStream(pathToA2L, FileMode.Open, FileAccess.ReadWrite))
        using (var encryptedStream = Cryptographer.EncryptStream(fileStream, false))
        {
          // Rewinding and truncating makes the encrypted bytes replace the plain content from the
          // start instead of being appended.
          fileStream.Position = 0;
          fileStream.SetLength(0);
          encryptedStream.CopyTo(fileStream);
        }
      }
    }
  }
}
