/*
 * Callbacks for a periodic tick over live threads and for new posts in one thread.
 */
using System.Collections.Generic;

namespace NicoHeehaw.Framework.Manager
{
    public interface ILiveModule
    {
        void Tick(List<LiveThreadItem> items);
        void NewRes(LiveThreadItem item, List<Bbs.BbsResItem> resItems);
    }
}
