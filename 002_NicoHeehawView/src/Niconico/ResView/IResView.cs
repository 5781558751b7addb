/*
 * Extends IModule with Run, which returns false when a post should stay queued for a later try.
 */
namespace NicoHeehaw.View.Niconico.ResView
{
    public interface IResView : NicoHeehaw.Framework.IModule
    {
        bool Run(Bbs.BbsResItem item);
    }
}
