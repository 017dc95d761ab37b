// Stand-in for Unity's WWW: a real HTTP GET. Every request goes to the server stand-in named by the host
// setting ServerUrl, keeping path and query; a request made in one frame is done at the start of the next.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private static readonly List<WWW> _pending = new List<WWW>();

        // Host setting: the server stand-in, e.g. http://127.0.0.1:5000
        public static string ServerUrl;

        private readonly Task _request;
        private bool _done;
        private byte[] _bytes = new byte[0];
        private string _error;

        public WWW(string url)
        {
            if (ServerUrl == null)
            {
                _error = "no server for " + url;
                _request = Task.CompletedTask;
            }
            else
            {
                _request = Fetch(ServerUrl.TrimEnd('/') + new Uri(url).PathAndQuery);
            }
            _pending.Add(this);
        }

        private async Task Fetch(string url)
        {
            try
            {
                HttpResponseMessage response = await _client.GetAsync(url).ConfigureAwait(false);
                _bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    _error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }

        internal static void CompleteAll()
        {
            foreach (WWW www in _pending)
            {
                www._request.Wait(TimeSpan.FromSeconds(15));
                www._done = true;
            }
            _pending.Clear();
        }

        public bool isDone
        {
            get { return _done; }
        }

        public string error
        {
            get { return _done ? _error : null; }
        }

        public byte[] bytes
        {
            get { return _done ? _bytes : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        // Reads the image's width and height from its PNG header.
        public void LoadImageIntoTexture(Texture2D texture)
        {
            byte[] data = bytes;
            if (data.Length < 24)
                return;
            texture.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            texture.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
