// Stand-in for the game engine's web requests (UnityEngine: WWW, WWWForm). A request is a real HTTP
// request, sent through the proxy that Host.Proxy names (the game-server stand-in on 127.0.0.1), so the
// scripts keep their own addresses and nothing leaves the machine. It completes before the constructor
// returns: the network takes no game time.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW
	{
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			try
			{
				using (var handler = new HttpClientHandler { Proxy = new WebProxy(Host.Proxy), UseProxy = true })
				using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
				{
					var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
					HttpResponseMessage response = client.Send(request);
					text = response.Content.ReadAsStringAsync().Result;
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		/// <summary>Spaces become "+".</summary>
		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s); }
	}
}
