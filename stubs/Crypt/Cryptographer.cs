// Stand-in for the Crypt library's Cryptographer (an outside assembly that the programs embed):
// the members RaceCon calls, with this stand-in's own file format. An encrypted file is the
// preamble, a random salt and IV, then the content in AES. Files encrypted by the original library
// are not readable with it.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Crypt
{
    public static class Cryptographer
    {
        private static readonly byte[] Preamble = Encoding.ASCII.GetBytes("RCCRYPT1");
        private const string Passphrase = "Crypt stand-in";
        private const int SaltLength = 16;

        /// <summary>
        /// True for a file that starts with the preamble, that is one this stand-in encrypted.
        /// </summary>
        public static bool IsEncrypted(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var head = new byte[Preamble.Length];
                int read = stream.Read(head, 0, head.Length);
                return StartsWith(head, read, Preamble);
            }
        }

        /// <summary>
        /// Reads the whole input and returns its encrypted form, positioned at its start.
        /// </summary>
        public static Stream EncryptStream(Stream input, bool closeInput)
        {
            var output = new MemoryStream();
            var salt = new byte[SaltLength];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            output.Write(Preamble, 0, Preamble.Length);
            output.Write(salt, 0, salt.Length);
            using (var aes = CreateAes(salt))
            {
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(new NonClosingStream(output), aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    input.CopyTo(crypto);
                }
            }
            if (closeInput)
            {
                input.Dispose();
            }
            output.Position = 0;
            return output;
        }

        /// <summary>
        /// Returns the decrypted content of an encrypted input, or the input's bytes as they are.
        /// </summary>
        public static Stream DecryptStream(Stream input)
        {
            var content = new MemoryStream();
            input.CopyTo(content);
            byte[] bytes = content.ToArray();
            if (!StartsWith(bytes, bytes.Length, Preamble))
            {
                content.Position = 0;
                return content;
            }
            var salt = bytes.Skip(Preamble.Length).Take(SaltLength).ToArray();
            using (var aes = CreateAes(salt))
            {
                int ivStart = Preamble.Length + SaltLength;
                aes.IV = bytes.Skip(ivStart).Take(aes.BlockSize / 8).ToArray();
                int dataStart = ivStart + aes.BlockSize / 8;
                var output = new MemoryStream();
                using (var crypto = new CryptoStream(new MemoryStream(bytes, dataStart, bytes.Length - dataStart), aes.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    crypto.CopyTo(output);
                }
                output.Position = 0;
                return output;
            }
        }

        /// <summary>
        /// Writes the decrypted content of a file to another; false if it could not.
        /// </summary>
        public static bool DecryptFile(string inputFileName, string outputFileName)
        {
            try
            {
                using (var input = new FileStream(inputFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var decrypted = DecryptStream(input))
                using (var output = new FileStream(outputFileName, FileMode.Create, FileAccess.Write))
                {
                    decrypted.CopyTo(output);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static Aes CreateAes(byte[] salt)
        {
            var aes = Aes.Create();
            using (var derive = new Rfc2898DeriveBytes(Passphrase, salt, 10000))
            {
                aes.Key = derive.GetBytes(32);
            }
            return aes;
        }

        private static bool StartsWith(byte[] data, int length, byte[] prefix)
        {
            if (length < prefix.Length)
            {
                return false;
            }
            for (int i = 0; i < prefix.Length; i++)
            {
                if (data[i] != prefix[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Lets the CryptoStream finish its last block without closing the stream beneath.
        /// </summary>
        private sealed class NonClosingStream : Stream
        {
            private readonly Stream inner;
            public NonClosingStream(Stream inner) { this.inner = inner; }
            public override bool CanRead => false;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => inner.Length;
            public override long Position { get => inner.Position; set => throw new NotSupportedException(); }
            public override void Flush() => inner.Flush();
            public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => inner.Write(buffer, offset, count);
        }
    }
}
