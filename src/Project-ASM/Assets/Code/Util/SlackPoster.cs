using UnityEngine;
using System.Collections;

namespace MiroRix.Utils {
    public class SlackPoster : ResourceSingleton<SlackPoster> {
        class Payload {
            public string channel;
            public string username;
            public string text;
        }

        public delegate string GetUserInfo();
        GetUserInfo getUserInfo;
        public void SetGetUserInfo(GetUserInfo getUserInfo) {
            this.getUserInfo = getUserInfo;
        }

        public bool isActive = true;
        public string slackURL = "";

        string _GetUserInfo() {
            if(getUserInfo != null) {
                return getUserInfo();
            }
            return "User";
        }

        public void PostToSlack(string body) {
            PostToSlack(_GetUserInfo(), "", body);
        }

        public void PostToSlack(string channel, string body) {
            PostToSlack(_GetUserInfo(), channel, body);
        }

        public void PostToSlack(string username, string channel, string text) {
            if(!isActive) {
                return;
            }

            var form = new WWWForm ();
            form.AddField ("payload", JsonUtility.ToJson (new Payload () { channel = channel, username = username, text = text }));
            var www = new WWW (slackURL, form);
            StartCoroutine (DoRequest (www));
        }

        /// <summary>
        /// Yields the WWW so the coroutine lasts until the request completes; the response is not
        /// read.
        /// </summary>
        IEnumerator DoRequest(WWW www) {
            yield return www;
        }
    }
}
