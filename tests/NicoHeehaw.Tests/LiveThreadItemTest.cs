/*
 * Checks the title label and the reload-interval steps of LiveThreadItem on threads from a Boards
 * fixture, using the default settings the fixture sets up.
 */
using System;
using NicoHeehaw.Framework.Manager;
using Xunit;

namespace NicoHeehaw.Tests
{
	public class LiveThreadItemTest : IDisposable
	{
		readonly Boards boards = new Boards();

		public void Dispose() { boards.Dispose(); }

		[Fact]
		public void LabelTitleFillsThePlaceholders()
		{
			var item = new LiveThreadItem(boards.WriteThread("live", Boards.Now, "実況スレ", "1", "2", "3"));
			Assert.Equal("－", item.LabelTitle);
			item.GetNewList();

			item.ReloadSec = 2500;
			// With the default format "%t(%c) %rs/%ds秒", 2500 ms shows as 2 and the 4000 ms
			// default as 4, after the title and a count of 3 posts.
			Assert.Equal("実況スレ(3) 2/4秒", item.LabelTitle);

			SettingManager.NicoHeehaw.Niconico.TitleFmt = "%t %c/%m %rms/%dms";
			item.ReloadSec = -100;
			// Here %m shows 1000, and a negative ReloadSec is shown as 0.
			Assert.Equal("実況スレ 3/1000 0/4000", item.LabelTitle);

			SettingManager.NicoHeehaw.Niconico.TitleFmt = "";
			Assert.Equal("実況スレ(3)", item.LabelTitle);
		}

		[Fact]
		public void ReloadTimeStaysWithinTheSettings()
		{
			var item = new LiveThreadItem(boards.WriteThread("live", Boards.Now, "実況スレ", "1"));
			Assert.Equal(4000, item.DefalutSec);

			item.TimeInc();
			Assert.Equal(4000, item.DefalutSec);
			item.TimeDec();
			// TimeInc at the 4000 floor changes nothing. Each TimeDec lengthens the interval by a
			// tenth (4000 to 4400) until it reaches 60000, and TimeInc shortens it by a tenth
			// (60000 to 54000).
			Assert.Equal(4400, item.DefalutSec);
			Assert.Equal(4400, item.ReloadSec);
			for (int i = 0; i < 40; i++)
				item.TimeDec();
			Assert.Equal(60000, item.DefalutSec);
			item.TimeInc();
			Assert.Equal(54000, item.DefalutSec);
			item.TimeReset();
			Assert.Equal(4000, item.ReloadSec);
		}

		[Fact]
		public void UnsupportedAddressThrows()
		{
			Assert.Throws<Exception>(() => new LiveThreadItem("http://example.com/index.html"));
		}
	}
}
