/*
 * Tab for one board URL. Refresh(url) stores the URL and then, in the delegate passed to
 * ThreadPool, loads the board through BbsManager, records it in history and fills Title and
 * ItemSource. The parameterless Refresh reuses the stored Url. Select and UnSelect do nothing, so
 * loading only happens on an explicit Refresh.
 */
using System;
using NicoHeehaw.Framework;
using System.Windows.Media;
using Bbs;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.Framework.Utility;

namespace NicoHeehaw.ViewModel.Main
{
    public class BoardTabPart : TabPart
    {
        public BoardTabPart()
            : base()
        {
            this.Title = "(なし)";
            this.Enabled = true;
            this.Selected = false;
            this.ForeColor = new SolidColorBrush(Colors.Blue);
        }

        public override void Select()
        {
        }
        
        public override void UnSelect()
        {
        }

        public override void Refresh()
        {
            // Skipped until Refresh(url) has stored a URL.
            if (_url.HasValue()) {
                Refresh(this.Url);
            }
        }

        public override void Refresh(string url)
        {
            if (url.HasNone()) {
                return;
            }
            this.Url = url;

            this.ThreadPool(state =>
            {
                var title = "";
                try 
                {
                    System.Threading.Thread.Sleep(10);
                    this.Selected = true;
                    this.Title = "読み込み中";
                    this.ItemSource = null;

                    var bbs = BbsManager.Create(this.Url);
                    // A null board is turned into an exception so it lands in the same error
                    // branch as fetch failures.
                    if (bbs == null) {
                        throw new Exception();
                    }
                    var info = bbs.GetInfo();
                    var items = bbs.GetList();

                    // The board stays in history for seven days from now.
                    SettingManager.History.Add(info.Url, info.Title, DateTime.Now.AddDays(7));
                    this.Title = title = info.Title;
                    this.ItemSource = items;
                }
                catch (Exception) {
                    // title is only set after every fetch and the history add succeed, so those
                    // failures show plain エラー. A failure after that point shows the board title
                    // with a suffix, e.g. Title(エラー).
                    this.Title = title.HasValue() ? "{0}(エラー)".Fmt(title) : "エラー";
                    this.ItemSource = null;
                }
            });
        }

        private string _url;
        public string Url { 
            get { return _url; }
            set {
                // Unchanged values raise no PropertyChanged.
                if (_url == value) {
                    return;
                }
                _url = value;
                OnPropertyChanged("Url");
            }
        }
    }
}
