using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace QFAgent.Helpers.Upload
{
    /// <summary>
    /// Posts files and form values as multipart/form-data and returns the server's answer.
    /// </summary>
    public static class HttpUploadHelper
    {
        public static string Upload(string url, UploadFile[] files, NameValueCollection form)
        {
            // The boundary must not occur inside any form value or file content, or the server
            // splits the body there.
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.Proxy = GetProxy();

            // Each part is a "--boundary" line, its headers, a blank line, the content and CRLF.
            // The closing "--boundary--" ends the body.
            using (Stream body = request.GetRequestStream())
            {
                foreach (string key in form.AllKeys)
                {
                    Write(body, $"--{boundary}\r\nContent-Disposition: form-data; name=\"{key}\"\r\n\r\n{form[key]}\r\n");
                }
                foreach (UploadFile file in files)
                {
                    Write(body, $"--{boundary}\r\nContent-Disposition: form-data; name=\"{file.FieldName}\"; filename=\"{file.FileName}\"\r\nContent-Type: {file.ContentType}\r\n\r\n");
                    using (Stream data = file.OpenRead())
                    {
                        data.CopyTo(body);
                    }
                    // This CRLF belongs to the next delimiter, not to the file's content.
                    Write(body, "\r\n");
                }
                Write(body, $"--{boundary}--\r\n");
            }

            // GetResponse throws WebException on an HTTP error status, so only a successful answer
            // is returned.
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The proxy set in the proxy dialog, or the system's proxy.
        /// </summary>
        private static IWebProxy GetProxy()
        {
            Properties.Settings settings = Properties.Settings.Default;
            // The settings are read on every upload, so changes from the proxy dialog apply to the
            // next request without a restart.
            if (!settings.UseManualProxy)
            {
                return WebRequest.DefaultWebProxy;
            }
            WebProxy proxy = new WebProxy(settings.ProxyServer, settings.ProxyPort);
            // An empty user name means the proxy is used without credentials.
            if (!string.IsNullOrEmpty(settings.ProxyUser))
            {
                proxy.Credentials = new NetworkCredential(settings.ProxyUser, settings.ProxyPass);
            }
            return proxy;
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
