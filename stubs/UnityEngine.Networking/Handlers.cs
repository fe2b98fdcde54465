// Stand-in for the engine's UnityEngine.Networking upload and download handlers (not the engine's code): only what the game's scripts call.
using System;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        protected byte[] body;
        public byte[] data => body;
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { body = data; }
    }

    public class DownloadHandler : IDisposable
    {
        byte[] received;
        public byte[] data => received;
        public string text => received == null ? "" : System.Text.Encoding.UTF8.GetString(received);
        internal void Receive(byte[] bytes)
        {
            received = bytes;
        }
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }
}
