/*
 * Posts through KakikoManager to a thread that the Boards fixture serves, reads the thread back
 * through BbsManager, and checks that KakikoManager recognises only the posted item as its own.
 */
using System;
using System.Linq;
using Bbs;
using NicoHeehaw.Framework.Manager;
using Xunit;

namespace NicoHeehaw.Tests
{
	public class KakikoManagerTest : IDisposable
	{
		readonly Boards boards = new Boards();

		public void Dispose() { boards.Dispose(); }

		[Fact]
		public void PostReachesTheThreadAndIsRecognisedWhenItComesBack()
		{
			var url = boards.WriteThread("live", Boards.Now, "実況スレ", "1get");

			KakikoManager.Kakiko(url, "", "sage", "書き込みテスト <&>");

			var posts = BbsManager.Create(url).GetNewList().Cast<BbsResItem>().ToList();
			Assert.Equal(2, posts.Count);
			// The markup characters in the body are expected to come back unchanged, as plain
			// text.
			Assert.Equal("書き込みテスト <&>", posts[1].Text);
			Assert.True(KakikoManager.ContainsText(posts[1]));
			Assert.False(KakikoManager.ContainsText(posts[0]));
		}

		[Fact]
		public void PostToABoardOrAMissingThreadThrows()
		{
			var url = boards.WriteThread("live", Boards.Now, "実況スレ", "1get");

			// Assert.Throws matches the exact type: a board address gives a plain Exception, and a
			// thread key that has no dat file gives BbsException.
			Assert.Throws<Exception>(() => KakikoManager.Kakiko(BbsManager.ThreadToBoardUrl(url), "", "", "text"));
			Assert.Throws<BbsException>(() => KakikoManager.Kakiko(boards.Root + "/test/read.cgi/live/1/", "", "", "text"));
		}
	}
}
