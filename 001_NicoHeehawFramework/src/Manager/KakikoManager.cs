/*
 * Posts through an IBbs from BbsManager.Create and remembers each url-plus-text pair it posted, so
 * ContainsText can tell whether a fetched post matches one sent by this process.
 */
namespace NicoHeehaw.Framework.Manager {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Bbs;
	
	/// <summary>
	/// 書き込み管理クラス
	/// </summary>
	public static class KakikoManager {
		private static List<string> Kakikos = new List<string>();
		
		public static void Start()
		{
		}

		public static void Quit()
		{
		}
		
		public static void Kakiko(string url, string name, string mail, string text) {
			IBbs bbs = BbsManager.Create(url);
			if(bbs == null) {
				throw new Exception("Bbsの生成に失敗しました。");
			}
			if(!bbs.IsKakikomi) {
				throw new Exception("Bbsの書き込み処理が許可されていません。");
			}
			
			bbs.Kakikomi(name, mail, text);
			// This runs only after Kakikomi returns, so a post that throws is not remembered.
			Kakikos.Add(url + text);
		}
		
		public static bool ContainsText(BbsResItem item) {
			return Kakikos.Contains(item.Url + item.Text);
		}
	}
}
