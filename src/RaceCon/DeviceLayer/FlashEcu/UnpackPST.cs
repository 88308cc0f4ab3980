/*
 * Turns a package file into a fresh directory of extracted content and exposes paths into that
 * directory. DoUnpack creates a random directory under the application temp directory, decrypts
 * the package if it is encrypted, and unzips it there. The path properties, CheckPSTFile and
 * DeleteTemp all rely on the RandDir that DoUnpack sets, so DoUnpack must run first.
 */
using RaceCon.Common;
using RaceCon.Core;

namespace RaceCon.DeviceLayer.FlashEcu
{
    sealed class UnpackPST
    {
        internal const string GpstInfoFilename = "gpst_info.xml";

        private readonly string mPstFile;

        public UnpackPST(string file)
        {
            this.mPstFile = file;
        }

        public string GpstPath { get; private set; }
        public string DeviceDescriptionPath { get; private set; }
        public string RandDir { get; private set; }

        private void extract(string tempDir)
        {
            // Both branches write to this temp file, so the unzip step below always reads the same
            // copy.
            var decryptedFile = System.IO.Path.GetTempFileName();

            try
            {
                // decrypt PST 
                if (Crypt.Cryptographer.IsEncrypted(mPstFile))
                {
                    Crypt.Cryptographer.DecryptFile(mPstFile, decryptedFile);  // decrypt PST file
                }
                else
                {
                    IOOperation.SaveFileCopy(mPstFile, decryptedFile, true, 3);
                }

                // unpack decrypted PST
                using (var zipFile = new SafeZipFile(decryptedFile))
                {
                    zipFile.ExtractAll(tempDir);
                }
            }
            finally
            {
                // The decrypted copy is deleted in finally, so it is removed even if decryption or
                // unzipping throws.
                IOOperation.SaveFileDelete(decryptedFile, 3);
            }
        }

        public void DoUnpack()
        {
            // create random dir insede temp
            RandDir = System.IO.Path.Combine(ApplicationPaths.GetTemporaryDirectory(), System.IO.Path.GetRandomFileName());
            System.IO.Directory.CreateDirectory(RandDir);

            // unpack pst file
            extract(RandDir);

            GpstPath = System.IO.Path.Combine(RandDir, GpstInfoFilename);
            DeviceDescriptionPath = System.IO.Path.Combine(RandDir, "DeviceDescription.xml");
        }

        public void DeleteTemp()
        {
            IOOperation.SaveDirectoryDelete(RandDir, 3);
        }

        /// <summary>
        /// For example, "upload/installer" resolves to that path under RandDir. A file that does
        /// not exist there raises FileNotFoundException.
        /// </summary>
        public string CheckPSTFile(string partial)
        {
            var fp = System.IO.Path.Combine(RandDir, partial);
            if (!System.IO.File.Exists(fp))
                throw new System.IO.FileNotFoundException("PST content not found", fp);
            else return fp;
        }
    }
}
