// Stands in for the Unity engine's web requests: a form POST through HttpClient that never throws.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
    public class WWWForm {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW {
        static readonly HttpClient client = new HttpClient();

        readonly Task request;

        public WWW(string url, WWWForm form) {
            request = Post(url, form);
        }

        public bool isDone => request.IsCompleted;
        // The failure of the request, kept: null when it succeeded.
        public string error { get; private set; }

        async Task Post(string url, WWWForm form) {
            try {
                using (HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false)) {
                    if (!response.IsSuccessStatusCode) {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            } catch (Exception exception) {
                error = exception.Message;
            }
        }
    }
}
