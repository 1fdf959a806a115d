// Stand-in for BestHTTP (Tivadar Gyorgy's Best HTTP, namespace BestHTTP; not served by NuGet here): HTTPRequest with
// RawData, AddHeader/SetHeader and Send, handed on to System.Net.Http.HttpClient (async). The finished callback
// is queued and run on UnityEngine.PlayerLoop.AfterUpdate, as BestHTTP runs it on Unity's main thread; a request
// that fails (no connection, timeout) reports a null response, one that gets an answer reports it whatever its
// status code.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Post
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        private readonly Uri m_Uri;
        private readonly HTTPMethods m_Method;
        private readonly OnRequestFinishedDelegate m_Callback;
        private readonly List<KeyValuePair<string, string>> m_Headers = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            m_Uri = uri;
            m_Method = methodType;
            m_Callback = callback;
        }

        /// <summary>The body sent as is.</summary>
        public byte[] RawData { get; set; }

        /// <summary>Adds a header value (a header may have several).</summary>
        public void AddHeader(string name, string value)
        {
            m_Headers.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>Sets a header, replacing the values it had.</summary>
        public void SetHeader(string name, string value)
        {
            m_Headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            m_Headers.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>Starts the request in the background; the callback runs on a later frame.</summary>
        public HTTPRequest Send()
        {
            HttpDispatcher.Send(this);
            return this;
        }

        internal HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(ToHttpMethod(m_Method), m_Uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            foreach (KeyValuePair<string, string> header in m_Headers)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                {
                    if (message.Content == null)
                    {
                        message.Content = new ByteArrayContent(new byte[0]);
                    }
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        internal void Finish(HTTPResponse response)
        {
            if (m_Callback != null)
            {
                m_Callback(this, response);
            }
        }

        private static HttpMethod ToHttpMethod(HTTPMethods method)
        {
            switch (method)
            {
                default:
                    return HttpMethod.Post;
            }
        }
    }

    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, byte[] data)
        {
            StatusCode = statusCode;
            Data = data;
        }

        public int StatusCode { get; private set; }

        internal byte[] Data { get; private set; }

        /// <summary>The body as UTF-8 text.</summary>
        public string DataAsText
        {
            get { return Data == null ? null : System.Text.Encoding.UTF8.GetString(Data); }
        }
    }

    /// <summary>Sends through one shared HttpClient and hands the results to the player loop.</summary>
    internal static class HttpDispatcher
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        private static readonly ConcurrentQueue<KeyValuePair<HTTPRequest, HTTPResponse>> s_Finished =
            new ConcurrentQueue<KeyValuePair<HTTPRequest, HTTPResponse>>();

        static HttpDispatcher()
        {
            UnityEngine.PlayerLoop.AfterUpdate += Update;
        }

        internal static void Send(HTTPRequest request)
        {
            HttpRequestMessage message;
            try
            {
                message = request.BuildMessage();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e.ToString());
                s_Finished.Enqueue(new KeyValuePair<HTTPRequest, HTTPResponse>(request, null));
                return;
            }
            Task.Run(async () =>
            {
                HTTPResponse response = null;
                try
                {
                    using (message)
                    using (HttpResponseMessage answer = await s_Client.SendAsync(message).ConfigureAwait(false))
                    {
                        byte[] body = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        response = new HTTPResponse((int)answer.StatusCode, body);
                    }
                }
                catch (Exception)
                {
                    response = null;
                }
                s_Finished.Enqueue(new KeyValuePair<HTTPRequest, HTTPResponse>(request, response));
            });
        }

        private static void Update()
        {
            // Only those finished before this frame's turn; a callback that queues another runs it next frame.
            int count = s_Finished.Count;
            KeyValuePair<HTTPRequest, HTTPResponse> finished;
            for (int i = 0; i < count && s_Finished.TryDequeue(out finished); i++)
            {
                try
                {
                    finished.Key.Finish(finished.Value);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e.ToString());
                }
            }
        }
    }
}
