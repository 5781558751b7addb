/*
 * Chooses the single thread with the highest Ikioi on the given thread's board, after dropping
 * threads whose Count has reached the board's ThreadMax. The title argument is not used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.View.Niconico;
using Bbs;
namespace NicoHeehaw.View.Live.SubModule
{
    class LiveThreadChangeIkioi : LiveThreadChange
    {
        //勢い順

        public List<string> Start(string url,String title)
        {
            var boardUrl = BbsManager.ThreadToBoardUrl(url);

            var bbs = BbsManager.Create(boardUrl);
            var boardInfo = bbs.GetInfo();

            var list = bbs.GetNewList().Cast<BbsThreadItem>().ToList();
            //スレあふれ分は除外
            list = list.Where(x => x.Count < boardInfo.ThreadMax).OrderByDescending(x => x.Ikioi).ToList();

            var item = list.FirstOrDefault();
            if (item == null)
            {
                // An empty list means no thread was left after filtering.
                return new List<string>();
            }
            return new List<string>() { item.Url };
        }
    }
}
