// Stand-in for the engine's WWW: a real HTTP GET of its address; an empty text and an error when nothing answers.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> request;

        public WWW(string url)
        {
            this.url = url;
            request = client.GetByteArrayAsync(url);
        }

        public string url { get; private set; }
        public bool isDone { get { return request.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public float progress { get { return isDone ? 1f : 0f; } }

        public byte[] bytes
        {
            get { return isDone && request.Status == TaskStatus.RanToCompletion ? request.Result : new byte[0]; }
        }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public string error
        {
            get
            {
                if (!isDone || request.Status == TaskStatus.RanToCompletion) return null;
                Exception e = request.Exception?.GetBaseException();
                return e != null ? e.Message : "request cancelled";
            }
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

        public void Dispose() { }
    }
}
