// Stand-in for the engine's UnityEngine.WWW (not the engine's code): only what the game's scripts call.
// The download is done at once, in the constructor, through UnityWebRequest.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public override bool keepWaiting => false;
        public string error => request.error;
        public byte[] bytes => request.downloadHandler.data ?? Array.Empty<byte>();

        /// <summary>A new texture of the downloaded image each time it is read.</summary>
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                if (bytes.Length > 0) tex.LoadImage(bytes);
                return tex;
            }
        }

        public void Dispose() => request.Dispose();
    }
}
