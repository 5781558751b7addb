/*
 * Follows one live thread and decides when to look for a replacement thread. Load starts a
 * one-second status timer and registers the starting URL with LiveManager. Tick and NewRes receive
 * thread data, update Title and Url, and forward the data through the TickHander and NewResHander
 * events. SetStatus picks one of three actions and its interval. statusTick counts that interval
 * down by the timer period and calls the action with a running count each time it reaches zero.
 * Unload drops the timer and then removes the module from LiveManager.
 */
using Bbs;
using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using NicoHeehaw.ViewModel;
using NicoHeehaw.View.Live.SubModule;

namespace NicoHeehaw.View.Live
{
    public class LiveModule : ILiveModule
    {
        public event TickEvent TickHander;
        public void OnTick(List<LiveThreadItem> threads)
        {
            if (TickHander != null)
            {
                TickHander(threads);
            }
        }

        public event NewResEvent NewResHander;
        public void OnNewRes(LiveThreadItem liveThreadItem, List<BbsResItem> newRes)
        {
            if (NewResHander != null)
            {
                NewResHander(liveThreadItem, newRes);
            }
        }

        public event MessageEvent MessageHander;
        public void OnMessage(string str)
        {
            if (MessageHander != null)
            {
                MessageHander(str);
            }
        }

        #region プロパティ
        public string Title { get; private set; }
        public string Url { get; private set; }
        /// <summary>
        /// The status timer period. statusTick subtracts this from _liveStatusSec on every run, so
        /// each of the intervals below is counted down in steps of this size.
        /// </summary>
        private static int StatusTimerMSec { get { return 1.秒(); } }
        private static int StatusRefresh { get { return 10.分(); } }
        private static int StatusRuiji { get { return 10.秒(); } }
        /// <summary>
        /// This interval is far shorter than one timer step, so every tick takes _liveStatusSec
        /// below zero and the 勢い action runs on every tick.
        /// </summary>
        private static int StatusIkioi { get { return 1.ミリ秒(); } }

        public enum LiveStatusType
        {
            None,
            リフレッシュ,
            類似スレに移動,
            勢いスレに移動,
        }
        #endregion

        #region コンストラクタ
        public LiveModule(string url, string title)
        {
            Url = url;
            Title = title;
            // _liveStatus starts as None, so this call is never skipped and sets up the refresh
            // countdown. The countdown only starts moving once Load creates the timer.
            SetStatus(LiveStatusType.リフレッシュ);
        }
        #endregion

        #region 読込 - Load()
        public void Load()
        {
            // The timer is created here rather than in the constructor, so no status action can
            // run before the module is loaded and registered.
            _statusTimer = new TimerExeonce(statusTick, StatusTimerMSec);

            //初期スレ情報の取得
            var urls = new List<string>();
            urls.Add(Url);
            // Only the starting URL is registered here. Later registrations come from the lists
            // returned by the thread-change helpers in refresh, ruiji and ikioi.
            LiveManager.Add(this, urls);
        }
        #endregion

        #region 破棄 - Unload()
        public void Unload()
        {
            //タイマーの削除
            if (_statusTimer != null)
            {
                // The timer is dropped before LiveManager.Remove because every status action calls
                // LiveManager.Add, which would register this module again.
                _statusTimer.Dispose();
                _statusTimer = null;
            }

            LiveManager.Remove(this);
        }
        #endregion

        #region タイマー処理

        #region スレの新規書き込み
        public void NewRes(LiveThreadItem item, List<BbsResItem> resItems)
        {
            // The title is filled from the thread only when it is still empty, for example when
            // the module was built with an empty title.
            if (Title.HasNone()) { Title = item.Title; }
            OnNewRes(item, resItems);
        }
        #endregion

        #region タイマー処理
        public void Tick(List<LiveThreadItem> items)
        {
            //スレが存在する場合
            if (0 < items.Count)
            {
                // The first item is treated as the current thread. Because Url and Title follow
                // it, later refresh and ikioi searches start from the newest thread.
                Title = items[0].Title;
                Url = items[0].Url;
            }

            //statusの更新
            if (items.Count == 0)
            {
                // An empty list, or a first thread whose CurrentNo has reached ThreadMax, asks for
                // a move to a similar thread. Calls repeated while already in that mode return
                // early in SetStatus, so the search is not restarted.
                SetStatus(LiveStatusType.類似スレに移動);
            }
            else if (items[0].ThreadMax <= items[0].CurrentNo)
            {
                SetStatus(LiveStatusType.類似スレに移動);
            }

            OnTick(items);
        }
        #endregion

