/*
 * Follows live threads with LiveModule: each test builds a Boards fixture and starts LiveManager,
 * and Dispose unloads the module before it quits LiveManager and removes the fixture. Handlers
 * fill the lists under a lock while the test polls them with Boards.Until, which waits up to about
 * thirty seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bbs;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.View.Live;
using NicoHeehaw.View.Live.SubModule;
using Xunit;

namespace NicoHeehaw.Tests
{
	/// <summary>
	/// Follows threads of stubs/BbsServer through LiveModule and LiveManager, as the live window does.
	/// </summary>
	public class LiveModuleTest : IDisposable
	{
		readonly Boards boards = new Boards();
		/// <summary>
		/// Only the tests that create a module set this, and DistanceCountsEdits leaves it null, so
		/// Dispose checks it.
		/// </summary>
		LiveModule live;

		public LiveModuleTest()
		{
			LiveManager.Start();
		}

		public void Dispose()
		{
			if (live != null)
				live.Unload();
			LiveManager.Quit();
			boards.Dispose();
		}

		[Fact]
		public void NewPostsOfTheThreadArriveInBatches()
		{
			var key = Boards.Now - 60;
			var url = boards.WriteThread("live", key, "実況スレ", "1get", "2get");
			var batches = new List<List<BbsResItem>>();
			live = new LiveModule(url, "");
			live.NewResHander += (item, res) => { lock (batches) batches.Add(res.ToList()); };

			live.Load();
			Boards.Until(() => batches.Count == 1);
			// Appends post 3 in the same dat line form that WriteThread uses, with an empty title
			// field.
			File.AppendAllText(boards.DatFile("live", key), "名無し<>sage<>date<>新着<>\n", Boards.Sjis);
			Boards.Until(() => batches.Count == 2);

			Assert.Equal(new[] { "1get", "2get" }, batches[0].Select(x => x.Text));
			Assert.Equal(3, batches[1].Single().No);
			Assert.Equal("新着", batches[1].Single().Text);
			Assert.Equal("実況スレ", live.Title);
			// This is polled and not read once, because the test does not count on the post being
			// there when the batch arrives.
			Boards.Until(() => ResItemManager.Get(url, 3) != null);
			Assert.Equal("新着", ResItemManager.Get(url, 3).Text);
		}

		[Fact]
		public void FullThreadMovesToTheBusiestSimilarThread()
		{
			var now = Boards.Now;
			var full = boards.WriteThread("live", now - 100000, "実況スレ Part1", Enumerable.Repeat("レス", 1000).ToArray());
			var next = boards.WriteThread("live", now - 1000, "実況スレ Part2", "1", "2", "3");
			// The keys are creation times and each candidate has three posts, so next (1000
			// seconds old) is busier than slow (50000 seconds old). Other is newer still, but its
			// title has extra words, and the test expects it to be left out of the last tick.
			var slow = boards.WriteThread("live", now - 50000, "実況スレ Part3", "1", "2", "3");
			var other = boards.WriteThread("live", now - 100, "実況スレ Part2 マターリ", "1", "2", "3");
			var ticks = new List<List<string>>();
			live = new LiveModule(full, "");
			live.TickHander += threads => { lock (ticks) ticks.Add(threads.Select(x => x.Url).ToList()); };

			live.Load();
			Boards.Until(() => live.Url == next);

			List<string> last;
			lock (ticks) last = ticks.Last();
			Assert.Equal(new[] { next, slow }, last);
			Assert.DoesNotContain(other, last);
		}

		[Fact]
		public void DistanceCountsEdits()
		{
			Assert.Equal(3, Distance.LD("kitten", "sitting"));
			Assert.Equal(3, Distance.LD("", "abc"));
			Assert.Equal(2, Distance.LD("ab", ""));
			Assert.Equal(0, Distance.LD("実況", "実況"));
		}
	}
}
