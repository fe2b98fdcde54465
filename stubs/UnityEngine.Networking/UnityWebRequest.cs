// Stand-in for the engine's UnityEngine.Networking.UnityWebRequest (not the engine's code): only what the game's scripts call.
// Real HTTP through System.Net.Http, done at once when SendWebRequest is called.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPUT = "PUT";

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;

        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError || result == Result.DataProcessingError;
        public bool isHttpError => result == Result.ProtocolError;

        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        UnityWebRequestAsyncOperation operation;
        bool disposed;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) =>
            new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public static UnityWebRequest Put(string uri, string bodyData) =>
            Put(uri, System.Text.Encoding.UTF8.GetBytes(bodyData ?? ""));

        public static UnityWebRequest Put(string uri, byte[] bodyData) =>
            new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));

        public void SetRequestHeader(string name, string value)
        {
            if (isDone || operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be altered");
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>Sends the request and waits for its answer before returning; the operation is already done.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (disposed) throw new ObjectDisposedException(nameof(UnityWebRequest));
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; create a new one");
            operation = new UnityWebRequestAsyncOperation();
            Perform();
            isDone = true;
            operation.Finish();
            return operation;
        }

        void Perform()
        {
            Uri target;
            try { target = WebTarget.Resolve(url); }
            catch (Exception e)
            {
                Fail(Result.ConnectionError, "Cannot connect to destination host: " + e.Message);
                return;
            }

            using var message = new HttpRequestMessage(new HttpMethod(string.IsNullOrEmpty(method) ? kHttpVerbGET : method), target);
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data ?? Array.Empty<byte>());
            }
            foreach (var h in headers)
            {
                if (message.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                if (message.Content == null) continue; // a content header with no body to carry it
                message.Content.Headers.Remove(h.Key);
                message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }

            // Every request here is cut off after five seconds and fails as a connection error
            // with "Request timeout". The engine's UnityWebRequest has a timeout property that
            // defaults to 0, which means no timeout.
            int seconds = WebTarget.DefaultTimeoutSeconds;
            byte[] body;
            try
            {
                using var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(seconds));
                using var response = WebTarget.Client.Send(message, HttpCompletionOption.ResponseContentRead, cts.Token);
                responseCode = (long)response.StatusCode;
                using (var stream = response.Content.ReadAsStream(cts.Token))
                using (var copy = new System.IO.MemoryStream())
                {
                    stream.CopyTo(copy);
                    body = copy.ToArray();
                }
                if (responseCode >= 400)
                {
                    result = Result.ProtocolError;
                    error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
                else
                {
                    result = Result.Success;
                }
            }
            catch (OperationCanceledException)
            {
                Fail(Result.ConnectionError, "Request timeout");
                return;
            }
            catch (HttpRequestException e)
            {
                Fail(Result.ConnectionError, "Cannot connect to destination host: " + e.Message);
                return;
            }
            catch (Exception e) when (e is System.IO.IOException || e is System.Net.Sockets.SocketException)
            {
                Fail(Result.ConnectionError, "Cannot connect to destination host: " + e.Message);
                return;
            }
            downloadHandler?.Receive(body);
        }

        void Fail(Result kind, string text)
        {
            result = kind;
            error = text;
            responseCode = 0;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
        }
    }

    /// <summary>The operation a coroutine yields on; done once the request has its answer.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation() { }
        internal void Finish() => Complete();
    }

    /// <summary>Where requests really go: GAME_WEB_BASE, when set, replaces scheme and host.</summary>
    internal static class WebTarget
    {
        internal const int DefaultTimeoutSeconds = 5;
        internal static readonly HttpClient Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        internal static Uri Resolve(string url)
        {
            var own = new Uri(url, UriKind.Absolute);
            var baseText = Environment.GetEnvironmentVariable("GAME_WEB_BASE");
            if (string.IsNullOrWhiteSpace(baseText)) return own;
            return new Uri(baseText.TrimEnd('/') + own.PathAndQuery);
        }
    }
}
