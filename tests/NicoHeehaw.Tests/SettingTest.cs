/*
 * Checks the settings class: what a new instance holds, how its setters clamp values, and what
 * SettingManager.Quit writes out, read back with Boards.Read. Each test gets a Boards fixture, and
 * the last two tests change and save that fixture's fresh SettingManager objects, so nothing they
 * write outlasts the test.
 */
using System;
using System.IO;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.Framework.Manager.Setting;
using Settings = NicoHeehaw.Framework.Manager.Setting.NicoHeehaw;
using Xunit;

namespace NicoHeehaw.Tests
{
	public class SettingTest : IDisposable
	{
		readonly Boards boards = new Boards();

		public void Dispose() { boards.Dispose(); }

		[Fact]
		public void NewSettingsHoldEveryDefault()
		{
			var s = new Settings();

			// The window values are compared in Top, Left, Width, Height order.
			Assert.Equal(new double[] { 100, 100, 600, 600 }, new[] { s.Main.Window.Top, s.Main.Window.Left, s.Main.Window.Width, s.Main.Window.Height });
			Assert.Equal(new double[] { 100, 100, 600, 200 }, new[] { s.Niconico.Window.Top, s.Niconico.Window.Left, s.Niconico.Window.Width, s.Niconico.Window.Height });
			Assert.Equal("", s.Main.DirectUrl);
			Assert.Equal("番組ch BS実況 ニュース実況", s.Main.ChFilter);
			Assert.Equal(s.Main.ChFilter, s.Main.ChFilterDefault);
			Assert.Equal("", s.ProxyHost);
			Assert.Equal(0, s.ProxyPort);
			// A new instance has XmlReseted false, while the fixture sets it true on the instance
			// that SettingManager holds.
			Assert.False(s.XmlReseted);
			// The 4000 and 60000 here are also the bounds that SettersClampTheirRanges reaches for
			// LiveReloadTime and LiveMaxThreadTime.
			Assert.Equal(new[] { 4000, 4000, 60000, 5 }, new[] { s.LiveReloadTime, s.LiveMinThreadTime, s.LiveMaxThreadTime, s.LiveThreadMax });
			Assert.Equal(new[] { true, false, true, false }, new[] { s.AdThreadIgnore, s.IkioiIdou, s.RuijiIdou, s.Niconico.ShowViewNone });
			Assert.Equal(new[] { true, true, false, false, true }, new[] { s.Niconico.ShowKakiko, s.Niconico.ShowViewFlow, s.Niconico.ShowViewOneList, s.Niconico.ShowViewList, s.Niconico.ShowRefRes });
			Assert.Equal("%t(%c) %rs/%ds秒", s.Niconico.TitleFmt);
			Assert.Equal(s.Niconico.TitleFmt, s.Niconico.TitleFmtDefault);
			Assert.Equal(new[] { 30, 10000, 30000 }, new[] { s.Niconico.Overflow_Mojisuu, s.Niconico.Overflow_MojiTime, s.Niconico.List_MojiTime });
			Assert.True(s.Niconico.Overflow_AAEnable);
			Assert.Equal(new object[] { "ＭＳ Ｐゴシック", 40f, true }, new object[] { s.Niconico.Overflow_FontFamily, s.Niconico.Overflow_FontSize, s.Niconico.Overflow_FontBold });
			Assert.Equal(new object[] { "ＭＳ Ｐゴシック", 40f, true }, new object[] { s.Niconico.List_FontFamily, s.Niconico.List_FontSize, s.Niconico.List_FontBold });
			Assert.True(s.ImageEnable);
			Assert.Equal(new[] { 10000, 0 }, new[] { s.ImageTime, s.ImageCacheTime });
			Assert.Equal("Image", s.ImageFolderPath);
			Assert.Equal("", s.KakikoName);
			Assert.Equal("sage", s.KakikoMail);
		}

