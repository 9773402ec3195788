// Stand-in for the game's score server: an HttpListener on 127.0.0.1 at a free port.
// GET /zjtlOperate/insertex?role_id=R&circle=C&ip=... keeps each role's best circle;
// GET /zjtlOperate/selects?role_id=R answers that role's rank among all roles by best circle as a
// JSON string, e.g. "2". Written from the game's calls; not the real server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	public sealed class ScoreServer : IDisposable
	{
		readonly HttpListener m_listener = new HttpListener();
		readonly Dictionary<string, int> m_best = new Dictionary<string, int>();

		public ScoreServer()
		{
			TcpListener p_probe = new TcpListener(IPAddress.Loopback, 0);
			p_probe.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)p_probe.LocalEndpoint).Port;
			p_probe.Stop();
			m_listener.Prefixes.Add(Url + "/");
			m_listener.Start();
			Task.Run(Serve);
		}

		public string Url { get; }

		async Task Serve()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext p_context;
				try
				{
					p_context = await m_listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				string p_body = Answer(p_context.Request.Url.AbsolutePath, p_context.Request.QueryString["role_id"], p_context.Request.QueryString["circle"]);
				p_context.Response.StatusCode = p_body == null ? 404 : 200;
				byte[] p_bytes = Encoding.UTF8.GetBytes(p_body ?? "");
				p_context.Response.OutputStream.Write(p_bytes, 0, p_bytes.Length);
				p_context.Response.Close();
			}
		}

		// The body, or null for what the server doesn't know.
		string Answer(string p_path, string p_role, string p_circle)
		{
			int p_value;
			lock (m_best)
			{
				if (p_role == null)
					return null;
				if (p_path == "/zjtlOperate/insertex" && int.TryParse(p_circle, out p_value))
				{
					m_best[p_role] = Math.Max(p_value, m_best.GetValueOrDefault(p_role, p_value));
					return "\"" + m_best[p_role] + "\"";
				}
				if (p_path == "/zjtlOperate/selects" && m_best.TryGetValue(p_role, out p_value))
					return "\"" + (1 + m_best.Values.Count(p => p > p_value)) + "\"";
				return null;
			}
		}

		public void Dispose() { m_listener.Close(); }
	}
}
