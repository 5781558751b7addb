using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Bbs;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.View.Controls;

namespace NicoHeehaw.View.Niconico.ResView
{
	/// <summary>
	/// Shows each post as a row stacked up from the bottom of the view: one row when ModeOne, else
	/// as many rows as fit the view's height. A row is freed after List_MojiTime.
	/// </summary>
	public class LineMulti : IResView, IModule
	{
		protected bool ModeOne = false;
		private NicoLiveModule nlm;

		/// <summary>
		/// 行ごとの表示中のレス
		/// </summary>
		private ResListItem[] rows = new ResListItem[400];

		public LineMulti(NicoLiveModule n)
		{
			nlm = n;
		}

		public void Load()
		{
		}

		public void Unload()
		{
		}

		/// <summary>
		/// false...空いている行なし、true...表示した
		/// </summary>
		public bool Run(BbsResItem res)
		{
			var item = new ResListItem();
			item.No = res.No.ToString();
			item.Text = res.Text.Replace("\r\n", " ");
			item.FontFamily = new FontFamily(SettingManager.NicoHeehaw.Niconico.List_FontFamily);
			item.FontSize = SettingManager.NicoHeehaw.Niconico.List_FontSize;
			item.FontWeight = SettingManager.NicoHeehaw.Niconico.List_FontBold ? FontWeights.Bold : FontWeights.Regular;
			item.Foreground = new SolidColorBrush(Extensions.GetRandomColor());
			nlm.View.drawCanvas.Children.Add(item);
			item.UpdateLayout();

			// 行の高さは表示したレスの高さ
			var rowMax = ModeOne ? 1 : Extensions.Max(1, (int)(nlm.View.Height / item.Height));
			var row = Array.FindIndex(rows, 0, Extensions.Min(rowMax, rows.Length), x => x == null);
			if (row == -1)
			{
				item.Remove();
				return false;
			}
			rows[row] = item;
			item.Left = 0;
			item.Top = nlm.View.Height - (row + 1) * item.Height;

			// 表示時間が過ぎたら行を空けて削除
			var anime = new DoubleAnimation(1, 1, SettingManager.NicoHeehaw.Niconico.List_MojiTime.ToDuration());
			anime.Completed += (_, __) => rows[row] = null;
			item.AnimationAndDelete(UIElement.OpacityProperty, anime);
			return true;
		}
	}
}
