/*
 * Runs JSON-RPC calls over SSH and adds helpers that send a shell command and wait for matching
 * output. Each call on the client builds a payload with a new id and passes it to ExecuteRpc.
 * ExecuteRpc starts a "jsonrpc" command, writes one JSON line plus any attached streams to its
 * stdin, then reads stdout line by line. Lines that do not parse as JSON are passed to the event
 * handler as status events. The first JSON line is the reply, and its result may announce a raw
 * binary payload that follows on the same stdout. Methods return null on success, or an error
 * string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RaceCon.Common;
using RaceCon.Model.Devices;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace RaceCon.DeviceLayer
{
    public static class RemoteShellServiceConnectionExtensions
    {
        /// <summary>
        /// A case-insensitive substring match of waitForStr on any output line ends the command
        /// early. No timeout is set here, so the RunCommandParameters default applies. Returns the
        /// last output line, or an empty string when there is no output.
        /// </summary>
        public static string SendAndWait(this IRemoteShellService.Connection connection, string message, string waitForStr)
        {
            Func<string, bool> early_exit = delegate (string line)
            {
                return line.IndexOf(waitForStr, StringComparison.OrdinalIgnoreCase) >= 0;
            };

            var param = new IRemoteShellService.RunCommandParameters(message) { EarlyExitCondition = early_exit };
            var result = connection.RunCommand(param);
            if(result.Timeout)
            {
                throw new TimeoutException("Timed out waiting for: " + waitForStr);
            }

            return result.Output.LastOrDefault() ?? String.Empty;
        }

        /// <summary>
        /// timeout is in milliseconds. The result follows the same rules as the substring overload:
        /// the last output line is returned, and a timeout throws.
        /// </summary>
        public static string SendAndWait(this IRemoteShellService.Connection connection, string message, Regex regEx, int timeout)
        {
            RcLogger.Debug(connection, $"Wait for: {regEx} (Echo:{message})");
            Func<string, bool> early_exit = delegate (string line)
            {
                // The line is lowercased before matching, so a regex with uppercase literals only
                // matches if the regex itself ignores case.
                return regEx.IsMatch(line.ToLower());
            };

            var param = new IRemoteShellService.RunCommandParameters(message)
            {
                Timeout = TimeSpan.FromMilliseconds(timeout),
                EarlyExitCondition = early_exit
            };
            var result = connection.RunCommand(param);
            if (result.Timeout)
            {
                throw new TimeoutException("Timed out waiting for: " + regEx);
            }

            return result.Output.LastOrDefault() ?? String.Empty;
        }
    }

    /// <summary>
    /// Holds the SshClient it is given and never connects or disposes it; every call opens a
    /// separate remote "jsonrpc" command on it.
    /// </summary>
    internal sealed class JsonRpcClient
    {
        /// <summary>
        /// Deserialized from a result object that has a "status" field; size is the byte count of
        /// the payload that follows on stdout, and md5 is its hex digest.
        /// </summary>
        private sealed class StreamHdr
        {
            public int size;
            public string md5;
            /// <summary>
            /// Only one value exists, so a status string with any other name cannot convert and
            /// ends up in the generic error path of ExecuteRpc.
            /// </summary>
            public enum StreamStatus
            {
                STREAM_FOLLOWS,
            };
            public StreamStatus? status;

            /**
             * @brief Read a raw RAW stream
             * @param[in] stdout    Stream containing the send standard output
             * @param[out] rawData  Raw data the is read by the stream - invalid if `status`
             *                        is not equal to `STREAM_FOLLOWS`
             * @returns nullptr on success, else error message
             */
            public string ReadRawStream(Stream stdout, out byte[] rawData)
            {
                // Builds the digest as lowercase hex without dashes (bytes AB 01 give "AB-01",
                // then "ab01") and compares it exactly, so the advertised md5 must be lowercase.
                bool CheckMD5(string expected, byte[] data)
                {
                    using (MD5 md5 = MD5.Create())
                    {
                        string computed = BitConverter.ToString(md5.ComputeHash(data)).Replace("-", String.Empty).ToLower();
                        return expected == computed;
                    }
                }

                // Stream.Read may return fewer bytes than asked, so the loop keeps reading until
                // size bytes have been collected. A size of 0 yields an empty array without
                // reading.
                rawData = new byte[this.size];
                int total = 0;
                while (total < this.size)
                {
                    int count = stdout.Read(rawData, total, size - total);
                    if (0 == count)
                    {
                        return String.Format("The stream ended before the advertised {0} payload was fully read.", this.status);
                    }
                    total += count;
                }
                // If md5 is missing or empty, the payload is accepted without any integrity check.
                if (!String.IsNullOrEmpty(this.md5))
                {
                    if (!CheckMD5(this.md5, rawData))
                    {
                        return "received data is corrupt (MD5 check violation)";
                    }
                    else
                    {
                        return null;
                    }
                }
                return null;
            }
        }

        internal sealed class ErrMgrState
        {
            public MILStateType milstate = MILStateType.unknown;
        }
        internal sealed class ErrMgrErrors
        {
            public MILStateType milstate = MILStateType.unknown;
            /// <summary>
            /// Starts as an empty array rather than null, so code can enumerate it even when no
            /// errors were set.
            /// </summary>
            public Dictionary<string, object>[] errorElements = Array.Empty<Dictionary<string, object>>();
        }
        internal sealed class ErrMgrLayout
        {
            public string Statusbar;
            /// <summary>
            /// Replaces each $key$ placeholder with that entry's value text: "Err $code$: $txt$"
            /// with code=12 and txt="Oil" gives "Err 12: Oil". Placeholders with no matching key
            /// stay as they are. The query reads formatStr lazily, so each key is tested against
            /// the text as already rewritten by earlier keys.
            /// </summary>
            public string GetStatusbarText(Dictionary<string, object> error)
            {
                var formatStr = this.Statusbar;
                foreach (var kv in from x in error where formatStr.Contains("$" + x.Key + "$") select x)
                {
                    formatStr = formatStr.Replace("$" + kv.Key + "$", kv.Value.ToString());
                }
                return formatStr;
            }
            public Dictionary<string, string> Heading       = new Dictionary<string, string>();
        };

        internal enum DbgDataCmd
        {
            get,
            erase,
        }

        internal enum ErrMgrCmd
        {
            getState,
            getLayout,
            getErrors,
            clrErrors,
        }

        /// <summary>
        /// Sent to the device as the member name via ToString(), so renaming a member changes the
        /// wire value.
        /// </summary>
        private enum CloneCmd
        {
            /* This moves RaceCon vehicle specific files to /codedata/<profet>/ and applies <profet> specific changes
             * (currently this is done by `fixup_config`). So this is an one way operation! */
            extract,
            // This takes files from /codedata/<profet>/ and moves them to their vehicle specific location.
            apply,
        }

        SshClient ssh;
        const string RPC_CMD = "jsonrpc";
        const string rpcVersion = "2.0";

        private static readonly Type logger = typeof(JsonRpcClient);

        public JsonRpcClient(SshClient ssh)
        {
            this.ssh = ssh;
        }

        /// <summary>
        /// Static, so all client instances share one id sequence. As a ushort it wraps from 65535
        /// to 0.
        /// </summary>
        private static ushort identCtr;

        private string ident
        {
            get {
                // Every read increments the counter, so each payload gets a fresh id. Replies are
                // never checked against it.
                return (++identCtr).ToString();
            }
        }

        private string GetLogText(string text, bool cmd = false, bool rsp = false)
        {
            return $"{ssh.ConnectionInfo.Host} " + (cmd?"JSON-RPC cmd\n":rsp?"JSON-RPC rsp\n":string.Empty) + text;
        }

        /// <summary>
        /// Reads one byte at a time so that stdout is not read past the end of the line. This
        /// leaves any raw payload after a JSON line in place for ReadRawStream. '\r' is dropped,
        /// and the UTF-8 decode happens only at '\n', so multibyte characters are never split.
        /// </summary>
        private static string ReadLine(Stream stdout)
        {
            int data;
            List<byte> result = new List<byte>(4096);
            while((data = stdout.ReadByte()) >= 0)
            {
                byte c = unchecked(((byte)data));
                if(c == '\n')
                {
                    return Encoding.UTF8.GetString(result.ToArray ());
                }
                if(c != '\r')
                {
                    result.Add(c);
                }
            }
            // A stream that ends at a line boundary yields null; running out of data mid-line
            // throws rather than returning a partial line.
            if (result.Count == 0) return null;
            throw new EndOfStreamException("The stream ended before SSH line was completed!");
        }

        /// <summary>
        /// Returns null on success, with response set to the result token. On failure it returns an
        /// error string, and response may hold the error object. rawData is set only when the
        /// result announces STREAM_FOLLOWS.
        /// </summary>
        private string ExecuteRpc(object payload, out JToken response, out byte[] rawData, EventHandler<RemoteShellEventArgs> eventHandler = null, IEnumerable<Stream> streams = null)
        {
            response = null;
            rawData = null;
            string msg = JsonConvert.SerializeObject(payload);
            var cmd = this.ssh.CreateCommand(RPC_CMD);
            Stream stdout = cmd.OutputStream;
            // Returns the first line that parses as JSON and returns null at a clean end of
            // stream. A line cut off mid-way throws EndOfStreamException, which the outer catch
            // turns into a generic error string.
            JToken ReadMsg ()
            {
                string line;
                while(true)
                {
                    line = ReadLine(stdout);
                    if (line is null) return null;
                    try
                    {
                        var resp = JToken.Parse(line);
                        RcLogger.Debug(logger, GetLogText(resp.ToString (), rsp:true));
                        return resp;
                    }
                    catch(JsonReaderException)
                    {
                        if (line is null) return null;
                        RcLogger.Debug(logger, GetLogText(line));
                        eventHandler?.Invoke(this, RemoteShellEventArgs.FromRawMessage(line));
                        continue;
                    }
                }
            }

            var stderr = cmd.ExtendedOutputStream;
            RcLogger.Debug(logger, GetLogText(msg, cmd:true));
            // The command starts before stdin is written. The announced sizes come from Length,
            // while CopyTo copies from the current Position, so the two agree only when each
            // stream is at position 0.
            cmd.BeginExecute();
            using (Stream stdin = cmd.CreateInputStream())
            {
                var data = Encoding.UTF8.GetBytes(msg + '\n');
                stdin.Write(data, 0, data.Length);
                // All is used only to loop: the lambda always returns true, so every stream is
                // copied, in the given order.
                streams?.All(x => { x.CopyTo (stdin); return true; });
            }

            string errStr = null;
            try
            {
                var respObj = ReadMsg();
                // stdout ended with no JSON reply, so stderr is returned as the error. An empty
                // stderr yields an empty, non-null string, which callers comparing with null still
                // treat as a failure.
                if (respObj is null) {
                    using (StreamReader sr = new StreamReader(stderr, Encoding.UTF8))
                    {
                        errStr = sr.ReadToEnd();
                        if (!String.IsNullOrWhiteSpace(errStr))
                        {
                            errStr = "SSH error: (" + errStr + ")";
                            RcLogger.Error(logger, GetLogText(errStr));
                        }
                    }
                    return errStr;
                }
                var result = respObj.SelectToken("$.result");

                if (result != null)
                {
                    // The presence of a "status" field sends the result down the stream-header
                    // path. If status is not STREAM_FOLLOWS, the code falls through and returns
                    // the result as a normal response.
                    var status = result.SelectToken("$.status")?.ToString();
                    if(status != null)
                    {
                        var hdr = result.ToObject<StreamHdr>();
                        if (!(hdr is null))
                        {

                            if (hdr.status == StreamHdr.StreamStatus.STREAM_FOLLOWS)
                            {
                                // After the payload, any remaining lines are drained through
                                // ReadMsg. A trailing JSON message is discarded, and response
                                // stays null.
                                errStr = hdr.ReadRawStream(stdout, out rawData);
                                try {
                                    ReadMsg();
                                }
                                catch (EndOfStreamException) {
                                    // It is okay that the we reach the end of the stream, since the Task has
                                    // been finished after pumping the last bytes out of it
                                }
                                return errStr;
                            }

                        }
                    }

                    response = result;
                    return errStr;
                }
                // Formats a JSON-RPC error as "message (code)", e.g. message "Method not found"
                // with code -32601 gives "Method not found (-32601)".
                var eMsg = respObj.SelectToken("$.error");
                if (eMsg != null)
                {
                    var code = eMsg.SelectToken("$.code")?.ToString();
                    var msgStr = eMsg.SelectToken("$.message")?.ToString();
                    response = eMsg;
                    errStr = msgStr + " (" + code + ")";
                }
                else
                {
                    response = respObj; // can happen on parsing error for example
                    errStr = String.Format("Unexpected JSON received: {0}", respObj);
                }
            }
            catch(Exception ex)
            {
                // Any exception while reading or converting becomes an error string. response
                // keeps whatever value was assigned before the failure.
                errStr = "Generic JSON-RPC error: (" + ex.Message + ")";
            }
            return errStr;
        }

        /// <summary>
        /// Converts the response to T only when no error string came back; otherwise response is
        /// default(T).
        /// </summary>
        private string ExecuteSingle<T>(object payload, out T response)
        {
            byte[] data;
            string err = ExecuteRpc(payload, out var resp, out data);
            response = err != null ? default(T) : resp.ToObject<T>();
            return err;
        }

        public string discover(out List<string> response)
        {
            var payload = new
            {
                jsonrpc = rpcVersion,
                id = ident,
                method = "discover"
            };

            return ExecuteSingle(payload, out response);
        }


        /// <summary>
        /// Unlike the other calls, this never returns null. It returns either the error text or one
        /// "key: value" line per entry, e.g. {"kernel":"5.10"} gives "kernel: 5.10".
        /// </summary>
        public string version()
        {
            var payload = new
            {
                jsonrpc = rpcVersion,
                id = ident,
                method = "version"
            };
            string err;
            Dictionary<string, string> version;
            var str = new StringBuilder();
            if ((err = ExecuteSingle(payload, out version)) != null)
            {
                str.AppendLine(err);
            }
            else
            {
                foreach (var kv in version)
                {
                    str.AppendLine($"{kv.Key}: {kv.Value}");
                }
            }

            return str.ToString();
        }

        /**
         * @returns nullptr on success, else error message
         */
        public string reboot(EventHandler<RemoteShellEventArgs> eventHandler = null)
        {
            var payload = new
            {
                jsonrpc = rpcVersion,
                id = ident,
                method = "reboot"
            };
            return ExecuteRpc(payload, out var _, out var __, eventHandler);
        }

        /**
         * @returns nullptr on success, else error message
         */
        public string systemupdate(Stream rauc, EventHandler<RemoteShellEventArgs> eventHandler)
        {
            // The params carry the byte count of rauc, and the stream itself is written to stdin
            // right after the JSON line.
            var payload = new
            {
                jsonrpc = rpcVersion,
                id = ident,
                method = "systemupdate",
                @params = new { rauc = rauc.Length }
            };
            
            return ExecuteRpc(payload, out var _, out var __, eventHandler, streams: new Stream[] { rauc });
        }

        /**
         * @returns nullptr on success, else error message
         */
        public string coreupdate(Stream installer, Stream signature, EventHandler<RemoteShellEventArgs> eventHandler)
        {
            // Both lengths are announced in params, and the two streams are sent in that order:
            // installer first, then signature.
            var payload = new
            {
                jsonrpc = rpcVersion,
                id = ident,
                method = "coreupdate",
                @params = new { installer = installer.Length, signature = signature.Length }
            };
            return ExecuteRpc(payload, out var _, out var __, eventHandler, streams: new Stream[] { installer, signature });
        }


        /// <summary>
        /// The method name is prefixed with epk, e.g. "abc" gives "abc.errormgr". On success, a raw
        /// payload is parsed as UTF-8 JSON and returned in its place; without a payload, the plain
        /// result token is returned.
        /// </summary>
        public string errormgr(string epk, ErrMgrCmd cmd, out JToken response)
        {
            var Payload = new
            {
                jsonrpc = rpcVersion,
                id = ident,
                method = epk + ".errormgr",
                @params = new { cmd = cmd.ToString() }
            };
            string err = ExecuteRpc(Payload, out JToken contRes, out byte[] data);
            if(err != null)
            {
                response = contRes;
                return err;
            }
            response = (data != null && data.Length > 0) ? JToken.Parse(Encoding.UTF8.GetString(data)) : contRes;
            return null;
        }

        public string dbgdata(DbgDataCmd cmd, out byte[] dbgLog)
        {
            dbgLog = null;
            var Payload = new
            {
                jsonrpc = rpcVersion,
                id = ident,
                method = "dbgdata",
                @params = new { cmd = cmd.ToString() }
            };
            // dbgLog receives the raw payload only when the reply announces a stream; otherwise it
            // stays null even on success.
            return ExecuteRpc(Payload, out JToken _, out dbgLog);
        }

        public string clone(out byte[] extractData, EventHandler<RemoteShellEventArgs> eventHandler)
        {
            var Payload = new
            {
                jsonrpc = rpcVersion,
                id = ident,
                method = "clone",
                @params = new { cmd = CloneCmd.extract.ToString() }
            };
            // extractData holds the raw payload of the reply, or null if the result carried no
            // stream.
            return ExecuteRpc(Payload, out JToken _, out extractData, eventHandler);
        }

        /**
         * @returns nullptr on success, else error message
         */
        public string clone(Stream applyData, EventHandler<RemoteShellEventArgs> eventHandler)
        {
            // cloneData announces the byte count of applyData, which is sent on stdin after the
            // request line.
            var Payload = new
            {
                jsonrpc = rpcVersion,
                id = ident,
                method = "clone",
                @params = new { cmd = CloneCmd.apply.ToString(), cloneData = applyData.Length }
            };
            return ExecuteRpc(Payload, out JToken _, out var __, eventHandler, streams: new Stream[] { applyData });
        }
    }

    [CodeAnalysisSuppression(rule: "HeuristicUnreachableCode", Justification = "Flawed rule: https://youtrack.jetbrains.com/issue/RIDER-9391")]
    public sealed class RemoteShellEventArgs : EventArgs
    {
        /// <summary>
        /// Wraps a non-JSON output line as a STATUS event with no function name and a Progress of
        /// -1.
        /// </summary>
        public static RemoteShellEventArgs FromRawMessage(string message)
        {
            return new RemoteShellEventArgs(EventType.STATUS, null, message, -1);
        }
        internal RemoteShellEventArgs(EventType eventType, string function, string message, int progress) {
            this.Event = eventType;
            this.Function = function;
            this.Message = message;
            this.Progress = progress;
        }

        internal EventType Event { get; private set; }
        internal string Function { get; private set; }
        internal string Message { get; private set; }
        internal int Progress { get; private set; }
    };
}
