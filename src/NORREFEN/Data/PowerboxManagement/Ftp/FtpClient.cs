/*
 * Drives a single FTP session: Connect reads the greeting and logs in, and every later command
 * goes through Command, which writes one CRLF-terminated line and reads the reply with ReadReply.
 * ReadReply stores the reply's last line in lastReply, so Expect can throw with the server's text.
 * For a listing or transfer, OpenData switches to binary, asks for passive mode, connects the data
 * socket and sends the command, and CloseData closes that socket and reads the completion reply.
 * The file, data and buffer fields are shared between the Open and Do calls, so a transfer must be
 * driven to its 0 return before the next one starts.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace NORREFEN.Data.PowerboxManagement.Ftp
{
    /// <summary>
    /// FTP client for the powerbox device: one control connection on port 21, passive data
    /// connections, binary transfers. A transfer is opened with OpenDownload/OpenUpload and moved on
    /// by DoDownload/DoUpload, each call returning the bytes it moved and 0 when the file is done.
    /// Every failing command throws an IOException with the server's answer.
    /// </summary>
    public class FtpClient
    {
        public const int Port = 21;
        /// <summary>
        /// Caps the bytes one DoDownload or DoUpload call moves.
        /// </summary>
        private const int BlockSize = 8192;

        private TcpClient control;
        private StreamReader reader;
        private NetworkStream controlStream;
        private TcpClient data;
        private NetworkStream dataStream;
        private FileStream file;
        private readonly byte[] buffer = new byte[BlockSize];

        public void Connect(string host, string user, string password)
        {
            control = new TcpClient(host, Port);
            controlStream = control.GetStream();
            reader = new StreamReader(controlStream, Encoding.ASCII);
            // The greeting has to be read before the first command, or every later reply would be
            // matched to the wrong command.
            Expect(ReadReply(), 220);
            int code = Command("USER " + user);
            // 331 means a password is wanted; a server that answers USER with 230 skips PASS.
            if (code == 331)
            {
                code = Command("PASS " + password);
            }
            Expect(code, 230);
        }

        public void ChangeDir(string dir)
        {
            Expect(Command("CWD " + dir), 250);
        }

        public ArrayList ListFiles()
        {
            OpenData("NLST");
            ArrayList files = new ArrayList();
            using (StreamReader list = new StreamReader(dataStream, Encoding.ASCII))
            {
                string line;
                // The listing ends when the server closes the data connection and ReadLine returns
                // null; blank lines are dropped.
                while ((line = list.ReadLine()) != null)
                {
                    if (line.Length > 0)
                    {
                        files.Add(line);
                    }
                }
            }
            CloseData();
            return files;
        }

        public void OpenDownload(string remoteFile, string localFile)
        {
            file = new FileStream(localFile, FileMode.Create, FileAccess.Write);
            OpenData("RETR " + remoteFile);
        }

        public long DoDownload()
        {
            // Read returns 0 only once the server has closed the data connection, which marks the
            // end of the file.
            int read = dataStream.Read(buffer, 0, buffer.Length);
            if (read > 0)
            {
                file.Write(buffer, 0, read);
                return read;
            }
            file.Dispose();
            file = null;
            // The local file is closed first; CloseData then reads the server's completion reply.
            CloseData();
            return 0;
        }

        public void OpenUpload(string localFile, string remoteFile)
        {
            file = new FileStream(localFile, FileMode.Open, FileAccess.Read);
            OpenData("STOR " + remoteFile);
        }

        public long DoUpload()
        {
            // The upload ends when the local file is exhausted; closing the data socket in
            // CloseData tells the server the file is complete, and only then does it send its
            // final reply.
            int read = file.Read(buffer, 0, buffer.Length);
            if (read > 0)
            {
                dataStream.Write(buffer, 0, read);
                return read;
            }
            file.Dispose();
            file = null;
            CloseData();
            return 0;
        }

        public void RemoveFile(string remoteFile)
        {
            Expect(Command("DELE " + remoteFile), 250);
        }

        /// <summary>
        /// Ends the session; safe to call when the connection was never made or already broke.
        /// </summary>
        public void Disconnect()
        {
            file?.Dispose();
            file = null;
            dataStream?.Dispose();
            data?.Close();
            dataStream = null;
            data = null;
            if (control != null)
            {
                try
                {
                    // QUIT is sent only on a live connection, and network errors are swallowed so
                    // the socket is still closed.
                    if (control.Connected)
                    {
                        Command("QUIT");
                    }
                }
                catch (IOException)
                {
                }
                catch (SocketException)
                {
                }
                control.Close();
                control = null;
            }
        }

        private void OpenData(string command)
        {
            // Binary type keeps the bytes unchanged on both sides.
            Expect(Command("TYPE I"), 200);
            string reply;
            Expect(Command("PASV", out reply), 227);
            Match m = Regex.Match(reply, @"(\d+),(\d+),(\d+),(\d+),(\d+),(\d+)");
            if (!m.Success)
            {
                throw new IOException(reply);
            }
            string host = string.Join(".", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value);
            // The last two numbers are the port's high and low byte, e.g. 19,136 gives 19*256+136
            // = 5000.
            int port = int.Parse(m.Groups[5].Value) * 256 + int.Parse(m.Groups[6].Value);
            // In passive mode the data connection is opened before the transfer command is sent.
            data = new TcpClient(host, port);
            dataStream = data.GetStream();
            int code = Command(command, out reply);
            // 125 and 150 only announce the transfer; the final reply is read later by CloseData.
            if (code != 125 && code != 150)
            {
                throw new IOException(reply);
            }
        }

        private void CloseData()
        {
            dataStream.Dispose();
            data.Close();
            dataStream = null;
            data = null;
            // Either 226 or 250 counts as a completed transfer.
            Expect(ReadReply(), 226, 250);
        }

        private int Command(string command)
        {
            return Command(command, out _);
        }

        private int Command(string command, out string reply)
        {
            byte[] line = Encoding.ASCII.GetBytes(command + "\r\n");
            controlStream.Write(line, 0, line.Length);
            reply = lastReply = null;
            int code = ReadReply();
            reply = lastReply;
            return code;
        }

        private string lastReply;

        /// <summary>
        /// Reads one reply, multi-line replies ("123-" ... "123 ") included, and returns its code.
        /// </summary>
        private int ReadReply()
        {
            string line = reader.ReadLine() ?? throw new IOException("The FTP server closed the connection.");
            // For a multi-line reply such as "123-", lines are skipped until one starts with "123
            // ", and only that closing line is kept.
            if (line.Length > 3 && line[3] == '-')
            {
                string end = line.Substring(0, 3) + " ";
                while (!(line = reader.ReadLine() ?? throw new IOException("The FTP server closed the connection.")).StartsWith(end))
                {
                }
            }
            lastReply = line;
            // A reply that does not start with three digits makes int.Parse throw a
            // FormatException.
            return int.Parse(line.Substring(0, 3));
        }

        private void Expect(int code, params int[] expected)
        {
            // Expect reports lastReply, so it must follow the read that produced the code.
            if (Array.IndexOf(expected, code) < 0)
            {
                throw new IOException(lastReply);
            }
        }
    }
}
