/*
 * Client of the game server. Socket requests (type != 0) go over one TCP connection to
 * AppConst.SocketAddress:AppConst.SocketPort (read at Init); HTTP requests (type 0) are posted by
 * HttpClient to http://<SocketAddress>:<SocketPort>/. A background thread reads
 * the socket; OnUpdate, called from NetworkMsgManager.Update, hands every reply received (socket,
 * or HTTP through DispatchHttpProto) on the main thread to NetworkMsgManager, which runs the parser
 * registered for its action id, as a NetResponseMsg.
 * Wire format, both ways: a frame = 4-byte big-endian length, then that many bytes of UTF-8 JSON.
 *   request  {"actionId":n,"type":t,"data":"<payload JSON text>"}
 *   reply    {"actionId":n,"result":0,"errMsg":"","data":"<JSON text>"}   (result 0 = ok)
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;

namespace Net
{
    public class NetManager
    {
        private static NetManager s_Instance;

        /// <summary>
        /// Created on first access; every caller shares this one connection, its reply queue and
        /// its log queue.
        /// </summary>
        public static NetManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new NetManager();
                }
                return s_Instance;
            }
        }

        /// <summary>
        /// Largest frame accepted, bytes.
        /// </summary>
        public const int MAX_FRAME = 16 * 1024 * 1024;

        /// <summary>
        /// Set by NetworkMsgManager when reconnecting took too long: the player must log in again.
        /// </summary>
        public bool m_isBackLogin = false;

        /// <summary>
        /// SendConnect and SendHttp call Init on first use, so AppConst's address and port are read
        /// then. A later change to AppConst takes effect only through another Init call.
        /// </summary>
        private bool m_IsInit = false;
        private string m_Address;
        private int m_Port;

        /// <summary>
        /// Guards the client, the stream, the session and both queues, which the main thread and
        /// the reader thread both touch.
        /// </summary>
        private readonly object m_Lock = new object();
        private TcpClient m_Client;
        private NetworkStream m_Stream;
        /// <summary>
        /// Volatile because IsConnected reads it without the lock while the reader thread sets and
        /// clears it.
        /// </summary>
        private volatile bool m_Connected = false;
        /// <summary>
        /// Raised by every connect and close; a reader thread of an older connection drops what
        /// it reads.
        /// </summary>
        private int m_Session = 0;
        /// <summary>
        /// Filled by the reader thread and by DispatchHttpProto, and emptied only by OnUpdate on
        /// the main thread.
        /// </summary>
        private readonly Queue<ResponseMsgBase> m_RecQueue = new Queue<ResponseMsgBase>();
        /// <summary>
        /// The reader thread queues its log lines here so that OnUpdate writes them on the main
        /// thread, in the order they happened.
        /// </summary>
        private readonly Queue<string> m_LogQueue = new Queue<string>();

        public void Init()
        {
            m_Address = AppConst.SocketAddress;
            m_Port = AppConst.SocketPort;
            m_IsInit = true;
        }

        /// <summary>
        /// Opens the socket (in the background); IsConnected turns true once it is up.
        /// </summary>
        public void SendConnect()
        {
            if (!m_IsInit)
            {
                Init();
            }
            int session;
            lock (m_Lock)
            {
                // Closing first drops any open connection and raises the session, so only the
                // thread started below has reads that still count.
                CloseLocked();
                session = m_Session;
            }
            // Copied into locals so the thread keeps fixed values even if Init runs again before
            // it connects.
            string address = m_Address;
            int port = m_Port;
            Debug.Log("NetManager: connecting to " + address + ":" + port);
            Thread thread = new Thread(() => Run(session, address, port));
            // As a background thread, it does not keep the process alive at exit while it is
            // blocked in a read.
            thread.IsBackground = true;
            thread.Name = "NetManager";
            thread.Start();
        }

        public bool IsConnected()
        {
            return m_Connected;
        }

        public void SendMessage(RequestMsgBase msg)
        {
            if (msg == null)
            {
                return;
            }
            // Type 0 goes over HTTP and needs no open socket.
            if (msg.getType() == 0)
            {
                SendHttp(msg);
                return;
            }

            byte[] frame = MakeFrame(RequestJson(msg));
            // The frame is built before the lock is taken. Writing under the lock keeps frames
            // from two callers from interleaving and keeps the stream from being closed halfway
            // through a write.
            lock (m_Lock)
            {
                if (m_Stream == null || !m_Connected)
                {
                    Debug.LogWarning("NetManager: not connected, request " + msg.getActionId() + " not sent");
                    return;
                }
                try
                {
                    m_Stream.Write(frame, 0, frame.Length);
                    m_Stream.Flush();
                }
                catch (Exception e)
                {
                    Debug.LogError("NetManager: send " + msg.getActionId() + " failed: " + e.Message);
                    // A failed write ends the connection, so IsConnected reads false until the
                    // next SendConnect.
                    CloseLocked();
                    return;
                }
            }
            Debug.Log("NetManager: sent " + msg.getActionId());
        }

        /// <summary>
        /// Main thread, every frame: hands the replies received to NetworkMsgManager.
        /// </summary>
        public void OnUpdate()
        {
            List<string> logs = null;
            List<ResponseMsgBase> replies = null;
            // Both queues are copied and cleared under the lock and handled outside it, so the
            // reader thread can keep queueing while parsers run.
            lock (m_Lock)
            {
                if (m_LogQueue.Count > 0)
                {
                    logs = new List<string>(m_LogQueue);
                    m_LogQueue.Clear();
                }
                if (m_RecQueue.Count > 0)
                {
                    replies = new List<ResponseMsgBase>(m_RecQueue);
                    m_RecQueue.Clear();
                }
            }
            if (logs != null)
            {
                foreach (string line in logs)
                {
                    Debug.Log(line);
                }
            }
            if (replies == null)
            {
                return;
            }
            // Looked up once per batch. When it is null, every reply of the batch is lost, because
            // they are already out of the queue.
            NetworkMsgManager manager = NetworkMsgManager.Instance;
            foreach (ResponseMsgBase reply in replies)
            {
                if (manager == null)
                {
                    Debug.LogWarning("NetManager: no NetworkMsgManager, reply " + reply.getActionId() + " dropped");
                    continue;
                }
                // Each reply is handled on its own, so a parser that throws loses only its own
                // reply and the rest of the batch still runs.
                try
                {
                    manager.DistributedResponse(reply);
                }
                catch (Exception e)
                {
                    Debug.LogError("NetManager: handling reply " + reply.getActionId() + " failed: " + e);
                }
            }
        }

        public void ReConnect()
        {
            Debug.Log("NetManager: reconnect");
            SendConnect();
        }

        public void OnDisConnect()
        {
            lock (m_Lock)
            {
                CloseLocked();
            }
            Debug.Log("NetManager: disconnected");
        }

        public void OnRemove()
        {
            lock (m_Lock)
            {
                CloseLocked();
                // Unlike OnDisConnect, this also throws away replies and log lines not yet handed
                // on.
                m_RecQueue.Clear();
                m_LogQueue.Clear();
            }
        }

        /// <summary>
        /// An HTTP reply that HttpClient accepted (result 0): its data goes to the parser of
        /// actionId at the next OnUpdate.
        /// </summary>
        public void DispatchHttpProto(int actionId, string json)
        {
            lock (m_Lock)
            {
                // Queued like a socket reply, so its parser also runs on the main thread at the
                // next OnUpdate.
                m_RecQueue.Enqueue(new NetResponseMsg(actionId, 0, json));
            }
        }

        private void SendHttp(RequestMsgBase msg)
        {
            if (!m_IsInit)
            {
                Init();
            }
            string url = "http://" + m_Address + ":" + m_Port + "/";
            Debug.Log("NetManager: post " + msg.getActionId() + " to " + url);
            new HttpClient().Init(url, PayloadText(msg), msg.getActionId());
        }

        private void CloseLocked()
        {
            // Callers must hold m_Lock. Raising the session means a reader thread still blocked on
            // the old stream finds a mismatch when it wakes, and leaves the fields alone.
            m_Session++;
            m_Connected = false;
            if (m_Client != null)
            {
                try
                {
                    // Closing the client makes the old reader thread's blocked read return or
                    // throw, which ends that thread. An error from closing is ignored.
                    m_Client.Close();
                }
                catch (Exception)
                {
                }
            }
            m_Client = null;
            m_Stream = null;
        }

        /// <summary>
        /// Background thread: connects, then reads frames until the connection ends.
        /// </summary>
        private void Run(int session, string address, int port)
        {
            TcpClient client = new TcpClient();
            try
            {
                // Gives up after five seconds. A refused or failed connect surfaces as an
                // exception, which the catch below logs.
                if (!client.ConnectAsync(address, port).Wait(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("no answer in 5 s");
                }
                NetworkStream stream = client.GetStream();
                lock (m_Lock)
                {
                    // SendConnect, OnDisConnect or OnRemove ran while this connect was pending.
                    // The finally block then closes this client without touching the newer state.
                    if (session != m_Session)
                    {
                        return;
                    }
                    m_Client = client;
                    m_Stream = stream;
                    m_Connected = true;
                    m_LogQueue.Enqueue("NetManager: connected to " + address + ":" + port);
                }
                while (true)
                {
                    string json = ReadFrame(stream);
                    // Null means the server closed the connection between frames. A close inside a
                    // frame or a bad length throws instead.
                    if (json == null)
                    {
                        break;
                    }
                    ResponseMsgBase reply = ParseReply(json);
                    lock (m_Lock)
                    {
                        // The connection was replaced or closed while this frame was being read,
                        // so the reply is discarded.
                        if (session != m_Session)
                        {
                            return;
                        }
                        if (reply != null)
                        {
                            m_RecQueue.Enqueue(reply);
                        }
                        else
                        {
                            m_LogQueue.Enqueue("NetManager: unreadable reply dropped: " + json);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                lock (m_Lock)
                {
                    if (session == m_Session)
                    {
                        // GetBaseException unwraps the AggregateException that Wait throws, so the
                        // log shows the socket error itself.
                        m_LogQueue.Enqueue("NetManager: connection to " + address + ":" + port + " failed: " + e.GetBaseException().Message);
                    }
                }
            }
            finally
            {
                lock (m_Lock)
                {
                    // Only the current connection clears the shared fields; a stale thread leaves
                    // the newer connection in place.
                    if (session == m_Session)
                    {
                        m_Connected = false;
                        m_Client = null;
                        m_Stream = null;
                        m_LogQueue.Enqueue("NetManager: connection closed");
                    }
                }
                // Runs in every case, including the early returns of a stale thread.
                client.Close();
            }
        }

        private static string ReadFrame(Stream stream)
        {
            byte[] head = new byte[4];
            if (!ReadFully(stream, head, true))
            {
                return null;
            }
            // Big-endian: the bytes 00 00 01 2C give 256 + 44 = 300.
            int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            // A first byte of 0x80 or more makes the length negative. That case, or a frame over
            // 16,777,216 bytes, throws, and Run then ends the connection.
            if (length < 0 || length > MAX_FRAME)
            {
                throw new InvalidDataException("bad frame length " + length);
            }
            byte[] body = new byte[length];
            // The result is not checked because, with endOk false, the call either fills the body
            // or throws.
            ReadFully(stream, body, false);
            return Encoding.UTF8.GetString(body);
        }

        /// <summary>
        /// False when the stream ends cleanly before the first byte (and endOk).
        /// </summary>
        private static bool ReadFully(Stream stream, byte[] buffer, bool endOk)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                // Read may return fewer bytes than asked, so the loop continues until the buffer
                // is full. A return of 0 means the stream has ended.
                int n = stream.Read(buffer, done, buffer.Length - done);
                if (n <= 0)
                {
                    // For example, the server closes right after a complete frame: no header byte
                    // has been read yet, so this is a clean end rather than an error.
                    if (done == 0 && endOk)
                    {
                        return false;
                    }
                    throw new EndOfStreamException("connection ended inside a frame");
                }
                done += n;
            }
            return true;
        }

        private static byte[] MakeFrame(string json)
        {
            byte[] body = Encoding.UTF8.GetBytes(json);
            byte[] frame = new byte[body.Length + 4];
            // Mirrors ReadFrame's length: a 300-byte body gives the header 00 00 01 2C, each cast
            // keeping the low eight bits.
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, frame, 4, body.Length);
            return frame;
        }

        private static string PayloadText(RequestMsgBase msg)
        {
            object data = msg.getData();
            if (data == null)
            {
                return "";
            }
            // A string is taken as ready JSON text and sent unchanged; any other object is
            // serialized by LitJson.
            string text = data as string;
            if (text != null)
            {
                return text;
            }
            return JsonMapper.ToJson(data);
        }

        private static string RequestJson(RequestMsgBase msg)
        {
            JsonWriter writer = new JsonWriter();
            writer.WriteObjectStart();
            writer.WritePropertyName("actionId");
            writer.Write(msg.getActionId());
            writer.WritePropertyName("type");
            writer.Write(msg.getType());
            writer.WritePropertyName("data");
            // The payload goes in as a JSON string value, so it is escaped: data {"id":5} is sent
            // as "data":"{\"id\":5}".
            writer.Write(PayloadText(msg));
            writer.WriteObjectEnd();
            return writer.ToString();
        }

        private static ResponseMsgBase ParseReply(string json)
        {
            try
            {
                JsonData reply = JsonMapper.ToObject(json);
                IDictionary fields = reply as IDictionary;
                // A reply without an actionId gives null. Text that does not parse, or an actionId
                // that is not a whole number, throws, and the catch also gives null. Run then logs
                // and drops the frame.
                if (fields == null || !fields.Contains("actionId"))
                {
                    return null;
                }
                int actionId = (int)reply["actionId"];
                int result = 0;
                // A missing or null result counts as 0.
                if (fields.Contains("result") && reply["result"] != null)
                {
                    result = (int)reply["result"];
                }
                string data = null;
                if (fields.Contains("data") && reply["data"] != null)
                {
                    // A data string is passed on as is; an object or array is turned back into
                    // JSON text, so parsers always receive text.
                    data = reply["data"].IsString ? (string)reply["data"] : reply["data"].ToJson();
                }
                // A nonzero result is only logged; the reply still goes on to its parser with
                // whatever data came with it.
                if (result != 0)
                {
                    string errMsg = fields.Contains("errMsg") && reply["errMsg"] != null ? reply["errMsg"].ToString() : "";
                    Debug.LogWarning("NetManager: reply " + actionId + " result " + result + " " + errMsg);
                }
                return new NetResponseMsg(actionId, 1, data);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
