/*
 * Contract for a module that can be loaded and later unloaded.
 */
namespace NicoHeehaw.Framework
{
    public interface IModule
    {
        void Load();
        void Unload();
    }
}
