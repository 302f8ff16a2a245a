// Stands in for the Unity engine: WWW fetches an http(s):// URL (GET, or POST when given a body) or reads a
// file:// URL (or an absolute file path) in the background; a coroutine yielding it resumes once isDone.
// Response header names are upper-cased, as Unity gives them. WWWForm encodes fields as a url-encoded form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Unity's WWW also has a constructor that takes a WWWForm. Here a form has to be passed as
	/// form.data.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		byte[] data;
		string err;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			task = Task.Run(() => Fetch(postData, headers));
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Progress here is 0 until the task completes and 1 after. Unity reports values in between
		/// while a download runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? err : null; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return data == null ? "" : new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }
		public Dictionary<string, string> responseHeaders { get { return headers; } }

		// No asset bundle can be read here.
		public AssetBundle assetBundle { get { return null; } }

		async Task Fetch(byte[] postData, Hashtable requestHeaders)
		{
			try
			{
				Uri uri;
				if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { err = "unsupported URL"; return; }
				if (uri.IsFile)
				{
					if (File.Exists(uri.LocalPath)) data = File.ReadAllBytes(uri.LocalPath);
					else err = "Couldn't open file " + uri.LocalPath;
					return;
				}
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				}
				if (requestHeaders != null)
					foreach (DictionaryEntry h in requestHeaders)
					{
						string k = h.Key.ToString(), v = h.Value == null ? "" : h.Value.ToString();
						if (req.Headers.TryAddWithoutValidation(k, v) || req.Content == null) continue;
						req.Content.Headers.Remove(k);
						req.Content.Headers.TryAddWithoutValidation(k, v);
					}
				using (HttpResponseMessage resp = await client.SendAsync(req))
				{
					data = await resp.Content.ReadAsByteArrayAsync();
					headers["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				err = e.Message;
			}
		}
	}

	public class WWWForm
	{
		readonly StringBuilder form = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (form.Length > 0) form.Append('&');
			form.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
		}

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }

		public byte[] data { get { return Encoding.UTF8.GetBytes(form.ToString()); } }
	}
}
