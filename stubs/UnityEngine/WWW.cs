// A stand-in for the Unity engine: WWW and WWWForm over HTTP with .NET's HttpClient. Requests go
// where the system's proxy setting (http_proxy) sends them.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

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
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> request;
		string failure;

		/// <summary>Sends a GET.</summary>
		public WWW(string url) { request = Send(() => client.GetAsync(url)); }

		/// <summary>Sends a POST of the form's fields, url-encoded.</summary>
		public WWW(string url, WWWForm form) { request = Send(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields))); }

		async Task<string> Send(Func<Task<HttpResponseMessage>> send)
		{
			try
			{
				using (HttpResponseMessage response = await send())
				{
					string body = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					return body;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
				return "";
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		/// <summary>The answer's text; waits for it if it has not come yet.</summary>
		public string data { get { return request.Result; } }
		/// <summary>Null, or what failed.</summary>
		public string error { get { request.Wait(); return failure; } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace("+", " ")); }
	}
}