        #region SetStatus
        /// <summary>
        /// Rewrites move requests according to the settings, then ignores a request for the current
        /// status. Only a real change resets the interval, the action and the run count.
        /// </summary>
        private void SetStatus(LiveStatusType status)
        {
            //類似スレオプションの考慮
            if (status == LiveStatusType.類似スレに移動 && !SettingManager.NicoHeehaw.RuijiIdou)
            {
                // When moving to a similar thread is turned off, the request becomes a plain
                // refresh.
                status = LiveStatusType.リフレッシュ;
            }
            // A momentum move becomes a refresh only when similar-thread moving is on and momentum
            // moving is off. With RuijiIdou off, the momentum move is kept whatever IkioiIdou
            // says.
            if (status == LiveStatusType.勢いスレに移動 && (SettingManager.NicoHeehaw.RuijiIdou && !SettingManager.NicoHeehaw.IkioiIdou))
            {
                status = LiveStatusType.リフレッシュ;
            }
            // Returning here keeps a running countdown and _liveStatusCnt intact.
            if (_liveStatus == status) { return; }
            _liveStatus = status;

            switch (status)
            {
                case LiveStatusType.リフレッシュ:
                    // A refresh waits a full interval before its first run. The two move modes set
                    // _liveStatusSec to 0 so that they fire on the very next tick.
                    _liveStatusSec = _liveStatusDefSec = StatusRefresh;
                    _liveStatusFunc = refresh;
                    _liveStatusCnt = 0;
                    break;
                case LiveStatusType.類似スレに移動:
                    _liveStatusSec = 0;
                    _liveStatusDefSec = StatusRuiji;
                    _liveStatusFunc = ruiji;
                    _liveStatusCnt = 0;
                    break;
                case LiveStatusType.勢いスレに移動:
                    _liveStatusSec = 0;
                    _liveStatusDefSec = StatusIkioi;
                    _liveStatusFunc = ikioi;
                    _liveStatusCnt = 0;
                    break;
                default:
                    // Passing None lands here and throws, unless the module is already in None, in
                    // which case the early return above catches it first.
                    throw new Exception();
            }
        }
        #endregion

        #region _statusTick
        TimerExeonce _statusTimer;
        LiveStatusType _liveStatus = LiveStatusType.None;
        int _liveStatusSec = 0;
        int _liveStatusDefSec = 10.秒();
        Action<int> _liveStatusFunc = null;
        /// <summary>
        /// Counts the action runs since the last status change. ruiji reads it to recognise its 1st
        /// and 60th runs.
        /// </summary>
        int _liveStatusCnt = 0;
        private void statusTick()
        {
            //停止の場合
            if (_liveStatus == LiveStatusType.None) { return; }

            // Example in 類似 mode: _liveStatusSec starts at 0, so the first tick fires with a count
            // of 1 and resets the value to StatusRuiji. After that, the value steps down once per
            // tick and the action fires each time it reaches zero.
            _liveStatusSec -= StatusTimerMSec;
            if (_liveStatusSec <= 0)
            {
                _liveStatusCnt++;
                if (_liveStatusFunc != null) { _liveStatusFunc(_liveStatusCnt); }
                // _liveStatusDefSec is read after the action runs. If the action switched status,
                // the new mode's interval is already in place.
                _liveStatusSec = _liveStatusDefSec;
            }
        }
        #endregion

        #region リフレッシュ - refresh()
        /// <summary>
        /// The count is ignored. Each run searches from the current Url and Title and registers
        /// whatever URLs come back.
        /// </summary>
        public void refresh(int cnt)
        {
            var urls = new LiveThreadChangeDT().Start(Url, Title);
            LiveManager.Add(this, urls);
        }
        #endregion

        #region 類似スレに移動 - ruiji()
        int ruijiCnt = 0;
        bool ruijiFlg = false;
        string ruijiUrl;
        string ruijiTitle;
        private void ruiji(int cnt)
        {
            //1回目の処理
            if (cnt == 1)
            {
                ruijiCnt = 0;
                ruijiFlg = false;
                ruijiUrl = Url;
                ruijiTitle = Title;
                OnMessage("次スレ移動開始");
            }

            //60回目の処理
            else if (cnt == 60)
            {
                // On the 60th run the search gives up and switches to the momentum search without
                // searching again.
                SetStatus(LiveStatusType.勢いスレに移動);
                return;
            }

            //スレを探しに行ってみる
            var urls = new LiveThreadChangeDT().Start(ruijiUrl, ruijiTitle);
            var count = urls.Count;
            LiveManager.Add(this, urls);

            //スレが見つかった場合は5回試行後にリフレッシュ
            if (count != 0)
            {
                // ruijiCnt counts consecutive runs that found threads, and any miss resets it to
                // 0. Five hits in a row return the module to refresh mode. ruijiFlg makes the
                // "moved" message appear only once per search.
                ruijiCnt++;
                if (!ruijiFlg)
                {
                    OnMessage("次スレに移動しました");
                    ruijiFlg = true;
                }
                
                if (ruijiCnt == 5)
                {
                    SetStatus(LiveStatusType.リフレッシュ);
                    return;
                }
            }
            else
            {
                ruijiCnt = 0;
            }
        }
        #endregion

        #region 勢いスレに移動 - ikioi()
        private void ikioi(int cnt)
        {
            //勢いのあるスレを探しに行ってみる
            var urls = new LiveThreadChangeIkioi().Start(Url, Title);
            LiveManager.Add(this, urls);
        }
        #endregion
        #endregion

        #region debug
        public string Debug
        {
            get
            {
                return "Live({0},{1})".Fmt(_liveStatus.ToString(), _liveStatusCnt);
            }
        }
        #endregion


        public delegate void TickEvent(List<LiveThreadItem> threads);
        public delegate void NewResEvent(LiveThreadItem liveThreadItem, List<BbsResItem> newRes);
        public delegate void MessageEvent(string str);
    }
}
