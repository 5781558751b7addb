using System;

using Bbs;

namespace NicoHeehaw.Framework.Manager.Setting
{
    /// <summary>
    /// One history entry as stored in the History dictionary. History.Add never sets Type or
    /// ModeType, so those keep their enum defaults.
    /// </summary>
    public class HistoryItem
    {
        public int No { get; set; }
        public string Url { get; set; }
        public string Title { get; set; }
        public BbsType Type { get; set; }
        public BbsModeType ModeType { get; set; }
        public DateTime DeleteTime { get; set; }
        public bool NGFlg { get; set; }
    }
}
