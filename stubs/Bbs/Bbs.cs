// Stand-in for the outside board library (namespace Bbs), which no registry serves: a reader and
// poster for 2ch-style, YY and したらば-style boards over HTTP, with only the members the project calls.
using System;
using System.Collections.Generic;
using System.Net;

namespace Bbs
{
	public enum BbsType { _2ch, YY, Livedoor }

	public enum BbsModeType { Niconico, Board }

	public interface IBbsItem
	{
		int No { get; set; }
		string Url { get; set; }
		string Text { get; set; }
	}

	/// <summary>A post of a thread.</summary>
	public class BbsResItem : IBbsItem
	{
		public int No { get; set; }
		public string Url { get; set; }
		public string Text { get; set; }
	}

	/// <summary>A thread of a board, or a board of the board menu.</summary>
	public class BbsThreadItem : IBbsItem
	{
		public int No { get; set; }
		public string Url { get; set; }
		public string Text { get; set; }
		public int Count { get; set; }
		public double Ikioi { get; set; }
		public object Tag { get; set; }
	}

	public interface IBbsInfo
	{
		string Url { get; }
		string Title { get; }
		int CurrentNo { get; }
		int ThreadMax { get; }
	}

	internal class BbsInfo : IBbsInfo
	{
		public string Url { get; set; }
		public string Title { get; set; }
		public int CurrentNo { get; set; }
		public int ThreadMax { get { return 1000; } }
	}

	public interface IBbs
	{
		BbsType Type { get; }
		BbsModeType ModeType { get; }
		bool IsKakikomi { get; }
		IBbsInfo GetInfo();
		List<IBbsItem> GetList();
		List<IBbsItem> GetNewList();
		void Kakikomi(string name, string mail, string text);
	}

	public class BbsException : Exception
	{
		public BbsException(string message) : base(message) { }
	}

	/// <summary>The thread has not changed since the last read (304).</summary>
	public class BbsNotModifiedException : BbsException
	{
		public BbsNotModifiedException() : base("Not Modified") { }
	}

	/// <summary>The thread is gone (404).</summary>
	public class BbsAboneException : BbsException
	{
		public BbsAboneException() : base("Not Found") { }
	}

	/// <summary>Cookies sent to each host and kept from its answers.</summary>
	public static class Cookies
	{
		public static Dictionary<string, List<Cookie>> Items { get; set; }
	}

	public static class Utility
	{
		/// <summary>A reader for a thread or board address, or null for anything else.</summary>
		public static IBbs Create(string url)
		{
			var u = BbsUrl.Parse(url);
			if (u == null)
				return null;
			if (u.IsThread)
				return new BbsThread(url, u);
			return new BbsBoard(url, u);
		}

		public static string ThreadToBoardUrl(string url)
		{
			var u = BbsUrl.Parse(url);
			if (u == null)
				return null;
			return u.IsThread ? u.BoardUrl : url;
		}

		public static bool IsBoradUrl(string url)
		{
			var u = BbsUrl.Parse(url);
			return u != null && !u.IsThread;
		}

		public static bool IsThreadUrl(string url)
		{
			var u = BbsUrl.Parse(url);
			return u != null && u.IsThread;
		}
	}
}
