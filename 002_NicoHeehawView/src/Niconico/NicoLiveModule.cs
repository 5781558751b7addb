/*
 * Drives the live-post display for one NiconicoView. Load subscribes to size and setting changes,
 * builds a LiveModule from the view's arguments, wires its thread, new-post and message events,
 * picks a ResView and then starts the live module. LiveNewRes queues posts on the dispatcher, and
 * the timer callback レス処理 adds TickAdd to TickTotal and, once TickTotal reaches 1, hands queued
 * posts to ResView.Run on the dispatcher. LiveThreads refreshes the title labels and recomputes
 * TickAdd from the queue length, so the pacing follows the backlog. Unload detaches the setting
 * handler and releases the live module, ResView and timer.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;

using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.Framework.Utility;
using NicoHeehaw.View.Live;
using NicoHeehaw.View.Niconico.ResView;

namespace NicoHeehaw.View.Niconico
{
    /// <summary>
    /// Receives new posts from a live module, queues them and hands them to the current ResView at
    /// a paced rate; TickTotal accumulates credit and each post shown spends 1. The timer thread and
    /// the dispatcher change TickTotal under the queue's lock.
    /// </summary>
    public class NicoLiveModule : IModule
    {
        double TickTotal { get; set; }  //１ループ毎0〜 1で 1になったら処理
        double TickAdd { get; set; }    //１ループ毎で加算値 キューサイズによる

        public double ImageWidth { get; set; }
        public double ImageHeight { get; set; }
        public double ImageMax { get; } = 4;
        public int RowMax { get; set; }

        public NiconicoView View { get; set; }
        public NicoHeehaw.Framework.Manager.Setting.Niconico Setting { get { return View.Setting; } }

        public string Url { get { return live.Url; } }

        public string Debug { get { return $"NicoLive({ResQueue.Count})、{live.Debug}、{TickTotal.ToString("0.##")}/{TickAdd.ToString("0.##")}"; } }

        /// <summary>
        /// Filled in LiveNewRes and drained in レス処理, both inside dispatcher callbacks.
        /// </summary>
        private Queue<Bbs.BbsResItem> ResQueue = new Queue<Bbs.BbsResItem>();
        public NicoLiveModule(NiconicoView view)
        {
            View = view;
        }

        TimerExeonce resTimer;
        NicoHeehaw.View.Live.LiveModule live;
        IResView ResView;

        public void Load()
        {
            View.SizeChanged += new SizeChangedEventHandler(Niconico_SizeChanged);
            // Run once with null arguments so RowMax and the image sizes are set before any
            // ResView is created; the handler ignores its arguments.
            Niconico_SizeChanged(null, null);

            SettingManager.SettingUpdate += new System.EventHandler(SettingManager_SettingUpdate);

            //初期ロード
            live = new NicoHeehaw.View.Live.LiveModule(View.ArgUrl, View.ArgTitle);
            resTimer = new TimerExeonce(レス処理, 100);

            #region ライブイベント追加
            live.TickHander += new LiveModule.TickEvent(LiveThreads);
            live.NewResHander += new LiveModule.NewResEvent(LiveNewRes);
            live.MessageHander += new LiveModule.MessageEvent(LiveMessage);
            #endregion
            // The ResView is chosen before live.Load is called, so a display exists before any
            // live events are handled.
            UpdateResView();

            View.lblTitle.Content = View.ArgTitle;
            live.Load();
        }

        public void Unload()
        {
            SettingManager.SettingUpdate -= new System.EventHandler(SettingManager_SettingUpdate);
            live.Unload();
            if (ResView != null)
                ResView.Unload();
            if (resTimer != null)
            {
                resTimer.Dispose();
                resTimer = null;
            }
        }
        public void LiveThreads(List<LiveThreadItem> threadInfos)
        {
            View.DispatchASync(() =>
            {
                // With no threads a fixed message is shown, and with one thread its title is
                // shown. With two or more, the first thread's title goes in lblTitle and the rest
                // are listed one per line in lblSubTitle.
                if (threadInfos.Count == 0)
                {
                    View.lblTitle.Content = "読み込みスレッドがなくなりました";
                    View.lblSubTitle.Content = "";
                }
                else if (1 == threadInfos.Count)
                {
                    View.lblTitle.Content = threadInfos[0].LabelTitle;
                    View.lblSubTitle.Content = "";
                } else if (2 <= threadInfos.Count)
                {
                    View.lblTitle.Content = threadInfos[0].LabelTitle;
                    string val = "";
                    for (int i = 1; i < threadInfos.Count; i++)
                    {
                        val += $"{threadInfos[i].LabelTitle}\r\n";
                    }
                    View.lblSubTitle.Content = val;
                }

                //レスが多くなると掲示板の数字欄が赤くなる
                if (0 < threadInfos.Count)
                {
                    LiveThreadItem main = threadInfos[0];
                    Color from = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#7100FF00");
                    Color to = Colors.Red;
                    // The fill ratio is floored to a multiple of 10, e.g. CurrentNo 437 of
                    // ThreadMax 1000 gives 43.7, then 43, then 40.
                    var percent = (int)((double)main.CurrentNo / main.ThreadMax * 100) / 10 * 10;
                    View.lblTitle.Background = new SolidColorBrush(Extensions.PersentColor(from, to, percent));
                }

                //とりあえずここで謎の計算
                if (0 < threadInfos.Count)
                {
                    // Example: DefalutSec 3000 with 2 threads gives sec = 8000, and 40 queued
                    // posts give TickAdd = 40 / 80 = 0.5, so about one post is released every two
                    // timer calls.
                    var sec = threadInfos[0].DefalutSec * 2 + threadInfos.Count * 1000;
                    TickAdd = (double)ResQueue.Count / (sec / 100);
                }
            });
        }

        public void LiveNewRes(LiveThreadItem liveItem, List<Bbs.BbsResItem> items)
        {
            // An empty batch is ignored, and so is a whole batch whose first item is post No 1;
            // only items[0] is checked.
            if (0 == items.Count || items[0].No == 1) return;

            View.DispatchASync(() =>
            {
                foreach (var item in items)
                    ResQueue.Enqueue(item);

                // Each batch grants one credit, so a post can show without waiting for TickAdd to
                // build up.
                lock (ResQueue) { TickTotal += 1; }
            });
        }

        public void LiveMessage(string message)
        {
            View.FlowMessage(message);
        }

        public void LiveManagerExit()
        {
            View.FlowMessage("todo:なぜか終了");
        }

        void レス処理()
        {
            // With nothing queued no credit is added, so TickTotal does not grow while idle.
            if (ResQueue.Count == 0) return;
            lock (ResQueue) { TickTotal += TickAdd; }

            if (TickTotal < 1) return;

            if (ResView == null) return;

            View.DispatchASync(() =>
            {
                for (;;)
                {
                    if (ResQueue.Count == 0) return;
                    // Posts are shown while credit lasts. Peek comes before Run, so a post that
                    // Run rejects stays at the front and is tried again on a later call.
                    if (TickTotal < 1) return;

                    var item = ResQueue.Peek();
                    if (item == null) return;
                    if (!ResView.Run(item)) break;
                    lock (ResQueue) { TickTotal -= 1; }
                    ResQueue.Dequeue();
                }
            });
        }

        private void Niconico_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // RowMax is the number of font-size rows that fit the view height, e.g. 600 / 24 = 25.
            RowMax = (int)(View.Height / View.Setting.Overflow_FontSize);
            // Images are a quarter of the view width and half its height (height / 4 * 2).
            ImageWidth = (int)(View.Width / ImageMax);
            ImageHeight = (int)(View.Height / ImageMax * 2);
        }

        public void Refresh()
        {
            live.refresh(0);
        }

        public void UpdateResView()
        {
            //一旦キャンセル
            if (ResView != null)
            {
                ResView.Unload();
                ResView = null;
            }

            // The first true flag among Flow, OneList, List and None wins. If none is set, ResView
            // stays null and レス処理 returns before dispatching.
            if (View.DataContext.IsViewFlow)
            {
                ResView = new Niconico.ResView.Flow(this);
                ResView.Load();
                return;
            }

            if (View.DataContext.IsViewOneList)
            {
                ResView = new Niconico.ResView.OneList(this);
                ResView.Load();
                return;
            }

            if (View.DataContext.IsViewList)
            {
                ResView = new Niconico.ResView.List(this);
                ResView.Load();
                return;
            }

            if (View.DataContext.IsViewNone)
            {
                ResView = new Niconico.ResView.None(this);
                ResView.Load();
                return;
            }
        }

        private void SettingManager_SettingUpdate(object sender, System.EventArgs e)
        {
            // A setting change can alter Overflow_FontSize, so the row count and image sizes are
            // recomputed.
            Niconico_SizeChanged(null, null);
        }
    }
}
