// Stand-in for the engine's WWW and WWWForm: real HTTP through System.Net.Http on a background task,
// and the engine's cache of downloads by url and version, a file each under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        byte[] data = new byte[0];
        string failure;
        volatile bool done;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form, null)
        {
        }

        WWW()
        {
        }

        WWW(string url, WWWForm form, string cacheFile)
        {
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = form == null
                        ? await client.GetAsync(url)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    else if (cacheFile != null)
                        File.WriteAllBytes(cacheFile, data);
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                done = true;
            });
        }

        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }
        public string text { get { return done ? Encoding.UTF8.GetString(data) : ""; } }
        // The bytes are not read: a bundle's objects are those the host registered in Resources by name.
        public AssetBundle assetBundle { get { return done && failure == null ? new AssetBundle() : null; } }

        // Served from the file kept for this url and version, or downloaded into it.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string file = Path.Combine(Application.persistentDataPath, Uri.EscapeDataString(url) + "." + version);
            return File.Exists(file) ? new WWW { data = File.ReadAllBytes(file), done = true } : new WWW(url, null, file);
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }
}
