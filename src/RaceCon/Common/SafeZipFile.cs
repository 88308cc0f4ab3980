/*
 * Subclasses DotNetZip's ZipFile so every constructor applies the same settings after forwarding
 * its arguments to the matching base constructor. A ParallelDeflateThreshold of -1 turns off
 * parallel compression. Entry names fall back to UTF-8 only when the primary encoding cannot
 * represent them, so names such as Japanese file names keep their characters.
 */
namespace RaceCon.Common
{
    using System.Text;
    using Ionic.Zip;

    /// <summary>
    /// 安全な zip ファイルクラスです。
    /// 日本語ファイルを UTF8 で取り扱います。
    /// </summary>
    public sealed class SafeZipFile : ZipFile
    {
        public SafeZipFile() : base()
        {
            this.ParallelDeflateThreshold = -1;
            this.AlternateEncodingUsage = ZipOption.AsNecessary;
            this.AlternateEncoding = Encoding.UTF8;
        }

        public SafeZipFile(Encoding encoding) : base(encoding)
        {
            this.ParallelDeflateThreshold = -1;
            this.AlternateEncodingUsage = ZipOption.AsNecessary;
            this.AlternateEncoding = Encoding.UTF8;
        }

        public SafeZipFile(string fileName) : base(fileName)
        {
            this.ParallelDeflateThreshold = -1;
            this.AlternateEncodingUsage = ZipOption.AsNecessary;
            this.AlternateEncoding = Encoding.UTF8;
        }

        public SafeZipFile(string fileName, Encoding encoding) : base(fileName, encoding)
        {
            this.ParallelDeflateThreshold = -1;
            this.AlternateEncodingUsage = ZipOption.AsNecessary;
            this.AlternateEncoding = Encoding.UTF8;
        }
    }
}
