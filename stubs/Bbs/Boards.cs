// Stand-in for the outside board library: threads, boards and the 2ch board menu, read over HTTP.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Bbs
{
	/// <summary>
	/// A thread: 2ch-style posts from /{board}/dat/{key}.dat (name&lt;&gt;mail&lt;&gt;date&lt;&gt;body&lt;&gt;title),
	/// したらば-style from /bbs/rawmode.cgi/{category}/{number}/{key}/ (no&lt;&gt;name&lt;&gt;mail&lt;&gt;date&lt;&gt;body&lt;&gt;title&lt;&gt;id).
	/// </summary>
	internal class BbsThread : IBbs
	{
		readonly BbsUrl u;
		readonly BbsInfo info;
		int lastNo;
		DateTime modified = DateTime.MinValue;

		public BbsThread(string url, BbsUrl u)
		{
			this.u = u;
			info = new BbsInfo { Url = url };
		}

		public BbsType Type { get { return u.Type; } }
		public BbsModeType ModeType { get { return BbsModeType.Niconico; } }
		public bool IsKakikomi { get { return true; } }
		public IBbsInfo GetInfo() { return info; }

		string DatUrl
		{
			get { return u.IsLivedoor ? string.Format("{0}/bbs/rawmode.cgi/{1}/{2}/", u.Root, u.Board, u.Key) : u.BoardUrl + "dat/" + u.Key + ".dat"; }
		}

		public List<IBbsItem> GetList()
		{
			return Parse(Http.Get(DatUrl, u.Encoding)).Cast<IBbsItem>().ToList();
		}

		/// <summary>The posts after the last one returned; all of them on the first call.</summary>
		public List<IBbsItem> GetNewList()
		{
			var news = Parse(Http.Get(DatUrl, u.Encoding, ref modified)).Where(x => lastNo < x.No).ToList();
			if (0 < news.Count)
				lastNo = news.Last().No;
			return news.Cast<IBbsItem>().ToList();
		}

		List<BbsResItem> Parse(string dat)
		{
			var list = new List<BbsResItem>();
			foreach (var line in dat.Split('\n').Select(x => x.TrimEnd('\r')).Where(x => x.Length != 0))
			{
				var f = line.Split(new[] { "<>" }, StringSplitOptions.None);
				int no = list.Count + 1;
				if (u.IsLivedoor && !int.TryParse(f[0], out no))
					continue;
				var field = u.IsLivedoor ? 4 : 3;
				if (list.Count == 0 && field + 1 < f.Length && f[field + 1].Length != 0)
					info.Title = Http.ToText(f[field + 1]);
				list.Add(new BbsResItem { Url = info.Url, No = no, Text = field < f.Length ? Http.ToText(f[field]) : "" });
			}
			if (0 < list.Count)
				info.CurrentNo = list.Last().No;
			return list;
		}

		public void Kakikomi(string name, string mail, string text)
		{
			var time = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
			string answer;
			if (u.IsLivedoor)
			{
				var dir = u.Board.Split('/');
				answer = Http.Post(string.Format("{0}/bbs/write.cgi/{1}/{2}/", u.Root, u.Board, u.Key), u.Encoding, info.Url,
					"DIR", dir[0], "BBS", dir[1], "KEY", u.Key, "TIME", time, "NAME", name, "MAIL", mail, "MESSAGE", text);
			}
			else
			{
				answer = Http.Post(u.Root + "/test/bbs.cgi", u.Encoding, info.Url,
					"bbs", u.Board, "key", u.Key, "time", time, "FROM", name, "mail", mail, "MESSAGE", text, "submit", "書き込む");
			}
			var title = Regex.Match(answer, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1].Value;
			if (!title.Contains("書きこみました"))
				throw new BbsException(Http.ToText(answer).Trim());
		}
	}

	/// <summary>
	/// A board: its threads from subject.txt ({key}.dat&lt;&gt;{title} ({count}), or {key}.cgi,{title}({count})
	/// for したらば) and its title from BBS_TITLE of its settings.
	/// </summary>
	internal class BbsBoard : IBbs
	{
		readonly BbsUrl u;
		readonly BbsInfo info;

		public BbsBoard(string url, BbsUrl u)
		{
			this.u = u;
			info = new BbsInfo { Url = url };
		}

		public BbsType Type { get { return u.Type; } }
		public BbsModeType ModeType { get { return BbsModeType.Board; } }
		public bool IsKakikomi { get { return false; } }
		public IBbsInfo GetInfo() { return info; }

		public List<IBbsItem> GetList()
		{
			if (info.Title == null)
			{
				var setting = Http.Get(u.IsLivedoor ? u.Root + "/bbs/api/setting.cgi/" + u.Board + "/" : u.BoardUrl + "SETTING.TXT", u.Encoding);
				info.Title = Regex.Match(setting, @"^BBS_TITLE=(.*?)\r?$", RegexOptions.Multiline).Groups[1].Value;
			}
			var subject = Http.Get(u.BoardUrl + "subject.txt", u.Encoding);
			var line = u.IsLivedoor ? @"^(\d+)\.cgi,(.*)\((\d+)\)\r?$" : @"^(\d+)\.dat<>(.*) \((\d+)\)\r?$";
			var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			var list = new List<IBbsItem>();
			foreach (Match m in Regex.Matches(subject, line, RegexOptions.Multiline))
			{
				var key = long.Parse(m.Groups[1].Value);
				var count = int.Parse(m.Groups[3].Value);
				list.Add(new BbsThreadItem
				{
					No = list.Count + 1,
					Url = string.Format(u.IsLivedoor ? "{0}/bbs/read.cgi/{1}/{2}/" : "{0}/test/read.cgi/{1}/{2}/", u.Root, u.Board, key),
					Text = Http.ToText(m.Groups[2].Value),
					Count = count,
					Ikioi = count * 86400.0 / Math.Max(1, now - key),
				});
			}
			return list;
		}

		public List<IBbsItem> GetNewList()
		{
			return GetList();
		}

		public void Kakikomi(string name, string mail, string text)
		{
			throw new BbsException("板には書き込めません。");
		}
	}
}

namespace Bbs.Ch
{
	/// <summary>The 2ch board menu.</summary>
	public static class ChRoot
	{
		public static string MenuUrl { get; set; } = "https://menu.5ch.net/bbsmenu.html";

		/// <summary>Every link of the menu to a 2ch-style board, numbered from 1.</summary>
		public static List<BbsThreadItem> GetList()
		{
			var html = Http.Get(MenuUrl, Encoding.GetEncoding("shift_jis"));
			var list = new List<BbsThreadItem>();
			foreach (Match m in Regex.Matches(html, @"<a\s+href=""?([^"" >]+)""?[^>]*>(.*?)</a>", RegexOptions.IgnoreCase))
			{
				var u = BbsUrl.Parse(m.Groups[1].Value);
				if (u != null && !u.IsThread && !u.IsLivedoor)
					list.Add(new BbsThreadItem { No = list.Count + 1, Url = m.Groups[1].Value, Text = Http.ToText(m.Groups[2].Value) });
			}
			return list;
		}
	}
}
