/*
 * Reduces a thread title to a fixed set of keyword flags. Two titles match when every flag agrees,
 * whatever other text or numbers they contain. A null title is treated as empty, so all of its
 * flags are false.
 */
using System;
using System.Linq;
using NicoHeehaw.Framework;

namespace NicoHeehaw.View.Live.SubModule
{
    class TitleCompare
    {
        public string Text { get; set; }
        public bool マターリ { get; set; }
        public bool 超マターリ { get; set; }
        public bool 酒 { get; set; }
        public bool コマンドー { get; set; }
        public bool プライム { get; set; }
        public bool シネマ { get; set; }
        public bool ライブ { get; set; }

        public TitleCompare(string str)
        {
            if (str == null) { str = ""; }

            マターリ = str.Contains("ﾏﾀｰﾘ") || str.Contains("マターリ") || str.Contains("またーり");
            // Any title that sets this flag also sets マターリ, because both of its phrases contain
            // the plain wording. The two flags together therefore separate plain titles from 超
            // titles.
            超マターリ = str.Contains("超マターリ") || str.Contains("超またーり");
            酒 = str.Contains("sake") || str.Contains("酒");
            コマンドー = str.Contains("コマンド");
            プライム = str.Contains("プライム");
            シネマ = str.Contains("シネマ");
            ライブ = str.Contains("ライブ");
            Text = str;
        }

        /// <summary>
        /// Builds a second set of flags from the other title and compares them one by one. For
        /// example, "酒 マターリ" against "マターリ" differs on 酒 and returns false.
        /// </summary>
        public bool Compare(string hikakuStr)
        {
            var hikaku = new TitleCompare(hikakuStr);
            return (
                    マターリ == hikaku.マターリ &&
                    超マターリ == hikaku.超マターリ &&
                    酒 == hikaku.酒 &&
                    コマンドー == hikaku.コマンドー &&
                    プライム == hikaku.プライム &&
                    シネマ == hikaku.シネマ &&
                    ライブ == hikaku.ライブ
            );
        }
    }
}
