using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace RaceCon.Common
{
    /// <summary>
    /// This is supposed to be used to encrypt/decrypt files that are vehicle specific (like configuration.dat).
    /// </summary>
    public static class EncryptDecryptFile
    {
        /// <summary>
        /// Key characters start at this offset in the resource text, and the IV follows directly
        /// after. With DES's 8-byte key and IV, that is characters 15–22 and 23–30, so the text
        /// needs at least 31 characters.
        /// </summary>
        private const int mKeyOffset = 15;

        ///<summary>
        /// Encrypts a InputFilename 
        ///</summary>
        /// <param name="sInputFilename">An unencrypted Inputfilename</param>
        /// <param name="sOutputFilename">An encrypted Outputfilename</param>
        public static void EncryptFile(string sInputFilename, string sOutputFilename)
        {
            const int BufferSize = 65535;
            try
            {
                // FileShare.None keeps both files locked against other access while encrypting.
                using (var inputStream = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read, FileShare.None))
                using (var outputFileStream = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write, FileShare.None))
                using (var dataEncryption = new DESCryptoServiceProvider())
                {
                    var key = getKey();

                    // Key is read only for its length; the assigned bytes replace it. ASCII gives
                    // one byte per character, so the lengths match.
                    var requiredLength = dataEncryption.Key.Length;
                    dataEncryption.Key = Encoding.ASCII.GetBytes(key.Substring(mKeyOffset, requiredLength));

                    requiredLength = dataEncryption.IV.Length;
                    dataEncryption.IV = Encoding.ASCII.GetBytes(key.Substring(mKeyOffset + dataEncryption.Key.Length, requiredLength));

                    ICryptoTransform desencrypt = dataEncryption.CreateEncryptor();

                    //read in the source file
                    using (var cryptoStream = new CryptoStream(outputFileStream, desencrypt, CryptoStreamMode.Write))
                    {
                        int len;
                        var buffer = new byte[BufferSize];
                        while ((len = inputStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            cryptoStream.Write(buffer, 0, len);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RcLogger.Fatal(typeof(EncryptDecryptFile), "Catched Exception", ex);
                // The rethrow keeps the stack trace. A partial output file may remain.
                throw; //We must throw fatal error.
            }
        }

        /// <summary>
        /// Decrypts a file
        /// </summary>
        /// <param name="sInputFilename"> Inputfilename</param>
        /// <param name="sOutputFilename">Outputfilename</param>
        /// <returns>If success return true else false</returns>
        public static bool DecryptFile(string sInputFilename, string sOutputFilename)
        {
            const int BufferSize = 65535;
            try
            {
                using (var dataDecryption = new DESCryptoServiceProvider())
                {
                    // Must use the same offsets as EncryptFile or decryption fails.
                    var requiredLength = dataDecryption.Key.Length;
                    var key = getKey();
                    dataDecryption.Key = Encoding.ASCII.GetBytes(key.Substring(mKeyOffset, requiredLength));
                    requiredLength = dataDecryption.IV.Length;
                    dataDecryption.IV = Encoding.ASCII.GetBytes(key.Substring(mKeyOffset + dataDecryption.Key.Length, requiredLength));

                    using (var inputFileStream = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read, FileShare.None))
                    using (var outputFileStream = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        var desdecrypt = dataDecryption.CreateDecryptor();

                        using (var cryptoStream = new CryptoStream(inputFileStream, desdecrypt, CryptoStreamMode.Read))
                        {
                            var sbuffer = new byte[BufferSize];
                            int sLength;

                            while ((sLength = cryptoStream.Read(sbuffer, 0, sbuffer.Length)) != 0)
                            {
                                outputFileStream.Write(sbuffer, 0, sLength);
                            }
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RcLogger.Fatal(typeof(EncryptDecryptFile), "Catched Exception", ex);
                // Any failure, including a wrong key or bad padding, ends here. A created or
                // partially written output file is not removed.
                return false;
            }
        }
		
        private static string getKey()
        {
            // The resource name must match exactly; the key is the text of the first child of the
            // document's first node, so the document must start directly with its root element.
            Stream s = typeof(EncryptDecryptFile).Assembly.GetManifestResourceStream("Common.PubKey.xml");
            string result = string.Empty;
            using (var reader = new StreamReader(s))
            {
                result = reader.ReadToEnd();
            }

            var doc = new XmlDocument();
            doc.LoadXml(result);
            return doc.FirstChild.FirstChild.InnerText;
        }

        /// <summary>
        /// Gets a memory stream of a list of streams archived together
        /// </summary>
        /// <param name="password">The password to protect the streams with</param>
        /// <param name="streams">The streams to archive</param>
        /// <returns></returns>
        public static MemoryStream CreateAES128Archive(string password, IDictionary<string, Stream> streams)
        {
            // Setup a zip entity and stream to zip the files into
            var msArchive = new MemoryStream();
            using (var archive = new SafeZipFile())
            {
                // Set the entity properties to protect the files
                archive.Encryption = EncryptionAlgorithm.WinZipAes128;
                archive.Password = password;

                // Loop over files and add to zip container
                foreach (var file in streams)
                {
                    // Entries are read from the current position, so each stream is rewound; the
                    // streams stay owned by the caller and must remain open until Save.
                    file.Value.Position = 0;
                    archive.AddEntry(file.Key, file.Value);
                }

                // Save the memory stream archive
                archive.Save(msArchive);
            }

            // Send back the memory stream archive
            msArchive.Position = 0;
            // Rewound so the caller can read from the start; the caller disposes it.
            return msArchive;
        }
    }
}
