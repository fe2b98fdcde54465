/*
 * Coroutine helpers that send a JSON PUT or GET with UnityWebRequest and put the response body
 * text in result. The caller runs Send as a coroutine and reads result after it finishes. result
 * is reset to empty at the start of each send.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System.Text;

namespace Dalsaza.Tool.Request
{
    public class Put
    {
        public string result;
        public IEnumerator Send(string _url, string _form, string _authorization = "")
        {
            result = string.Empty;
            // The string "PUT" only becomes the initial body. The upload handler is replaced below
            // with the _form bytes.
            using var request = UnityWebRequest.Put(_url, "PUT");
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_form);
            request.SetRequestHeader("Content-Type", "application/json");
            // The Authorization header is added only when a non-empty value is passed.
            if (_authorization != string.Empty)
                request.SetRequestHeader("Authorization", _authorization);

            request.disposeDownloadHandlerOnDispose = true;
            request.disposeUploadHandlerOnDispose = true;
            using var uploadHandler = new UploadHandlerRaw(bytes);
            request.uploadHandler.Dispose();
            request.uploadHandler = uploadHandler;
            yield return request.SendWebRequest();
            result = request.downloadHandler.text;
            request.Dispose();
        }
    }
    public class Get
    {
        public string result;
        public IEnumerator Send(string _url, string _authorization = "")
        {
            result = string.Empty;
            using (var request = UnityWebRequest.Get(_url))
            {
                request.SetRequestHeader("Content-Type", "application/json");
                if (_authorization != string.Empty)
                    request.SetRequestHeader("Authorization", _authorization);

                yield return request.SendWebRequest();
                // Logs the response body before storing it in result.
                Debug.Log(request.downloadHandler.text);
                result = request.downloadHandler.text;
                request.Dispose();
            }
        }
    }
}
