/*
 * Polls the live threads that registered modules follow, on a timer. Add and Remove rebuild one
 * shared thread list from the union of all modules' URLs. The timer's tick takes the same lock,
 * reads at most one due thread and passes its new responses to the modules that follow that URL
 * before storing them. After that it reports each module's current threads through OnTick. Nothing
 * is polled until Start has created the timer, and Quit stops it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bbs;
using NicoHeehaw.Framework.Utility;

namespace NicoHeehaw.Framework.Manager
{
    public static class LiveManager
    {
        /// <summary>
        /// Guards _modules and _threads. Add, Remove and tick all take it, so the thread list is
        /// never rebuilt while a tick is reading it.
        /// </summary>
        static object lockObj = new object();
        static Dictionary<ILiveModule, List<string>> _modules = new Dictionary<ILiveModule, List<string>>();
        static List<LiveThreadItem> _threads = new List<LiveThreadItem>();
        static TimerExeonce _timer = null;
        /// <summary>
        /// Sets both the timer period and how much every countdown drops per tick, so the two stay
        /// in step.
        /// </summary>
        static int TimerTickTime { get { return 1.秒(); } }
        static int ReloadTime { get { return SettingManager.NicoHeehaw.LiveReloadTime; } }
        /// <summary>
        /// Counts down to the next 2ch turn. It is read from the setting when the class is first
        /// used and refilled from it each time it reaches zero or below.
        /// </summary>
        static int _reloadDownCount = LiveManager.ReloadTime;
        public static void Start()
        {
            _timer = new TimerExeonce(tick, TimerTickTime);
        }
        public static void Quit()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }
        /// <summary>
        /// Registering the same module again replaces its URL list rather than adding to it. A URL
        /// that cannot be followed puts the module's old list back before the exception goes on.
        /// </summary>
        public static void Add(ILiveModule liveModule, List<string> urls)
        {
            lock (lockObj)
            {
                // The list is stored as given. Later changes the caller makes to it take effect at
                // once in OnNewRes and OnTick, and in the thread set at the next rebuild.
                List<string> oldUrls;
                bool had = _modules.TryGetValue(liveModule, out oldUrls);
                if (_modules.ContainsKey(liveModule)) { _modules[liveModule] = urls; }
                else { _modules.Add(liveModule, urls); }
                try { UpdateThreads(); }
                catch
                {
                    if (had) { _modules[liveModule] = oldUrls; }
                    else { _modules.Remove(liveModule); }
                    throw;
                }
            }
        }
        public static void Remove(ILiveModule liveModule)
        {
            lock (lockObj)
            {
                // Removing an unknown module is allowed. The list is still rebuilt, which resets
                // the timing of every thread that is kept.
                if (_modules.ContainsKey(liveModule)) { _modules.Remove(liveModule); }
                UpdateThreads();
            }
        }
        /// <summary>
        /// Callers hold lockObj. A URL that any module still follows keeps its existing item, with
        /// its timing reset; new URLs get fresh items, and URLs no module follows are dropped.
        /// _threads is replaced only at the end, so an exception leaves the old list in place.
        /// </summary>
        static void UpdateThreads()
        {
            //モジュールの登録数ゼロからはじまるはず
            List<string> threadsUrls = _modules.SelectMany(x => x.Value).Distinct().ToList();
            List<LiveThreadItem> newThreads = new List<LiveThreadItem>();
            foreach (string url in threadsUrls)
            {
                //既存のリストにまだあるから引き継ぐ
                LiveThreadItem oldThread = _threads.Where(x => x.Url == url).FirstOrDefault();
                if (oldThread != null)
                {
                    oldThread.TimeReset();
                    newThreads.Add(oldThread);
                }
                else
                {
                    newThreads.Add(new LiveThreadItem(url));
                }
            }
            _threads = newThreads;
        }
        static void tick()
        {
            lock (lockObj)
            {
                //登録されているゼロなら更新抑止しておく・・のは無駄か
                if (_modules.Count == 0) { return; }
                if (_threads.Count == 0) { return; }

                //待ち時間を減らす
                foreach (LiveThreadItem item in _threads)
                {
                    // Every thread's wait drops each tick, whether or not it is read. A thread
                    // passed over on one tick becomes more overdue and ranks ahead later.
                    item.ReloadSec -= TimerTickTime;
                }
                bool thread2chReadFlg = false;

                //2群交互用
                _reloadDownCount -= TimerTickTime;
                if (_reloadDownCount <= 0)
                {
                    thread2chReadFlg = true;
                    _reloadDownCount = LiveManager.ReloadTime;
                }

                //2ch-nicoの順に交互に読み込む
                //流量制限。
                LiveThreadItem reloadItem = _threads
                    .Where(x => x.CurrentNo < x.ThreadMax)
                    .Where(x => x.Is2ch == thread2chReadFlg)
                    .Where(x => x.ReloadSec <= 0)
                    .OrderBy(x => x.ReloadSec).FirstOrDefault();

                //nullチェック大事
                if (reloadItem != null)
                {
                    //んだらGETはじめるか
                    int addCount = 0;
                    try
                    {
                        //スレ情報を返すのだーです
                        IBbsInfo threadInfo = reloadItem.GetInfo();

                        //新着レスをもらっい
                        List<BbsResItem> list = reloadItem.GetNewList().Cast<BbsResItem>().ToList();

                        addCount = list.Count;

                        //タイミングを合わせないとエライ目に合うので新着取得直後にキャッチャーを投げておく
                        OnNewRes(reloadItem, list);

                        ResItemManager.Add(threadInfo.Url, list);
                    }
                    catch (BbsNotModifiedException){}
                    catch (BbsAboneException)
                    {
                        _threads.Remove(reloadItem);
                    }
                    //んじゃ処理終わりだよ
                    if (addCount != 0)
                    {
                        reloadItem.TimeInc();
                    }
                    else
                    {
                        reloadItem.TimeDec();
                    }
                }

                OnTick();
            }
        }
        /// <summary>
        /// Matches by exact URL string, so a module is called only for URLs that appear verbatim in
        /// the list it registered.
        /// </summary>
        public static void OnNewRes(LiveThreadItem item, List<BbsResItem> resItems)
        {
            foreach (KeyValuePair<ILiveModule, List<string>> pair in _modules)
            {
                ILiveModule liveModule = pair.Key;
                List<string> urls = pair.Value;
                if (urls.Contains(item.Url))
                {
                    liveModule.NewRes(item, resItems);
                }
            }
        }
        /// <summary>
        /// Every module is called, and one whose URLs match no current thread gets an empty list.
        /// </summary>
        public static void OnTick()
        {
            foreach (KeyValuePair<ILiveModule, List<string>> pair in _modules)
            {
                ILiveModule liveModule = pair.Key;
                List<string> urls = pair.Value;
                var items = new List<LiveThreadItem>();
                foreach (LiveThreadItem item in _threads)
                {
                    if (urls.Contains(item.Url))
                    {
                        items.Add(item);
                    }
                }
                liveModule.Tick(items);
            }
        }
    }
}