		[Fact]
		public void SettersClampTheirRanges()
		{
			var s = new Settings();

			// Each out-of-range value is expected to land on its nearest bound: reload time 4000
			// to 30000, minimum thread time up to 30000, maximum thread time 30000 to 60000,
			// thread count 1 to 10, image time from 3000, Overflow_Mojisuu 5 to 100,
			// Overflow_MojiTime up to 60000, and List_MojiTime from 3000.
			s.LiveReloadTime = 1; Assert.Equal(4000, s.LiveReloadTime);
			s.LiveReloadTime = 99999; Assert.Equal(30000, s.LiveReloadTime);
			s.LiveMinThreadTime = 99999; Assert.Equal(30000, s.LiveMinThreadTime);
			s.LiveMaxThreadTime = 1; Assert.Equal(30000, s.LiveMaxThreadTime);
			s.LiveMaxThreadTime = 99999; Assert.Equal(60000, s.LiveMaxThreadTime);
			s.LiveThreadMax = 0; Assert.Equal(1, s.LiveThreadMax);
			s.LiveThreadMax = 11; Assert.Equal(10, s.LiveThreadMax);
			s.ImageTime = 1; Assert.Equal(3000, s.ImageTime);
			s.Niconico.Overflow_Mojisuu = 3; Assert.Equal(5, s.Niconico.Overflow_Mojisuu);
			s.Niconico.Overflow_Mojisuu = 250; Assert.Equal(100, s.Niconico.Overflow_Mojisuu);
			s.Niconico.Overflow_MojiTime = 99999; Assert.Equal(60000, s.Niconico.Overflow_MojiTime);
			s.Niconico.List_MojiTime = 1; Assert.Equal(3000, s.Niconico.List_MojiTime);
		}

		/// <summary>
		/// A file saved before version 090 gets only the 090 defaults back, and SetAfter repairs
		/// the blank image folder and the view modes that are all off.
		/// </summary>
		[Fact]
		public void OlderFileGetsOnlyNewerDefaultsAndRepairs()
		{
			var s = SettingManager.NicoHeehaw;
			// Marks the held settings as saved before version 090, then changes fields that Quit
			// is expected to treat in different ways.
			s.Version090 = false;
			s.ImageTime = 20000;
			s.KakikoMail = "";
			s.LiveThreadMax = 7;
			s.ImageFolderPath = "";
			s.Niconico.ShowViewFlow = false;
			SettingManager.Quit();

			s = Boards.Read<Settings>(SettingManager.NicoHeehawXmlPath);
			Assert.True(s.Version090);
			// ImageTime and KakikoMail go back to their defaults while LiveThreadMax keeps 7, so
			// only some of the changed fields are reset.
			Assert.Equal(10000, s.ImageTime);
			Assert.Equal("sage", s.KakikoMail);
			Assert.Equal(7, s.LiveThreadMax);
			Assert.Equal("Image", s.ImageFolderPath);
			// Flow view comes back on because the other view modes (ShowViewOneList, ShowViewList
			// and ShowViewNone) are off by default.
			Assert.True(s.Niconico.ShowViewFlow);
		}

		[Fact]
		public void QuitSavesTheThreeFilesWithoutExpiredHistory()
		{
			SettingManager.History.Add("http://a/test/read.cgi/b/1/", "残る", DateTime.Now.AddDays(1));
			// One history entry expires tomorrow and the other expired yesterday, so the saved
			// history file should hold only the first.
			SettingManager.History.Add("http://a/test/read.cgi/b/2/", "期限切れ", DateTime.Now.AddDays(-1));
			SettingManager.NicoHeehaw.KakikoName = "名前";

			SettingManager.Quit();

			Assert.True(File.Exists(SettingManager.NicoHeehawXmlPath));
			Assert.True(File.Exists(SettingManager.HistoryXmlPath));
			Assert.True(File.Exists(SettingManager.CookieXmlPath));
			var settings = Boards.Read<Settings>(SettingManager.NicoHeehawXmlPath);
			// This is true because the fixture set it on SettingManager's settings; a new
			// instance's default is false.
			Assert.True(settings.XmlReseted);
			Assert.Equal("名前", settings.KakikoName);
			var history = Boards.Read<History>(SettingManager.HistoryXmlPath);
			Assert.True(history.Contains("http://a/test/read.cgi/b/1/"));
			Assert.False(history.Contains("http://a/test/read.cgi/b/2/"));
		}
	}
}
