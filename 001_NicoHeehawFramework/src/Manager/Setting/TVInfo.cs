/*
 * Serializable TV settings holding the source type, a channel list and an EPG list. Set000
 * defaults them to TV王国 and two empty lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NicoHeehaw.Framework.Manager.Setting
{
    [DataContract]
    public class TVInfo : SettingBase
    {
        [DataMember]
        public TVType Type { get; set; }
        [DataMember]
        public List<TVChannel> Channels { get; set; }
        [DataMember]
        public List<TVEPG> EPGs { get; set; }

        protected override void Set000()
        {
            Type = TVType.TV王国;
            Channels = new List<TVChannel>();
            EPGs = new List<TVEPG>();
        }
    }
    /// <summary>
    /// Choices for the TV data source.
    /// </summary>
    public enum TVType
    {
        TV王国,
        Spinel
    }
}
