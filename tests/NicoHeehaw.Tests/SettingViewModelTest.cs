/*
 * Drives SettingViewModel with the test class itself as its ISettingView, counting each Close call
 * in closed. Edits go to Tmp. OK is expected to copy every field into SettingManager.NicoHeehaw,
 * raise SettingUpdate once and close. Cancel is expected to close and leave the settings at their
 * fresh defaults. The filter-default command should be usable only while the filter differs from
 * its default. The last test checks DeepClone on two small nested classes.
 */
using System;
using System.Collections.Generic;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.ViewModel;
using NicoHeehaw.ViewModel.IView;
using Xunit;

namespace NicoHeehaw.Tests
{
	public class SettingViewModelTest : IDisposable, ISettingView
	{
		readonly Boards boards = new Boards();
		int closed;

		public void Close() { closed++; }

		public void Dispose() { boards.Dispose(); }

		[Fact]
		public void OKAppliesEveryFieldAndTellsListeners()
		{
			var vm = new SettingViewModel(this);
			var t = vm.Tmp;
			t.ProxyHost = "proxy"; t.ProxyPort = 8080;
			// Every value sits inside the ranges the setters clamp to, so each should read back
			// unchanged after OK.
			t.LiveReloadTime = 5000; t.LiveMinThreadTime = 6000; t.LiveMaxThreadTime = 50000; t.LiveThreadMax = 3;
			t.AdThreadIgnore = false; t.RuijiIdou = false; t.IkioiIdou = true;
			t.ImageTime = 7000; t.ImageEnable = false; t.ImageCacheTime = 2;
			t.Main.ChFilter = "なんJ";
			t.Niconico.TitleFmt = "%t";
			t.Niconico.Overflow_Mojisuu = 40; t.Niconico.Overflow_MojiTime = 8000; t.Niconico.Overflow_AAEnable = false;
			t.Niconico.Overflow_FontFamily = "A"; t.Niconico.Overflow_FontSize = 20; t.Niconico.Overflow_FontBold = false;
			t.Niconico.List_MojiTime = 9000; t.Niconico.List_FontFamily = "B"; t.Niconico.List_FontSize = 30; t.Niconico.List_FontBold = false;
			var updated = 0;
			EventHandler onUpdate = (s, e) => updated++;
			SettingManager.SettingUpdate += onUpdate;

			vm.OKCommand.Execute(null);
			// SettingUpdate is reached through the type, so the handler is removed at once to keep
			// it from counting updates in later tests.
			SettingManager.SettingUpdate -= onUpdate;

			var n = SettingManager.NicoHeehaw;
			Assert.Equal(new object[] { "proxy", 8080, 5000, 6000, 50000, 3, false, false, true, 7000, false, 2, "なんJ" },
				new object[] { n.ProxyHost, n.ProxyPort, n.LiveReloadTime, n.LiveMinThreadTime, n.LiveMaxThreadTime, n.LiveThreadMax, n.AdThreadIgnore, n.RuijiIdou, n.IkioiIdou, n.ImageTime, n.ImageEnable, n.ImageCacheTime, n.Main.ChFilter });
			var c = n.Niconico;
			Assert.Equal(new object[] { "%t", 40, 8000, false, "A", 20f, false, 9000, "B", 30f, false },
				new object[] { c.TitleFmt, c.Overflow_Mojisuu, c.Overflow_MojiTime, c.Overflow_AAEnable, c.Overflow_FontFamily, c.Overflow_FontSize, c.Overflow_FontBold, c.List_MojiTime, c.List_FontFamily, c.List_FontSize, c.List_FontBold });
			Assert.Equal(1, updated);
			Assert.Equal(1, closed);
		}

		[Fact]
		public void CancelDropsTheEdits()
		{
			var vm = new SettingViewModel(this);
			vm.Tmp.ProxyHost = "proxy";
			vm.Tmp.Niconico.TitleFmt = "%t";

			vm.CancelCommand.Execute(null);

			Assert.Equal("", SettingManager.NicoHeehaw.ProxyHost);
			// Both values are those of fresh settings, so neither edit to Tmp reached
			// SettingManager.
			Assert.Equal("%t(%c) %rs/%ds秒", SettingManager.NicoHeehaw.Niconico.TitleFmt);
			Assert.Equal(1, closed);
		}

		[Fact]
		public void FilterDefaultRestoresTheDefaultFilter()
		{
			var vm = new SettingViewModel(this);
			Assert.False(vm.Main_FilterDefCommand.CanExecute(null));
			vm.Tmp.Main.ChFilter = "なんJ";
			Assert.True(vm.Main_FilterDefCommand.CanExecute(null));

			vm.Main_FilterDefCommand.Execute(null);

			Assert.Equal("番組ch BS実況 ニュース実況", vm.Tmp.Main.ChFilter);
			Assert.False(vm.Main_FilterDefCommand.CanExecute(null));
		}

		/// <summary>
		/// Counted and Named give DeepClone an inherited property and a list field to copy.
		/// </summary>
		public class Counted { public int Count { get; set; } }
		public class Named : Counted { public List<string> Names = new List<string>(); }

		[Fact]
		public void DeepCloneCopiesBaseFieldsAndLists()
		{
			var a = new Named { Count = 2 };
			a.Names.Add("x");

			var b = a.DeepClone();

			Assert.Equal(2, b.Count);
			Assert.Equal(new[] { "x" }, b.Names);
			// The clone holds its own list instead of sharing the source's list.
			Assert.NotSame(a.Names, b.Names);
		}
	}
}
