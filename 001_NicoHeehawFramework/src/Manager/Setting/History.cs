/*
 * Persisted record of thread URLs the user has opened or marked NG, keyed by URL. Each entry
 * carries a running number, a title, an expiry time and an NG flag. Adding a URL that already
 * exists updates that entry in place, so a URL is either a plain entry or an NG entry, never both.
 * RirekiClear drops expired entries, and GetLivedoorYYBoardList picks out Livedoor and YY board
 * URLs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bbs;
using Bbs.Livedoor;
using Bbs.YY;

namespace NicoHeehaw.Framework.Manager.Setting
{
    [DataContract]
    public class History : SettingBase
    {
        [DataMember]
        private Dictionary<string, HistoryItem> HistoryItems { get; set; }

        /// <summary>
        /// Supplies an empty dictionary when none was loaded, so the other members never meet null.
        /// </summary>
        protected override void SetAfter()
        {
            if (HistoryItems == null)
            {
                HistoryItems = new Dictionary<string, HistoryItem>();
            }
        }

        public void Add(string url, string title, DateTime deleteTime)
        {
            Add(url, title, deleteTime, false);
        }
        public bool Contains(string url)
        {
            return Contains(url, false);
        }

        public void NGAdd(string url, string title, DateTime deleteTime)
        {
            Add(url, title, deleteTime, true);
        }
        public bool NGContains(string url)
        {
            return Contains(url, true);
        }

        private void Add(string url, string title, DateTime deleteTime, bool ngFlg)
        {
            if (!HistoryItems.ContainsKey(url))
            {
                // The next number is the highest existing No plus one. An empty history gives 1,
                // and entries numbered 1, 2 and 5 give 6.
                int no = HistoryItems.Values.Select(x => x.No).OrderBy(x => x).LastOrDefault() + 1;
                HistoryItems[url] = new HistoryItem() { No = no, Url = url, Title = title, DeleteTime = deleteTime, NGFlg = ngFlg };
            }
            else
            {
                // An existing entry keeps its No while its title, expiry and flag are overwritten,
                // so NGAdd on a plain entry turns it NG.
                HistoryItem item = HistoryItems[url];
                item.Title = title;
                item.DeleteTime = deleteTime;
                item.NGFlg = ngFlg;
            }
        }
        private bool Contains(string url, bool ngFlg)
        {
            if (!HistoryItems.ContainsKey(url))
            {
                return false;
            }

            HistoryItem item = HistoryItems[url];
            // An entry counts only for its own kind. A URL stored as NG makes Contains false and
            // NGContains true.
            if (item.NGFlg == ngFlg)
            {
                return true;
            }

            return false;
        }

        public List<HistoryItem> GetLivedoorYYBoardList()
        {
            // A cheap lowercase substring test runs first. Each URL that passes is then parsed by
            // both the Livedoor and the YY parser and kept if either accepts it.
            return HistoryItems.Values.Where(x => x.Url.ToLower().Contains("livedoor") || x.Url.ToLower().Contains("yy"))
                .Where(x =>
                {
                    if (x.Url.HasNone())
                    {
                        return false;
                    }

                    LivedoorUrlParse lUrl = new LivedoorUrlParse(x.Url, false);
                    YYUrlParse yUrl = new YYUrlParse(x.Url, false);

                    return lUrl.IsEnabled || yUrl.IsEnabled;
                }).ToList();
        }

        public void RirekiClear()
        {
            // Builds a new dictionary because removing from one while enumerating it would throw.
            // An entry added with a three-day expiry survives clearing until then.
            Dictionary<string, HistoryItem> dic = new Dictionary<string, HistoryItem>();
            foreach (KeyValuePair<string, HistoryItem> kvp in HistoryItems)
            {
                if (DateTime.Now < kvp.Value.DeleteTime)
                {
                    dic.Add(kvp.Key, kvp.Value);
                }
            }

            HistoryItems = dic;
        }
    }
}
