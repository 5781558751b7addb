// Stand-in for the boards' servers: a small HTTP server of the 2ch-style and したらば-style protocols
// on 127.0.0.1, serving boards kept as files (a 2ch-style board as {board}/, a したらば-style one as
// {category}/{number}/, each with SETTING.TXT and dat/{key}.dat).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace BbsServer
{
	public class BoardServer : IDisposable
	{
		static readonly Encoding Sjis = Encoding.GetEncoding("shift_jis");
		static readonly Encoding Euc = Encoding.GetEncoding("euc-jp");

		readonly string dataDir;
		readonly HttpListener listener = new HttpListener();

		public BoardServer(string dataDir, int port)
		{
			this.dataDir = Path.GetFullPath(dataDir);
			listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
		}

		public void Start()
		{
			listener.Start();
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					try
					{
						var context = listener.GetContext();
						ThreadPool.QueueUserWorkItem(_ => Handle(context));
					}
					catch (Exception) { }
				}
			}) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			listener.Close();
		}

		void Handle(HttpListenerContext context)
		{
			var res = context.Response;
			try
			{
				var path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).Trim('/');
				var seg = path.Split('/');
				if (context.Request.HttpMethod == "POST")
					Post(context, path, seg);
				else if (path == "bbsmenu.html")
					Send(res, Sjis.GetBytes(Menu(context.Request.Url.Authority)));
				else if (path.EndsWith("/subject.txt"))
					Subject(res, Path.GetDirectoryName(path));
				else if (seg.Length == 5 && seg[0] == "bbs" && seg[1] == "rawmode.cgi")
					SendFile(context, Path.Combine(seg[2], seg[3], "dat", seg[4] + ".dat"));
				else if (seg.Length == 5 && seg[0] == "bbs" && seg[1] == "api" && seg[2] == "setting.cgi")
					SendFile(context, Path.Combine(seg[3], seg[4], "SETTING.TXT"));
				else
					SendFile(context, path);
			}
			catch (Exception)
			{
				res.Abort();
				return;
			}
			res.Close();
		}

		/// <summary>A file under the data folder; 304 when unchanged since If-Modified-Since, 404 when missing.</summary>
		void SendFile(HttpListenerContext context, string path)
		{
			var file = Path.Combine(dataDir, path);
			var res = context.Response;
			if (!File.Exists(file))
			{
				res.StatusCode = 404;
				return;
			}
			var modified = File.GetLastWriteTimeUtc(file);
			modified = modified.AddTicks(-(modified.Ticks % TimeSpan.TicksPerSecond));
			DateTime since;
			var header = context.Request.Headers["If-Modified-Since"];
			if (header != null && DateTime.TryParse(header, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out since) && modified <= since)
			{
				res.StatusCode = 304;
				return;
			}
			res.Headers["Last-Modified"] = modified.ToString("R");
			Send(res, File.ReadAllBytes(file));
		}

		static void Send(HttpListenerResponse res, byte[] body)
		{
			res.ContentLength64 = body.Length;
			res.OutputStream.Write(body, 0, body.Length);
		}

		/// <summary>Links to every 2ch-style board, with its BBS_TITLE.</summary>
		string Menu(string authority)
		{
			var html = new StringBuilder("<HTML><BODY>\n");
			foreach (var dir in Directory.GetDirectories(dataDir).Where(x => File.Exists(Path.Combine(x, "SETTING.TXT"))))
			{
				var name = Path.GetFileName(dir);
				html.AppendFormat("<A HREF=http://{0}/{1}/>{2}</A><br>\n", authority, name, Title(Path.Combine(dir, "SETTING.TXT"), Sjis));
			}
			return html.Append("</BODY></HTML>\n").ToString();
		}

		static string Title(string settingFile, Encoding enc)
		{
			return File.ReadAllLines(settingFile, enc).Where(x => x.StartsWith("BBS_TITLE=")).Select(x => x.Substring(10)).FirstOrDefault() ?? "";
		}

		/// <summary>The board's threads from its dat files, newest change first, count = lines.</summary>
		void Subject(HttpListenerResponse res, string board)
		{
			var livedoor = board.Contains(Path.DirectorySeparatorChar);
			var enc = livedoor ? Euc : Sjis;
			var lines = new StringBuilder();
			var files = new DirectoryInfo(Path.Combine(dataDir, board, "dat")).GetFiles("*.dat").OrderByDescending(x => x.LastWriteTimeUtc);
			foreach (var file in files)
			{
				var posts = File.ReadAllLines(file.FullName, enc).Where(x => x.Length != 0).ToList();
				var key = Path.GetFileNameWithoutExtension(file.Name);
				var first = posts.Count == 0 ? new string[0] : posts[0].Split(new[] { "<>" }, StringSplitOptions.None);
				var title = first.Length > (livedoor ? 5 : 4) ? first[livedoor ? 5 : 4] : "";
				lines.AppendFormat(livedoor ? "{0}.cgi,{1}({2})\n" : "{0}.dat<>{1} ({2})\n", key, title, posts.Count);
			}
			Send(res, enc.GetBytes(lines.ToString()));
		}

		/// <summary>Appends a post to its thread's file and answers 書きこみました, or ERROR.</summary>
		void Post(HttpListenerContext context, string path, string[] seg)
		{
			var livedoor = seg.Length == 5 && seg[0] == "bbs" && seg[1] == "write.cgi";
			var enc = livedoor ? Euc : Sjis;
			var form = Form(context.Request, enc);
			var file = livedoor
				? Path.Combine(dataDir, Value(form, "DIR"), Value(form, "BBS"), "dat", Value(form, "KEY") + ".dat")
				: Path.Combine(dataDir, Value(form, "bbs"), "dat", Value(form, "key") + ".dat");
			var message = Value(form, "MESSAGE");
			string title;
			if ((!livedoor && path != "test/bbs.cgi") || !File.Exists(file) || message.Length == 0)
			{
				title = "ＥＲＲＯＲ！";
			}
			else
			{
				var name = Escape(Value(form, livedoor ? "NAME" : "FROM"));
				var mail = Escape(Value(form, livedoor ? "MAIL" : "mail"));
				var date = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
				var id = (context.Request.RemoteEndPoint.Address.ToString().GetHashCode() & 0xffffff).ToString("x6");
				var line = livedoor
					? string.Format("{0}<>{1}<>{2}<>{3}<>{4}<><>{5}\n", File.ReadAllLines(file, enc).Count(x => x.Length != 0) + 1, name, mail, date, Escape(message), id)
					: string.Format("{0}<>{1}<>{2} ID:{3}<>{4}<>\n", name, mail, date, id, Escape(message));
				File.AppendAllText(file, line, enc);
				title = "書きこみました。";
			}
			Send(context.Response, enc.GetBytes(string.Format("<html><head><title>{0}</title></head><body>{0}</body></html>", title)));
		}

		static Dictionary<string, string> Form(HttpListenerRequest req, Encoding enc)
		{
			string body;
			using (var sr = new StreamReader(req.InputStream, Encoding.ASCII))
				body = sr.ReadToEnd();
			var form = new Dictionary<string, string>();
			foreach (var pair in body.Split('&').Where(x => x.Length != 0))
			{
				var kv = pair.Split('=');
				var bytes = Encoding.ASCII.GetBytes(kv.Length < 2 ? "" : kv[1]);
				form[kv[0]] = enc.GetString(WebUtility.UrlDecodeToBytes(bytes, 0, bytes.Length));
			}
			return form;
		}

		static string Value(Dictionary<string, string> form, string name)
		{
			string value;
			return form.TryGetValue(name, out value) ? value : "";
		}

		static string Escape(string text)
		{
			return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("\r\n", "<br>").Replace("\n", "<br>");
		}
	}
}
