// Stand-in for the Unity engine's WWW and WWWForm: a download that a coroutine waits on. http(s)
// URLs are fetched for real, through the HTTP proxy setting (http_proxy, e.g. the CDN's stand-in; without
// one only loopback answers, other fetches fail with `error` set), an answer within two seconds before the
// constructor returns, and logged; file:// URLs and plain paths read the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task m_Task;
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        byte[] m_Bytes;
        string m_Error;
        AssetBundle m_Bundle;

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                m_Task = Fetch(url, form);
                // A quick answer (loopback) is there before the next frame, whatever the machine's load;
                // a slow one is waited on frame by frame, as in Unity.
                m_Task.Wait(TimeSpan.FromSeconds(2));
                Debug.Log("[Engine] WWW " + url + ": " + (!isDone ? "waiting" : m_Error ?? bytes.Length + " bytes"));
            }
            else
            {
                string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
                try { m_Bytes = File.ReadAllBytes(path); }
                catch (Exception e) { m_Error = e.Message; }
                m_Task = Task.CompletedTask;
            }
        }
        async Task Fetch(string address, WWWForm form)
        {
            try
            {
                HttpResponseMessage r = form == null ? await s_Http.GetAsync(address, m_Cancel.Token)
                    : await s_Http.PostAsync(address, new FormUrlEncodedContent(form.m_Fields), m_Cancel.Token);
                byte[] body = await r.Content.ReadAsByteArrayAsync();
                if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
                m_Bytes = body;
            }
            catch (Exception e) { m_Error = e.Message; }
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone && m_Bytes != null ? m_Bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url) }; } }
        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && isDone && m_Error == null) m_Bundle = AssetBundle.CreateFromMemory(bytes).assetBundle;
                return m_Bundle;
            }
        }
        public void Dispose() { m_Cancel.Cancel(); }
    }
}
