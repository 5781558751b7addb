/*
 * Loads and saves the application's settings, history and cookies as DataContract XML files, using
 * relative paths that resolve against the current working directory. Start must run before any
 * setting is read. It loads all three files, falling back to new objects when a file is missing or
 * unreadable, and hands the cookie list to Bbs.Cookies. Quit prunes expired history, copies the
 * cookies back from Bbs.Cookies and writes all three files. SettingUpdate lets listeners hear of
 * changes raised through OnSettingUpdate.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.IO;
using NicoHeehaw.Framework.Manager.Setting;

namespace NicoHeehaw.Framework.Manager
{
    public static class SettingManager
    {
        public const string NicoHeehawXmlPath = "NicoHeehaw.xml";
        public const string HistoryXmlPath = "History.xml";
        public const string CookieXmlPath = "Cookie.xml";

        public static History History { get; set; }
        public static NicoHeehaw.Framework.Manager.Setting.NicoHeehaw NicoHeehaw { get; set; }
        public static TVInfo TVInfo { get; set; }
        public static Cookies Cookies { get; set; }

        /// <summary>
        /// Backing delegate for SettingUpdate. Handlers are added and removed through the custom
        /// accessors.
        /// </summary>
        private static event EventHandler _settingUpdate;
        public static event EventHandler SettingUpdate
        {
            add
            {
                _settingUpdate += value;
            }
            remove
            {
                _settingUpdate -= value;
            }
        }
        public static void OnSettingUpdate(object sender, EventArgs e)
        {
            if (_settingUpdate != null)
            {
                _settingUpdate(sender, e);
            }
        }

        public static void Start()
        {
            // Checked before loading, to tell an existing settings file apart from a first run.
            bool flg = File.Exists(NicoHeehawXmlPath);

            NicoHeehaw = Deserialize<NicoHeehaw.Framework.Manager.Setting.NicoHeehaw>(NicoHeehawXmlPath);
            History = Deserialize<History>(HistoryXmlPath);
            Cookies = Deserialize<Cookies>(CookieXmlPath);

            if (flg)
            {
                // An existing file without the XmlReseted mark is thrown away together with the
                // history and cookie files, and all three are reloaded as fresh objects. The mark
                // is then set, so this happens only once, provided Quit saves it.
                if (!NicoHeehaw.XmlReseted)
                {
                    if (File.Exists(NicoHeehawXmlPath))
                    {
                        File.Delete(NicoHeehawXmlPath);
                    }
                    if (File.Exists(HistoryXmlPath))
                    {
                        File.Delete(HistoryXmlPath);
                    }
                    if (File.Exists(CookieXmlPath))
                    {
                        File.Delete(CookieXmlPath);
                    }

                    NicoHeehaw = Deserialize<NicoHeehaw.Framework.Manager.Setting.NicoHeehaw>(NicoHeehawXmlPath);
                    History = Deserialize<History>(HistoryXmlPath);
                    Cookies = Deserialize<Cookies>(CookieXmlPath);

                    NicoHeehaw.XmlReseted = true;
                    System.Windows.MessageBox.Show("設定ファイル不一致エラーが発生する可能性があるため\r\n設定ファイル(.xml)がリセットされました。");
                }
            }
            else
            {
                // A first run gets the mark at once, so its new files are never reset.
                NicoHeehaw.XmlReseted = true;
            }

            Bbs.Cookies.Items = Cookies.Items;
        }

        public static void Quit()
        {
            History.RirekiClear();

            Cookies.Items = Bbs.Cookies.Items;

            Serialize<Cookies>(CookieXmlPath, Cookies);
            Serialize<History>(HistoryXmlPath, History);
            Serialize<NicoHeehaw.Framework.Manager.Setting.NicoHeehaw>(NicoHeehawXmlPath, NicoHeehaw);
        }

        private static void Serialize<T>(string path, object obj)
        {
            // Deleting first makes the write start from an empty file. File.Delete does not throw
            // when the file is missing.
            File.Delete(path);

            using (StreamWriter sw = new StreamWriter(path))
            using (XmlWriter writer = XmlWriter.Create(sw))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                serializer.WriteObject(writer, obj);
            }
        }
        private static T Deserialize<T>(string path) where T : new()
        {
            if (File.Exists(path))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(path))
                    using (XmlReader reader = XmlReader.Create(sr))
                    {
                        DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                        return (T)serializer.ReadObject(reader);
                    }
                }
                catch
                {
                    // For a reference type default(T) is null, so a fresh new T() is returned.
                    // Only a value type would get its default instead.
                    return default(T) != null ? default(T) : new T();
                }
            }

            return default(T) != null ? default(T) : new T();
        }
    }
}
