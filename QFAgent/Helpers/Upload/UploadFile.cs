using System.IO;

namespace QFAgent.Helpers.Upload
{
    /// <summary>
    /// A file sent as one part of a multipart form upload.
    /// </summary>
    public class UploadFile
    {
        public UploadFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string FieldName { get; set; } = "file";

        public string FileName => System.IO.Path.GetFileName(Path);

        public string ContentType { get; set; } = "application/octet-stream";

        public Stream OpenRead()
        {
            return File.OpenRead(Path);
        }
    }
}
