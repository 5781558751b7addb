// Stand-in for the outside board library: the address shapes of the boards it reads.
using System.Text;
using System.Text.RegularExpressions;

namespace Bbs
{
	/// <summary>
	/// A thread or board address: 2ch-style (YY when the host name begins with "yy") or したらば-style.
	/// </summary>
	internal class BbsUrl
	{
		public BbsType Type { get; private set; }
		public bool IsThread { get; private set; }
		/// <summary>scheme and host, e.g. http://127.0.0.1:8080</summary>
		public string Root { get; private set; }
		/// <summary>board name, or category/number for したらば</summary>
		public string Board { get; private set; }
		public string Key { get; private set; }

		public string BoardUrl { get { return Root + "/" + Board + "/"; } }
		public bool IsLivedoor { get { return Type == BbsType.Livedoor; } }
		public Encoding Encoding { get { return Encoding.GetEncoding(IsLivedoor ? "euc-jp" : "shift_jis"); } }

		static readonly Regex LivedoorThread = new Regex(@"^(https?://[^/]+)/bbs/read\.cgi/([^/]+/\d+)/(\d+)(/|$)", RegexOptions.IgnoreCase);
		static readonly Regex ChThread = new Regex(@"^(https?://([^/:]+)[^/]*)/test/read\.cgi/([^/]+)/(\d+)(/|$)", RegexOptions.IgnoreCase);
		static readonly Regex LivedoorBoard = new Regex(@"^(https?://[^/]+)/([^/]+/\d+)/?$", RegexOptions.IgnoreCase);
		static readonly Regex ChBoard = new Regex(@"^(https?://([^/:]+)[^/]*)/([^/.]+)/?$", RegexOptions.IgnoreCase);

		public static BbsUrl Parse(string url)
		{
			if (url == null)
				return null;
			var m = LivedoorThread.Match(url);
			if (m.Success)
				return new BbsUrl { Type = BbsType.Livedoor, IsThread = true, Root = m.Groups[1].Value, Board = m.Groups[2].Value, Key = m.Groups[3].Value };
			m = ChThread.Match(url);
			if (m.Success)
				return new BbsUrl { Type = ChType(m), IsThread = true, Root = m.Groups[1].Value, Board = m.Groups[3].Value, Key = m.Groups[4].Value };
			m = LivedoorBoard.Match(url);
			if (m.Success)
				return new BbsUrl { Type = BbsType.Livedoor, Root = m.Groups[1].Value, Board = m.Groups[2].Value };
			m = ChBoard.Match(url);
			if (m.Success)
				return new BbsUrl { Type = ChType(m), Root = m.Groups[1].Value, Board = m.Groups[3].Value };
			return null;
		}

		static BbsType ChType(Match m)
		{
			return m.Groups[2].Value.ToLower().StartsWith("yy") ? BbsType.YY : BbsType._2ch;
		}
	}
}

namespace Bbs.Livedoor
{
	public class LivedoorUrlParse
	{
		/// <summary>True when url is a したらば thread (thread) or board (!thread) address.</summary>
		public bool IsEnabled { get; private set; }

		public LivedoorUrlParse(string url, bool thread)
		{
			var u = BbsUrl.Parse(url);
			IsEnabled = u != null && u.Type == BbsType.Livedoor && u.IsThread == thread;
		}
	}
}

namespace Bbs.YY
{
	public class YYUrlParse
	{
		/// <summary>True when url is a YY thread (thread) or board (!thread) address.</summary>
		public bool IsEnabled { get; private set; }

		public YYUrlParse(string url, bool thread)
		{
			var u = BbsUrl.Parse(url);
			IsEnabled = u != null && u.Type == BbsType.YY && u.IsThread == thread;
		}
	}
}
