/*
 * Tab listing 2ch boards filtered by FilterText, which is kept in sync with
 * SettingManager.NicoHeehaw.Main.ChFilter in both directions. Select and Refresh start a reload on
 * reloadTPEx, and UnSelect aborts it. A reload first shows the filtered boards with placeholder
 * tags, pauses a second, then asks each board for new threads and tags it with its highest-Ikioi
 * thread not on the NG list. When ad-thread ignoring is on, a thread text that tops three or more
 * boards is added to the NG list for three days, and the list is shown again with the filled tags.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Media;
using Bbs;
using Bbs.Ch;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Utility;
using NicoHeehaw.Framework.Manager;

namespace NicoHeehaw.ViewModel.Main
{
    public class ChTabPart : TabPart
    {
        /// <summary>
        /// Runs the reload; it is aborted and awaited before each new reload and on UnSelect.
        /// </summary>
        private ThreadPoolEx reloadTPEx = new ThreadPoolEx();

        public ChTabPart()
            : base()
        {
            this.Title = "2ch";
            this.Enabled = true;
            this.Selected = true;
            this.ForeColor = new SolidColorBrush(Colors.Black);
            this.CloseVisible = System.Windows.Visibility.Hidden;

            // Read before the PropertyChanged handler is attached, so this first assignment does
            // not write back to settings.
            this.FilterText = SettingManager.NicoHeehaw.Main.ChFilter;

            this.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "FilterText") {
                    SettingManager.NicoHeehaw.Main.ChFilter = this.FilterText;
                }
            };

            // Picks up filter values saved from the settings dialog; the setter's equality check
            // keeps an unchanged filter from raising PropertyChanged.
            SettingManager.SettingUpdate += SettingManager_SettingUpdate;
        }

        void SettingManager_SettingUpdate(object sender, EventArgs e)
        {
            this.FilterText = SettingManager.NicoHeehaw.Main.ChFilter;
        }

        public override void Select()
        {
            this.ReloadStart();
        }

        public override void UnSelect()
        {
            this.ReloadStop();
        }

        public override void Refresh()
        {
            this.ReloadStart();
        }

        private void ReloadStart()
        {
            // Stops any reload still in progress before queuing the next one.
            reloadTPEx.AbortAndWait();
            reloadTPEx.Execute((th) =>
            {
                try {
                    System.Threading.Thread.Sleep(10);
                    this.Selected = true;
                    this.Title = "2ch(読み込み中)";
                    this.ItemSource = null;
                    // Abort checks sit between the slow steps so an abort requested by UnSelect or
                    // a new reload ends this run early.
                    if (reloadTPEx.IsAborting) {
                        return;
                    }

                    var items = ChRoot.GetList();
                    items = FilterList(items);
                    items = DefaultSort(items);
                    foreach (var item in items)
                    {
                        // Placeholder values shown until the per-board pass below fills them.
                        item.Tag = "－";
                        item.Ikioi = 0;
                    }
                    this.Title = "2ch";
                    this.ItemSource = items;
                    System.Threading.Thread.Sleep(1000);

                    if (reloadTPEx.IsAborting) {
                        return;
                    }

                    // Keyed by thread URL with the thread text as value; a URL chosen by several
                    // boards is counted once.
                    var adthreadic = new Dictionary<string, string>();

                    foreach (var item in items)
                    {
                        try {
                            if (reloadTPEx.IsAborting) {
                                return;
                            }
                            var bbs = BbsManager.Create(item.Url);
                            // NG-listed threads are removed before ordering, so a board whose top
                            // thread is NG'd is tagged with its next highest Ikioi thread.
                            var newitem = bbs.GetNewList()
                                             .Cast<BbsThreadItem>()
                                             .Where(x => !SettingManager.History.NGContains(x.Url))
                                             .OrderByDescending(x => x.Ikioi)
                                             .FirstOrDefault();
                            if (newitem == null) {
                                continue;
                            }
                            item.Tag = newitem.Text;
                            item.Ikioi = newitem.Ikioi;
                            if (!adthreadic.ContainsKey(newitem.Url)) {
                                adthreadic.Add(newitem.Url, newitem.Text);
                            }
                        }
                        catch (BbsException) {
                            // A fetch error marks only this board and the loop continues; other
                            // exceptions end the whole reload in the outer catch.
                            item.Tag = "エラー";
                            item.Ikioi = 0;
                        }
                    }

                    if (SettingManager.NicoHeehaw.AdThreadIgnore &&
                        0 < adthreadic.Count) {
                        // 最も上がっているスレを抽出
                        var adthreads = adthreadic.GroupBy(x => x.Value)
                                          .OrderByDescending(x => x.Count())
                                          .FirstOrDefault();
                        // 3本以上立っていたら広告スレとして
                        //  NGを有効期限3日で登録する。
                        if (3 <= adthreads.Count()) {
                            // Example: boards A, B and C each top with a thread titled X under
                            // different URLs. The X group then has three entries, so all three
                            // URLs are NG'd. With only two, nothing is added.
                            foreach (var address in adthreads)
                            {
                                SettingManager.History.NGAdd(address.Key, address.Value, DateTime.Now.AddDays(3));
                            }
                        }
                    }

                    if (reloadTPEx.IsAborting) {
                        return;
                    }
                    this.Title = "2ch";
                    // items is the same list already shown, changed in place, so ItemSource is
                    // cleared before being set to it again.
                    this.ItemSource = null;
                    this.ItemSource = items;
                }
                catch (Exception) {
                    this.Title = "2ch(エラー)";
                    this.ItemSource = null;
                }
            });
        }

        private void ReloadStop()
        {
            reloadTPEx.AbortAndWait();
        }

        /// <summary>
        /// Keeps an item if its Text or its Url contains any filter word, matched case-sensitively.
        /// For example, the filter "ニュース 実況" keeps items containing either word. When HasNone
        /// reports no filter text, the list is returned unchanged.
        /// </summary>
        private List<BbsThreadItem> FilterList(List<BbsThreadItem> items)
        {
            var filterText = this.FilterText;
            if (filterText.HasNone()) {
                return items;
            }

            // Splits on both ASCII and full-width spaces, dropping empty pieces, which would match
            // every string; a filter of spaces alone keeps everything.
            var filters = filterText.Split(new[] { ' ', '　' }, StringSplitOptions.RemoveEmptyEntries);
            if (filters.Length == 0) {
                return items;
            }
            var isFilters = new Func<string, bool>(str => {
                foreach (var filter in filters)
                {
                    if (str.Contains(filter)) {
                        return true;
                    }
                }
                return false;
            });

            return items.Where(x => isFilters(x.Text) || isFilters(x.Url)).ToList();
        }


        private string _filtertext;
        public string FilterText
        {
            get { return _filtertext; }
            set
            {
                if (_filtertext == value) {
                    return;
                }
                _filtertext = value;
                OnPropertyChanged("FilterText");
            }
        }

    }

}
