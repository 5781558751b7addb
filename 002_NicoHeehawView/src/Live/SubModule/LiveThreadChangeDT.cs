/*
 * Picks follow-up threads on the same board. It drops full threads and keeps those that pass
 * TitleCompare and whose cut titles are close by Distance.LD. It then returns the URLs of the
 * highest-Ikioi threads, up to LiveThreadMax.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NicoHeehaw.Framework.Manager;
using Bbs;
using NicoHeehaw.Framework;

namespace NicoHeehaw.View.Live.SubModule
{
	class LiveThreadChangeDT : LiveThreadChange
	{
		//ダウンタイム対応
		public List<string> Start(string url, String title)
		{
			var boardUrl = BbsManager.ThreadToBoardUrl(url);
			IBbs bbs = BbsManager.Create(boardUrl);
			var boardInfo = bbs.GetInfo();
			var list = bbs.GetNewList().Cast<BbsThreadItem>().ToList();
			//スレあふれ分は除外
			list = list.Where(x => x.Count < boardInfo.ThreadMax).ToList();


			//マッチ度が高いスレ(タイトル文字数の半数以下の編集距離)を優先する
			list.ForEach(x=> {
                string text1 = title.To全角();
                string text2 = x.Text.To全角();

				//文字数の短い方にあわせる
				int length = Math.Min(text1.Length, text2.Length);
				text1 = text1.Substring(0, length);
				text2 = text2.Substring(0, length);

				// Example: titles of 10 and 14 characters are both cut to 10, so the limit is 5,
				// and the item is tagged true when Distance.LD gives 5 or less.
				int limit = text1.Length / 2;
				int ld = Distance.LD(text1, text2);
				x.Tag = ld <= limit;
			});

			list = list.Where(x => {
				return new TitleCompare(title).Compare(x.Text);
			}).ToList();

			//DT
			list = list.Where(x => (bool)x.Tag).OrderByDescending(x => x.Ikioi).Take(SettingManager.NicoHeehaw.LiveThreadMax).ToList();



			return list.Select(x => x.Url).ToList();
		}
	}



}
