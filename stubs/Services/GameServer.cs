// Stand-in for the game's server, which can't be had: a plain loopback server that answers each
// request with a reply of the same action id. One port serves both ways the game talks to it:
// - socket (Net.NetManager): frames of a 4-byte big-endian length then UTF-8 JSON;
//   request {"actionId":n,"type":t,"data":"..."} -> reply {"actionId":n,"result":0,"errMsg":"","data":"..."};
// - HTTP POST (HttpClient through BestHTTP) to http://127.0.0.1:<port>/ with HttpClient's
//   request head {"actionId":n,"data":"...",...} -> 200 {"result":0,"msgId":m,"errMsg":"","actionId":n,"data":"...","sign":""}.
// The reply data is what Handler returns for (actionId, request data); by default the request
// data itself (an acknowledgement); when Handler returns null the request is refused (result 1).
// A request it cannot read gets result 1 (HTTP 400).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace Services
{
    /// <summary>
    /// Start binds a loopback listener once, and later calls just return its port. The accept loop
    /// runs on a background thread and gives each accepted connection a background thread of its
    /// own, so Handler can be called from several threads at once. Serve reads four bytes first. If
    /// they spell POST, the connection is handled as one HTTP request, answered and closed. Any
    /// other four bytes are taken as the length of the first socket frame, and frames are answered
    /// in turn until the peer closes between frames or a length falls outside 0 to 16 MiB. Both
    /// paths parse the request with System.Text.Json, pass actionId and data to Answer, and build
    /// the reply object through Reply with relaxed escaping.
    /// </summary>
    public static class GameServer
    {
        /// <summary>Stand-in hook: reply data for (actionId, request data), null to refuse. Default: echo.</summary>
        public static Func<int, string, string> Handler;

        public static string Address { get { return "127.0.0.1"; } }

        /// <summary>http://127.0.0.1:&lt;port&gt;/</summary>
        public static string Url { get { return "http://127.0.0.1:" + s_Port + "/"; } }

        private const int MaxFrame = 16 * 1024 * 1024;
        private static readonly object s_Lock = new object();
        private static TcpListener s_Listener;
        /// <summary>The port listened on.</summary>
        private static int s_Port;

        /// <summary>Listens on 127.0.0.1:port (0 = any free port); returns the port.</summary>
        public static int Start(int port = 0)
        {
            lock (s_Lock)
            {
                if (s_Listener != null)
                {
                    return s_Port;
                }
                TcpListener listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                s_Listener = listener;
                s_Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Thread thread = new Thread(() => AcceptLoop(listener));
                thread.IsBackground = true;
                thread.Name = "GameServer";
                thread.Start();
            }
            UnityEngine.Debug.Log("[GameServer] listening on " + Url);
            return s_Port;
        }

        private static void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Thread thread = new Thread(() => Serve(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                byte[] head = new byte[4];
                if (!ReadFully(stream, head, true))
                {
                    return;
                }
                if (IsHttpMethod(head))
                {
                    ServeHttp(stream, head);
                    return;
                }
                while (true)
                {
                    int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                    if (length < 0 || length > MaxFrame)
                    {
                        return;
                    }
                    byte[] body = new byte[length];
                    ReadFully(stream, body, false);
                    byte[] reply = Encoding.UTF8.GetBytes(AnswerFrame(Encoding.UTF8.GetString(body)));
                    byte[] frame = new byte[reply.Length + 4];
                    frame[0] = (byte)(reply.Length >> 24);
                    frame[1] = (byte)(reply.Length >> 16);
                    frame[2] = (byte)(reply.Length >> 8);
                    frame[3] = (byte)reply.Length;
                    Buffer.BlockCopy(reply, 0, frame, 4, reply.Length);
                    stream.Write(frame, 0, frame.Length);
                    stream.Flush();
                    if (!ReadFully(stream, head, true))
                    {
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // connection ended
            }
            finally
            {
                client.Close();
            }
        }

        private static string AnswerFrame(string json)
        {
            int actionId = 0;
            string data;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    JsonElement root = doc.RootElement;
                    actionId = root.GetProperty("actionId").GetInt32();
                    data = Text(root, "data");
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("[GameServer] unreadable socket request: " + e.Message);
                return Reply(w =>
                {
                    w.WriteNumber("actionId", actionId);
                    w.WriteNumber("result", 1);
                    w.WriteString("errMsg", "bad request");
                    w.WriteString("data", "");
                });
            }
            string answer = Answer(actionId, data, "socket");
            return Reply(w =>
            {
                w.WriteNumber("actionId", actionId);
                w.WriteNumber("result", answer == null ? 1 : 0);
                w.WriteString("errMsg", answer == null ? "refused" : "");
                w.WriteString("data", answer ?? "");
            });
        }

        private static void ServeHttp(NetworkStream stream, byte[] start)
        {
            // request line and headers, up to the blank line
            List<byte> headBytes = new List<byte>(start);
            byte[] one = new byte[1];
            while (!EndsWithBlankLine(headBytes))
            {
                if (stream.Read(one, 0, 1) <= 0 || headBytes.Count > 64 * 1024)
                {
                    return;
                }
                headBytes.Add(one[0]);
            }
            string[] lines = Encoding.ASCII.GetString(headBytes.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.None);
            int contentLength = 0;
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon <= 0)
                {
                    continue;
                }
                string name = lines[i].Substring(0, colon).Trim().ToLowerInvariant();
                string value = lines[i].Substring(colon + 1).Trim();
                if (name == "content-length")
                {
                    int.TryParse(value, out contentLength);
                }
            }
            byte[] body = new byte[Math.Max(0, Math.Min(contentLength, MaxFrame))];
            ReadFully(stream, body, false);

            int status = 200;
            string replyJson;
            int actionId = 0;
            int msgId = 0;
            string data = null;
            bool ok = true;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(Encoding.UTF8.GetString(body)))
                {
                    JsonElement root = doc.RootElement;
                    actionId = root.GetProperty("actionId").GetInt32();
                    JsonElement m;
                    if (root.TryGetProperty("msgId", out m) && m.ValueKind == JsonValueKind.Number)
                    {
                        msgId = m.GetInt32();
                    }
                    data = Text(root, "data");
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("[GameServer] unreadable HTTP request: " + e.Message);
                ok = false;
            }
            if (ok)
            {
                string answer = Answer(actionId, data, "HTTP");
                replyJson = Reply(w =>
                {
                    w.WriteNumber("result", answer == null ? 1 : 0);
                    w.WriteNumber("msgId", msgId);
                    w.WriteString("errMsg", answer == null ? "refused" : "");
                    w.WriteNumber("actionId", actionId);
                    w.WriteString("data", answer ?? "");
                    w.WriteString("sign", "");
                });
            }
            else
            {
                status = 400;
                int id = actionId;
                replyJson = Reply(w =>
                {
                    w.WriteNumber("result", 1);
                    w.WriteNumber("msgId", 0);
                    w.WriteString("errMsg", "bad request");
                    w.WriteNumber("actionId", id);
                    w.WriteString("data", "");
                    w.WriteString("sign", "");
                });
            }
            byte[] replyBody = Encoding.UTF8.GetBytes(replyJson);
            string reason = status == 200 ? "OK" : "Bad Request";
            byte[] replyHead = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + reason + "\r\n"
                + "Content-Type: application/json; charset=utf-8\r\n"
                + "Content-Length: " + replyBody.Length + "\r\n"
                + "Connection: close\r\n\r\n");
            stream.Write(replyHead, 0, replyHead.Length);
            stream.Write(replyBody, 0, replyBody.Length);
            stream.Flush();
        }

        private static string Answer(int actionId, string data, string way)
        {
            UnityEngine.Debug.Log("[GameServer] " + way + " request " + actionId);
            Func<int, string, string> handler = Handler;
            if (handler == null)
            {
                return data ?? "";
            }
            return handler(actionId, data);
        }

        /// <summary>A string property as is, any other value as its JSON text, missing as null.</summary>
        private static string Text(JsonElement root, string name)
        {
            JsonElement value;
            if (!root.TryGetProperty(name, out value) || value.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
        }

        private static string Reply(Action<Utf8JsonWriter> write)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(buffer, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    writer.WriteStartObject();
                    write(writer);
                    writer.WriteEndObject();
                }
                return Encoding.UTF8.GetString(buffer.ToArray());
            }
        }

        private static bool IsHttpMethod(byte[] head)
        {
            return Encoding.ASCII.GetString(head) == "POST";
        }

        private static bool EndsWithBlankLine(List<byte> bytes)
        {
            int n = bytes.Count;
            return n >= 4 && bytes[n - 4] == '\r' && bytes[n - 3] == '\n' && bytes[n - 2] == '\r' && bytes[n - 1] == '\n';
        }

        private static bool ReadFully(Stream stream, byte[] buffer, bool endOk)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int n = stream.Read(buffer, done, buffer.Length - done);
                if (n <= 0)
                {
                    if (done == 0 && endOk)
                    {
                        return false;
                    }
                    throw new EndOfStreamException();
                }
                done += n;
            }
            return true;
        }
    }
}
