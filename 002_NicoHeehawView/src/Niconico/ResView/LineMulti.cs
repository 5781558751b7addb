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
	/// Shows each post as a row stacked up from the bottom of drawCanvas: one row when ModeOne, else
	/// as many rows as fit the canvas's height. A row is freed after List_MojiTime; when every row is
	/// taken, the oldest row leaves and the rows below it move up one, so the new post shows at the bottom.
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
		/// 常に表示して true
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
			var children = nlm.View.drawCanvas.Children;
			children.Add(item);
			item.UpdateLayout();

			// 行の高さは表示したレスの高さ、行はキャンバス(書き込み欄の上まで)の高さから置く
			var height = nlm.View.drawCanvas.ActualHeight;
			var rowMax = Extensions.Min(ModeOne ? 1 : Extensions.Max(1, (int)(height / item.Height)), rows.Length);
			var row = Array.FindIndex(rows, 0, rowMax, x => x == null);
			if (row == -1)
			{
				// 空いている行なし: 一番古い行(キャンバスに先に置いたもの)を消して、その下の行を一つずつ上げる
				row = 0;
				for (int i = 1; i < rowMax; i++)
				{
					if (children.IndexOf(rows[i]) < children.IndexOf(rows[row]))
						row = i;
				}
				rows[row].Remove();
				for (; row > 0; row--)
				{
					rows[row] = rows[row - 1];
					rows[row].Top = height - (row + 1) * rows[row].Height;
				}
			}
			rows[row] = item;
			item.Left = 0;
			item.Top = height - (row + 1) * item.Height;

			// 表示時間が過ぎたら行を空けて削除
			var anime = new DoubleAnimation(1, 1, SettingManager.NicoHeehaw.Niconico.List_MojiTime.ToDuration());
			anime.Completed += (_, __) =>
			{
				// 行は動くので、置いた時の行ではなく今の行を空ける
				var now = Array.IndexOf(rows, item);
				if (now != -1)
					rows[now] = null;
			};
			item.AnimationAndDelete(UIElement.OpacityProperty, anime);
			return true;
		}
	}
}
