using System.Runtime.Serialization;

namespace NicoHeehaw.Framework.Manager.Setting
{
    /// <summary>
    /// Data contract with no members, so it serializes as an empty element.
    /// </summary>
    [DataContract]
    public class TVEPG
    {
    }
}
