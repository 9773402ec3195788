// Stand-in for Unity's WWW and WWWForm: a real HTTP request through HttpClient. Not Unity's code.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly Task m_request;
		string m_text, m_error;

		public WWW(string url) : this(url, null) { }

		// A GET, or a POST of the form.
		public WWW(string url, WWWForm form)
		{
			m_request = Task.Run(() =>
			{
				try
				{
					HttpRequestMessage p_request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (form != null)
						p_request.Content = new FormUrlEncodedContent(form.m_fields);
					HttpResponseMessage p_response = s_client.Send(p_request);
					m_text = new StreamReader(p_response.Content.ReadAsStream()).ReadToEnd();
					if (!p_response.IsSuccessStatusCode)
						m_error = (int)p_response.StatusCode + " " + p_response.ReasonPhrase;
				}
				catch (HttpRequestException e)
				{
					m_error = e.Message;
				}
			});
		}

		internal void Wait() { m_request.Wait(); }

		public string text { get { Wait(); return m_text; } }

		public string error { get { Wait(); return m_error; } }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}
}
