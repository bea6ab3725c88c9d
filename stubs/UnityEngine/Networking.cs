// Stand-in for UnityEngine.Networking (UnityWebRequest and its upload/download/certificate handlers) and
// WWWForm: a real HTTP call through HttpClient, done within SendWebRequest. Only this machine is called
// (loopback); any other host fails as an unreachable one does on the phone. The game prints each request's
// plain data just before building it; Debug.Log keeps the last such print, and the request to the URL it names
// carries that data in the X-Request-Data header (base64 of its UTF-8 text) for the server stand-in to read.
// Nothing is decrypted: the body goes as the game encrypted it.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        internal static (string url, string data) printed;
        readonly string url, method;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };

        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public int timeout { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>
        /// Runs the whole request synchronously and returns an operation already marked done, so
        /// the caller blocks until the response or failure arrives, unlike Unity, which returns at
        /// once and completes the request over later frames.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Perform();
            return new UnityWebRequestAsyncOperation { webRequest = this, isDone = true };
        }

        void Perform()
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) { Fail("Cannot resolve destination host"); return; }
            if (!uri.IsLoopback) { Fail("Cannot resolve destination host"); return; }
            try
            {
                var msg = new HttpRequestMessage(new HttpMethod(method), uri);
                if (uploadHandler != null) msg.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                foreach (var h in headers)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        if (msg.Content != null) msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                if (printed.url == url) msg.Headers.TryAddWithoutValidation("X-Request-Data", Convert.ToBase64String(Encoding.UTF8.GetBytes(printed.data)));
                msg.Headers.ExpectContinue = useHttpContinue && msg.Content != null ? true : (bool?)null;
                using var cts = new CancellationTokenSource();
                if (timeout > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeout));
                using var response = client.Send(msg, cts.Token);
                responseCode = (long)response.StatusCode;
                using var stream = response.Content.ReadAsStream(cts.Token);
                var body = new System.IO.MemoryStream();
                stream.CopyTo(body);
                downloadHandler?.Receive(body.ToArray());
                if (responseCode >= 400)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (OperationCanceledException) { Fail("Request timeout"); }
            catch (HttpRequestException) { Fail("Cannot connect to destination host"); }
        }

        void Fail(string message)
        {
            isNetworkError = true;
            error = message;
            responseCode = 0;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, whose Dispose frees the request's native
        /// resources.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; } = new byte[0];
        public string text => Encoding.UTF8.GetString(data);
        internal virtual void Receive(byte[] bytes) => data = bytes;
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>
    /// The readable flag and the downloaded bytes are ignored, and the texture is always a fixed
    /// blank 4x4 one, unlike Unity, which decodes the received image into the texture.
    /// </summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture(bool readable) { }
        public Texture2D texture { get; private set; } = new Texture2D(4, 4);
    }

    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) => fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }
}
