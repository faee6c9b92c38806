// Stand-in for Unity's WWW and WWWForm: a real HTTP POST through HttpClient. ServerOverride, when
// set, sends every request to that base address instead (the tests point it at this machine).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) => fields[fieldName] = value;
        public byte[] data => new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result;
        internal HttpContent Content => new FormUrlEncodedContent(fields);
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        public static string ServerOverride;
        readonly Task<string> request;

        public WWW(string url, WWWForm form)
        {
            if (ServerOverride != null) url = ServerOverride + new Uri(url).PathAndQuery;
            request = Task.Run(async () =>
            {
                try { return await (await client.PostAsync(url, form.Content)).Content.ReadAsStringAsync(); }
                catch (Exception e) { Debug.Log("WWW error: " + e.Message); return ""; }
            });
        }

        public bool isDone => request.IsCompleted;
        public string text => isDone ? request.Result : "";
        public override bool keepWaiting => !isDone;
        public void Dispose() { }
    }
}
