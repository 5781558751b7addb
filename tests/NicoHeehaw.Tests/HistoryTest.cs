/*
 * Exercises History on its own, with no server or settings file: an address sits in the visited
 * list or the NG list but never both, RirekiClear drops entries whose expiry time has passed, and
 * GetLivedoorYYBoardList picks board addresses out of everything added.
 */
using System;
using System.Linq;
using NicoHeehaw.Framework.Manager.Setting;
using Xunit;

namespace NicoHeehaw.Tests
{
	public class HistoryTest
	{
		[Fact]
		public void VisitedAndBlockedEntriesAreNumberedAndExclusive()
		{
			var history = new History();
			history.Add("http://a/1", "1", DateTime.Now.AddDays(1));
			history.NGAdd("http://a/2", "2", DateTime.Now.AddDays(1));

			Assert.True(history.Contains("http://a/1"));
			Assert.False(history.NGContains("http://a/1"));
			Assert.True(history.NGContains("http://a/2"));
			Assert.False(history.Contains("http://a/2"));
			Assert.False(history.Contains("http://a/3"));

			// Blocking an address that is already visited moves it, so the test expects it to
			// leave the visited list.
			history.NGAdd("http://a/1", "1", DateTime.Now.AddDays(1));
			Assert.True(history.NGContains("http://a/1"));
			Assert.False(history.Contains("http://a/1"));

			history.Add("http://livedoor/x/1/", "x", DateTime.Now.AddDays(1));
			history.Add("http://livedoor/x/1/", "x", DateTime.Now.AddDays(1));
			// Adding the same address twice is expected to leave a single board entry, numbered 3.
			Assert.Equal(3, history.GetLivedoorYYBoardList().Single().No);
		}

		[Fact]
		public void RirekiClearDropsExpiredEntries()
		{
			var history = new History();
			history.Add("http://a/1", "1", DateTime.Now.AddMinutes(1));
			// One entry expires a minute from now and the other expired a minute ago, so the clear
			// should keep only the first.
			history.NGAdd("http://a/2", "2", DateTime.Now.AddMinutes(-1));

			history.RirekiClear();

			Assert.True(history.Contains("http://a/1"));
			Assert.False(history.NGContains("http://a/2"));
		}

		[Fact]
		public void LivedoorYYBoardListKeepsOnlyThoseBoards()
		{
			var history = new History();
			var urls = new[]
			{
				"http://jbbs.livedoor.jp/radio/12345/",
				"http://yy21.example.com/ana/",
				"http://jbbs.livedoor.jp/bbs/read.cgi/radio/12345/1300000000/",
				"http://yy21.example.com/test/read.cgi/ana/1300000000/",
				"http://hayabusa.example.net/yyy/",
				"http://hayabusa.example.net/test/read.cgi/yyy/1300000000/",
			};
			foreach (var url in urls)
				history.Add(url, url, DateTime.Now.AddDays(1));

			var boards = history.GetLivedoorYYBoardList().Select(x => x.Url).OrderBy(x => x).ToArray();

			// Both lists are sorted before comparing, so the history's own order does not matter;
			// the read.cgi thread addresses and both addresses on the third host are expected to
			// be left out.
			Assert.Equal(new[] { urls[0], urls[1] }, boards);
		}
	}
}
