/*
 * Wraps one bulletin-board thread being watched live. Thread data such as URL, title and post
 * counts is read from the IBbs object on every access. The item also keeps a per-thread reload
 * interval, DefalutSec, which is clamped between the configured minimum and maximum thread times,
 * and ReloadSec is set to it whenever the interval is changed. LabelTitle builds a display title
 * from the configured format string. Creating an item records the thread in the history.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NicoHeehaw.Framework.Manager
{
    public class LiveThreadItem
    {
        /// <summary>
        /// 既定リロード時間のデフォルト値を取得
        /// </summary>
        private int ReloadDefault { get { return SettingManager.NicoHeehaw.LiveMinThreadTime; } }

        /// <summary>
        /// リロード時間の下限値を取得(この時間以下にスレッドがリロードしないように)
        /// </summary>
        private int ReloadMin { get { return SettingManager.NicoHeehaw.LiveMinThreadTime; } }

        /// <summary>
        /// リロード時間の上限値を取得
        /// </summary>
        private int ReloadMax { get { return SettingManager.NicoHeehaw.LiveMaxThreadTime; } }


        /// <summary>
        /// 各スレッド毎にかかっているリロードまでのカウントの値を取得
        /// </summary>
        public int ReloadSec { get; set; }

        private int _defaultSec;

        /// <summary>
        /// 全スレッドの既定リロード時間を取得
        /// </summary>
        public int DefalutSec
        {
            get { return _defaultSec; }
            // Clamps every assignment, applying the minimum first and then the maximum. With min
            // 5000 and max 30000, a value of 3000 becomes 5000 and 40000 becomes 30000. If the
            // minimum exceeded the maximum, the maximum would win.
            private set
            {
                _defaultSec = value;
                if (_defaultSec < ReloadMin)
                {
                    _defaultSec = ReloadMin;
                }
                if (ReloadMax < _defaultSec)
                {
                    _defaultSec = ReloadMax;
                }
            }
        }

        /// <summary>
        /// 掲示板
        /// </summary>
        private Bbs.IBbs Bbs { get; set; }

        /// <summary>
        /// スレッドのURLを取得
        /// </summary>
        public string Url { get { return Bbs.GetInfo().Url; } }

        /// <summary>
        /// スレッドのタイトルを取得
        /// </summary>
        public string Title { get { return Bbs.GetInfo().Title; } }

        /// <summary>
        /// 現在の最終レスの番号を取得
        /// </summary>
        public int CurrentNo { get { return Bbs.GetInfo().CurrentNo; } }
        /// <summary>
        /// スレッドの最大レス数を取得
        /// </summary>
        public int ThreadMax { get { return Bbs.GetInfo().ThreadMax; } }

        /// <summary>
        /// 2ちゃんねるかどうかを確認
        /// </summary>
        public bool Is2ch { get { return Bbs.Type == global::Bbs.BbsType._2ch; } }
        /// <summary>
        /// Returns "－" while the thread has no title. With no format set it returns
        /// "Title(CurrentNo)". Otherwise it returns the format with %t, %c, %m and the reload
        /// placeholders substituted.
        /// </summary>
        public string LabelTitle
        {
            get
            {
                Bbs.IBbsInfo info = Bbs.GetInfo();
                if (info.Title.HasNone())
                {
                    return "－";
                }
                if (SettingManager.NicoHeehaw.Niconico.TitleFmt.HasNone())
                {
                    return "{0}({1})".Fmt(info.Title, info.CurrentNo);
                }
                else
                {
                    string str = SettingManager.NicoHeehaw.Niconico.TitleFmt;
                    str = str.Replace("%t", info.Title);
                    str = str.Replace("%c", info.CurrentNo.ToString());
                    str = str.Replace("%m", info.ThreadMax.ToString());
                    // Values are in milliseconds. %rs and %ds give whole seconds, so ReloadSec
                    // 12500 shows 12, while %rms and %dms give the raw value, and negatives show
                    // as 0. No placeholder is a substring of another, so the order of replacement
                    // does not mix them.
                    str = str.Replace("%rs", Math.Max(ReloadSec / 1000, 0).ToString());
                    str = str.Replace("%ds", Math.Max(DefalutSec / 1000, 0).ToString());
                    str = str.Replace("%rms", Math.Max(ReloadSec, 0).ToString());
                    str = str.Replace("%dms", Math.Max(DefalutSec, 0).ToString());
                    return str;
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="url"></param>
        public LiveThreadItem(string url)
        {
            // Unsupported URLs yield null from BbsManager.Create, which makes construction fail.
            Bbs = BbsManager.Create(url);
            if (Bbs == null)
            {
                throw new Exception("指定されたURLはサポートされていません。");
            }
            ReloadSec = 0;
            // Assigned through the clamping setter.
            DefalutSec = ReloadDefault;
            // Needs Bbs set first, since Url and Title read from it. The history entry expires
            // three days from now.
            SettingManager.History.Add(Url, Title, DateTime.Now.AddDays(3));
        }

        /// <summary>
        /// リロード時間を加減
        /// </summary>
        public void TimeInc()
        {
            // Scales by 0.9 and truncates, so 10000 becomes 9000. At the minimum the clamp keeps
            // the value where it is. ReloadSec then restarts from the new interval.
            DefalutSec = (int)(DefalutSec * 0.9);
            ReloadSec = DefalutSec;
        }
        /// <summary>
        /// リロード時間を減加
        /// </summary>
        public void TimeDec()
        {
            DefalutSec = (int)(DefalutSec * 1.1);
            ReloadSec = DefalutSec;
        }
        /// <summary>
        /// リロード時間を既定値にする
        /// </summary>
        public void TimeReset()
        {
            ReloadSec = DefalutSec = ReloadDefault;
        }

        /// <summary>
        /// スレッド情報を取得
        /// </summary>
        /// <returns></returns>
        public Bbs.IBbsInfo GetInfo()
        {
            return Bbs.GetInfo();
        }

        /// <summary>
        /// 新着スレッドを取得
        /// </summary>
        /// <returns></returns>
        public List<Bbs.IBbsItem> GetNewList()
        {
            return Bbs.GetNewList();
        }
    }
}
